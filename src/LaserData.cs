/*
 * Serializable pair of blocks holding a laser's start and end.
 */
using UnityEngine;

[System.Serializable]
public class LaserData {
	public Block startBlock;
	public Block endBlock;

	public LaserData(Block start, Block end){
		startBlock = start;
		endBlock = end;
	}
}
