// Stand-in for the inventory example types of NGUI's samples (InvDatabase): not the UI library, just what src/ calls, enough for the game to run headless.
using System.Collections.Generic;
using UnityEngine;

// A list of base items; every database in the scene is listed in InvDatabase.list.
public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() { list.Add(this); }

	void OnDestroy() { list.Remove(this); }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items)
				if (item.id == id) return item;
		return null;
	}
}
