using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The run: waits on the start screen, plays from StartMoving, and ends on a death (OnLostGame) or a won
/// challenge (OnFinishGame(false)). A restart reloads the scene.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController instance;

	public enum GameState { Menu, WaitingToStart, Playing, AskContinue, Finished, FinishedChallenge, Options, RestoringPurchases }

	public GameState gState = GameState.WaitingToStart;
	// Lasers ignore the robot while set.
	public bool inmortalMode;
	// Runs started, all sessions ("PlaysTotalCount").
	public int totalPlayTimes;
	// Offered on a death in a skin or bonus challenge.
	public ContinueWithVideoWidget continueWidget;

	bool runFinished;

	public bool onFinishedState
	{
		get { return gState == GameState.Finished || gState == GameState.FinishedChallenge; }
	}

	void Awake()
	{
		instance = this;
		// The tutorial plays until it has been finished once; OnRestartForTutorial turns it on again.
		int tutorialCount = PlayerPrefs.GetInt("TutorialCount", 0);
		if (tutorialCount == 0)
			VariablesGlobales.tutorialEnabled = true;
		VariablesGlobales.isNewPlayer = tutorialCount == 0;
		totalPlayTimes = PlayerPrefs.GetInt("PlaysTotalCount", 0);
		VariablesGlobales.playsCount = totalPlayTimes;
	}

	/// <summary>
	/// The tap on the start screen (or the record button) starts the run.
	/// </summary>
	public void StartMoving()
	{
		if (gState != GameState.WaitingToStart)
			return;
		gState = GameState.Playing;
		totalPlayTimes++;
		PlayerPrefs.SetInt("PlaysTotalCount", totalPlayTimes);
		VariablesGlobales.playsCount = totalPlayTimes;

		HUDController.instance.ShowStartCollider(false);
		HUDController.instance.ShowArrow(false);
		HUDController.instance.ShowInventoryButton(false);
		HUDController.instance.ShowOptionsButton(false);
		HUDController.instance.ShowPauseButton(true);
		UnlockLevelsController.instance.ShowButton(false);
		EveryPlayController.instance.HideButton();

		// Music first: a boss floor built by StartGame switches to the battle music.
		MusicManager.instance.OnStartGame();
		CameraMovement.instance.StartCamera();
		TerrainBuilder.instance.StartGame();
		TimerController.instance.Initialize();
	}

	/// <summary>
	/// Every death comes here. In a skin or bonus challenge the continue widget is offered once, while it may
	/// show (an ad ready, half the floors climbed); its countdown's end comes back here to end the run.
	/// </summary>
	public void OnLostGame()
	{
		if (runFinished || gState == GameState.AskContinue)
			return;
		RobotController.instance.mState = RobotController.CrossyControllerState.Dead;
		HUDController.instance.ShowPauseButton(false);

		GameMode mode = VariablesGlobales.selectedGameMode;
		if (gState == GameState.Playing && (mode == GameMode.SkinChallenge || mode == GameMode.BonusChallenge) && continueWidget.MayShow())
		{
			gState = GameState.AskContinue;
			// The robot restarts it after the video (OnContinuePlaying).
			TimerController.instance.StopCoroutine("FloorTimerRoutine");
			continueWidget.ShowWidget(0f, 0.35f);
			return;
		}
		OnFinishGame(true);
	}

	/// <summary>
	/// Ends the run once: a won challenge opens the chest, a lost run shows the rate prompt or the finish
	/// widgets; then the music fades, the recording stops, the traps fall silent, and score and progress are
	/// saved.
	/// </summary>
	public void OnFinishGame(bool lost)
	{
		if (runFinished)
			return;
		runFinished = true;
		// The continue countdown has already set FinishedChallenge.
		if (gState != GameState.FinishedChallenge)
			gState = lost ? GameState.Finished : GameState.FinishedChallenge;
		HUDController.instance.ShowPauseButton(false);

		bool boss = VariablesGlobales.selectedGameMode == GameMode.BossChallenge;
		if (!lost)
		{
			ChallengesController.instance.OnFinishChallenge();
			if (boss)
				BossModeController.instance.OnBossModeCompleted();
			TimerController.instance.OnFinishChallenge();
		}
		else
		{
			TimerController.instance.OnLost();
			if (boss)
				BossModeController.instance.OnLostBossMode();
			if (!RateController.instance.OnFinishGame())
				FinishController.instance.ShowWidgets();
		}

		MusicManager.instance.OnFinishGame();
		EveryPlayController.instance.OnFinishGame();
		foreach (TrapBehaviour trap in FindObjectsOfType<TrapBehaviour>())
		{
			trap.SilentTrap();
		}
		ScoreManager.instance.OnFinishGame();
		SocialServices.GameManager.instance.SaveProgress();
		// The next run is a normal one, unless a video picks a challenge before the restart.
		VariablesGlobales.selectedGameMode = GameMode.Endless;
	}

	public void OnRestartForTutorial()
	{
		SceneManager.LoadScene(0);
	}
}
