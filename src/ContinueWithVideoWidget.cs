/*
 * Offers a paused player the chance to watch a rewarded ad and continue a challenge run.
 * ShowWidget(y, duration) freezes game time, fills in the floors-left text and starts the
 * CountDown coroutine. If the countdown runs out, the widget closes and the game is reported lost.
 * Pressing the video button (ShowVideo) stops the countdown and shows the ad after half a real
 * second; HandleShowResult then either continues the run through OnVideoWatched or restarts the
 * countdown. Time.timeScale is 0 while the widget is up, so CountDown and WaitForSecondsRealtime
 * count with RealTime.deltaTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class ContinueWithVideoWidget : WidgetBehaviour
{
	public UILabel text;
	public UILabel titleText;
	public GameObject videoButton;
	public bool continueDone = false;
	public UILabel countDownLabel;
	public UILabel continueAfterVideoLabel;

	public override void ShowWidget ()
	{
		ConfigWidget ();
		base.ShowWidget ();
	}

	public override void ShowWidget (WidgetPosition wPosition)
	{
		ConfigWidget ();
		base.ShowWidget (wPosition);
	}

	public override void CloseWidget ()
	{
		CloseWidgetFromCurrentHeight ();
	}

	public override void ShowWidget (float yPosition, float duration)
	{
		// Pauses scaled time; the countdown and the real-time waits keep advancing because they
		// use RealTime.deltaTime.
		Time.timeScale = 0;
		// With challenge floor 20 and robot height 14, the "*" in the localized text becomes "6".
		text.text = Localization.Get ("floorsLeftToCompleteChallenge").Replace ("*",
			(MapController.instance.currentChallenge.floor - RobotController.instance.currentHeight).ToString ());
		base.ShowWidget (yPosition, duration);
		StartCoroutine ("CountDown");
	}

	public IEnumerator CountDown ()
	{
		// The timer starts at 4.5 real seconds and the label shows its floor (4, then 3, 2, 1, 0).
		// nextCount fires a scale pulse as the timer crosses 2, 1 and 0, and crossing 0 ends the
		// loop.
		float timer = 4.5f;
		int nextCount = 2;
		countDownLabel.text = "3";
		NGUITools.SetActive (countDownLabel.gameObject, true);
		NGUITools.SetActive (continueAfterVideoLabel.gameObject, false);
		while (nextCount > -1) {
			timer -= RealTime.deltaTime;
			countDownLabel.text = Mathf.FloorToInt (timer).ToString ();
			if (timer <= nextCount) {
				TweenScale ts = countDownLabel.GetComponent<TweenScale>();
				ts.ResetToBeginning ();
				ts.PlayForward ();
				nextCount--;
			}
			yield return null;
		}
		// Expiry path: disable the button, close the widget, restore time and report the run as a
		// lost finished challenge.
		videoButton.GetComponent<Collider> ().enabled = false;
		NGUITools.SetActive (countDownLabel.gameObject, false);
		NoPressed();
		continueDone = true;
		Time.timeScale = 1;
		GameController.instance.gState = GameController.GameState.FinishedChallenge;
		GameController.instance.OnLostGame ();
	}

	public override bool MayShow ()
	{
		// Once a video has been watched, the state is FINISHED and the offer is not made again.
		if (state == WidgetState.FINISHED)
			return false;
		int floorsLeft = MapController.instance.currentChallenge.floor - RobotController.instance.currentHeight;
		// Shown only if an ad is ready and at least half the challenge is climbed. Floor 20 at
		// height 12 leaves 8 floors, and 8 <= 10, so it may show; at height 8, 12 are left and it
		// does not.
		if (Advertisement.IsReady () && floorsLeft <= MapController.instance.currentChallenge.floor / 2f) {
			return true;
		}
		return false;
	}

	public override bool MayClose ()
	{
		return base.MayClose ();
	}

	public void ConfigWidget ()
	{
		UpdateWidget ();
	}

	public override void UpdateWidget ()
	{
		if (state != WidgetState.FINISHED) {

		}
	}

	public void ShowVideo ()
	{
		// Stopping by name works because CountDown was started with the string overload.
		StopCoroutine ("CountDown");
		NGUITools.SetActive (videoButton, false);
		NGUITools.SetActive (countDownLabel.gameObject, false);
		NGUITools.SetActive (continueAfterVideoLabel.gameObject, true);
		NGUITools.SetActive (titleText.gameObject,false);
		// The ad is requested only after WatchVideoAfterSeconds has waited half a real second.
		StartCoroutine ("WatchVideoAfterSeconds", .5f);
	}

	public void ShowVideoDelayed ()
	{
		var options = new ShowOptions { resultCallback = HandleShowResult };
		// The outcome arrives later through HandleShowResult.
		Advertisement.Show("rewardedVideoZone", options);

	}

	/// <summary>
	/// Only a finished ad continues the run; skipped or failed restarts the countdown, which ends
	/// the run as declined.
	/// </summary>
	void HandleShowResult (UnityEngine.Advertisements.ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			OnVideoWatched ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			StartCoroutine ("CountDown");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			StartCoroutine ("CountDown");
			break;
		}
	}

	public void OnVideoWatched ()
	{
		// Time stays frozen until ContinueAfterSeconds restores it after its real-time wait.
		Time.timeScale = 0;
		base.CloseWidgetFromCurrentHeight ();
		// FINISHED makes MayShow return false from here on.
		state = WidgetState.FINISHED;
		videoButton.GetComponent<Collider> ().enabled = false;
		continueDone = true;
		// The robot's collider stays off until ContinueAfterSeconds turns it back on.
		RobotController.instance.gameObject.GetComponent<BoxCollider> ().enabled = false;
		StartCoroutine ("ContinueAfterSeconds", .5f);
	
	}

	public IEnumerator WatchVideoAfterSeconds (float seconds)
	{
		// The nested wait runs to completion before the ad is shown.
		yield return StartCoroutine ("WaitForSecondsRealtime", seconds);
		ShowVideoDelayed ();
	}

	public IEnumerator ContinueAfterSeconds (float seconds)
	{
		// The robot and timer resume at once, but game time stays at 0 for the given real seconds.
		// Only then is the robot idle again with its collider on and the game Playing.
		RobotController.instance.OnContinuePlaying ();
		TimerController.instance.OnContinue ();
		RobotController.instance.gameObject.GetComponent<BoxCollider> ().enabled = false;
		yield return StartCoroutine ("WaitForSecondsRealtime", seconds);
		Time.timeScale = 1;		
		RobotController.instance.mState = RobotController.CrossyControllerState.None;
		RobotController.instance.gameObject.GetComponent<BoxCollider> ().enabled = true;
		HUDController.instance.ShowPauseButton (true);
		GameController.instance.gState = GameController.GameState.Playing;
	}

	public IEnumerator WaitForSecondsRealtime (float lTime)
	{
		float timer = 0;
		float lerpTime = lTime;
		// Counts real time, so it finishes even while Time.timeScale is 0.
		while (timer / lerpTime < 1) {
			timer += RealTime.deltaTime;
			yield return null;
		}
	}

	void NoPressed ()
	{
		CloseWidgetFromCurrentHeight ();
	}
}
