// The scene the game's scripts expect, built as the engine would load it: the kept managers once, then the scene
// objects with their serialized references and values, and a prefab for every pool PoolManager spawns from.
// A scene holds an object for each UI reference; Fill gives every unset one a fresh child holding it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, then wakes it. Root creates each scene object inactive, holding
/// its components, and records it in roots and its components in parts; Sub adds named children
/// whose components join parts. While the prefab flag is set, Prefabs makes pooled objects under an
/// inactive parent and registers each with the PoolManager. Fill then gives every unset public
/// reference a value through Make: a fresh child for objects, the scene's component for a game
/// type, or a new library component. Activate fills the parts, wakes the roots in order and clears
/// both lists, so the managers built on the first Build are woken before the rest exists. The
/// collected watched objects and buttons are exposed to other code.
/// </summary>
public static class GameScene
{
	// Objects that start hidden (panels, labels, arrows) and the widgets: what the commands report as shown.
	public static readonly List<GameObject> watched = new List<GameObject>();
	// The buttons the scene wires (a pooled prefab's among them).
	public static readonly List<UIClick> buttons = new List<UIClick>();

	// Scene roots in load order (Awake and Start run in it) and their parts: a src-typed reference points at the part
	// of its type. Prefab parts link nothing: their references are set when spawned.
	static readonly List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// Filled by Root always and by Sub only outside prefabs; Make links a game-typed field to the
	/// first entry whose type matches.
	/// </summary>
	static readonly List<Component> parts = new List<Component>();
	/// <summary>
	/// True only while Prefabs runs. It makes Child use plain names and skip hiding, stops Sub
	/// registering parts, and stops Make linking to scene parts.
	/// </summary>
	static bool prefab;
	/// <summary>
	/// Kept inactive, so the prefabs under it never wake.
	/// </summary>
	static GameObject prefabs;
	/// <summary>
	/// The PoolManager root; Prefab adds one pool per prefab to its list, so it must exist before
	/// Prefabs runs.
	/// </summary>
	static PoolManager pool;

	/// <summary>
	/// Child deactivates a child with one of these names (outside prefabs) and adds it to watched,
	/// except alertObject, which is only deactivated.
	/// </summary>
	static readonly string[] hidden = { "content", "window", "menuWindow", "photoPanel", "clickToContinueLabel", "skinRewardParent",
		"sideTutorialArrow", "sideTutorialArrow2", "alertObject", "coinReward", "completedWidgetLabel", "rewardBackgroundScale", "battery" };
	// Held on the object of the field's owner when it has one (a tween on its own widget, the source a script plays).
	static readonly string[] self = { "mTween", "audio", "audioSource", "musicSource" };
	/// <summary>
	/// Components that Child adds to a child by its name, or by "name:Type" when the child is made
	/// for a field of that type.
	/// </summary>
	static readonly Dictionary<string, Type[]> extras = new Dictionary<string, Type[]>();
	/// <summary>
	/// Clip names that Add gives an Animation, keyed by the name it is added under; any other name
	/// gets one clip of that name.
	/// </summary>
	static readonly Dictionary<string, string[]> clips = new Dictionary<string, string[]>
	{
		["chest"] = new[] { "Fall", "Open" }, ["machine"] = new[] { "Play" }, ["gift"] = new[] { "abrir" },
		["content"] = new[] { "pickUp_loop", "pickup_battery_anim" }, ["model"] = new[] { "takeBattery" },
	};

	static GameScene()
	{
		Type[] mesh = { typeof(MeshFilter), typeof(MeshRenderer) }, box = { typeof(BoxCollider) }, anim = { typeof(Animation) };
		foreach (string n in new[] { "rewardMesh", "headMesh", "bodyMesh", "legsMesh", "laserPartOne", "laserPartTwo", "luz1", "luz2" }) extras[n] = mesh;
		foreach (string n in new[] { "openRewardPosition", "videoButton", "startCollider" }) extras[n] = box;
		foreach (string n in new[] { "chest", "machine", "gift", "skinRewardParent" }) extras[n] = anim;
		// The crusher walls need both a mesh and a collider; Prefabs then sizes the colliders.
		extras["leftSide"] = extras["rightSide"] = mesh.Concat(box).ToArray();
		extras["coinReward"] = new[] { typeof(TweenAlpha), typeof(TweenScale) };
		extras["countDownLabel"] = new[] { typeof(TweenScale) };
		extras["background"] = new[] { typeof(UISprite), typeof(TweenAlpha) };
		// A child named background made for a TweenAlpha field matches both keys, so it gets
		// UISprite and TweenAlpha from the first and this BoxCollider from the second.
		extras["background:TweenAlpha"] = box;
		extras["machineButton"] = new[] { typeof(UIButton), typeof(UISprite) };
		extras["icon"] = new[] { typeof(UISprite) };
		extras["completedWidgetLabel"] = new[] { typeof(UILabel) };
		extras["effect"] = new[] { typeof(ParticleSystem) };
		extras["audio"] = new[] { typeof(AudioSource), typeof(TweenVolume) };
		extras["levelsGrid"] = new[] { typeof(UICenterOnChild) };
	}

	public static void Build()
	{
		// Registers Build itself as the scene builder.
		EngineHost.sceneBuilder = Build;
		// Both lists are static, so they are cleared to drop the previous build's objects.
		watched.Clear();
		buttons.Clear();
		// The managers keep themselves (DontDestroyOnLoad in Awake): on a reload they are still there.
		if (!CrossyRobotDataManager.instance)
		{
			// CrossyRobotDataManager.instance stays unset until this block has run, so the block
			// runs on the first Build only.
			Root<CrossyRobotDataManager>();
			Root<AudioManager>(typeof(AudioSource));
			// The music fades in from silence.
			Root<MusicManager>(typeof(AudioSource), typeof(TweenVolume)).GetComponent<TweenVolume>().from = 0;
			Root<VirtualCurrency>();
			Root<MarketContentController>();
			Root<TerrainContentController>();
			Root<OneSignalController>();
			// Wakes the managers now, so their Awake runs before anything below is created;
			// Prefabs reads TerrainContentController.instance.
			Activate();
		}

		pool = Root<PoolManager>();
		Prefabs();

		CameraMovement cam = Root<CameraMovement>(typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(8, 8, -6);
		cam.transform.rotation = Quaternion.Euler(40, -30, 0);
		cam.offset = new Vector3(5, 8, -6);
		LightsController lights = Root<LightsController>();
		// Order matters: the camera takes index 0 as the shadows light and index 1 as the other.
		lights.lights = new List<Light> { Sub<Light>(lights, "shadowsLight"), Sub<Light>(lights, "noShadowsLight") };
		cam.shadowslight = lights.lights[0].transform;
		cam.noShadowsLight = lights.lights[1].transform;
		// A bare Camera root renamed UICamera, placed on the same y of -100 as every root.
		Camera ui = Root<Camera>();
		ui.name = "UICamera";
		ui.transform.position = new Vector3(0, -100, -10);

		Root<GameController>();
		Root<RobotCreator>();
		RobotController robot = Root<RobotController>(typeof(BoxCollider));
		robot.tag = "Player";
		// Layer 8 is the one the laser trap's mask (1 << 8) tests.
		robot.gameObject.layer = 8;
		BoxCollider body = robot.GetComponent<BoxCollider>();
		body.center = new Vector3(0, 0.5f, 0);
		body.size = new Vector3(0.6f, 0.9f, 0.6f);
		robot.transform.position = Vector3.zero;
		// Before TerrainBuilder: floor contents read the map's floors.
		Root<MapController>().challenges = new[] { 5, 10, 15 }.Select(f => new ChallengeFloor { floor = f }).ToList();
		TutorialController tutorial = Root<TutorialController>();
		// One message set per message type except None. Noob gets two keys; every other type t
		// gets the single key "sign" + t.
		tutorial.messages = Enum.GetValues(typeof(TutorialController.TutorialMessageType)).Cast<TutorialController.TutorialMessageType>()
			.Where(t => t != TutorialController.TutorialMessageType.None)
			.Select(t => new TutorialMessage { type = t, messages = t == TutorialController.TutorialMessageType.Noob ? new List<string> { "signNoob1", "signNoob2" } : new List<string> { "sign" + t } })
			.ToList();
		Root<ScoreManager>();
		TimerController timer = Root<TimerController>();
		// The battery bar slides in with the tween on its parent.
		BatteryBarBehaviour bar = timer.battery = Sub<BatteryBarBehaviour>(Sub<TweenTransform>(timer, "batteryPanel"), "battery");
		// Filled now, not in the later pass, because the next line reads the bar's mBar and
		// foreground.
		Fill(bar);
		bar.mBar.foregroundWidget = bar.foreground;
		HUDController hud = Root<HUDController>();
		hud.camera2D = ui;
		// The startCollider child gets its BoxCollider from extras. At z -5 it sits in front of
		// the UI camera at z -10, and its 100 by 100 box covers the view.
		hud.startCollider = Child(hud, "startCollider");
		hud.startCollider.transform.position = new Vector3(0, -100, -5);
		hud.startCollider.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		// Before TerrainBuilder: the saved language is applied before floor 0's sign is written.
		OptionsController options = Root<OptionsController>();
		options.languages = new List<MyLanguage> { new MyLanguage { language = "English", spriteName = "flag_en" }, new MyLanguage { language = "Spanish", spriteName = "flag_es" } };
		Root<TerrainBuilder>().floorWidth = 8;
		Root<CrossyDirectionController>(typeof(EasyTouch));
		// Thirteen steps, with stepID 0 to 12.
		Root<InGameTutorialController>().steps = Enumerable.Range(0, 13).Select(i => new InGameTutorialStep { stepID = i }).ToList();
		RewardsController rewards = Root<RewardsController>();
		// Pairs of time and value, for example 8 at time 0, 4 at 10, 1 at 20 and 0 at 30, with
		// flat tangents.
		rewards.bonusByCompleteTimeCurve = Curve(0, 8, 10, 4, 20, 1, 30, 0);

		// The finish screen's widgets in their order, and the ones shown during a run.
		var finish = new List<WidgetBehaviour> { Root<BestScoreWidget>(), Root<UnlockLevelWidget>(), Root<InGameRewardsWidget>(), Root<GiftWidget>() };
		foreach (VideoWidget.BonusType type in Enum.GetValues(typeof(VideoWidget.BonusType)))
		{
			VideoWidget video = Root<VideoWidget>();
			// One widget per bonus type; for a type X the widget is named "XVideoWidget".
			video.name = type + "VideoWidget";
			video.bonusType = type;
			finish.Add(video);
		}
		finish.AddRange(new WidgetBehaviour[] { Root<RateWidget>(), Root<EveryPlayWidget>(), Root<RobotMachineWidget>() });
		Root<LevelTimeWidget>();
		Root<InGameBonusWidget>();
		Root<TutorialWidget>();
		ContinueWithVideoWidget continueWidget = Root<ContinueWithVideoWidget>();
		FinishController fin = Root<FinishController>();
		fin.finishWidgets = finish;
		// A place for every finish widget that may show.
		fin.widgetPositions = finish.Select((w, i) => new WidgetPosition { widgetPosition = new Vector3(0, 500 - 100 * i, 0) }).ToList();

		PauseController pause = Root<PauseController>();
		Root<TransitionController>();
		Root<StartGamePanel>();
		MarketController market = Root<MarketController>();
		market.buyButtons = new List<BuySkinButton>();
		foreach (SkinPartType type in Enum.GetValues(typeof(SkinPartType)))
		{
			// One button per skin part type, named "buy" plus the type, each with a UIButton and a
			// UISprite.
			BuySkinButton button = Sub<BuySkinButton>(market, "buy" + type);
			Add(button.gameObject, typeof(UIButton), null);
			Add(button.gameObject, typeof(UISprite), null);
			button.type = type;
			market.buyButtons.Add(button);
		}
		Add(Sub<MarketCameraByCharacterHeight>(market, "marketCamera").gameObject, typeof(Camera), null);
		MachineController machine = Root<MachineController>();
		// The same list instance goes to both the controller and the widget.
		var giftTimes = new List<int> { 5, 15, 30, 60, 120 };
		GiftController gift = Root<GiftController>();
		gift.giftTimes = giftTimes;
		((GiftWidget)finish[3]).giftTimes = giftTimes;
		ChallengesController challenges = Root<ChallengesController>();
		UnlockLevelsController unlock = Root<UnlockLevelsController>();
		unlock.floorCountToUnlockLevels = new List<int> { 10, 20, 30, 40, 50, 60 };
		// The worlds' cards sit in the window.
		unlock.content = Child(unlock, "content");
		// The grid is a child of the window's content, which gets a UIPanel.
		unlock.levelsGrid = Sub<UIGrid>(Add(unlock.content, typeof(UIPanel), null), "levelsGrid");
		unlock.items = new List<GameObject> { Child(unlock, "item0"), Child(unlock, "item1") };
		// Three positions at local x = 3i - 3, that is -3, 0 and 3.
		unlock.positions = Enumerable.Range(0, 3).Select(i => { Transform t = Child(unlock, "position" + i).transform; t.localPosition = new Vector3(3 * i - 3, 0, 0); return t; }).ToList();
		BossModeController boss = Root<BossModeController>();
		boss.bossLifeBehaviour = Sub<BossBatteryBehaviour>(boss, "bossLife");
		RateController rate = Root<RateController>();
		EveryPlayController everyPlay = Root<EveryPlayController>();
		Root<Purchaser>();
		Purchasing purchasing = Root<Purchasing>();
		RestorePurchasesController restore = Root<RestorePurchasesController>();
		CreditsController credits = Root<CreditsController>();
		GoogleSyncController sync = Root<GoogleSyncController>();
		Root<ShareController>();
		Root<PhotoCamera>(typeof(Camera)).GetComponent<Camera>().enabled = false;
		FinishSpecialRewardWindow boxes = Root<FinishSpecialRewardWindow>();
		Root<WaterSoundManager>(typeof(AudioSource)).GetComponent<AudioSource>().volume = 0;
		// Every widget's object is watched, alongside the hidden panels.
		watched.AddRange(parts.OfType<WidgetBehaviour>().Select(w => w.gameObject));
		// Must come before the buttons, which read references that only this pass creates. The
		// later pass in Activate skips fields that are already set.
		foreach (Component c in parts.ToArray()) Fill(c);

		// The buttons, each on the object that shows it (moved into its window where the window shows it).
		Button(hud.marketButtonWidget.gameObject, "HUDController.ShowMenu");
		Button(hud.optionsButtonWidget.gameObject, "OptionsController.ShowOptions");
		Button(unlock.buttonTween.gameObject, "UnlockLevelsController.ShowUnlockLevelsWindow");
		Button(everyPlay.recordButton.gameObject, "EveryPlayController.StartRecording");
		Button(pause.button.gameObject, "PauseController.OnPauseButton");
		Button(hud.menuWindow, "HUDController.CloseMenu");
		// One button per step and skin part type, each calling "MarketController.Show" + step +
		// type on the menu window.
		foreach (string step in new[] { "Next", "Previous" })
			foreach (SkinPartType type in Enum.GetValues(typeof(SkinPartType)))
				Button(hud.menuWindow, "MarketController.Show" + step + type);
		foreach (BuySkinButton buy in market.buyButtons)
			Button(buy.gameObject, "BuySkinButton.OnBuySkin", hud.menuWindow);
		// Every toggle is another UIClick on the same window object, because Button always adds a
		// new component.
		foreach (string toggle in new[] { "HideOptions", "ChangeMusicState", "ChangeSoundState", "ChangeShadowsState", "ChangeLanguage", "ChangeSubscription", "EnableTutorial" })
			Button(options.window, "OptionsController." + toggle);
		Button(options.window, "CreditsController.ShowCredits");
		Button(options.window, "Purchasing.ShowPurchasing");
		Button(options.restorePurchasesButton, "RestorePurchasesController.ShowRestorePurchases", options.window);
		Button(options.sign_in_button, "GoogleSyncController.SyncWithGoogle", options.window);
		Button(options.sign_out_button, "SocialServices.GameManager.SignOut", options.window);
		Button(credits.content, "CreditsController.OnCloseCredits");
		Button(purchasing.content, "Purchasing.OnClosePurchasing");
		Button(restore.content, "RestorePurchasesController.OnCloseRestorePurchases");
		Button(sync.content, "GoogleSyncController.SyncWithGoogle");
		Button(sync.background.gameObject, "GoogleSyncController.OnContinue", sync.content);
		Button(rate.content, "RateController.RateGame");
		Button(rate.background.gameObject, "RateController.OnContinue", rate.content);
		Button(fin.options.gameObject, "FinishController.OnRestart");
		Button(fin.options.gameObject, "OptionsController.ShowOptions");
		foreach (VideoWidget video in finish.OfType<VideoWidget>())
			Button(video.videoButton, "VideoWidget.ShowVideo");
		Button(finish.OfType<VideoWidget>().Single(v => v.bonusType == VideoWidget.BonusType.SkinChallenge).playButton, "VideoWidget.OnPlaySkinChallenge");
		Button(continueWidget.videoButton, "ContinueWithVideoWidget.ShowVideo");
		Button(finish.OfType<UnlockLevelWidget>().Single().unlockLevelsButton, "UnlockLevelsController.ShowUnlockLevelsWindow");
		Button(finish.OfType<InGameRewardsWidget>().Single().openButton, "InGameRewardsWidget.OpenWindow");
		Button(finish.OfType<GiftWidget>().Single().giftButton, "GiftWidget.OnGiftButtonClick");
		Button(finish.OfType<RateWidget>().Single().rateButton, "RateWidget.RateGame");
		Button(finish.OfType<EveryPlayWidget>().Single().gameObject, "EveryPlayWidget.OnWatchButtonClick");
		Button(finish.OfType<RobotMachineWidget>().Single().machineButton, "RobotMachineWidget.OnMachineButtonClick");
		Button(machine.machineButton, "MachineController.OnPayForReward", machine.content);
		Button(machine.rewardBackgroundScale.gameObject, "MachineController.OnContinueOpeningRewards");
		Button(machine.content, "MachineController.CloseWindow");
		Button(gift.openRewardPosition.gameObject, "GiftController.OnOpenGift", gift.content);
		Button(gift.rewardBackgroundScale.gameObject, "GiftController.OnContinue");
		Button(gift.content, "GiftController.CloseWindow");
		Button(challenges.openRewardPosition.gameObject, "ChallengesController.OnOpenReward", challenges.content);
		Button(challenges.rewardBackgroundScale.gameObject, "ChallengesController.OnContinue");
		Button(challenges.content, "ChallengesController.CloseWindow");
		Button(boxes.content, "FinishSpecialRewardWindow.OnOpenBox");
		Button(boxes.content, "FinishSpecialRewardWindow.OnContinue");
		Button(unlock.content, "UnlockLevelsController.OnUnlockRandomLevel");
		Button(unlock.content, "UnlockLevelsController.OnCloseUnlockLevelsWindow");
		// Last, so a tap that starts the run is not also read as the first hop.
		Button(hud.startCollider, "GameController.StartMoving").uiCamera = ui;
		// Wakes the roots added since the managers, in creation order.
		Activate();
	}

	// A button on the object (moved under its window, if given) calling the handler, "Type.Method".
	static UIClick Button(GameObject holder, string handler, GameObject window = null)
	{
		// Reparenting happens before the component is added, so a later window move carries the
		// button with it.
		if (window) holder.transform.parent = window.transform;
		UIClick button = holder.AddComponent<UIClick>();
		button.handler = handler;
		buttons.Add(button);
		return button;
	}

	// A prefab for every pool name src/ spawns, with the components its spawner reads.
	static void Prefabs()
	{
		// Set while the prefabs are built and cleared at the end, so the scene roots built after
		// this are unaffected.
		prefab = true;
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		// One cube prefab per CubeTypes name, called name + "_cube".
		foreach (string type in Enum.GetNames(typeof(TerrainBuilder.CubeTypes)))
			Cube(Prefab(type + "_cube"));
		// One model prefab per world in TerrainContentController, called worldName +
		// "_maqueta_prefab".
		foreach (WorldType world in TerrainContentController.instance.worlds)
			Prefab(world.worldName + "_maqueta_prefab", typeof(MeshRenderer));
		foreach (string name in new[] { "tornillo", "faked_shadow" })
			Prefab(name, typeof(MeshRenderer));
		foreach (string name in new[] { "ExplosionEffect", "ColoredExplosion", "CurrencyEffect", "CompleteChallengeEffect", "cakeExplosion", "startLaserEffect", "startPistolaJardinEffect", "batteryEffect" })
			Prefab(name, typeof(ParticleSystem));
		Prefab("laserParticles", typeof(ParticleSystem), typeof(PoolParticleHelper));
		Prefab("warning", typeof(WarningBehaviour));
		Prefab("TutorialBlock", typeof(TutorialBlock));
		MapItem mapItem = Prefab("MapItem", typeof(MapItem)).GetComponent<MapItem>();
		mapItem.normalColor = Color.white;
		mapItem.currentFloorColor = new Color(0.3f, 0.8f, 0.3f);
		mapItem.previousFloorsColor = new Color(0.5f, 0.5f, 0.5f);
		Prefab("MapItemContent", typeof(MapItemContent));
		// The item's buyButton exists only after Prefab's Fill, so the button is wired afterwards;
		// it joins buttons like the scene's.
		Button(Prefab("UnlockLevel_Item", typeof(UnlockLevelItem)).GetComponent<UnlockLevelItem>().buyButton, "UnlockLevelItem.PurchaseLevel");
		GameObject pickUp = Prefab("PickUp_Prefab", typeof(BoxCollider));
		pickUp.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
		// The Animation is added under the name content, so its clips come from that key
		// (pickUp_loop and pickup_battery_anim). The prefab flag keeps this child visible,
		// although the name is in hidden.
		Add(Child(pickUp.transform, "content"), typeof(Animation), "content");
		Add(Child(Prefab("battery").transform, "model"), typeof(Animation), "model");

		LaserTrap_Behaviour laser = Prefab("LaserTrap", typeof(LaserTrap_Behaviour)).GetComponent<LaserTrap_Behaviour>();
		// A layer mask holding only layer 8, the robot's layer.
		laser.mLayer = 1 << 8;
		laser.normalColor = Color.red;
		laser.gardenColor = new Color(0.3f, 0.6f, 1f);
		FallTrapBehaviour fall = Prefab("FallTrap", typeof(AudioSource), typeof(TweenVolume), typeof(FallTrapBehaviour)).GetComponent<FallTrapBehaviour>();
		// The falling block is itself a tagged Block cube under the trap.
		fall.mBlock = Cube(Child(fall, "mBlock"));
		// The effect child has a ParticleSystem because extras lists the name effect.
		Prefab("KoffingTrap", typeof(AudioSource), typeof(TweenVolume), typeof(KoffingTrap_Behaviour)).GetComponent<KoffingTrap_Behaviour>().effect.GetComponent<ParticleSystem>().duration = 1.5f;
		Prefab("EspantapajarosTrap", typeof(AudioSource), typeof(TweenVolume), typeof(BoxCollider), typeof(EspantapajarosTrap_Behaviour)).GetComponent<BoxCollider>().size = new Vector3(0.6f, 1, 0.6f);
		Aplastadora_Trap_Behaviour crusher = Prefab("AplastadoraTrap", typeof(AudioSource), typeof(TweenVolume), typeof(Aplastadora_Trap_Behaviour)).GetComponent<Aplastadora_Trap_Behaviour>();
		// trapTypes is the empty list that Make created during Prefab's Fill.
		crusher.trapTypes.Add(new Mesh { name = "aplastadora_wall" });
		foreach (Transform wall in new[] { crusher.leftSide, crusher.rightSide })
		{
			// Closed, the walls meet at the floor's centre over the four free columns.
			wall.GetComponent<BoxCollider>().size = new Vector3(11.8f, 1, 2);
			wall.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		}

		// BossPrefabParent is not a key in clips, so its Animation gets one clip named after the
		// prefab, plus an empty pivot child.
		Child(Prefab("BossPrefabParent", typeof(Animation)).transform, "pivot");
		// The rate goes from 2.5 at time 0 to 1.5 at 60.
		Prefab("BombBoss_prefab", typeof(Animation), typeof(Bomb_Boss_Behaviour)).GetComponent<Bomb_Boss_Behaviour>().rateByTime = Curve(0, 2.5f, 60, 1.5f);
		Prefab("CakeBoss_prefab", typeof(Animation), typeof(Cake_Boss_Behaviour)).GetComponent<Cake_Boss_Behaviour>().rateByTime = Curve(0, 2.5f, 60, 1.5f);
		GameObject bomb = Prefab("bomb_prefab", typeof(BoxCollider), typeof(BombBehaviour));
		bomb.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
		// The curve rises from 0 to 0.6 at the midpoint and falls back to 0 at 1.
		bomb.GetComponent<BombBehaviour>().jumpCurve = Curve(0, 0, 0.5f, 0.6f, 1, 0);
		GameObject cake = Prefab("cake_prefab", typeof(MeshRenderer), typeof(BoxCollider), typeof(CakeBehaviour));
		cake.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
		cake.tag = "Cake";
		prefab = false;
	}

	static GameObject Prefab(string name, params Type[] types)
	{
		// The prefab's components are added under its name, which also picks Animation clip names,
		// and a PoolItem is always added last. Fill covers every MonoBehaviour in it, inactive
		// ones included, before the pool is registered under that same name.
		var g = new GameObject(name);
		g.transform.parent = prefabs.transform;
		foreach (Type t in types) Add(g, t, name);
		Add(g, typeof(PoolItem), null);
		foreach (Component c in g.GetComponentsInChildren<MonoBehaviour>(true)) Fill(c);
		pool.pools.Add(new Pool { name = name, prefab = g });
		return g;
	}

	/// <summary>
	/// Tags the object Block and adds a collider, a renderer and a Block component; returns the
	/// Block.
	/// </summary>
	static Block Cube(GameObject g)
	{
		g.tag = "Block";
		Add(g, typeof(BoxCollider), null);
		Add(g, typeof(MeshRenderer), null);
		return (Block)Add(g, typeof(Block), null);
	}

	// A scene root, inactive until Activate, holding the other types then T.
	static T Root<T>(params Type[] more) where T : Component
	{
		// Each root starts inactive at y -100 and goes into roots. The extra types are added
		// before T, and every added component goes into parts.
		var g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		g.transform.position = new Vector3(0, -100, 0);
		roots.Add(g);
		foreach (Type t in more.Append(typeof(T))) parts.Add(Add(g, t, null));
		return g.GetComponent<T>();
	}

	static T Sub<T>(Component owner, string name) where T : Component
	{
		// A child named name with a T on it. Outside prefabs the T becomes the scene's part for
		// that type, so unset T references link to it.
		var c = (T)Add(Child(owner, name), typeof(T), name);
		if (!prefab) parts.Add(c);
		return c;
	}

	// Fills the unset references, then wakes the roots in order.
	static void Activate()
	{
		// Iterates a copy of parts.
		foreach (Component c in parts.ToArray()) Fill(c);
		foreach (GameObject g in roots) g.SetActive(true);
		// Cleared, so the next Activate only handles roots created after this one.
		roots.Clear();
		parts.Clear();
	}

	static void Fill(Component c, int depth = 0)
	{
		// A value-type field boxes to a non-null value, so only reference fields are ever filled;
		// hidden, non-serialized and already set fields are left alone.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
			object v = Make(c, f.Name, f.FieldType, depth);
			// When Make finds nothing, such as for a string or an array, the field stays null.
			if (v != null) f.SetValue(c, v);
		}
	}

	static object Make(Component owner, string name, Type t, int depth)
	{
		// A fresh child named after the field, for both GameObject and Transform fields.
		if (t == typeof(GameObject)) return Child(owner, name);
		if (t == typeof(Transform)) return Child(owner, name).transform;
		if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
		{
			// Library parts (engine, NGUI) are the owner's own; a game part is the scene's one, if any.
			bool library = t.Namespace != null || t.Name.StartsWith("UI") || typeof(UITweener).IsAssignableFrom(t);
			if (!library && !prefab && parts.Find(t.IsInstanceOfType) is Component part) return part;
			// A game type with no scene part stays null, except these two types, which are made
			// like library parts.
			if (!library && t != typeof(OptionButtonWidget) && t != typeof(ButtonBackgroundFlickering)) return null;
			// Only mTween always goes on the owner. audio and the other self names go on the owner
			// only if it already holds that type, for example an AudioManager root made with an
			// AudioSource. Otherwise the field gets a child, which extras may equip.
			bool own = self.Contains(name) && (name == "mTween" || Get(owner.gameObject, t) != null);
			Component c = Add(own ? owner.gameObject : Child(owner, name, t), t, name);
			// Recursion fills the new component's own references, up to three levels below the
			// first owner.
			if (depth < 3) Fill(c, depth + 1);
			return c;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t))
		{
			// Other engine objects, such as meshes, materials and clips, are created through their
			// non-public constructor and named after the field; a clip gets a length of 1.
			var asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
			asset.name = name;
			if (asset is AnimationClip clip) clip.length = 1;
			return asset;
		}
		// The default curve runs linearly from (0, 0) to (1, 1).
		if (t == typeof(AnimationCurve)) return Curve(0, 0, 0.5f, 0.5f, 1, 1);
		// A list field gets an empty list of its type.
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		return null;
	}

	// A child named after its field (under a root, "Root.field"), hidden if a panel, with what the field's users read.
	static GameObject Child(Component owner, string name, Type type = null)
	{
		// A child of a root outside prefabs is named "Root.field", for example
		// HUDController.startCollider; any other child is just named field.
		var g = new GameObject(owner.transform.parent == null && !prefab ? owner.name + "." + name : name);
		g.transform.parent = owner.transform;
		g.transform.localPosition = Vector3.zero;
		if (!prefab && hidden.Contains(name))
		{
			g.SetActive(false);
			if (name != "alertObject") watched.Add(g);
		}
		// With no type given, the second key ends in a colon and never matches.
		foreach (string key in new[] { name, name + ":" + type?.Name })
			if (extras.TryGetValue(key, out Type[] more))
				foreach (Type t in more) Add(g, t, name);
		return g;
	}

	/// <summary>
	/// Only components on g itself, inactive ones included, count; a subclass of t matches too.
	/// </summary>
	public static Component Get(GameObject g, Type t) => g.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.gameObject == g && t.IsInstanceOfType(c));

	static Component Add(GameObject g, Type t, string name)
	{
		Component c = Get(g, t);
		// Adding a type that is already present returns the existing component, so overlapping
		// extras give one component each.
		if (c != null) return c;
		c = g.AddComponent(t);
		// Tweens start disabled and widgets start closed.
		if (c is UITweener tween) tween.enabled = false;
		if (c is WidgetBehaviour widget) widget.state = WidgetBehaviour.WidgetState.CLOSED;
		if (c is Animation a)
			foreach (string n in clips.TryGetValue(name ?? "", out string[] list) ? list : new[] { name ?? g.name })
			{
				var clip = new AnimationClip { name = n, length = 1 };
				// The first clip becomes the default clip, and the rest are added by name.
				if (a.clip == null) a.clip = clip; else a.AddClip(clip, n);
			}
		return c;
	}

	/// <summary>
	/// Reads the arguments as time and value pairs with flat tangents; an odd last number is
	/// dropped.
	/// </summary>
	static AnimationCurve Curve(params float[] timeValue) =>
		new AnimationCurve(Enumerable.Range(0, timeValue.Length / 2).Select(i => new Keyframe(timeValue[2 * i], timeValue[2 * i + 1], 0, 0)).ToArray());
}
