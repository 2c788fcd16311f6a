// Stand-in for EasyTouch's Gesture (HedgehogTeam.EasyTouch): not the touch library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	// What the pointer did this frame.
	public class Gesture
	{
		public EasyTouch.EvtType type;
		public EasyTouch.SwipeDirection swipe;
		public GameObject pickedObject;
	}
}
