using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Demonstrating a simple tap and pick object in multicamera context
/// </summary>
public class CubeSelect : MonoBehaviour {
	
	// Our selected cube
	private GameObject cube;
	
	/// <summary>
	/// Subscribe to events
	/// </summary>
	void OnEnable(){
		EasyTouch.On_SimpleTap += On_SimpleTap; // le pasa a la funcion el gesto generado
	}
	
	/// <summary>
	/// Unsubscribe
	/// </summary>
	void OnDisable(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	// Use this for initialization
	void Start () {
		cube = null;
	}
	
	/// <summary>
	/// Simple tap event
	/// </summary>
	private void On_SimpleTap(Gesture gesture){
		// Only objects named exactly "Cube" react. The previous cube is reset first, so only one
		// is red at a time.
		if (gesture.pickedObject != null && gesture.pickedObject.name == "Cube"){
			ResteColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}
	
	/// <summary>
	/// Reset unpicked cube
	/// </summary>  
	private void ResteColor(){
		if (cube != null){
			// Unpicked colour (60, 143, 201) out of 255. Renderer.material gives this renderer its
			// own material copy.
			cube.GetComponent<Renderer>().material.color = new Color( 60f/255f, 143f/255f,201f/255f);
		}
	}
}
