// The game's jobs 10-22 (chest, tutorial, signs, map, market, machine, gift, boxes, worlds, free coins,
// options, pause, rate), each from where it starts in the example's scene, and the branches they don't take.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;
using State = WidgetBehaviour.WidgetState;

public class MenuJobTests : GameTest
{
	static int Coins => VirtualCurrency.instance.currency;
	static T Widget<T>(string name = null) where T : WidgetBehaviour =>
		FinishController.instance.finishWidgets.OfType<T>().Single(w => name == null || w.name == name);

	// Saved in the market's save string: heads;bodies;legs, "1," for an unlocked part by id.
	static bool Saved(RobotSkinPart p) => PlayerPrefs.GetString("data").Split(';')[(int)p.type].Split(',')[p.id] == "1";

	// A skin challenge won: the chest, tapped, gives a locked store part, saved; the first part asks to sign in
	// to keep it, and the prompt goes when put off.
	[Fact]
	public void Job10_ChallengeChest()
	{
		WinSkinChallenge();
		int coins = Coins;
		Do("click ChallengesController.OnOpenReward", "wait 3");
		RobotSkinPart part = ChallengesController.instance.lastSkinReward;
		Assert.Equal(PriceType.IAP, part.priceType);
		Assert.True(part.unlocked && Saved(part));
		Assert.Equal(coins, Coins);
		Assert.True(GoogleSyncController.instance.content.activeSelf);
		Do("click GoogleSyncController.OnContinue", "wait 1.1");
		Assert.False(GoogleSyncController.instance.content.activeSelf);
		Do("click ChallengesController.OnContinue");
		Assert.False(ChallengesController.instance.content.activeSelf);
	}

	// With the store parts all owned the chest falls back on another locked part; with every part owned it
	// gives 500 coins.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Job10_ChestFallsBackWhenThePartsAreOwned(bool everyPart)
	{
		string Owned(List<RobotSkinPart> parts) => string.Concat(parts.Select(p => everyPart || p.unlocked || p.priceType == PriceType.IAP ? "1," : "0,"));
		PlayerPrefs.SetString("data", string.Join(";", Owned(Market.heads), Owned(Market.bodies), Owned(Market.legs)));
		WinSkinChallenge();
		int coins = Coins;
		Do("click ChallengesController.OnOpenReward", "wait 3");
		RobotSkinPart part = ChallengesController.instance.lastSkinReward;
		if (everyPart)
			Assert.Equal((null, coins + 500), (part, Coins));
		else
			Assert.True(part.priceType != PriceType.IAP && Saved(part));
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
			Do("click OptionsController.ShowOptions", "wait 0.6", "click OptionsController.EnableTutorial", "wait 0.2");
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

	// Stepping through the bodies: a coin part bought is spent, unlocked, saved and worn; one dearer than the coins
	// left is refused; a store part goes to the store, which refuses; a free part is not sold, and legs are bought
	// beside it; an owned part stepped to is worn, and kept after a restart; closing on a locked part shows the worn
	// one again.
	[Fact]
	public void Job14_Market()
	{
		Returning();
		Do("click HUDController.ShowMenu", "wait 0.5");
		Assert.Equal(GameController.GameState.Menu, GameController.instance.gState);
		Assert.Contains("not shown", Do("click MarketController.buyBody.OnBuySkin"));
		Do("click MarketController.ShowNextBody", "click MarketController.buyBody.OnBuySkin");
		RobotSkinPart bought = Market.bodies[1];
		Assert.Equal(50, Coins);
		Assert.True(bought.unlocked && Saved(bought));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedBody"));

		Do("click MarketController.ShowPreviousBody", "click MarketController.ShowPreviousBody", "click MarketController.buyBody.OnBuySkin");
		Assert.Equal(PriceType.IAP, RobotCreator.instance.body.priceType);
		Assert.False(RobotCreator.instance.body.unlocked || Saved(RobotCreator.instance.body));
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedBody"));
		Do("click MarketController.ShowPreviousBody", "click MarketController.ShowPreviousBody");
		Assert.Equal(PriceType.Free, RobotCreator.instance.body.priceType);
		Assert.Contains("not shown", Do("click MarketController.buyBody.OnBuySkin"));
		VirtualCurrency.instance.OnAddCurrency(100);
		Do("click MarketController.ShowNextLegs", "click MarketController.buyLegs.OnBuySkin");
		Assert.True(Market.legs[1].unlocked && Saved(Market.legs[1]));
		Assert.Equal(50, Coins);

		for (int i = 0; i < 4; i++) Do("click MarketController.ShowNextBody");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedBody"));
		Do("click MarketController.ShowNextBody", "click MarketController.buyBody.OnBuySkin");
		Assert.False(Market.bodies[2].unlocked || Saved(Market.bodies[2]));
		Assert.Equal(50, Coins);
		Do("click HUDController.CloseMenu", "wait 0.5");
		Assert.Same(bought, RobotCreator.instance.body);
		Assert.Same(bought.skinMesh, RobotController.instance.bodyMesh.mesh);
		Restart();
		Assert.Same(bought.skinMesh, RobotController.instance.bodyMesh.mesh);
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
		Pass(61);
		Assert.True(widget.giftButton.activeSelf);
		Do("click GiftWidget.OnGiftButtonClick", "click GiftController.OnOpenGift", "wait 2");
		GiftController gift = GiftController.instance;
		Assert.Equal(FinishSpecialRewardWindow.SpecialBoxRewardType.Currency, gift.lastRewardType);
		Assert.Contains(Coins - 150, new[] { 50, 100 });
		Assert.Equal(1, PlayerPrefs.GetInt("GiftTime"));
		widget.GetGiftFinishTime();
		Assert.InRange(widget.GetLeftSeconds(), 15 * 60 - 5, 15 * 60);
	}

	// The first gift, 5 minutes away, is not offered; once they have passed, the next run's end offers it, and
	// opened it gives a coin part, saved.
	[Fact]
	public void Job16_GiftPartAndNotYet()
	{
		Returning();
		LoseRun();
		Assert.Equal((State.CLOSED, State.OPENED), (Widget<GiftWidget>().state, Widget<VideoWidget>("FreeCoinsVideoWidget").state));
		Assert.Equal("GiftWidget.OnGiftButtonClick: its widget is not open", Do("click GiftWidget.OnGiftButtonClick"));
		EngineHost.Step(300);
		Do("click FinishController.OnRestart", "wait 0.2");
		LoseRun();
		Do("click GiftWidget.OnGiftButtonClick");
		// A seed whose first roll (0.77) is above 0.65: a part.
		UnityEngine.Random.InitState(2);
		Do("click GiftController.OnOpenGift", "wait 2");
		RobotSkinPart part = GiftController.instance.lastSkinReward;
		Assert.True(part.priceType == PriceType.Coins && Saved(part));
	}

	// The box on the first floor whose map row holds one is taken by climbing there, counted, and opened on the
	// finish screen for a part that is not sold in the store, or 50 or 100 coins.
	[Fact]
	public void Job17_SurpriseBoxes()
	{
		Returning();
		Do("tap");
		Traps(TrapType.Fall);
		for (int h = 1; h < 30 && RewardsController.instance.specialBoxCount == 0; h++) ClimbTo(h);
		Assert.Contains(MapItemContentType.SurpriseBox, MapController.instance.floorLevels[Robot.currentHeight].contents);
		Assert.Equal(1, RewardsController.instance.specialBoxCount);
		Pass(80);
		Assert.Equal((State.OPENED, "1"), (Widget<InGameRewardsWidget>().state, Widget<InGameRewardsWidget>().countLabel.text));
		Do("click InGameRewardsWidget.OpenWindow");
		FinishSpecialRewardWindow window = FinishSpecialRewardWindow.instance;
		int coins = Coins;
		Do("click FinishSpecialRewardWindow.OnOpenBox");
		RobotSkinPart part = window.lastSkinReward;
		Assert.True(part != null ? part.priceType != PriceType.IAP && Saved(part) : Coins - coins == 50 || Coins - coins == 100);
		Do("click FinishSpecialRewardWindow.OnContinue");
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
		Do("click " + unlock.gridItems.First(i => !i.unlockWorld.unlocked).name + ".PurchaseLevel");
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
		Do("click UnlockLevelsController.ShowUnlockLevelsWindow", "click " + UnlockLevelsController.instance.GetScrollItemOfLevel(world).name + ".PurchaseLevel");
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
		// Floor 0's sign is written in the saved language too.
		Assert.Contains("sign \"Vigila tu batería\" r2", Do("state"));
		Do("click OptionsController.ShowOptions", "wait 0.6", "click OptionsController.ChangeLanguage");
		Restart();
		Assert.Contains("sign \"Watch your battery\" r2", Do("state"));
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
