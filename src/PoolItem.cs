using UnityEngine;

/// <summary>
/// An object handed out by PoolManager.Spawn.
/// </summary>
public class PoolItem : MonoBehaviour
{
	[HideInInspector]
	public string poolName;
	[HideInInspector]
	public bool recycled;

	/// <summary>
	/// Deactivates the object and hands it back to its pool, under the PoolManager. Some callers recycle
	/// twice (a bomb recycles itself, then RemoveBomb does it again), so a second call does nothing.
	/// </summary>
	public void Recycle()
	{
		if (recycled)
			return;
		recycled = true;
		gameObject.SetActive(false);
		transform.parent = PoolManager.instance.transform;
		PoolManager.instance.GetPool(poolName).items.Add(this);
	}
}
