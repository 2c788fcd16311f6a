using UnityEngine;

/// <summary>
/// Script used in the inventory screen. Simulates an MMO-style equipment system.
/// Ties equipment items to actual model attachment points on the player model.
/// NOTE: This script should not be used as-is. The attachment points would likely be part of your player prefab,
/// and would not be added to a second copy of the model at runtime, nor would it destroy itself like in this example.
/// This script is just a demonstration of how it can be done by attaching prefabs to a model's named child objects.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;
	
	/// <summary>
	/// Equips every listed item once, then removes only this component. An empty list equips
	/// nothing but still removes it.
	/// </summary>
	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();

			if (eq == null)
				eq = gameObject.AddComponent<InvEquipment>();
			
			// The integer Range excludes 12, so quality takes values 0 to 11.
			int qualityLevels = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int index = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(index);

				// An unknown ID is logged and skipped, and the remaining items are still equipped.
				if (bi != null)
				{
					InvGameItem item = new InvGameItem(index, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + index);
			}
		}
		Destroy(this);
	}
}
