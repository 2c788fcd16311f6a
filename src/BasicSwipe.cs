/*
 * Polls the current EasyTouch gesture every frame and logs a message when a swipe starts and when
 * it ends, including its swipe value.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class BasicSwipe : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		Gesture gesture = EasyTouch.current;
		// Frames in the middle of a swipe match the On_Swipe branch, which does nothing.
		if(gesture.type == EasyTouch.EvtType.On_SwipeStart){
			Debug.Log ("Start Swipe");
		}
		else if(gesture.type == EasyTouch.EvtType.On_Swipe){
			
		}
		else if(gesture.type == EasyTouch.EvtType.On_SwipeEnd){
			Debug.Log ("Swipe End "+gesture.swipe);
		}
		
	}
}
