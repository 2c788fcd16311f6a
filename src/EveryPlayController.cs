/*
 * Wraps Everyplay recording for a run. It shows a record button on supported devices when the
 * player is not flagged new, and starts recording together with the game's movement. When the game
 * finishes, it stops recording and tags the clip with the floors reached.
 */
using UnityEngine;

public class EveryPlayController : MonoBehaviour
{
	public static EveryPlayController instance;
	static public bool isRecording {get {return Everyplay.IsRecording ();}}
	public TweenTransform recordButton;
	public bool hasRecorded;

	public EveryPlayWidget widget;
	// Use this for initialization
	void Start ()
	{
		// The static instance is assigned in Start, not Awake.
		instance = this;
		hasRecorded = false;
		Everyplay.ReadyForRecording += OnReadyForRecording;
	}

	void OnDestroy ()
	{
		Everyplay.ReadyForRecording -= OnReadyForRecording;
	}

	public void OnReadyForRecording (bool enabled)
	{
		if (enabled) {
		}
	}

	public void ShowRecordingButton ()
	{
		if (Everyplay.IsRecordingSupported () && !VariablesGlobales.isNewPlayer) {
			recordButton.enabled = true;
			recordButton.PlayForward ();
		}
	}

	public void StartRecording ()
	{
		// hasRecorded stays true after recording stops; only Start resets it.
		hasRecorded = true;
		Everyplay.StartRecording ();
		GameController.instance.StartMoving ();
	}
	public void HideButton ()
	{
		if (Everyplay.IsRecordingSupported () && !VariablesGlobales.isNewPlayer) {
			recordButton.PlayReverse();
		}
	}

	public void OnFinishGame ()
	{
		if (isRecording) {
			Everyplay.StopRecording ();
			// Metadata is attached after stopping, so it describes the finished clip.
			Everyplay.SetMetadata ("floors",RobotController.instance.currentHeight);
		}
	}
}
