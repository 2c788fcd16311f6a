// Stand-in for the inventory example types of NGUI's samples (UIItemSlot): not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

// A clickable slot: a click swaps the item held by the pointer with the slot's item.
public abstract class UIItemSlot : MonoBehaviour
{
	// The item the pointer carries between slots.
	static InvGameItem heldItem;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick()
	{
		if (heldItem != null || observedItem != null) heldItem = Replace(heldItem);
	}
}
