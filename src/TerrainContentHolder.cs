/*
 * Asset holding a list of world types, editable as a ScriptableObject in the Unity editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainContentHolder : ScriptableObject {
	public List<WorldType> worlds;

	[ContextMenu("CopyData")]
	public void CopyData(){
		if(TerrainBuilder.instance != null)
		{
		}
	}
}
