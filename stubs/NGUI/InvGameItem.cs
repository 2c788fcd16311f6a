// Stand-in for the inventory example types of NGUI's samples (InvGameItem): not the UI library, just what src/ calls, enough for the game to run headless.
using System;

// One item instance: a base item with its own quality and level.
[Serializable]
public class InvGameItem
{
	// 12 qualities, worst to best.
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}
}
