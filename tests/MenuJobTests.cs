// The game's jobs 10-22 (chest, tutorial, signs, map, market, machine, gift, boxes, worlds, free coins,
// options, pause, rate), each from where it starts in the example's scene, and the branches they don't take.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;
using State = WidgetBehaviour.WidgetState;

public class MenuJobTests : GameTest
{
	static MarketContentController Market => MarketContentController.instance;
	static int Coins => VirtualCurrency.instance.currency;
	static T Widget<T>(string name = null) where T : WidgetBehaviour =>
		FinishController.instance.finishWidgets.OfType<T>().Single(w => name == null || w.name == name);

	// Saved in the market's save string: heads;bodies;legs, "1," for an unlocked part by id.
	static bool Saved(RobotSkinPart p) => PlayerPrefs.GetString("data").Split(';')[(int)p.type].Split(',')[p.id] == "1";

	// A run started and lost to a flat battery: the finish screen (or the rate prompt) shows.
	static void LoseRun()
	{
		Do("tap");
		TimerController.instance.myLeftTime = 0.3f;
		Do("wait 1");
	}

	[Fact]
	public void Job10_ChallengeChest()
	{
		Returning();
		Do("tap", "click ChallengesController.OnFinishChallenge", "wait 3", "click ChallengesController.OnOpenReward", "wait 3");
		RobotSkinPart part = ChallengesController.instance.lastSkinReward;
		Assert.Equal(PriceType.IAP, part.priceType);
		Assert.True(part.unlocked && Saved(part));
		Assert.Equal(150, Coins);
	}

	// A boss challenge's chest gives 500 coins on a low roll; a part chest falls back on coin parts once the IAP
	// parts are all unlocked, and gives nothing once every part is.
	[Fact]
	public void Job10_ChestCoinsOrFallbacks()
	{
		Returning();
		ChallengesController chest = ChallengesController.instance;
		void Open() => Do("click ChallengesController.OnFinishChallenge", "wait 3", "click ChallengesController.OnOpenReward", "wait 3", "click ChallengesController.OnContinue");
		VariablesGlobales.selectedGameMode = GameMode.BossChallenge;
		Open();
		Assert.Equal((650, null), (Coins, chest.lastSkinReward));
		VariablesGlobales.selectedGameMode = GameMode.Endless;
		RobotSkinPart[] parts = Market.heads.Concat(Market.bodies).Concat(Market.legs).ToArray();
		foreach (RobotSkinPart p in parts.Where(p => p.priceType == PriceType.IAP)) p.unlocked = true;
		Open();
		Assert.True(chest.lastSkinReward.priceType != PriceType.IAP && Saved(chest.lastSkinReward));
		foreach (RobotSkinPart p in parts) p.unlocked = true;
		chest.lastSkinReward = null;
		Open();
		Assert.Equal((650, null), (Coins, chest.lastSkinReward));
	}

	// Each step waits for its own input: taps on most, right on step 2, left on step 5.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Job11_FirstPlayTutorial(bool fromOptions)
	{
		if (fromOptions)
		{
			Returning();
			Do("click OptionsController.EnableTutorial", "wait 0.2");
		}
		Assert.True(VariablesGlobales.tutorialEnabled);
		Do("wait 3.5");
		string[] inputs = { "tap", "tap", "swipe right", "tap", "tap", "swipe left", "tap", "tap", "tap", "tap", "tap", "tap", "tap" };
		for (int step = 0; step < inputs.Length; step++)
		{
			Assert.Equal(step, InGameTutorialController.instance.currentStepID);
			foreach (string wrong in new[] { "tap", "swipe left", "swipe right" }.Where(i => i != inputs[step] && (step == 2 || step == 5 || i != "tap")).Take(1))
				Do(wrong, "wait 0.6");
			Assert.Equal(step, InGameTutorialController.instance.currentStepID);
			Do(inputs[step], "wait 0.6");
		}
		Assert.False(VariablesGlobales.tutorialEnabled);
		Assert.Equal(fromOptions ? 2 : 1, PlayerPrefs.GetInt("TutorialCount"));
		Assert.Equal(fromOptions ? "2" : "1", OneSignal.tags["TutorialDone"]);
	}

	// A returning player past 20 runs gets no beginner's sign: the first floor's announces floor 1's battery.
	[Fact]
	public void Job12_FloorSigns()
	{
		PlayerPrefs.SetInt("PlaysTotalCount", 20);
		Returning();
		Assert.Contains("sign \"Battery in 1 floors\" r2", Do("state"));
	}

	// Climbing to floor 1: rows below it turn to the passed colour, its row to the current one; rows from it up
	// show their contents, floorsAhead rows are kept above the robot.
	[Fact]
	public void Job13_Map()
	{
		Returning();
		MapController map = MapController.instance;
		foreach (MapItem m in map.mapItems.Append(PoolManager.instance.GetPool("MapItem").prefab.GetComponent<MapItem>()))
			(m.normalColor, m.currentFloorColor, m.previousFloorsColor) = (Color.white, new Color(0, 1, 0), Color.red);
		Do("tap");
		for (int i = 0; i < 20 && RobotController.instance.currentHeight == 0; i++) Do("tap");
		Do("wait 2");
		Assert.Equal(7, map.mapItems.Count);
		Color[] colours = map.mapItems.Take(3).Select(m => m.background.GetComponent<UISprite>().color).ToArray();
		Assert.Equal(new[] { Color.red, new Color(0, 1, 0), Color.white }, colours);
		Assert.Contains(MapItemContentType.GameTime, map.floorLevels[1].contents);
		Assert.Contains("battery r", Do("state"));
		string Icon(MapItemContentType t) => t == MapItemContentType.GameTime ? "dr_icono_energia" : "dr_icono_regalo";
		Assert.Empty(map.mapItems[0].floorItems);
		Assert.All(map.mapItems.Skip(1), m => Assert.Equal(m.floor.contents.Select(Icon), m.floorItems.Select(c => c.icon.spriteName)));
	}

	// Browsing to a part and buying it: spent, unlocked, saved and worn; a part dearer than the coins left is
	// refused; closing the market shows the worn part again.
	[Fact]
	public void Job14_Market()
	{
		Returning();
		Do("click HUDController.ShowMenu", "wait 0.5");
		Assert.Equal(GameController.GameState.Menu, GameController.instance.gState);
		RobotSkinPart bought = Market.heads[1], dear = Market.heads[2];
		foreach (RobotSkinPart part in new[] { bought, dear })
		{
			RobotCreator.instance.head = part;
			MarketController.instance.OnUnlockSkin();
			Do("click MarketController.buyHead.OnBuySkin");
		}
		Assert.Equal(50, Coins);
		Assert.True(bought.unlocked && Saved(bought));
		Assert.False(dear.unlocked || Saved(dear));
		Do("click HUDController.CloseMenu", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedHead"));
		Assert.Same(bought.skinMesh, RobotController.instance.headMesh.mesh);
	}

	// With the ads off the machine gets a place on the finish screen; a play costs 200 and unlocks a part, a
	// second is refused with 50 coins left.
	[Fact]
	public void Job15_SlotMachine()
	{
		Returning();
		VirtualCurrency.instance.OnAddCurrency(100);
		Advertisement.ready = false;
		LoseRun();
		Assert.Equal(State.OPENED, Widget<RobotMachineWidget>().state);
		Do("click RobotMachineWidget.OnMachineButtonClick", "click MachineController.OnPayForReward", "wait 3");
		RobotSkinPart part = MachineController.instance.lastSkinReward;
		Assert.True(part.unlocked && Saved(part));
		Assert.Equal(50, Coins);
		Do("click MachineController.OnContinueOpeningRewards", "click MachineController.OnPayForReward", "wait 3");
		Assert.Equal((50, MachineController.MachineState.Waiting), (Coins, MachineController.instance.state));
	}

	// A gift under 90 s away is offered, counting down; once due it opens to a coin part or 50/100 coins, and
	// the next waits the second of giftTimes.
	[Fact]
	public void Job16_TimedGift()
	{
		Returning();
		PlayerPrefs.SetString("GiftFinishTime", UnbiasedTime.Instance.Now().AddSeconds(60).ToString());
		LoseRun();
		GiftWidget widget = Widget<GiftWidget>();
		Assert.True(widget.state == State.OPENED && !widget.giftButton.activeSelf);
		// The minute passes (the countdown reads the clock).
		widget.giftFinishTime = widget.giftFinishTime.AddSeconds(-61);
		Do("wait 0.1");
		Assert.True(widget.giftButton.activeSelf);
		Do("click GiftWidget.OnGiftButtonClick", "click GiftController.OnOpenGift", "wait 2");
		GiftController gift = GiftController.instance;
		Assert.Equal(FinishSpecialRewardWindow.SpecialBoxRewardType.Currency, gift.lastRewardType);
		Assert.Contains(Coins - 150, new[] { 50, 100 });
		Assert.Equal(1, PlayerPrefs.GetInt("GiftTime"));
		widget.GetGiftFinishTime();
		Assert.InRange(widget.GetLeftSeconds(), 15 * 60 - 5, 15 * 60);
	}

	// The first gift, 5 minutes away, is not offered; opened, it gives a coin part, saved.
	[Fact]
	public void Job16_GiftPartAndNotYet()
	{
		Returning();
		LoseRun();
		Assert.Equal((State.CLOSED, State.OPENED), (Widget<GiftWidget>().state, Widget<VideoWidget>("FreeCoinsVideoWidget").state));
		Do("click GiftController.ShowWindow", "click GiftController.OnOpenGift", "wait 2");
		RobotSkinPart part = GiftController.instance.lastSkinReward;
		Assert.True(part.priceType == PriceType.Coins && Saved(part));
	}

	// Two boxes taken in the run are counted, then opened one by one on the finish screen.
	[Fact]
	public void Job17_SurpriseBoxes()
	{
		Returning();
		Do("tap");
		RewardsController.instance.OnTakeSurpriseBox();
		RewardsController.instance.OnTakeSurpriseBox();
		TimerController.instance.myLeftTime = 0.3f;
		Do("wait 1");
		Assert.Equal((State.OPENED, "2"), (Widget<InGameRewardsWidget>().state, Widget<InGameRewardsWidget>().countLabel.text));
		Do("click InGameRewardsWidget.OpenWindow");
		FinishSpecialRewardWindow window = FinishSpecialRewardWindow.instance;
		for (int box = 0; box < 2; box++)
		{
			int coins = Coins;
			Do("click FinishSpecialRewardWindow.OnOpenBox");
			if (Coins == coins)
				Assert.True(window.lastSkinReward.priceType != PriceType.IAP && Saved(window.lastSkinReward));
			else
				Assert.Contains(Coins - coins, new[] { 50, 100 });
			Do("click FinishSpecialRewardWindow.OnContinue");
		}
		Assert.False(window.content.activeSelf);
		Assert.Equal(0, RewardsController.instance.specialBoxCount);
	}

	// 12 floors spin a world free: the tier's 10 floors spent, the tier advanced, saved; buying is refused.
	[Fact]
	public void Job18_UnlockWorlds()
	{
		PlayerPrefs.SetInt("TotalFloors", 12);
		Returning();
		UnlockLevelsController unlock = UnlockLevelsController.instance;
		int Locked() => TerrainContentController.instance.worlds.Count(w => w.gameType == GameTypeWorld.Normal && !w.unlocked);
		int locked = Locked();
		Do("click UnlockLevelsController.ShowUnlockLevelsWindow", "click UnlockLevelsController.OnUnlockRandomLevel", "wait 10");
		Assert.Equal(locked - 1, Locked());
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("TotalFloors"), PlayerPrefs.GetInt("CurrentUnlockLevel")));
		unlock.gridItems.First(i => !i.unlockWorld.unlocked).PurchaseLevel();
		Assert.Equal(locked - 1, Locked());
	}

	// A store that pays unlocks the world bought, leaving the floors and the tier.
	[Fact]
	public void Job18_BoughtWorld()
	{
		PlayerPrefs.SetInt("TotalFloors", 3);
		Returning();
		WorldType world = TerrainContentController.instance.worlds.First(w => w.gameType == GameTypeWorld.Normal && !w.unlocked);
		UnityPurchasing.testPays = true;
		UnlockLevelsController.instance.GetScrollItemOfLevel(world).PurchaseLevel();
		UnityPurchasing.testPays = false;
		Assert.Equal("1", PlayerPrefs.GetString("levels").Split(',')[world.id]);
		Assert.Equal((3, 0), (PlayerPrefs.GetInt("TotalFloors"), PlayerPrefs.GetInt("CurrentUnlockLevel")));
	}

	[Fact]
	public void Job19_FreeCoinsVideo()
	{
		Returning();
		LoseRun();
		VideoWidget widget = Widget<VideoWidget>("FreeCoinsVideoWidget");
		int coins = widget.giveCoins;
		Assert.InRange(coins, 40, 79);
		Assert.Equal("Watch a video and get " + coins + " coins", widget.text.text);
		Do("click FreeCoinsVideoWidget.ShowVideo");
		Assert.Equal(150 + coins, Coins);
		Assert.Equal(State.FINISHED, widget.state);
		Assert.Equal("You got " + coins + " coins!", widget.completedWidgetLabel.GetComponent<UILabel>().text);
	}

	// A skipped ad gives nothing; with no ad ready the offer is not made.
	[Fact]
	public void Job19_NoVideoNoCoins()
	{
		Returning();
		LoseRun();
		Advertisement.result = ShowResult.Skipped;
		Do("click FreeCoinsVideoWidget.ShowVideo");
		Assert.Equal(150, Coins);
		Advertisement.ready = false;
		Assert.False(Widget<VideoWidget>("FreeCoinsVideoWidget").MayShow());
	}

	// Each setting flipped from the options window is saved and applied, and applied again at the next start.
	[Fact]
	public void Job20_Options()
	{
		Returning();
		SocialServices.GameManager.instance.Authenticate();
		Do("click OptionsController.ShowOptions", "wait 0.6");
		OptionsController options = OptionsController.instance;
		Assert.True(options.window.activeSelf && options.sign_out_button.activeSelf && !options.sign_in_button.activeSelf && VariablesGlobales.isSubscribed);
		Do("click OptionsController.ChangeMusicState", "click OptionsController.ChangeSoundState", "click OptionsController.ChangeShadowsState",
			"click OptionsController.ChangeLanguage", "click OptionsController.ChangeSubscription");
		Assert.Equal("0 0 0 1", string.Join(" ", new[] { "musicEnabled", "soundEnabled", "shadowsEnabled", "idioma" }.Select(k => PlayerPrefs.GetInt(k))));
		Assert.False(VariablesGlobales.isSubscribed);
		Assert.True(options.disabledReminderSprite.activeSelf);
		Restart();
		Assert.True(MusicManager.instance.musicSource.mute && AudioManager.instance.audioSource.mute);
		Assert.All(LightsController.instance.lights, l => Assert.Equal(LightShadows.None, l.shadows));
		Assert.Equal("Spanish", Localization.language);
	}

	[Fact]
	public void Job21_Pause()
	{
		Returning();
		Do("tap");
		float battery = TimerController.instance.myLeftTime;
		Assert.Contains("paused", Do("click PauseController.OnPauseButton", "wait 2"));
		Assert.Equal(battery, TimerController.instance.myLeftTime);
		Assert.DoesNotContain("paused", Do("click PauseController.OnPauseButton", "wait 1"));
		Assert.InRange(TimerController.instance.myLeftTime, battery - 2, battery - 1);
	}

	// On a second run, 500 s into the session, the prompt takes the finish screen; rating opens the store page,
	// brings the finish widgets back and is never asked again.
	[Fact]
	public void Job22_RatePrompt()
	{
		PlayerPrefs.SetInt("PlaysTotalCount", 1);
		Returning();
		EngineHost.Step(501);
		LoseRun();
		Assert.True(RateController.instance.rateEnabled);
		Assert.Empty(FinishController.instance.currentWidgets);
		Do("click RateController.RateGame");
		Assert.Single(Application.openedURLs);
		Assert.NotEmpty(FinishController.instance.currentWidgets);
		Restart();
		EngineHost.Step(501);
		LoseRun();
		Assert.False(RateController.instance.rateEnabled);
	}

	// The finish screen's rate widget, from a best score of 15: rating there opens the page and it goes.
	[Fact]
	public void Job22_RateWidget()
	{
		Returning();
		Advertisement.ready = false;
		ScoreManager.instance.bestScore = 15;
		LoseRun();
		RateWidget widget = Widget<RateWidget>();
		Assert.Equal(State.OPENED, widget.state);
		Do("click RateWidget.RateGame");
		Assert.Single(Application.openedURLs);
		Assert.False(widget.MayShow());
	}
}
