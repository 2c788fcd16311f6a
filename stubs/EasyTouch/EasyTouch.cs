// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): not the touch library, just what src/ calls, enough for the game to run headless.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	// Each Update turns the engine pointer (Input mouse button 0) into EasyTouch.current:
	// touch down while pressed, swipe start/move/end once it has moved far enough, and on release a simple
	// tap (short press that hardly moved), the swipe end, or a touch up.
	public class EasyTouch : MonoBehaviour
	{
		public enum EvtType { None, On_TouchDown, On_TouchUp, On_SimpleTap, On_SwipeStart, On_Swipe, On_SwipeEnd }

		public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other }

		public delegate void SimpleTapHandler(Gesture gesture);
		public static event SimpleTapHandler On_SimpleTap;

		public static Gesture current = new Gesture();

		// Movement in pixels before a press becomes a swipe, and the longest press that is still a tap.
		const float swipeThreshold = 20f;
		const float tapMaxTime = 0.3f;

		static List<Camera> cameras = new List<Camera>();
		static bool autoSelect = true;
		static bool autoUpdatePickedObject = true;
		static LayerMask pickableLayers = -1;

		bool pressed;
		bool swiping;
		float pressTime;
		Vector2 startPosition;
		Vector2 lastPosition;
		GameObject picked;

		void Start()
		{
			if (Camera.main != null && !cameras.Contains(Camera.main)) cameras.Add(Camera.main);
		}

		void OnDestroy()
		{
			cameras.Clear();
			current = new Gesture();
		}

		void Update()
		{
			Vector2 pos = Input.mousePosition;
			bool down = Input.GetMouseButton(0);
			Gesture g = new Gesture();

			if (down && !pressed)
			{
				pressed = true;
				swiping = false;
				pressTime = 0f;
				startPosition = lastPosition = pos;
				picked = Pick(pos);
				g.type = EvtType.On_TouchDown;
			}
			else if (down)
			{
				pressTime += Time.unscaledDeltaTime;
				if (autoUpdatePickedObject) picked = Pick(pos);
				if (!swiping && (pos - startPosition).magnitude > swipeThreshold)
				{
					swiping = true;
					g.type = EvtType.On_SwipeStart;
				}
				else if (swiping && pos != lastPosition) g.type = EvtType.On_Swipe;
				else g.type = EvtType.On_TouchDown;
				lastPosition = pos;
			}
			else if (pressed)
			{
				pressed = false;
				if (swiping) g.type = EvtType.On_SwipeEnd;
				else if (pressTime <= tapMaxTime && (pos - startPosition).magnitude <= swipeThreshold) g.type = EvtType.On_SimpleTap;
				else g.type = EvtType.On_TouchUp;
			}

			if (g.type != EvtType.None)
			{
				g.swipe = swiping ? Direction(pos - startPosition) : SwipeDirection.None;
				g.pickedObject = picked;
			}
			current = g;
			if (g.type == EvtType.On_SimpleTap && On_SimpleTap != null) On_SimpleTap(g);
		}

		// Eight sectors of 45 degrees around the drag vector; screen y grows upwards.
		static SwipeDirection Direction(Vector2 v)
		{
			if (v == Vector2.zero) return SwipeDirection.Other;
			float a = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
			if (a < 0f) a += 360f;
			SwipeDirection[] sectors = { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft,
				SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight };
			return sectors[Mathf.RoundToInt(a / 45f) % 8];
		}

		// The first object hit by a ray from each added camera in turn, on the pickable layers.
		static GameObject Pick(Vector2 pos)
		{
			if (!autoSelect) return null;
			foreach (Camera cam in cameras)
			{
				if (cam == null) continue;
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(pos), out hit, float.PositiveInfinity, pickableLayers))
					return hit.collider.gameObject;
			}
			return null;
		}

		public static void AddCamera(Camera cam, bool guiCam)
		{
			if (!cameras.Contains(cam)) cameras.Add(cam);
		}

		public static void RemoveCamera(Camera cam)
		{
			cameras.Remove(cam);
		}

		public static void SetEnableAutoSelect(bool enable) { autoSelect = enable; }

		public static void SetAutoUpdatePickedObject(bool value) { autoUpdatePickedObject = value; }

		public static LayerMask Get3DPickableLayer() { return pickableLayers; }

		public static void Set3DPickableLayer(LayerMask mask) { pickableLayers = mask; }
	}
}
