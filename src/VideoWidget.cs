/*
 * Offers a rewarded ad video for one of four bonus kinds: free coins, or entry to a skin, bonus or
 * boss challenge. Both ShowWidget overrides call UpdateWidget through ConfigWidget, which records
 * a video attempt for video offers and sets up the buttons, a random coin amount or a pooled boss
 * model. ShowVideo plays the ad, and among its results only Finished calls OnVideoWatched.
 * OnVideoWatched counts the view and marks the widget FINISHED, then either adds the coins or sets
 * the game mode and restarts through FinishController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class VideoWidget : WidgetBehaviour 
{
	public enum BonusType
	{
		FreeCoins,
		SkinChallenge,
		BonusChallenge,
		BossChallenge,
	}

	public BonusType bonusType;
	public UILabel text;
	public UILabel titleText;
	public int giveCoins;
	public int bossID;
	public GameObject videoButton;
	public GameObject playButton;
	public GameObject completedWidgetLabel;
	public GameObject icon;

	GameObject boss_instance;
	public Transform bossParent;

	/// <summary>
	/// Time since the boss model last played its animation; only the parameterless ShowWidget
	/// resets it.
	/// </summary>
	float widgetTimer = 0;

	public override void ShowWidget()
	{
		widgetTimer = 0;
		ConfigWidget();
		base.ShowWidget ();
	}

	public override void ShowWidget (WidgetPosition wPosition)
	{
		ConfigWidget();
		base.ShowWidget (wPosition);
	}

	public override void CloseWidget ()
	{
		base.CloseWidget ();
	}

	void Update () 
	{
		if(state == WidgetState.OPENED)
		{
			if(bonusType == BonusType.BossChallenge)
			{
				widgetTimer+= Time.deltaTime;

				// Replays the boss model's animation every 2.5 s while the widget is open.
				if(widgetTimer > 2.5f)
				{
					boss_instance.GetComponent<Animation>().Play();
					widgetTimer = 0;
				}
			}
		}
	}



	/// <summary>
	/// A skin challenge may show with no ad ready while FreeChallengeEnabled is 0, which is also
	/// what GetInt returns for a key never set; every other offer needs Advertisement.IsReady, and
	/// a FINISHED widget never shows.
	/// </summary>
	public override bool MayShow ()
	{
		if(state != WidgetState.FINISHED)
		{
			if(bonusType == BonusType.FreeCoins)
			{
				if (Advertisement.IsReady ())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else if(bonusType == BonusType.SkinChallenge)
			{
				if(PlayerPrefs.GetInt("FreeChallengeEnabled") == 0)
				{
					return true;
				}
				else
				{
					if (Advertisement.IsReady ())
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			else if(bonusType == BonusType.BonusChallenge)
			{
				if (Advertisement.IsReady ())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else if(bonusType == BonusType.BossChallenge)
			{
				if (Advertisement.IsReady ())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	public override bool MayClose ()
	{
		return base.MayClose ();
	}

	public void ConfigWidget()
	{
		UpdateWidget();
	}

	/// <summary>
	/// The open branch prepares a fresh offer each time the widget is shown; the FINISHED branch
	/// has a layout only for FreeCoins.
	/// </summary>
	public override void UpdateWidget()
	{
		if(state != WidgetState.FINISHED)
		{
			if(bonusType == BonusType.FreeCoins)
			{
				// Each video offer marks the attempt as not yet accepted and timestamps it, and
				// OnVideoWatched later sets it to accepted; the session count and the stored total
				// both rise once per showing.
				VariablesGlobales.lastVideoAttemptAccepted = false;
				VariablesGlobales.lastVideoAttempTime = Time.realtimeSinceStartup;

				VariablesGlobales.lastSessionVideoAttempts++;

				PlayerPrefs.SetInt("TotalVideoAttempts", PlayerPrefs.GetInt("TotalVideoAttempts", 0) + 1);
				PlayerPrefs.SetInt("LastSessionVideoAttempts", VariablesGlobales.lastSessionVideoAttempts);

				NGUITools.SetActive(videoButton, true);
				// Integer Random.Range excludes its maximum, so the reward is 40 to 79 coins; it
				// is kept for OnVideoWatched and the completed label.
				giveCoins = UnityEngine.Random.Range(40, 80);
				text.text = Localization.Get("freeCoins").Replace("*", giveCoins.ToString());
			}
			else if(bonusType == BonusType.SkinChallenge)
			{
				// The * in the localized text is replaced with the challenge floor number, the
				// same placeholder the coin texts use.
				text.text = Localization.Get("retopisos").Replace("*",MapController.instance.currentChallenge.floor.ToString());

				// Until OnPlaySkinChallenge stores 1 under FreeChallengeEnabled, the challenge is
				// free: it shows the play button and records no video attempt.
				if(PlayerPrefs.GetInt("FreeChallengeEnabled") == 0)
				{	
					NGUITools.SetActive(videoButton, false);
					NGUITools.SetActive(playButton, true);
				}
				else
				{
					VariablesGlobales.lastVideoAttemptAccepted = false;
					VariablesGlobales.lastVideoAttempTime = Time.realtimeSinceStartup;

					VariablesGlobales.lastSessionVideoAttempts++;

					PlayerPrefs.SetInt("TotalVideoAttempts", PlayerPrefs.GetInt("TotalVideoAttempts", 0) + 1);
					PlayerPrefs.SetInt("LastSessionVideoAttempts", VariablesGlobales.lastSessionVideoAttempts);
					
					NGUITools.SetActive(videoButton, true);
					NGUITools.SetActive(playButton, false);
				}
			}
			else if(bonusType == BonusType.BonusChallenge)
			{
				VariablesGlobales.lastVideoAttemptAccepted = false;
				VariablesGlobales.lastVideoAttempTime = Time.realtimeSinceStartup;

				VariablesGlobales.lastSessionVideoAttempts++;

				PlayerPrefs.SetInt("TotalVideoAttempts", PlayerPrefs.GetInt("TotalVideoAttempts", 0) + 1);
				PlayerPrefs.SetInt("LastSessionVideoAttempts", VariablesGlobales.lastSessionVideoAttempts);

				NGUITools.SetActive(videoButton, true);
				giveCoins = UnityEngine.Random.Range(50, 100);
			}
			else if(bonusType == BonusType.BossChallenge)
			{
				VariablesGlobales.lastVideoAttemptAccepted = false;
				VariablesGlobales.lastVideoAttempTime = Time.realtimeSinceStartup;

				// Yields 0 or 1: 0 spawns the bomb boss model and 1 the cake boss, and the value
				// becomes VariablesGlobales.bossID once the video is watched.
				bossID = UnityEngine.Random.Range(0,2);

				// The model of an earlier showing goes back to its pool before the new one is spawned.
				if(boss_instance != null)
					boss_instance.GetComponent<PoolItem>().Recycle();
				
				if(bossID == 0)
				{
					// The pooled model is parented under bossParent and its local transform reset,
					// so it sits at the anchor whatever its earlier use.
					boss_instance =  PoolManager.Spawn("BombBoss_prefab").gameObject;
					boss_instance.transform.parent = bossParent;
					boss_instance.transform.localPosition = Vector3.zero;
					boss_instance.transform.localRotation = Quaternion.identity;
					boss_instance.transform.localScale = Vector3.one;
				}
				else
				{
					boss_instance =  PoolManager.Spawn("CakeBoss_prefab").gameObject;
					boss_instance.transform.parent = bossParent;
					boss_instance.transform.localPosition = Vector3.zero;
					boss_instance.transform.localRotation = Quaternion.identity;
					boss_instance.transform.localScale = Vector3.one;
				}

				boss_instance.SetLayer(LayerMask.NameToLayer("UI"), true);

				VariablesGlobales.lastSessionVideoAttempts++;
				
				PlayerPrefs.SetInt("TotalVideoAttempts", PlayerPrefs.GetInt("TotalVideoAttempts", 0) + 1);
				PlayerPrefs.SetInt("LastSessionVideoAttempts", VariablesGlobales.lastSessionVideoAttempts);
				
				NGUITools.SetActive(videoButton, true);
			}
		}
		else if(bonusType == BonusType.FreeCoins)
		{
			NGUITools.SetActive(videoButton, false);
			NGUITools.SetActive(titleText.gameObject, false);
			NGUITools.SetActive(text.gameObject, false);
			NGUITools.SetActive(completedWidgetLabel.gameObject, true);
			// Shows the same giveCoins amount that OnVideoWatched just added, since the offer is
			// not re-rolled once the state is FINISHED.
			completedWidgetLabel.GetComponent<UILabel>().text = Localization.Get("freeCoinsCompleted").Replace("*", giveCoins.ToString());
		}
	}

	public void ShowVideo()
	{

		// The ad plays in the rewardedVideoZone placement and reports back through
		// HandleShowResult; the widget leaves FinishController's current list as soon as the ad is
		// requested, whatever the outcome.
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideoZone",options);
		FinishController.instance.currentWidgets.Remove(this);
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			OnVideoWatched();
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
		
		// Listener volume goes back to 1 after every result, including Skipped and Failed, which
		// grant nothing.
		AudioListener.volume = 1;
	}

	public void OnVideoWatched()
	{
		Analytics.CustomEvent("WatchedVideo", new Dictionary<string, object>
		{
			{ "Type", bonusType }
		});

		VariablesGlobales.lastSessionVideoWatched++;

		PlayerPrefs.SetInt("TotalVideoWatched", PlayerPrefs.GetInt("TotalVideoWatched", 0) + 1);
		PlayerPrefs.SetInt("LastSessionVideoWatched", VariablesGlobales.lastSessionVideoWatched);

		// Pairs with the false set when the offer was prepared.
		VariablesGlobales.lastVideoAttemptAccepted = true; 
		VariablesGlobales.lastVideoAttempTime = Time.realtimeSinceStartup;

		// State must become FINISHED before UpdateWidget below runs, or it would take the offer
		// branch again, count another attempt and re-roll giveCoins; disabling the collider blocks
		// a second click.
		state = WidgetState.FINISHED;
		videoButton.GetComponent<Collider>().enabled = false;
		if(bonusType==BonusType.FreeCoins)
		{
			AudioManager.instance.PlayClip ("UI", "reward_currency");
			VirtualCurrency.instance.OnAddCurrency(giveCoins);
			MachineController.instance.widget.UpdateWidget();
			UpdateWidget();

			PlayerPrefs.SetInt("FreeCoinsWatchedVideoCount", PlayerPrefs.GetInt("FreeCoinsWatchedVideoCount", 0) + 1);
			// Each bonus kind keeps its own stored count, and the updated value is sent as a
			// OneSignal tag.
			OneSignal.SendTag("FreeCoinsWatchedVideoCount", PlayerPrefs.GetInt("FreeCoinsWatchedVideoCount", 0).ToString());
		}
		else if (bonusType==BonusType.SkinChallenge)
		{
			VariablesGlobales.selectedGameMode = GameMode.SkinChallenge;
			FinishController.instance.OnRestart();

			PlayerPrefs.SetInt("SkinChallengesWatchedVideoCount", PlayerPrefs.GetInt("SkinChallengesWatchedVideoCount", 0) + 1);
			OneSignal.SendTag("SkinChallengesWatchedVideoCount", PlayerPrefs.GetInt("SkinChallengesWatchedVideoCount", 0).ToString());
		}
		else if (bonusType==BonusType.BonusChallenge)
		{
			VariablesGlobales.selectedGameMode = GameMode.BonusChallenge;
			FinishController.instance.OnRestart();

			PlayerPrefs.SetInt("BonusChallengesWatchedVideoCount", PlayerPrefs.GetInt("BonusChallengesWatchedVideoCount", 0) + 1);
			OneSignal.SendTag("BonusChallengesWatchedVideoCount", PlayerPrefs.GetInt("BonusChallengesWatchedVideoCount", 0).ToString());
		}
		else if (bonusType==BonusType.BossChallenge)
		{
			VariablesGlobales.selectedGameMode = GameMode.BossChallenge;
			// Carries the boss shown in the widget into the restarted run.
			VariablesGlobales.bossID = bossID;
			FinishController.instance.OnRestart();

			PlayerPrefs.SetInt("BossChallengesWatchedVideoCount", PlayerPrefs.GetInt("BossChallengesWatchedVideoCount", 0) + 1);
			OneSignal.SendTag("BossChallengesWatchedVideoCount", PlayerPrefs.GetInt("BossChallengesWatchedVideoCount", 0).ToString());
		}
	}

	public void OnPlaySkinChallenge()
	{

		// Storing 1 uses up the free skin challenge, so later showings of this offer require a
		// video.
		PlayerPrefs.SetInt("FreeChallengeEnabled", 1);
		VariablesGlobales.selectedGameMode = GameMode.SkinChallenge;
		FinishController.instance.OnRestart();
	}
}
