// Stand-in for NGUI's NGUITools: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	// Widgets here keep no draw buffers, so there is nothing to rebuild.
	public static void MarkParentAsChanged(GameObject go) { }
}
