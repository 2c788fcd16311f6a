// Stand-in for the StuckPixel Android share plugin: not the device, just what src/ calls. The storage
// permission is granted once asked for; each share of the screen is kept (title and message).
using System.Collections.Generic;

namespace StuckPixel
{
	public static class SPAndroidShare
	{
		public static int sdkLevel = 23;
		public static bool permissionGranted;
		public static List<string> shared = new List<string>();

		public static int GetSDKLevel() { return sdkLevel; }
		public static bool CheckPermissions() { return permissionGranted; }
		public static void AskPermission() { permissionGranted = true; }

		// The two flags are passed on to the device's share sheet; nothing here reads them.
		public static void ShareScreenBytes(string title, string message, bool flag1, bool flag2)
		{
			shared.Add(title + "\n" + message);
		}
	}
}
