/// <summary>
/// Settings and counters shared by every script; static, so they survive scene reloads. OptionsController
/// loads the settings from PlayerPrefs, GameController the player's progress.
/// </summary>
public static class VariablesGlobales
{
	public static GameMode selectedGameMode = GameMode.Endless;

	public static bool tutorialEnabled;
	public static bool isNewPlayer;
	public static bool soundEnabled = true;
	public static bool musicEnabled = true;
	public static bool shadowsEnabled = true;
	public static bool isSubscribed;
	public static bool lastVideoAttemptAccepted;

	public static int idioma;
	public static int controlType;
	public static int ranking;
	public static int playsCount;
	// 0 bomb boss, 1 cake boss.
	public static int bossID;
	public static int lastSessionVideoAttempts;
	public static int lastSessionVideoWatched;

	public static float lastRateAttemptTime;
	public static float lastVideoAttempTime;

	public static string userID;
	public static string currentVersion = "1.0";
}
