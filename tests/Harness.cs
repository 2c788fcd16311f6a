// The tests' start: each test gets its own PlayerPrefs file, clean outside services, a seeded Random, a clean
// engine and the example's scene, built as the engine loads it and run a few frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using HedgehogTeam.EasyTouch;
using StuckPixel;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

// The engine is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	// The game's globals as the app first loaded them (a type initializer can't be run again).
	static readonly (FieldInfo, object)[] globals = typeof(VariablesGlobales).GetFields().Select(f => (f, f.GetValue(null))).ToArray();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		PlayerPrefs.UsePath(prefs);
		// The outside world: servers, store, ads and share records start empty, with their default answers.
		UnityPurchasing.testPays = false;
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		Advertisement.shown.Clear();
		OneSignal.subscribed = true;
		OneSignal.tags.Clear();
		OneSignal.notifications.Clear();
		PlayGamesPlatform.leaderboards.Clear();
		PlayGamesPlatform.achievements.Clear();
		SavedGameClient.files.Clear();
		SavedGameClient.descriptions.Clear();
		Everyplay.recording = false;
		Everyplay.metadata.Clear();
		Everyplay.sharingModalShown = 0;
		SPAndroidShare.permissionGranted = false;
		SPAndroidShare.shared.Clear();
		Restart();
	}

	// The app starts again on the same PlayerPrefs (and servers): a clean engine, the game's statics back to their
	// first values, then the scene. Returning() starts a returning player.
	protected static void Restart()
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(7);
		foreach (var (field, value) in globals) field.SetValue(null, value);
		Purchaser.m_StoreController = null;
		EasyTouch.current = new Gesture();
		InvDatabase.list.Clear();
		Localization.language = "English";
		GameScene.Build();
		EngineHost.Run(0.2f);
		// So the first state line a test reads holds only what changed since this start.
		Commands.Run("state");
	}

	// A returning player (the tutorial done once), the app started again.
	protected static void Returning()
	{
		PlayerPrefs.SetInt("TutorialCount", 1);
		Restart();
	}

	// Plays the example's commands ("tap", "swipe left", "wait 2", "click Type.Method args", "state"); returns
	// the last one's state line.
	protected static string Do(params string[] commands)
	{
		string line = null;
		foreach (string c in commands) line = Commands.Run(c);
		return line;
	}

	// A long wait in 0.1 s frames, where the frame length doesn't matter (EngineHost.Run steps 1/30 s).
	protected static void Pass(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 10); i > 0; i--) EngineHost.Step(0.1f);
	}

	public void Dispose() => File.Delete(prefs);
}
