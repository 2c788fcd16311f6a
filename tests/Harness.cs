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

	protected static RobotController Robot => RobotController.instance;
	protected static MarketContentController Market => MarketContentController.instance;
	protected static TimerController Timer => TimerController.instance;
	protected static Block At => Robot.currentBlockInfo;
	protected static FloorCubeInfo Floor => TerrainBuilder.instance.GetFloorByHeight(Robot.currentHeight);
	protected static int Row(Component c) => Mathf.RoundToInt(c.transform.position.z);
	protected static int Col(Component c) => Mathf.RoundToInt(c.transform.position.x);

	// Floors built from now on get only these traps.
	protected static void Traps(params TrapType[] traps)
	{
		if (traps.Length > 0) TerrainBuilder.instance.trapTypes = traps.ToList();
	}

	// Swipes along the row to the column (screen sides swap on floors seen from the other side).
	protected static void ToColumn(int column)
	{
		for (int i = 0; i < 6 && At.column != column; i++)
			Do("swipe " + ((column > At.column) == TerrainBuilder.instance.initialCameraConfiguration ? "right" : "left"));
	}

	// Taps forward until the robot stands on the row.
	protected static void ToRow(int row)
	{
		for (int i = 0; i < 20 && At.row != row && Robot.mState != RobotController.CrossyControllerState.Dead; i++) Do("tap");
	}

	// Walks to the next floor, by the floor's battery when it has one.
	protected static void ClimbTo(int height)
	{
		for (int h = Robot.currentHeight; h < height; h++)
		{
			BatteryBehaviour battery = Floor.contents.OfType<BatteryBehaviour>().FirstOrDefault(b => b && b.gameObject.activeSelf);
			if (battery) ToColumn(Col(battery));
			for (int i = 0; i < 20 && Robot.currentHeight == h; i++) Do("tap");
		}
	}

	// A run started and left idle until the battery is flat: the finish screen (or the rate prompt) shows.
	protected static void LoseRun()
	{
		Do("tap");
		Pass(16);
	}

	// After a lost run, the finish screen's offer (a video widget's button) restarts the scene in its mode,
	// and a tap starts the run; floors ahead get falling blocks only.
	protected static void Offer(string button)
	{
		LoseRun();
		Do("click " + button, "wait 0.2", "tap");
		Traps(TrapType.Fall);
	}

	// A returning player's free skin challenge, climbed to its floor: won, its chest window shows.
	protected static void WinSkinChallenge()
	{
		Returning();
		Offer("SkinChallengeVideoWidget.OnPlaySkinChallenge");
		ClimbTo(5);
		Do("wait 3");
	}

	public void Dispose() => File.Delete(prefs);
}
