using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FloorCubeInfo
{
	// One row a z index, index = row.
	public List<BlockRow> rows = new List<BlockRow>();
	public int floorHeight;
	public WorldType worldInfo;
	// Traps, pickups and signs placed on the floor, recycled with it.
	public List<Component> contents = new List<Component>();
}
