using UnityEngine;

/// <summary>
/// Attach this script to an object that can be clicked on to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Picks from the first item database only.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null) return;
		var items = InvDatabase.list[0].items;
		// Stops here when the list is empty, since Range(0,0) gives 0 and indexing would fail.
		if (items.Count == 0) return;

		int qualityLevels = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];

		// The list position is passed as the item's ID.
		InvGameItem item = new InvGameItem(index, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
