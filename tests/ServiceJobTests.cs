// The game's jobs 23-33: saving and the outside services (cloud, sign-in, push, recording, share), sound,
// panels, then the samples that sit outside the game's scene (maze, touch, inventory, visual helpers), each on
// the small object a scene would give it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using HedgehogTeam.EasyTouch;
using SocialServices;
using StuckPixel;
using UnityEngine;
using Xunit;

public class ServiceJobTests : GameTest
{
	// The run's end saves the progress on disk, a restart reads it back; the first sign-in (in the options)
	// uploads it; a new device (empty PlayerPrefs) gets it from the cloud at its own first sign-in, and saves it.
	[Fact]
	public void Job23_SaveAndCloudSync()
	{
		Returning();
		Assert.False(Market.heads[5].unlocked);
		Market.heads[5].unlocked = true;
		VirtualCurrency.instance.currency = 321;
		LoseRun();
		Assert.Empty(SavedGameClient.files);
		Restart();
		Assert.True(Market.heads[5].unlocked);
		Assert.Equal(321, VirtualCurrency.instance.currency);

		Do("click OptionsController.ShowOptions", "wait 0.6", "click GoogleSyncController.SyncWithGoogle");
		string progress = CrossyRobotDataManager.instance.ToString();
		Assert.Equal(progress, CrossyRobotDataManager.FromBytes(SavedGameClient.files["game-progress-file"]));

		string device = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		try
		{
			PlayerPrefs.UsePath(device);
			Restart();
			Assert.Equal(150, VirtualCurrency.instance.currency);
			Do("click OptionsController.ShowOptions", "wait 0.6", "click GoogleSyncController.SyncWithGoogle");
			Assert.Equal(progress, CrossyRobotDataManager.instance.ToString());
			Assert.Equal(321, PlayerPrefs.GetInt(VirtualCurrency.key));
			Assert.Equal("true", OneSignal.tags["LoadedFromCloud"]);
		}
		finally { File.Delete(device); }
	}

	// A run ended signed out posts nothing; the first sign-in posts its score and the distance achievements it
	// reached and reads the rank; the next launch signs in by itself, and its run's end posts again; signing out
	// in the options shows the sign-in button again.
	[Fact]
	public void Job24_SignInLeaderboardAchievements()
	{
		Dictionary<string, long> board = PlayGamesPlatform.leaderboards["LEADERBOARD_ID"] = new Dictionary<string, long> { ["rival"] = 30 };
		Returning();
		Do("tap");
		ScoreManager.instance.currentScore = 25; // as if 25 floors were climbed
		Pass(20);
		Assert.Equal(GameController.GameState.Finished, GameController.instance.gState);
		Assert.Single(board);
		Do("click OptionsController.ShowOptions", "wait 0.6", "click GoogleSyncController.SyncWithGoogle");
		Assert.Equal(25, board[Social.localUser.id]);
		Assert.Equal(new[] { "5", "10", "20" }, PlayGamesPlatform.achievements.Keys.Select(k => k.Replace("ACHIEVEMENT_ID_DISTANCE_", "")));
		Assert.Equal(2, VariablesGlobales.ranking);

		Restart();
		Assert.True(GameManager.instance.Authenticated);
		Assert.Equal(2, VariablesGlobales.ranking);
		Do("tap");
		ScoreManager.instance.currentScore = 40;
		Pass(20);
		Assert.Equal(40, board[Social.localUser.id]);
		Assert.Equal(1, VariablesGlobales.ranking);
		Do("click OptionsController.ShowOptions", "wait 1", "click GameManager.SignOut");
		Assert.False(GameManager.instance.Authenticated);
		Assert.True(OptionsController.instance.sign_in_button.activeSelf);
		Assert.False(OptionsController.instance.sign_out_button.activeSelf);
	}

	// A new version's first start sends the tags, asks for a rating again and resends the boss count; opening a
	// gift posts the reminder for the next gift's wait, only while subscribed.
	[Fact]
	public void Job25_PushNotifications()
	{
		PlayerPrefs.SetString("CurrentVersion", "0.9");
		PlayerPrefs.SetInt("ClickedToRate", 1);
		PlayerPrefs.SetInt("BossDefeatedCount", 3);
		Restart();
		Assert.Equal("1.0", OneSignal.tags["CurrentVersion"]);
		Assert.Equal("3", OneSignal.tags["BossDefeatedCount"]);
		Assert.False(PlayerPrefs.HasKey("ClickedToRate"));
		PlayerPrefs.SetInt("ClickedToRate", 1);
		OneSignal.tags.Clear();
		Returning();
		Assert.True(PlayerPrefs.HasKey("ClickedToRate"));
		Assert.False(OneSignal.tags.ContainsKey("BossDefeatedCount"));

		// Gifts come due while the runs go on.
		void OpenGift()
		{
			EngineHost.Step(900);
			LoseRun();
			Do("click GiftWidget.OnGiftButtonClick", "click GiftController.OnOpenGift", "wait 2");
		}
		OpenGift();
		Dictionary<string, object> reminder = Assert.Single(OneSignal.notifications);
		Assert.Equal(new List<string> { OneSignal.userId }, reminder["include_player_ids"]);
		Do("click GiftController.CloseWindow", "click OptionsController.ShowOptions", "wait 0.6", "click OptionsController.ChangeSubscription",
			"click OptionsController.HideOptions", "wait 0.6", "click FinishController.OnRestart", "wait 0.2");
		Assert.False(VariablesGlobales.isSubscribed);
		OpenGift();
		Assert.Single(OneSignal.notifications);
	}

	// The record button starts the run recording; the run's end stops it and tags it with the floors climbed;
	// the finish screen's widget opens the sharing screen.
	[Fact]
	public void Job26_VideoRecording()
	{
		Returning();
		Do("click EveryPlayController.StartRecording");
		Assert.True(Everyplay.recording);
		Assert.Equal(GameController.GameState.Playing, GameController.instance.gState);
		for (int row = 0; row < 16; row++) Do("tap");
		Assert.Equal(1, Robot.currentHeight);
		Pass(15);
		Assert.Equal(GameController.GameState.Finished, GameController.instance.gState);
		Assert.False(Everyplay.recording);
		Assert.Equal(1, Everyplay.metadata["floors"]);
		Do("click EveryPlayWidget.OnWatchButtonClick");
		Assert.Equal(1, Everyplay.sharingModalShown);
	}

	// A won challenge takes a photo; closing its window shares it, asking for the permission first and sharing on
	// the app's resume. The sample TestShare shares at once when allowed.
	[Fact]
	public void Job27_Share()
	{
		WinSkinChallenge();
		Do("click ChallengesController.CloseWindow");
		Assert.Empty(SPAndroidShare.shared);
		Assert.True(SPAndroidShare.permissionGranted);
		Assert.False(ShareController.instance.photoPanel.activeSelf);
		EngineHost.Broadcast("OnApplicationPause", true);
		EngineHost.Broadcast("OnApplicationPause", false);
		Do("wait 0.1");
		Assert.Equal("Challenge completed!\nLook at my robot!", Assert.Single(SPAndroidShare.shared));

		new GameObject("TestShare").AddComponent<TestShare>();
		Do("wait 1.1");
		Assert.Equal("Check this!\nLook at my score!", SPAndroidShare.shared.Last());
	}

	// The run's music fades in; water sounds up next to a portal row and down away from it; the battery's clips
	// come from their groups; at the end the music fades out and stops.
	[Fact]
	public void Job28_SoundAndMusic()
	{
		Returning();
		AudioSource music = MusicManager.instance.musicSource, water = WaterSoundManager.instance.GetComponent<AudioSource>();
		Do("tap");
		Assert.Contains("gameplayMusic", AudioSource.played);
		Assert.InRange(music.volume, 0.05f, 0.5f);
		// The row after next is made of portals.
		foreach (Block b in TerrainBuilder.instance.GetFloorByHeight(0).rows[Robot.currentBlockInfo.row + 2].blocks) b.cubeType = TerrainBuilder.CubeTypes.portal;
		Do("tap", "wait 2");
		Assert.Equal(1f, music.volume);
		Assert.Equal(0.3f, water.volume);
		Do("tap", "tap", "tap", "wait 2");
		Assert.Equal(0f, water.volume);

		Pass(20);
		Assert.Contains("lowBattery", AudioSource.played);
		Assert.Contains("dieBattery", AudioSource.played);
		Assert.Equal(0f, music.volume);
		Assert.False(music.isPlaying);
	}

	// Credits and purchasing open and close over the options (the state kept); the restore purchases button is
	// hidden on this platform; signing in from the options shows the sign-out button; the pause panel comes and
	// goes with the pause button.
	[Fact]
	public void Job29_Panels()
	{
		Returning();
		Do("click OptionsController.ShowOptions", "wait 1");
		Assert.Equal(GameController.GameState.Options, GameController.instance.gState);
		foreach (var (show, close, content) in new[] {
			("CreditsController.ShowCredits", "CreditsController.OnCloseCredits", CreditsController.instance.content),
			("Purchasing.ShowPurchasing", "Purchasing.OnClosePurchasing", Purchasing.instance.content) })
		{
			Do("click " + show);
			Assert.True(content.activeSelf);
			Do("click " + close, "wait 1.1");
			Assert.False(content.activeSelf);
			Assert.Equal(GameController.GameState.Options, GameController.instance.gState);
		}
		Assert.Equal("RestorePurchasesController.ShowRestorePurchases: not shown", Do("click RestorePurchasesController.ShowRestorePurchases"));

		Do("click GoogleSyncController.SyncWithGoogle");
		Assert.True(OptionsController.instance.sign_out_button.activeSelf);
		Do("click OptionsController.HideOptions", "wait 1");
		Assert.Equal(GameController.GameState.WaitingToStart, GameController.instance.gState);

		Do("tap", "click PauseController.OnPauseButton");
		Assert.True(PauseController.instance.content.activeSelf);
		Assert.Equal("dr_pause_play", PauseController.instance.button.normalSprite);
		Do("click PauseController.OnPauseButton");
		Assert.False(PauseController.instance.content.activeSelf);
	}

	// A 0/1 grid (rows from the second size, columns from the first) with a zero border and some wall.
	[Fact]
	public void Job30_Maze()
	{
		int[,] grid = new GameObject("Maze").AddComponent<Maze>().GenerateMaze(12, 9);
		Assert.Equal(11, grid.GetLength(0));
		Assert.Equal(14, grid.GetLength(1));
		var cells = grid.Cast<int>().ToList();
		Assert.All(cells, c => Assert.InRange(c, 0, 1));
		Assert.Contains(1, cells);
		for (int i = 0; i < 11; i++)
			for (int j = 0; j < 14; j++)
				if (i == 0 || j == 0 || i == 10 || j == 13) Assert.Equal(0, grid[i, j]);
	}

	// Touch samples on a little scene of their own: a camera, the touch object with the samples, two cubes.
	[Fact]
	public void Job31_TouchSamples()
	{
		EngineHost.Reset();
		var log = new List<string>();
		Application.LogCallback keep = (message, trace, type) => log.Add(message);
		Application.logMessageReceived += keep;
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		var touch = new GameObject("EasyTouch");
		touch.AddComponent<EasyTouch>();
		touch.AddComponent<BasicSwipe>();
		CubeSelect select = touch.AddComponent<CubeSelect>();
		MultiCameraUI cameras = touch.AddComponent<MultiCameraUI>();
		cameras.cam2 = cam;
		MultiLayerUI layers = touch.AddComponent<MultiLayerUI>();
		Renderer a = Cube(0), b = Cube(2);
		Color blue = new Color(60f / 255f, 143f / 255f, 201f / 255f);
		try
		{
			Do("swipe right");
			Assert.Equal(new[] { "Start Swipe", "Swipe End Right" }, log);
			Tap(cam, a);
			Assert.Equal(Color.red, a.material.color);
			Tap(cam, b);
			Assert.Equal((blue, Color.red), (a.material.color, b.material.color));
			// Unseen without its camera, then on an unpickable layer.
			cameras.AddCamera2(false);
			Tap(cam, a);
			layers.Layer1(false);
			cameras.AddCamera2(true);
			Tap(cam, a);
			Assert.Equal(Color.red, b.material.color);
			layers.Layer1(true);
			Tap(cam, a);
			Assert.Equal((Color.red, blue), (a.material.color, b.material.color));
		}
		finally
		{
			Application.logMessageReceived -= keep;
			UnityEngine.Object.Destroy(select); // lets go of the static tap event
			EngineHost.Step();
			EasyTouch.Set3DPickableLayer(-1);
		}
	}

	static Renderer Cube(float x)
	{
		GameObject g = Drawn("Cube");
		g.AddComponent<BoxCollider>();
		g.layer = 8;
		g.transform.position = new Vector3(x, 0, 0);
		return g.GetComponent<Renderer>();
	}

	static void Tap(Camera cam, Renderer target)
	{
		Vector3 v = cam.WorldToViewportPoint(target.transform.position);
		var screen = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
		Input.SetPointer(screen, true);
		EngineHost.Step();
		Input.SetPointer(screen, false);
		EngineHost.Step();
	}

	// The equipment the samples fill: items by id at start, a random one by a click.
	[Fact]
	public void Job32_InventorySamples()
	{
		EngineHost.Reset();
		var sword = new InvBaseItem { id = 10, slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 };
		var shield = new InvBaseItem { id = 11, slot = InvBaseItem.Slot.Shield };
		new GameObject("Weapons").AddComponent<InvDatabase>().items.Add(sword);
		new GameObject("Armour").AddComponent<InvDatabase>().items.Add(shield);
		var hero = new GameObject("Hero");
		hero.AddComponent<EquipItems>().itemIDs = new[] { 10, 11, 99 };
		EngineHost.Step();
		InvEquipment equipment = hero.GetComponent<InvEquipment>();
		Assert.False(hero.GetComponent<EquipItems>());
		Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem);
		Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 3, 5);
		Assert.Same(shield, equipment.GetItem(InvBaseItem.Slot.Shield).baseItem);

		InvGameItem first = equipment.GetItem(InvBaseItem.Slot.Weapon);
		var random = new GameObject("Button").AddComponent<EquipRandomItem>();
		random.equipment = equipment;
		random.SendMessage("OnClick");
		InvGameItem weapon = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.NotSame(first, weapon);
		Assert.Same(sword, weapon.baseItem);
	}

	static GameObject Drawn(string name)
	{
		var g = new GameObject(name);
		g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		return g;
	}

	// Helpers that move things frame by frame: scrolling UVs, spinning, panning to the pointer, particles kept
	// on a curve, the market camera framing the robot, the battery flying to the bar.
	[Fact]
	public void Job33_MovingHelpers()
	{
		Returning();
		Do("tap"); // the battery bar shows in a run
		GameObject uv = Drawn("uv");
		uv.AddComponent<AnimateUVs>();
		var spin = new GameObject("spin");
		spin.transform.eulerAngles = new Vector3(10, 0, 0);
		spin.AddComponent<Rotate>();
		var pan = new GameObject("pan");
		pan.AddComponent<PanWithMouseWorld>();
		ParticleSystem particles = new GameObject("particles").AddComponent<ParticleSystem>();
		CustomParticlesMove onCurve = particles.gameObject.AddComponent<CustomParticlesMove>();
		onCurve.xCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(4, 8, 0, 0));
		particles.SetParticles(new[] { 1f, 3f }.Select(y => new ParticleSystem.Particle { position = new Vector3(9, y, 0), remainingLifetime = 9 }).ToArray(), 2);
		Input.SetPointer(new Vector3(Screen.width, Screen.height / 2f, 0), false);
		EngineHost.Run(3);
		Assert.Equal(Time.time * 0.5f % 1, uv.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
		Assert.InRange((spin.transform.eulerAngles - new Vector3(10, 300, 0)).magnitude, 0, 0.01f);
		Assert.Equal(5f, pan.transform.eulerAngles.y, 2);
		var moved = new ParticleSystem.Particle[2];
		particles.GetParticles(moved);
		Assert.All(moved, p => Assert.Equal(onCurve.xCurve.Evaluate(p.position.y), p.position.x, 4));

		MarketCameraByCharacterHeight market = MarketController.instance.marketCamera;
		market.CenterCamera();
		EngineHost.Run(0.6f);
		float size = RobotCreator.instance.GetSize();
		Assert.Equal(market.fovBySize.Evaluate(size), market.GetComponent<Camera>().fieldOfView, 4);
		Assert.Equal(RobotCreator.instance.legsMesh.transform.position.y + size / 2, market.centerPivot.position.y, 4);

		BatteryBarBehaviour bar = TimerController.instance.battery;
		List<PoolItem> pool = PoolManager.instance.GetPool("batteryEffect").items;
		bar.OnTakeBattery(Robot.transform);
		var icons = new List<string>();
		for (int i = 0; i < 900 && pool.Count == 0; i++)
		{
			EngineHost.Step();
			icons.Add(bar.batterySprite.spriteName);
		}
		Assert.Contains("dr_energia_pila_cargado", icons);
		Assert.Equal("dr_energia_pila", icons.Last());
		Assert.Single(pool);
	}

	// Helpers that blink on a timer until stopped, and those that set things once: a renderer shown, a cull
	// distance, shadows, layers, the log drawn on screen.
	[Fact]
	public void Job33_BlinkingAndSettingHelpers()
	{
		var button = new GameObject("button");
		button.SetActive(false);
		var flicker = button.AddComponent<ButtonBackgroundFlickering>();
		flicker.background = button.AddComponent<UISprite>();
		flicker.normalSpriteName = "normal";
		flicker.flickerSpriteName = "flicker";
		var highlight = new GameObject("widget").AddComponent<WidgetHighlight>();
		highlight.background = highlight.gameObject.AddComponent<UISprite>();
		highlight.normalColor = Color.white;
		highlight.flickerColor = Color.red;
		button.SetActive(true);
		highlight.StartHighLight();
		var seen = new List<(string, Color)>();
		for (int i = 0; i < 90; i++)
		{
			if (i == 60)
			{
				button.SetActive(false);
				highlight.StopHighLight();
			}
			EngineHost.Step();
			seen.Add((flicker.background.spriteName, highlight.background.color));
		}
		// Each toggles every half second for 2 s, then holds.
		Assert.InRange(seen.Take(61).Zip(seen.Skip(1)).Count(p => p.First.Item1 != p.Second.Item1), 3, 4);
		Assert.InRange(seen.Take(61).Zip(seen.Skip(1)).Count(p => p.First.Item2 != p.Second.Item2), 3, 4);
		Assert.Single(seen.Skip(60).Distinct());

		GameObject shown = Drawn("shown");
		shown.GetComponent<Renderer>().enabled = false;
		shown.AddComponent<ActivateSelf>();
		new GameObject("cull").AddComponent<LayerUtility>().cullLayer = 9;
		var parent = new GameObject("parent");
		new GameObject("child").transform.parent = parent.transform;
		var log = new GameObject("log");
		log.AddComponent<Reporter>();
		log.AddComponent<ReporterGUI>();
		LightsController.instance.SetShadows(false);
		Debug.Log("hello");
		EngineHost.Step();
		Assert.True(shown.GetComponent<Renderer>().enabled);
		Assert.Equal(15f, Camera.main.layerCullDistances[9]);
		Assert.Equal(15f, Camera.main.layerCullDistances.Sum());
		Assert.EndsWith("hello", log.GetComponent<Reporter>().shownText);
		Assert.All(LightsController.instance.lights, l => Assert.Equal(LightShadows.None, l.shadows));
		parent.SetLayer(5);
		parent.SetLayer(6, false);
		Assert.Equal((6, 5), (parent.layer, parent.transform.GetChild(0).gameObject.layer));
	}
}
