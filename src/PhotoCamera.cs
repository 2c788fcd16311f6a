using UnityEngine;

/// <summary>
/// A camera kept disabled that renders into its target texture only when told, so the texture keeps the
/// moment of the photo for ShareController.
/// </summary>
public class PhotoCamera : MonoBehaviour
{
	public static PhotoCamera instance;

	void Awake()
	{
		instance = this;
	}

	public void TakePhoto()
	{
		GetComponent<Camera> ().Render ();
	}
}
