/*
 * Turns on the attached Renderer once, when the object starts.
 */
using UnityEngine;

public class ActivateSelf : MonoBehaviour {

	void Start () {
		GetComponent<Renderer>().enabled = true;
	}
}
