// Stand-in for the engine's analytics service: not the engine, just what src/ calls, enough for the game to run
// headless. Events are only recorded, in order, for a run to be read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}
