// Stand-in for the UnbiasedTime plugin (cheat-proof clock): not the plugin, just what src/ calls, enough for the game to run headless.
using System;

// Headless there is no device clock to guard, so the time is the system clock's.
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

	public DateTime Now() { return DateTime.Now; }
}
