// Stand-in for the Google Play Games plugin (sign-in, leaderboards, achievements, saved games): not the
// service, just what src/ calls. The device's one account signs in at once; what the service would keep on
// its servers (scores, achievements, saved games) is kept in static memory, so it outlives a platform
// instance the way a cloud outlives the app.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		// Server side: leaderboard id -> user id -> best score; achievement id -> progress (0..100).
		public static Dictionary<string, Dictionary<string, long>> leaderboards = new Dictionary<string, Dictionary<string, long>>();
		public static Dictionary<string, double> achievements = new Dictionary<string, double>();

		PlayGamesLocalUser user = new PlayGamesLocalUser();
		ISavedGameClient savedGameClient;

		// A new instance is a newly started app: nobody signed in yet.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
			Instance.savedGameClient = new SavedGameClient(Instance.user);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public ISavedGameClient SavedGame { get { return savedGameClient; } }

		public void SetDefaultLeaderboardForUI(string leaderboardId) { }

		/// <summary>
		/// Sign-out clears authenticated, so reports fail and LoadScores returns no scores until
		/// Authenticate runs again.
		/// </summary>
		public void SignOut() { user.authenticated = false; }

		/// <summary>
		/// Scores stay in this static dictionary, keeping each player's best; the plugin sends them
		/// to Google Play Games instead.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated) { callback(false); return; }
			if (!leaderboards.ContainsKey(board))
				leaderboards[board] = new Dictionary<string, long>();
			long best;
			if (!leaderboards[board].TryGetValue(user.id, out best) || score > best)
				leaderboards[board][user.id] = score;
			callback(true);
		}

		// Best score first, ranks from 1.
		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Dictionary<string, long> board;
			if (!user.authenticated || !leaderboards.TryGetValue(leaderboardID, out board)) { callback(new IScore[0]); return; }
			callback(board.OrderByDescending(s => s.Value)
				.Select((s, i) => (IScore)new PlayGamesScore(s.Key, s.Value, i + 1)).ToArray());
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated) { callback(false); return; }
			double done;
			if (!achievements.TryGetValue(achievementID, out done) || progress > done)
				achievements[achievementID] = progress;
			callback(true);
		}

		/// <summary>
		/// Shows nothing in this stub, and SetDefaultLeaderboardForUI stores nothing; the plugin
		/// opens the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI() { }
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; set; }
		/// <summary>
		/// Always the same id in this stub, while the plugin reports the signed-in account's id.
		/// </summary>
		public string id { get { return "local-player"; } }

		/// <summary>
		/// Signs in at once and always reports success, whereas the plugin signs in through the
		/// service and can report failure.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	public class PlayGamesScore : IScore
	{
		public PlayGamesScore(string userID, long value, int rank)
		{
			this.userID = userID; this.value = value; this.rank = rank;
		}
		public string userID { get; private set; }
		public long value { get; private set; }
		public int rank { get; private set; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			/// <summary>
			/// Ignored, as is the configuration in InitializeInstance: saved games always work
			/// here, unlike the plugin, where they must be enabled.
			/// </summary>
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, AuthenticationError, BadInputError }

	// One device writes, so there are no conflicts to resolve.
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		string Description { get; }
		bool IsOpen { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	public struct SavedGameMetadataUpdate
	{
		public bool IsDescriptionUpdated;
		public string UpdatedDescription;

		public class Builder
		{
			string description;
			public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { IsDescriptionUpdated = description != null, UpdatedDescription = description }; }
		}
	}

	public class SavedGameMetadata : ISavedGameMetadata
	{
		public string Filename { get; set; }
		public string Description { get; set; }
		public bool IsOpen { get; set; }
	}

	// The saved games in memory: file name -> data and description. A file never written reads as null.
	public class SavedGameClient : ISavedGameClient
	{
		public static Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public static Dictionary<string, string> descriptions = new Dictionary<string, string>();
		readonly ILocalUser user;

		public SavedGameClient(ILocalUser user) { this.user = user; }

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			string description;
			descriptions.TryGetValue(filename, out description);
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata { Filename = filename, Description = description, IsOpen = true });
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
			byte[] data;
			files.TryGetValue(metadata.Filename, out data);
			completedCallback(SavedGameRequestStatus.Success, data == null ? null : (byte[])data.Clone());
		}

		// Writing closes the file; the callback gets its metadata back, closed.
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameMetadata m = (SavedGameMetadata)metadata;
			if (m == null || !m.IsOpen) { callback(SavedGameRequestStatus.BadInputError, m); return; }
			files[m.Filename] = (byte[])updatedBinaryData.Clone();
			if (updateForMetadata.IsDescriptionUpdated)
				descriptions[m.Filename] = m.Description = updateForMetadata.UpdatedDescription;
			m.IsOpen = false;
			callback(SavedGameRequestStatus.Success, m);
		}
	}
}
