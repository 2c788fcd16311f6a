using UnityEngine;

/// <summary>
/// One cube of a floor's grid: x = column, y = height * floorTamY, z = row. Its prefab carries a collider
/// tagged "Block" (bombs look for it) and a PoolItem.
/// </summary>
public class Block : MonoBehaviour
{
	public int row;
	public int column;
	public int height;
	// Whether the robot (or a moving trap) may step onto it.
	public bool isFree = true;
	public bool hasPickUp;
	public TerrainBuilder.CubeTypes cubeType;

	public void ShowBlock(bool t)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = t;
		}
	}

	public void Recycle()
	{
		GetComponent<PoolItem>().Recycle();
	}
}
