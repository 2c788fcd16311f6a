/*
 * Scrolls the material's main texture horizontally over time, wrapping the offset within one tile.
 */
using UnityEngine;

public class AnimateUVs : MonoBehaviour {

	public float scrollSpeed = 0.5f;	
	
	void Update () {
		float offset = Time.time * scrollSpeed;
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset  % 1, 0);
	}
}
