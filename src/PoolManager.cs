using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Pool
{
	public string name;
	public GameObject prefab;
	// Recycled items waiting to be spawned again.
	[HideInInspector]
	public List<PoolItem> items = new List<PoolItem>();
}

/// <summary>
/// Named pools whose prefabs the scene registers. Spawn reuses a recycled item of the pool or instantiates
/// its prefab; PoolItem.Recycle hands the item back.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public static PoolManager instance;

	public List<Pool> pools = new List<Pool>();

	void Awake()
	{
		instance = this;
	}

	public Pool GetPool(string name)
	{
		return pools.Find(p => p.name == name);
	}

	public static PoolItem Spawn(string name)
	{
		Pool pool = instance.GetPool(name);
		PoolItem item;
		if (pool.items.Count > 0)
		{
			item = pool.items[pool.items.Count - 1];
			pool.items.RemoveAt(pool.items.Count - 1);
		}
		else
		{
			GameObject go = Instantiate(pool.prefab);
			item = go.GetComponent<PoolItem>();
			item.poolName = name;
		}
		item.recycled = false;
		item.gameObject.SetActive(true);
		return item;
	}

	public static PoolItem Spawn(string name, Vector3 position)
	{
		PoolItem item = Spawn(name);
		item.transform.position = position;
		return item;
	}
}
