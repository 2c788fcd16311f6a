/*
 * Serializable pairing of a terrain cube type with its texture and meshes.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WorldCubeType {
	public TerrainBuilder.CubeTypes type;
	public Texture2D tex;
    public List<Mesh> meshes;
}
