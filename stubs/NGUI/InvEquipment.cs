// Stand-in for the inventory example types of NGUI's samples (InvEquipment): not the UI library, just what src/ calls, enough for the game to run headless.
using System.Collections.Generic;
using UnityEngine;

// What a character wears: one item per slot.
public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	// Puts the item in its own slot; gives back the item taken off.
	public InvGameItem Equip(InvGameItem item)
	{
		return Replace(item.baseItem.slot, item);
	}

	// Puts the item (or nothing) in the slot and gives back the previous one; an item of another slot is
	// refused and handed back.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem prev = GetItem(slot);
		mItems[slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}
}
