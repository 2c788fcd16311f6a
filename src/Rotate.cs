using UnityEngine;

public class Rotate : MonoBehaviour {

	Vector3 angle;

	// Use this for initialization
	void Start () {
		// Keeps the starting x and z tilt; only y is advanced.
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 100 degrees per second regardless of frame rate.
		angle.y += Time.deltaTime * 100f;
		transform.eulerAngles = angle;
	}
}
