// Stand-in for the engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms): not the engine,
// just what src/ calls. Social hands every call on to the active platform (GooglePlayGames' PlayGamesPlatform).
using System;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Null until a host sets it, so every call below throws; Unity's Social.Active falls back
		/// to a default platform.
		/// </summary>
		public static SocialPlatforms.ISocialPlatform Active { get; set; }

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void LoadScores(string leaderboardID, Action<SocialPlatforms.IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; }
		int rank { get; }
	}
}
