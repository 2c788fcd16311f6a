using UnityEngine;

// UI slot used for equipment. Only takes stuff of the appropriate type.

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Without equipment the slot shows nothing.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	///<summary>Get the observed item.</summary>
	
	protected override InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }

	///<summary>Equipment slots only accept appropriate items.</summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the item is handed back unchanged, so the drop is refused.
		return equipment != null ? equipment.Replace(slot, item) : item;
	}
}
