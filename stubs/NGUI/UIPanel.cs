// Stand-in for NGUI's UIPanel: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
