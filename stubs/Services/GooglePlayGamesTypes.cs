// Stand-in declarations for the Google Play Games plugin and Android Play services types that the src/
// fragments under GooglePlayGames/ and Com/Google/ name: types only, nothing calls them.
namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success }

	public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
