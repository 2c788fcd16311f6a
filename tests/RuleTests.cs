// The rules the jobs rest on, through the game's own code in the example's scene: save strings, coins, battery,
// map floors, signs, finish-screen slots, bosses, gifts, achievements and the store.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using SocialServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using Msg = TutorialController.TutorialMessageType;

public class RuleTests : GameTest
{
	static TerrainContentController Terrain => TerrainContentController.instance;

	// A returning player (no tutorial) starts a run with a tap.
	static void StartRun()
	{
		Returning();
		Do("tap");
	}

	// The map's floors 0..count-1 built afresh.
	static List<FloorLevel> BuildFloors(int count)
	{
		List<FloorLevel> floors = MapController.instance.floorLevels;
		floors.Clear();
		for (int h = 0; h < count; h++) floors.Add(new FloorLevel(h));
		return floors;
	}

	// heads;bodies;legs with "1," or "0," a part by id; heads 0 and 33, body 0 and legs 0 start unlocked.
	[Fact]
	public void MarketSaveStringRoundTrips()
	{
		string Flags(int n, params int[] on) => string.Concat(Enumerable.Range(0, n).Select(i => on.Contains(i) ? "1," : "0,"));
		Assert.Equal(Flags(34, 0, 33) + ";" + Flags(8, 0) + ";" + Flags(8, 0), PlayerPrefs.GetString("data"));
		Market.heads[5].unlocked = Market.legs[7].unlocked = true;
		Market.SaveToDisk();
		Market.LoadSkinData();
		Assert.True(Market.heads[5].unlocked && Market.legs[7].unlocked);
		Assert.False(Market.heads[6].unlocked);
		// An older, shorter save: the parts it lacks keep their state.
		Market.FromString("0,1,;1,;1,");
		Assert.False(Market.heads[0].unlocked);
		Assert.True(Market.heads[1].unlocked && Market.heads[5].unlocked && Market.heads[33].unlocked);
	}

	// Unlock tier and floor count, then a flag a world by id; on disk the flags and the counters are kept apart.
	[Fact]
	public void TerrainSaveStringsRoundTrip()
	{
		Assert.Equal("0,0,1,1,0,0,0,0,0,0,0,", Terrain.ToString());
		Terrain.worlds[3].unlocked = true;
		Terrain.totalFloorCount = 17;
		Terrain.currentUnlockFloor = 2;
		string saved = Terrain.ToString();
		Terrain.SaveToDisk();
		Assert.Equal("1,1,0,1,0,0,0,0,0,", PlayerPrefs.GetString("levels"));
		Terrain.LoadTerrainData();
		Terrain.LoadFromDisk();
		Assert.Equal(saved, Terrain.ToString());
		Terrain.LoadTerrainData();
		Terrain.FromString(saved);
		Assert.Equal("2,17,1,1,0,1,0,0,0,0,0,", Terrain.ToString());
	}

	// The cloud copy is market:terrain:coins; read back from its bytes it restores all three and saves the coins.
	[Fact]
	public void CloudCopyRoundTrips()
	{
		Market.heads[5].unlocked = Terrain.worlds[3].unlocked = true;
		Terrain.totalFloorCount = 17;
		VirtualCurrency.instance.currency = 321;
		string saved = CrossyRobotDataManager.instance.ToString();
		Assert.Equal(Market + ":" + Terrain + ":321", saved);
		byte[] bytes = CrossyRobotDataManager.instance.ToBytes();
		Market.LoadSkinData();
		Terrain.LoadTerrainData();
		VirtualCurrency.instance.LoadFromDisk();
		Assert.NotEqual(saved, CrossyRobotDataManager.instance.ToString());
		CrossyRobotDataManager.instance.FromString(CrossyRobotDataManager.FromBytes(bytes));
		Assert.Equal(saved, CrossyRobotDataManager.instance.ToString());
		Assert.Equal(321, PlayerPrefs.GetInt(VirtualCurrency.key));
	}

	// The first run seeds 150 coins; spending more than the balance leaves 0, saved.
	[Fact]
	public void CoinsStartAt150AndNeverGoBelowZero()
	{
		Assert.Equal(150, PlayerPrefs.GetInt(VirtualCurrency.key));
		VirtualCurrency.instance.OnSpent(200);
		Assert.Equal(0, VirtualCurrency.instance.currency);
		Assert.Equal(0, PlayerPrefs.GetInt(VirtualCurrency.key, -1));
	}

	// A floor starts from the whole units left, then drains 1.35 a second idle and 0.5 while the robot moves.
	[Fact]
	public void BatteryDrainsFasterIdleThanMoving()
	{
		StartRun();
		Timer.myLeftTime = 17.8f;
		Timer.OnFinishFloor();
		Timer.OnStartFloor();
		Assert.Equal(17 - 1.35 / 30, Timer.myLeftTime, 0.001);
		float left = Timer.myLeftTime;
		EngineHost.Run(2);
		Assert.Equal(left - 2 * 1.35, Timer.myLeftTime, 0.01);
		left = Timer.myLeftTime;
		Robot.mState = RobotController.CrossyControllerState.Moving;
		EngineHost.Run(2);
		Assert.Equal(left - 2 * 0.5, Timer.myLeftTime, 0.01);
	}

	// The low battery warning plays once a drop below 15; pickups are capped at 60.
	[Fact]
	public void BatteryWarnsOnceADropAndCapsAt60()
	{
		StartRun();
		int Warnings() => AudioSource.played.Count(c => c == "lowBattery");
		Pass(6);
		Assert.Equal(1, Warnings());
		Timer.OnPickUpTime(5);
		Pass(4);
		Assert.Equal(2, Warnings());
		Timer.OnPickUpTime(50);
		Assert.Equal(60, Timer.myLeftTime);
	}

	// Batteries on the map: floor 1 without the tutorial, then every 4 or 5 floors.
	[Theory]
	[InlineData(false, 1, 1)]
	[InlineData(true, 4, 5)]
	public void MapPutsABatteryEveryFourOrFiveFloors(bool tutorial, int firstLow, int firstHigh)
	{
		VariablesGlobales.tutorialEnabled = tutorial;
		int[] time = BuildFloors(60).Where(f => f.contents.Contains(MapItemContentType.GameTime)).Select(f => f.floorHeight).ToArray();
		Assert.InRange(time[0], firstLow, firstHigh);
		for (int i = 1; i < time.Length; i++) Assert.InRange(time[i] - time[i - 1], 4, 5);
		Assert.True(time.Last() > 54);
	}

	// Surprise boxes: only in endless runs of returning players, from floor 3 on.
	[Theory]
	[InlineData(false, GameMode.Endless, true)]
	[InlineData(true, GameMode.Endless, false)]
	[InlineData(false, GameMode.SkinChallenge, false)]
	public void MapPutsSurpriseBoxesInEndlessRunsOfReturningPlayers(bool newPlayer, GameMode mode, bool boxes)
	{
		VariablesGlobales.isNewPlayer = newPlayer;
		VariablesGlobales.selectedGameMode = mode;
		int[] withBox = BuildFloors(60).Where(f => f.contents.Contains(MapItemContentType.SurpriseBox)).Select(f => f.floorHeight).ToArray();
		Assert.Equal(boxes, withBox.Length > 0);
		Assert.All(withBox, h => Assert.True(h > 2));
	}

	// Two floors before a skin challenge's goal: the end sign, then the start sign, the beginner's, nothing, and the
	// end sign again once it has left the last three signs.
	[Fact]
	public void SignsFollowPrioritiesAndHistory()
	{
		VariablesGlobales.selectedGameMode = GameMode.SkinChallenge;
		TerrainBuilder.instance.currentFloor = MapController.instance.currentChallenge.floor - 2;
		BuildFloors(8).ForEach(f => f.contents.Clear());
		TutorialController.instance.lastMessagesType.Clear();
		TutorialItem first = TutorialController.instance.GetMessageType();
		Assert.Equal((Msg.EndChallenge, 2), (first.type, first.leftFloors));
		Msg[] next = Enumerable.Range(0, 4).Select(i => TutorialController.instance.GetMessageType().type).ToArray();
		Assert.Equal(new[] { Msg.StartChallenge, Msg.Noob, Msg.None, Msg.EndChallenge }, next);
	}

	// In endless runs on floor 1: welcome for a new player, else a box up to 2 floors ahead, else a battery up to 3.
	[Theory]
	[InlineData(true, 0, 0, 0, Msg.Welcome, 0)]
	[InlineData(false, 20, 2, 1, Msg.SurpriseBox, 2)]
	[InlineData(false, 20, 3, 3, Msg.Battery, 3)]
	[InlineData(false, 20, 0, 4, Msg.None, 0)]
	public void SignsForEndlessRuns(bool newPlayer, int plays, int boxIn, int batteryIn, Msg expected, int left)
	{
		VariablesGlobales.isNewPlayer = newPlayer;
		GameController.instance.totalPlayTimes = plays;
		TerrainBuilder.instance.currentFloor = 1;
		List<FloorLevel> floors = BuildFloors(8);
		floors.ForEach(f => f.contents.Clear());
		if (boxIn > 0) floors[1 + boxIn].contents.Add(MapItemContentType.SurpriseBox);
		if (batteryIn > 0) floors[1 + batteryIn].contents.Add(MapItemContentType.GameTime);
		TutorialItem item = TutorialController.instance.GetMessageType();
		Assert.Equal((expected, left), (item.type, item.leftFloors));
	}

	// A widget shown in a slot takes it until CloseWidget; one shown at a height closes from where it stands;
	// closing from the current height keeps the slot taken. Only an open widget may close.
	[Fact]
	public void WidgetsTakeAndFreeTheirSlots()
	{
		WidgetBehaviour widget = FinishController.instance.finishWidgets.OfType<EveryPlayWidget>().Single();
		widget.ShowWidget(50, 0.2f);
		EngineHost.Run(0.3f);
		widget.CloseWidget();
		Assert.Equal(new Vector3(2000, 50, 0), widget.mTween.to);
		Assert.False(widget.MayClose());
		WidgetPosition slot = FinishController.instance.widgetPositions[1];
		widget.ShowWidget(slot);
		Assert.False(slot.isFree);
		Assert.Equal((new Vector3(-2000, 400, 0), new Vector3(0, 400, 0)), (widget.mTween.from, widget.mTween.to));
		Assert.True(widget.MayClose());
		widget.CloseWidget();
		Assert.True(slot.isFree);
		Assert.Equal(new Vector3(2000, 400, 0), widget.mTween.to);
		widget.ShowWidget(slot);
		widget.CloseWidgetFromCurrentHeight();
		Assert.Equal(WidgetBehaviour.WidgetState.CLOSED, widget.state);
		Assert.False(slot.isFree);
	}

	// A boss challenge as a video starts it, with the boss's own attacks stopped and the robot out of reach, so
	// the test makes the attacks.
	static T StartBossRun<T>(int bossID) where T : BossBehaviour
	{
		PlayerPrefs.SetInt("TutorialCount", 1);
		Restart();
		VariablesGlobales.selectedGameMode = GameMode.BossChallenge;
		VariablesGlobales.bossID = bossID;
		SceneManager.LoadScene(0);
		EngineHost.Run(0.2f);
		Do("tap");
		BossBehaviour boss = BossModeController.instance.boss;
		boss.OnLost();
		Robot.transform.position += Vector3.up * 100;
		return (T)boss;
	}

	// Bombs an attack: up to 2 for attacks 0-3, 3 for 4-8, then up to 5 (4 or 5 from 15 on); never none, as the
	// player's lane gets one unless the cap comes first.
	[Fact]
	public void BombBossDropsMoreBombsAsItAttacks()
	{
		var boss = StartBossRun<Bomb_Boss_Behaviour>(0);
		var counts = new List<int>();
		for (int i = 0; i < 30; i++)
		{
			int before = boss.myBombs.Count;
			boss.CreateBombs();
			counts.Add(boss.myBombs.Count - before);
		}
		Assert.All(counts, n => Assert.InRange(n, 1, 5));
		Assert.Equal(2, counts.Take(4).Max());
		Assert.Equal(3, counts.Skip(4).Take(5).Max());
		Assert.InRange(counts.Skip(15).Max(), 4, 5);
	}

	// Cakes an attack: up to 4 for attacks 0-3, 7 for 4-8, then up to 9.
	[Fact]
	public void CakeBossDropsMoreCakesAsItAttacks()
	{
		var boss = StartBossRun<Cake_Boss_Behaviour>(1);
		var counts = new List<int>();
		for (int i = 0; i < 20; i++)
		{
			Timer.myLeftTime = 60;
			boss.StartCoroutine("CreateCakes");
			Pass(2);
			CakeBehaviour[] cakes = UnityEngine.Object.FindObjectsOfType<CakeBehaviour>();
			counts.Add(cakes.Length);
			foreach (CakeBehaviour cake in cakes) cake.RemoveCake();
		}
		Assert.Equal(4, counts.Take(4).Max());
		Assert.InRange(counts.Skip(4).Take(5).Max(), 5, 7);
		Assert.InRange(counts.Skip(9).Max(), 5, 9);
	}

	// Each gift waits the next entry of giftTimes (minutes), then stays on the last; every gift but the first posts
	// a reminder when subscribed. The next wait is shown in minutes, the last in hours.
	[Fact]
	public void GiftWaitsClimbTheLadder()
	{
		GiftController gift = GiftController.instance;
		GiftWidget widget = FinishController.instance.finishWidgets.OfType<GiftWidget>().Single();
		int Wait()
		{
			widget.GetGiftFinishTime();
			return (int)Math.Round(widget.GetLeftSeconds() / 60.0);
		}
		Assert.Equal((0, 5), (PlayerPrefs.GetInt("GiftTime"), Wait()));
		VariablesGlobales.isSubscribed = false;
		gift.InitializeGift();
		gift.OnContinue();
		Assert.Equal("Next gift in 15 minutes", gift.nextGiftLabel.text);
		Assert.Empty(OneSignal.notifications);
		VariablesGlobales.isSubscribed = true;
		var waits = new List<int> { Wait() };
		for (int i = 0; i < 4; i++)
		{
			gift.InitializeGift();
			waits.Add(Wait());
		}
		Assert.Equal(new[] { 15, 30, 60, 120, 120 }, waits);
		Assert.Equal(4, OneSignal.notifications.Count);
		gift.OnContinue();
		Assert.Equal("Next gift in 2 hours", gift.nextGiftLabel.text);
	}

	// Distance achievements add up by threshold (5, 10, 20, 50, 100), only when signed in.
	[Theory]
	[InlineData(false, 100, "")]
	[InlineData(true, 4, "")]
	[InlineData(true, 100, "5 10 20 50 100")]
	public void DistanceAchievementsAddUpByThreshold(bool signedIn, int record, string expected)
	{
		if (signedIn) GameManager.instance.Authenticate();
		GameManager.instance.PostDistanceAchievement(record);
		Assert.Equal(expected, string.Join(" ", PlayGamesPlatform.achievements.Keys.Select(k => k.Replace("ACHIEVEMENT_ID_DISTANCE_", ""))));
		Assert.All(PlayGamesPlatform.achievements.Values, p => Assert.Equal(100, p));
	}

	// An IAP part bought in the market from a store that pays (the test's) is unlocked, saved and worn, for no
	// coins.
	[Fact]
	public void AStoreThatPaysUnlocksTheIapPart()
	{
		Do("click HUDController.ShowMenu", "wait 0.5", "click MarketController.ShowPreviousLegs");
		RobotSkinPart part = RobotCreator.instance.legs;
		Assert.Equal(PriceType.IAP, part.priceType);
		UnityPurchasing.testPays = true;
		Do("click MarketController.buyLegs.OnBuySkin");
		Assert.True(part.unlocked);
		Assert.Equal("1", PlayerPrefs.GetString("data").Split(';')[2].Split(',')[part.id]);
		Assert.Equal((part.id, 150), (PlayerPrefs.GetInt("SelectedLegs"), VirtualCurrency.instance.currency));
	}
}
