// Stand-in for the engine's ad service (UnityEngine.Advertisements): not the service, just what src/ calls.
// An ad is always ready and reports Finished; a test may set another answer.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;
		public static List<string> shown = new List<string>(); // the placement of each ad shown

		public static bool IsReady() { return ready; }

		public static void Show(string placementId, ShowOptions options)
		{
			shown.Add(placementId);
			options.resultCallback(result);
		}
	}
}
