using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Exemple multi camera manager
/// </summary>
public class MultiCameraUI : MonoBehaviour {
	
	// The cameras
	public Camera cam2;
	public Camera cam3;
	
	/// <summary>
	/// Add or remove the camera cam2 from event system
	/// </summary>
	public void AddCamera2(bool value){
		// cam2 and cam3 are assigned in the inspector; the toggle value decides add or remove.
		AddCamera (cam2, value);
	}
	
	
	/// <summary>
	/// Add or remove the camera cam3 from event system
	/// </summary>
	public void AddCamera3(bool value){
		AddCamera (cam3, value);
	}
	
	/// <summary>
	/// Add or remove the camera
	/// </summary>
	public void AddCamera(Camera cam, bool value){
		// Add
		if (value){
			EasyTouch.AddCamera (cam, false);
		}
		
		// Remove
		else{
			// The camera passed in goes to EasyTouch unchanged, even when unassigned.
			EasyTouch.RemoveCamera(cam);
		}
	}
}
