// Stand-in for the engine's analytics service: not the engine, just what src/ calls, enough for the game to run
// headless. Events go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			return AnalyticsResult.Ok;
		}
	}
}
