/*
 * Serializable record of a cube object, its block index and enabled flag.
 */
using UnityEngine;

[System.Serializable]
public class TrainCube {
	public GameObject cube;
	public int currentBlock;
	public bool enabled;
}
