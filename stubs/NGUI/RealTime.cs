// Stand-in for NGUI's RealTime: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public static class RealTime
{
	// Frame time that ignores Time.timeScale.
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
