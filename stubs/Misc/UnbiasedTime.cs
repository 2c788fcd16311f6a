// Stand-in for the UnbiasedTime plugin (cheat-proof clock): not the plugin, just what src/ calls, enough for the game to run headless.
using System;

// Headless there is no device clock to guard: the system clock at start, advanced with the engine's frames.
public class UnbiasedTime
{
	static UnbiasedTime mInstance;

	public static UnbiasedTime Instance
	{
		get
		{
			if (mInstance == null) mInstance = new UnbiasedTime();
			return mInstance;
		}
	}

	static readonly DateTime start = DateTime.Now;

	public DateTime Now() { return start.AddSeconds(UnityEngine.Time.realtimeSinceStartup); }
}
