// Stand-in for the inventory example types of NGUI's samples (InvBaseItem): not the UI library, just what src/ calls, enough for the game to run headless.
using System;

// An item kind as listed in a database.
[Serializable]
public class InvBaseItem
{
	public enum Slot { Weapon, Shield }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}
