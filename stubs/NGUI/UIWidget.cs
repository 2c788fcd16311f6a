// Stand-in for NGUI's widget base: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}
