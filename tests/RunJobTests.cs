// The run's jobs (the game's jobs 1-9) played through the example's scene: start, moves, floors, pickups, the
// battery, traps, the boss and the floor challenges, and the continue video.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Reason = RobotController.DeadReason;
using State = GameController.GameState;

public class RunJobTests : GameTest
{
	static GameController Game => GameController.instance;

	// A returning player (no tutorial) on the start screen; floors get only these traps.
	static void Begin(params TrapType[] traps)
	{
		Returning();
		Traps(traps);
	}

	[Theory]
	[InlineData("tap")]
	[InlineData("click EveryPlayController.StartRecording")]
	public void Job01_StartARun(string start)
	{
		Begin();
		Do(start, "tap", "tap", "tap", "wait 1");
		Assert.Equal(State.Playing, Game.gState);
		Assert.Equal(3, At.row);
		Assert.Equal(Robot.transform.position.z + CameraMovement.instance.offset.z, Camera.main.transform.position.z, 0.2);
		Assert.InRange(Timer.myLeftTime, 16, 19);
		Assert.Contains("gameplayMusic", AudioSource.played);
	}

	[Fact]
	public void Job02_MoveTheRobot()
	{
		Begin(TrapType.Aplastadora);
		Do("tap", "tap", "swipe up", "swipe right");
		Assert.Equal((2, 4), (At.row, At.column));
		Do("swipe down", "swipe down", "swipe down", "swipe left", "swipe left", "swipe left", "swipe left");
		// Row 0 and column 0 are the floor's edges.
		Assert.Equal((0, 1), (At.row, At.column));
		Assert.Equal(Robot.transform.position, At.transform.position + Vector3.up * 0.5f);

		// Floor 1 is seen from the other side: screen left is the robot's right, and forward is towards row 0.
		ClimbTo(1);
		Do("swipe left");
		Assert.Equal((15, 2), (At.row, At.column));
		Do("swipe right");
		ToRow(11);
		// The crusher's rows (9 and 10) keep column 1 for its wall.
		Do("tap");
		Assert.Equal((1, 11, 1), (At.height, At.row, At.column));
	}

	// The new floor shows its level time (5 to 11 s added to the battery) and the floor's bonus coins.
	[Fact]
	public void Job03_ClimbFloors()
	{
		Begin();
		Do("tap");
		string line = null;
		float before = 0;
		for (int i = 0; i < 20 && Robot.currentHeight == 0; i++)
		{
			before = Timer.myLeftTime;
			line = Do("tap");
		}
		Assert.Contains("shown: +LevelTimeWidget +InGameBonusWidget", line);
		LevelTimeWidget levelTime = Object.FindObjectsOfType<LevelTimeWidget>().Single();
		Assert.InRange(levelTime.levelTime, 5, 11);
		Assert.Equal(levelTime.levelTime.ToString(), levelTime.timerLabel.text);
		Assert.InRange(Timer.myLeftTime - levelTime.levelTime, Mathf.FloorToInt(before) - 1.5f, before);
		Assert.Equal((1, 1), (Robot.currentHeight, At.height));
		Assert.Equal(1, TerrainBuilder.instance.GetFloorByHeight(1).floorHeight);
		Assert.False(TerrainBuilder.instance.initialCameraConfiguration);
		Assert.Equal(150, Camera.main.transform.eulerAngles.y, 0.1);
		Assert.InRange(Timer.totalFloorsTime, 5, 8);
		int bonus = Mathf.RoundToInt(RewardsController.instance.bonusByCompleteTimeCurve.Evaluate(Timer.totalFloorsTime));
		Assert.True(bonus > 0);
		Assert.Equal(150 + Robot.collectedCoins + bonus, VirtualCurrency.instance.currency);
		// The map keeps five floors ahead of the robot's.
		Assert.Equal(7, MapController.instance.floorLevels.Count);
		Assert.Equal(1, ScoreManager.instance.currentScore);
		Assert.Equal(1, TerrainContentController.instance.totalFloorCount);
	}

	[Fact]
	public void Job04_Pickups()
	{
		Begin(TrapType.Fall);
		Do("tap");
		TuercaBehaviour coin = Floor.contents.OfType<TuercaBehaviour>().OrderBy(Row).First();
		ToColumn(Col(coin));
		ToRow(Row(coin));
		Assert.Equal((151, 1), (VirtualCurrency.instance.currency, Robot.collectedCoins));
		Assert.Equal(151, PlayerPrefs.GetInt("tornillos"));

		// Floor 1 always holds a battery; it is walked towards row 0.
		ClimbTo(1);
		BatteryBehaviour battery = Floor.contents.OfType<BatteryBehaviour>().Single();
		ToColumn(Col(battery));
		ToRow(Row(battery) + 1);
		float before = Timer.myLeftTime;
		Do("tap");
		Assert.InRange(Timer.myLeftTime - before, 29.5f, 30);
		Assert.False(battery.gameObject.activeSelf);
	}

	[Fact]
	public void Job05_BatteryRunsOut()
	{
		Begin();
		Do("tap", "wait 14");
		Assert.Equal(State.Playing, Game.gState);
		Do("wait 1", "wait 1");
		Assert.Equal(Reason.Battery, Robot.deadReason);
		Assert.Equal(RobotController.CrossyControllerState.Dead, Robot.mState);
		Assert.InRange(Timer.myLeftTime, 0.2f, 0.25f);
		Assert.Equal(State.Finished, Game.gState);
		Assert.NotEmpty(FinishController.instance.currentWidgets);
		Assert.All(FinishController.instance.currentWidgets, w => Assert.Equal(WidgetBehaviour.WidgetState.OPENED, w.state));
	}

	// Floor 1 has its trap on its 6th row (row 10); the robot keeps to column 1, where the scarecrow waits.
	[Theory]
	[InlineData(TrapType.Laser, Reason.Laser)]
	[InlineData(TrapType.Fall, Reason.FallTrap)]
	[InlineData(TrapType.Koffing, Reason.Koffing)]
	[InlineData(TrapType.Espantapajaros, Reason.Espantapajaros)]
	[InlineData(TrapType.Aplastadora, Reason.Aplastadora)]
	public void Job06_TrapsKillWhenTheyCatchTheRobot(TrapType trap, Reason reason)
	{
		Begin(trap);
		Do("tap", "swipe left", "swipe left");
		ClimbTo(1);
		// Battery enough to watch the trap; two rows short of it nothing catches the robot.
		Timer.myLeftTime = 60;
		ToRow(12);
		Do("wait 4");
		Assert.NotEqual(RobotController.CrossyControllerState.Dead, Robot.mState);

		// The cloud catches the blocks beside its own, the crusher the middle columns, the others their row.
		TrapBehaviour t = Floor.contents.OfType<TrapBehaviour>().First();
		ToColumn(trap == TrapType.Koffing ? Col(t) : trap == TrapType.Aplastadora ? 3 : 1);
		ToRow(trap == TrapType.Koffing ? 11 : 10);
		Do("wait 6");
		Assert.Equal(RobotController.CrossyControllerState.Dead, Robot.mState);
		Assert.Equal(reason, Robot.deadReason);
	}

	// One move on the boss floor, the first of the best plan of up to three moves: it ends nearest a battery
	// ahead (or farthest forward), over free blocks without cakes, where no bomb rolls (3 rows a second) while
	// the robot is there, nor for 2.5 s after.
	static void BossStep()
	{
		FloorCubeInfo f = TerrainBuilder.instance.currFloor;
		var cakes = Object.FindObjectsOfType<CakeBehaviour>().Select(k => k.cakeBlock).ToList();
		var bombs = Object.FindObjectsOfType<BombBehaviour>().Select(b => b.transform.position).ToList();
		bool Open(int r, int c) => TerrainBuilder.instance.isInsideLimits(r, c) && f.rows[r].blocks[c].isFree && !cakes.Contains(f.rows[r].blocks[c]);
		bool Hit(int r, int c, float t1, float t2) => bombs.Any(p => Mathf.RoundToInt(p.x) == c && (p.z - r - 1.5f) / 3 < t2 && (p.z - r + 1.5f) / 3 > t1);
		var steps = new Dictionary<(int, int), int>();
		var queue = new Queue<(int r, int c)>();
		foreach (BatteryBehaviour b in f.contents.OfType<BatteryBehaviour>().Where(b => b && b.gameObject.activeSelf && Row(b) >= At.row && Open(Row(b), Col(b))))
		{
			steps[(Row(b), Col(b))] = 0;
			queue.Enqueue((Row(b), Col(b)));
		}
		while (queue.Count > 0)
		{
			var (r, c) = queue.Dequeue();
			foreach (var n in new[] { (r + 1, c), (r - 1, c), (r, c + 1), (r, c - 1) })
				if (n.Item1 >= At.row - 3 && Open(n.Item1, n.Item2) && !steps.ContainsKey(n)) { steps[n] = steps[(r, c)] + 1; queue.Enqueue(n); }
		}
		var moves = new[] { ("tap", 1, 0, 0.4f), ("swipe right", 0, 1, 0.5f), ("swipe left", 0, -1, 0.5f), ("swipe down", -1, 0, 0.5f), ("wait 0.2", 0, 0, 0.2f) };
		(int, string) Plan(int r, int c, float t, int depth)
		{
			(int, string) best = (!Open(r, c) || Hit(r, c, t, t + 2.5f) ? 1 << 20 : 3 * (steps.TryGetValue((r, c), out int n) ? n : 999 - r), "wait 0.2");
			foreach (var (move, dr, dc, time) in depth > 0 ? moves : new (string, int, int, float)[0])
				if (Open(r + dr, c + dc) && !Hit(r, c, t, t + time * 0.6f) && !Hit(r + dr, c + dc, t + time * 0.4f, t + time) && Plan(r + dr, c + dc, t + time, depth - 1).Item1 + 1 is int score && score < best.Item1)
					best = (score, move);
			return best;
		}
		Do(Plan(At.row, At.column, 0, 3).Item2);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void Job07_BossChallenge(int boss)
	{
		Begin();
		LoseRun();
		// The offer, shown again in the options' language, keeps one boss model.
		VideoWidget offer = Object.FindObjectsOfType<VideoWidget>().Single(v => v.bonusType == VideoWidget.BonusType.BossChallenge);
		Do("click OptionsController.ShowOptions", "wait 0.6", "click OptionsController.ChangeLanguage", "click OptionsController.ChangeLanguage",
			"click OptionsController.HideOptions", "wait 1");
		Assert.Equal(1, offer.bossParent.childCount);
		// The boss the offer drew as it was shown.
		offer.bossID = boss;
		Do("click BossChallengeVideoWidget.ShowVideo", "wait 0.2");
		// The boss floor's seed (the planner below dodges well, not always).
		UnityEngine.Random.InitState(7);
		Do("tap");
		Assert.Equal(GameMode.BossChallenge, VariablesGlobales.selectedGameMode);
		Assert.Equal(State.Playing, Game.gState);
		for (int i = 0; i < 400 && Game.gState == State.Playing; i++) BossStep();
		Assert.Equal(boss == 0 ? typeof(Bomb_Boss_Behaviour) : typeof(Cake_Boss_Behaviour), BossModeController.instance.boss.GetType());
		Assert.Contains(AudioSource.played, c => c.StartsWith("BombBossAttack"));
		Assert.Equal(5, AudioSource.played.Count(c => c == "bateria"));
		Assert.Equal(0, BossModeController.instance.boss.lifePoints);
		Assert.Equal(State.FinishedChallenge, Game.gState);
		// The boss's chest holds 500 coins or a part.
		int coins = VirtualCurrency.instance.currency;
		Do("wait 3", "click ChallengesController.OnOpenReward", "wait 3");
		RobotSkinPart part = ChallengesController.instance.lastSkinReward;
		Assert.True(part == null ? VirtualCurrency.instance.currency == coins + 500 : part.unlocked);
	}

	// The skin challenge's free run, or the bonus challenge after its video: the run ends won on floor 5.
	[Theory]
	[InlineData("SkinChallengeVideoWidget.OnPlaySkinChallenge", GameMode.SkinChallenge)]
	[InlineData("BonusChallengeVideoWidget.ShowVideo", GameMode.BonusChallenge)]
	public void Job08_SkinAndBonusChallenges(string offer, GameMode mode)
	{
		Begin();
		Offer(offer);
		Assert.Equal((mode, State.Playing), (VariablesGlobales.selectedGameMode, Game.gState));
		ClimbTo(5);
		Assert.Equal(State.FinishedChallenge, Game.gState);
		Do("wait 2");
		Assert.True(ChallengesController.instance.content.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("FreeChallengeEnabled"));
	}

	// Before half the challenge's floors a death ends the run: no continue offered.
	[Fact]
	public void Job08_ADeathBeforeHalfTheFloorsEndsTheChallenge()
	{
		Begin();
		Offer("SkinChallengeVideoWidget.OnPlaySkinChallenge");
		Do("wait 16");
		Assert.Equal(State.Finished, Game.gState);
		Assert.Equal(WidgetBehaviour.WidgetState.CLOSED, Game.continueWidget.state);
		Assert.Equal(1, Time.timeScale);
	}

	// The challenge's run walked onto floor 3's falling block.
	static void DieOnFloor3(string offer)
	{
		Begin();
		Offer(offer);
		ClimbTo(3);
		ToRow(TerrainBuilder.instance.RowAt(5));
		Do("wait 2");
		Assert.Equal((State.AskContinue, Reason.FallTrap, 0f), (Game.gState, Robot.deadReason, Time.timeScale));
		Assert.Equal(WidgetBehaviour.WidgetState.OPENED, Game.continueWidget.state);
	}

	// A bonus challenge lost past half its floors offers the video too, and goes on after it.
	[Fact]
	public void Job08_ABonusChallengeLostPastHalfItsFloorsOffersTheVideo()
	{
		DieOnFloor3("BonusChallengeVideoWidget.ShowVideo");
		Do("click ContinueWithVideoWidget.ShowVideo", "wait 1.5");
		Assert.Equal((GameMode.BonusChallenge, State.Playing), (VariablesGlobales.selectedGameMode, Game.gState));
		Assert.InRange(Timer.myLeftTime, 29, 30);
	}

	// On floor 3 of the skin challenge's 5 a death offers the video; watched, the run goes on; else, or with the
	// video skipped or failed, the countdown ends the run and the button is off.
	[Theory]
	[InlineData(ShowResult.Finished)]
	[InlineData(ShowResult.Skipped)]
	[InlineData(ShowResult.Failed)]
	[InlineData(null)]
	public void Job09_ContinueWithVideo(ShowResult? video)
	{
		DieOnFloor3("SkinChallengeVideoWidget.OnPlaySkinChallenge");
		if (video == ShowResult.Finished)
		{
			Do("click ContinueWithVideoWidget.ShowVideo", "wait 1.5");
			Assert.Single(Advertisement.shown);
			Assert.Equal((State.Playing, RobotController.CrossyControllerState.None, 1f), (Game.gState, Robot.mState, Time.timeScale));
			Assert.Equal((3, TerrainBuilder.instance.RowAt(0)), (At.height, At.row));
			Assert.InRange(Timer.myLeftTime, 29, 30);
			Do("tap");
			Assert.Equal(TerrainBuilder.instance.RowAt(1), At.row);
		}
		else
		{
			if (video != null)
			{
				Advertisement.result = video.Value;
				Do("click ContinueWithVideoWidget.ShowVideo", "wait 0.6");
				Assert.Equal(State.AskContinue, Game.gState);
			}
			Do("wait 5");
			Assert.Equal(video == null ? "ContinueWithVideoWidget.ShowVideo: its collider is off" : "ContinueWithVideoWidget.ShowVideo: not shown",
				Do("click ContinueWithVideoWidget.ShowVideo"));
			Assert.True(Game.onFinishedState);
			Assert.Equal(1, Time.timeScale);
			Assert.NotEmpty(FinishController.instance.currentWidgets);
		}
	}
}
