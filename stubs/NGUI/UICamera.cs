// Stand-in for NGUI's UICamera: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The pointer stays where it was last seen, so the last event position is the pointer's.
	public static Vector2 lastEventPosition { get { return Input.mousePosition; } }
}
