/*
 * Makes the main camera cull cullLayer beyond 15 units; every other layer keeps 0, which means the
 * far clip plane.
 */
using UnityEngine;

public class LayerUtility : MonoBehaviour {
	public int cullLayer;
	
	void Start () {
		float[] distances = new float[32];
        distances[cullLayer] = 15;
        
		Camera.main.layerCullDistances = distances;
	}
}
