/*
 * Sets up OneSignal push notifications for the session and keeps a few user tags current. Awake
 * starts the SDK and keeps the object across scenes. Start sends session and version tags and,
 * when the stored version differs from the current one, clears the rate flag and sends the boss
 * count before saving the new version. PostNotification schedules a delayed gift reminder for this
 * player only when subscribed, and records the outcome text in extraMessage.
 */
using UnityEngine;

public class OneSignalController : MonoBehaviour
{
    public static OneSignalController instance;
    string extraMessage = string.Empty;

    private static string oneSignalDebugMessage;

    // Gets called when the player opens a notification.
    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

	// Use this for initialization
	void Awake ()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        // In-focus display None means notifications arriving while the app is open are not shown
        // as alerts.
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
         .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
         .HandleNotificationOpened(HandleNotificationOpened)
         .EndInit();

        OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.INFO, OneSignal.LOG_LEVEL.INFO);
    }

    void Start()
    {
        // Setup OneSignal tags.
        OneSignal.SendTag("LastSessionVideoAttempts", "0");
        OneSignal.SendTag("LastSessionWatchedVideos", "0");
        //Check if the version changed
        OneSignal.SendTag("CurrentVersion", VariablesGlobales.currentVersion);
        // A missing key reads as "0", so a first launch counts as a version change.
        string version = PlayerPrefs.GetString("CurrentVersion", "0");
        if(version != VariablesGlobales.currentVersion)
        {
            //Reset Local Variable
            if(PlayerPrefs.HasKey("ClickedToRate"))
            {
                PlayerPrefs.DeleteKey("ClickedToRate");
            }
            //Send new Boss Declared
            OneSignal.SendTag("BossDefeatedCount", PlayerPrefs.GetInt("BossDefeatedCount", 0).ToString());
        }

        PlayerPrefs.SetString("CurrentVersion", VariablesGlobales.currentVersion);
    }

    public void PostNotification(int seconds)
    {        
        if (VariablesGlobales.isSubscribed)
        {
            var notification = new System.Collections.Generic.Dictionary<string, object>();
            notification["contents"] = new System.Collections.Generic.Dictionary<string, string>() { 
                { "en", "Hey! Come and take your gift!" },
                { "es", "Ey, ¡Vuelve y coge tu regalo!" }
            };
            // userID is filled in by OptionsController when a push token exists, the same check
            // that sets isSubscribed.
            notification["include_player_ids"] = new System.Collections.Generic.List<string>() { VariablesGlobales.userID };

            // Schedule notification for the given seconds later
            notification["send_after"] = System.DateTime.Now.ToUniversalTime().AddSeconds(seconds).ToString("U");
            extraMessage = "Posting test notification now.";

            OneSignal.PostNotification(notification, (System.Collections.Generic.Dictionary<string, object> responseSuccess) => {
                extraMessage = "Notification posted successful! Delayed by about " + seconds.ToString() + " seconds to give you time to press the home button to see a notification vs an in-app alert.\n" + OneSignalPush.MiniJSON.Json.Serialize(responseSuccess);
            }, (System.Collections.Generic.Dictionary<string, object> responseFailure) => {
                extraMessage = "Notification failed to post:\n" + OneSignalPush.MiniJSON.Json.Serialize(responseFailure);
            });
        }
    }
}
