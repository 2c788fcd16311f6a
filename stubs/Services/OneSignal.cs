// Stand-in for the OneSignal push SDK: not the service, just what src/ calls. Tags, subscription and posted
// notifications are kept in memory; this device has one player id and, while subscribed, a push token.
using System;
using System.Collections.Generic;

public static class OneSignal
{
	public enum LOG_LEVEL { INFO }
	public enum OSInFocusDisplayOption { None }

	public static Dictionary<string, string> tags = new Dictionary<string, string>();
	public static bool subscribed = true;
	public static readonly string userId = Guid.NewGuid().ToString();
	public static readonly string pushToken = Guid.NewGuid().ToString("N");
	public static List<Dictionary<string, object>> notifications = new List<Dictionary<string, object>>();

	public class UnityBuilder
	{
		public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption option) { return this; }
		public UnityBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) { return this; }
		public void EndInit() { }
	}

	public static UnityBuilder StartInit(string appId, string googleProjectNumber) { return new UnityBuilder(); }

	public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel) { }

	public static void SendTag(string tagName, string tagValue) { tags[tagName] = tagValue; }

	public static void SetSubscription(bool enable) { subscribed = enable; }

	// The push token is empty while the player is unsubscribed.
	public static void IdsAvailable(Action<string, string> callback) { callback(userId, subscribed ? pushToken : null); }

	public static void PostNotification(Dictionary<string, object> data, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onFailure)
	{
		notifications.Add(data);
		onSuccess(new Dictionary<string, object> { { "id", Guid.NewGuid().ToString() } });
	}
}

public class OSNotificationOpenedResult { }

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj); }
	}
}
