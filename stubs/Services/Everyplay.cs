// Stand-in for the Everyplay gameplay recorder: not the service, just what src/ calls. Recording is supported;
// the recording state, its metadata and the sharing screens opened are kept in memory.
using System.Collections.Generic;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public static event ReadyForRecordingDelegate ReadyForRecording;

	public static bool recording;
	public static Dictionary<string, object> metadata = new Dictionary<string, object>();
	public static int sharingModalShown;

	public static bool IsRecordingSupported() { return true; }
	public static bool IsRecording() { return recording; }

	public static void StartRecording()
	{
		recording = true;
		metadata.Clear();
	}

	public static void StopRecording() { recording = false; }

	public static void SetMetadata(string key, object value) { metadata[key] = value; }

	public static void ShowSharingModal() { sharingModalShown++; }
}
