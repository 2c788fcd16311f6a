/*
 * Runs a timed gift cycle kept in PlayerPrefs. "GiftTime" holds an index into giftTimes, and
 * "GiftFinishTime" holds the moment the next gift becomes available. Opening a gift plays the box
 * animation, then RewardRoutine grants either a coin-priced skin or coins. After that,
 * InitializeGift advances the index and stores the next finish time. OnContinue removes the reward
 * visuals and shows the wait until the next gift. CloseWindow hides the window and may hand the
 * screen to the robot machine widget. GiftWidget reaches this controller through the static
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class GiftController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; GiftWidget and other scripts call the controller through it.
	/// </summary>
	public static GiftController instance;

	public GameObject content;

	public 	OptionButtonWidget	options;
	public	GameObject		gift;
	public	UILabel			coinReward;
	public	MeshRenderer	rewardMesh;
	public	TweenScale		rewardBackgroundScale;
	public	TweenAlpha		rewardBackgroundAlpha;
	public	GameObject		skinRewardParent;
	public	Transform		openRewardPosition;
	public	GameObject		openButton;
	public	GameObject 		clickToContinueLabel;

	/// <summary>
	/// Wait in minutes for each gift index; once the stored index is clamped to the last entry,
	/// that wait repeats.
	/// </summary>
	public  List<int> 		giftTimes;
	public	UILabel			nextGiftLabel;
	public 	GiftWidget		widget;
	
	public	bool 			giftEnabled ;
	public	bool			openingGift ;

	[HideInInspector]
	public RobotSkinPart lastSkinReward ;

	bool selectSkinButtonEnabled;
	public TweenTransform selectSkinWidget;

	public FinishSpecialRewardWindow.SpecialBoxRewardType lastRewardType;	

	void Awake()
	{
		instance = this;
		
		// Only runs on first launch, so GiftWidget always has a finish time to parse.
		if ( ! PlayerPrefs.HasKey("GiftFinishTime") )
		{
			InitializeGift();
		}
	}

	public void InitializeGift()
	{
		// The first call stores index 0 without incrementing. Later calls add one and clamp, so
		// with giftTimes {5, 30, 120} a stored 2 stays 2.
		int giftTimesId = 0;

		if  (PlayerPrefs.HasKey("GiftTime"))
		{
			giftTimesId	= PlayerPrefs.GetInt("GiftTime");

			giftTimesId++;
			giftTimesId = Mathf.Clamp(giftTimesId, 0, giftTimes.Count - 1 );

			PlayerPrefs.SetInt("GiftTime", giftTimesId);
		}
		else
		{
			PlayerPrefs.SetInt("GiftTime", 0);
		}

		// Minutes are converted to seconds. The time is stored through DateTime.ToString and read
		// back by GiftWidget with DateTime.Parse, so both sides must agree on the format.
		PlayerPrefs.SetString("GiftFinishTime", (UnbiasedTime.Instance.Now() + new System.TimeSpan(0,0, giftTimes[giftTimesId]*60)).ToString() );
		Debug.Log("Gift Time id is:"+giftTimesId);

		//send notification
		if (giftTimesId!=0)//solo si no es la primera vez
		{
			// Notifications are only scheduled for subscribed players.
			if ( VariablesGlobales.isSubscribed )
				SendNotification();
		}
	}

	public void OnSubscribe() 
	{
		// Sends the notification one second after subscribing.
		Invoke("SendNotification",1f);
	}

	public void SendNotification()
	{
		int nextId	= PlayerPrefs.GetInt("GiftTime");
		
		// Reads the already-advanced index, so the delay in seconds matches the finish time
		// InitializeGift just stored.
		OneSignalController.instance.PostNotification ( giftTimes[nextId] * 60 );		
	}

	public void ShowWindow()
	{
		openingGift = true;
		// Re-enabled here because OnOpenGift disables it to block a second tap while the box
		// opens.
		openRewardPosition.GetComponent<Collider>().enabled = true;
		widget.CloseWidget();
		NGUITools.SetActive(content, true);
	}

	public void CloseWindow()
	{
		NGUITools.SetActive(content, false);
		options.CloseWidget();
		giftEnabled		= false;
		openingGift		= false ;

		if ( FinishController.instance.robotMachineWidget.MayShow() )
		{
			FinishController.instance.currentWidgets.Add(FinishController.instance.robotMachineWidget);
			FinishController.instance.robotMachineWidget.ShowWidget(widget.currentWidgetPosition);
		}
	}

	public void OnOpenGift()
	{	
		// The tag carries the index of the gift being opened, read before InitializeGift advances
		// it.
		OneSignal.SendTag ( "GiftOpened", PlayerPrefs.GetInt("GiftTime").ToString() );

		openRewardPosition.GetComponent<Collider>().enabled = false;
		NGUITools.SetActive(openButton, false);
		gift.GetComponent<Animation>().Play("abrir");
		StartCoroutine("OnOpenRewardRoutine");
	}

	public IEnumerator OnOpenRewardRoutine()
	{
		yield return new WaitForSeconds(0.4f);
		PoolManager.Spawn("ColoredExplosion", openRewardPosition.position - Vector3.forward * 2 + Vector3.up * 0.1f);
		// Waits for the whole reward sequence, so the next countdown is only scheduled after the
		// reward has been granted.
		yield return StartCoroutine("RewardRoutine");
		NGUITools.SetActive(clickToContinueLabel, true);
		InitializeGift();
	}

	public void SelectSkin()
	{
		selectSkinButtonEnabled = false;
		RobotCreator.instance.SelectSkin(lastSkinReward);
		selectSkinWidget.PlayReverse();
	}

	public IEnumerator RewardRoutine ()
	{
		NGUITools.SetActive(rewardBackgroundScale.gameObject, true);
		rewardBackgroundScale.enabled = true;
		rewardBackgroundScale.PlayForward();

		rewardBackgroundAlpha.enabled = true;
		rewardBackgroundAlpha.PlayForward();

		// && binds tighter than ||, and each Random.value is a separate draw. Existing players get
		// a skin 35% of the time; new players get one with 0.35 + 0.65 × 0.95 ≈ 96.75% chance.
		if(UnityEngine.Random.value > 0.65f || UnityEngine.Random.value < 0.95f && VariablesGlobales.isNewPlayer)//skin
		{
			AudioManager.instance.PlayClip("UI", "reward_other");

			List<RobotSkinPart> availableSkins = new List<RobotSkinPart>();

			availableSkins.AddRange( MarketContentController.instance.heads.Where ( skin => skin.priceType == PriceType.Coins).ToList() );
			availableSkins.AddRange( MarketContentController.instance.bodies.Where( skin => skin.priceType == PriceType.Coins).ToList() );
			availableSkins.AddRange( MarketContentController.instance.legs.Where  ( skin => skin.priceType == PriceType.Coins).ToList() );
			
			// Removes the previous reward so the same skin is not drawn twice in a row.
			if (lastSkinReward != null)
			{
				if ( availableSkins.Contains(lastSkinReward) )
					availableSkins.Remove(lastSkinReward);
				
				lastSkinReward = null ;
			}

			// The integer Random.Range excludes its maximum, so the index stays within the list.
			lastSkinReward = availableSkins[UnityEngine.Random.Range(0, availableSkins.Count)];
			
			rewardMesh.GetComponent<MeshFilter>().mesh = lastSkinReward.skinMesh;
			rewardMesh.GetComponent<MeshRenderer>().material = lastSkinReward.normalMaterial;
			
			skinRewardParent.gameObject.SetActive(true);
			skinRewardParent.GetComponent<Animation>().Play();
			
			// Lets the entry clip finish before the mesh starts spinning.
			yield return new WaitForSeconds(skinRewardParent.GetComponent<Animation>().clip.length);

			StartCoroutine("LocalRotationMesh");
			lastRewardType = FinishSpecialRewardWindow.SpecialBoxRewardType.Skin;
			// Marked unlocked before SaveProgress so the saved state includes the new skin.
			lastSkinReward.unlocked	= true ;
			
			//guardar la skin
			SocialServices.GameManager.instance.SaveProgress();
			
			//if this skin is not selected, we allow to select this skin 
			if( ! RobotCreator.instance.IsSkinSelected(lastSkinReward) )
			{
				// Remembered so that OnContinue knows the selection widget needs retracting.
				selectSkinButtonEnabled = true;
				selectSkinWidget.PlayForward();
			}
			
			//actualiza el widget por si se desbloqueo la skin
			MarketController.instance.OnUnlockSkin();
		}
		else//currency
		{
			lastRewardType = FinishSpecialRewardWindow.SpecialBoxRewardType.Currency;	
			PoolManager.Spawn("CurrencyEffect", openRewardPosition.position - Vector3.forward * 2 + Vector3.up * 0.1f);
			AudioManager.instance.PlayClip("UI", "reward_currency");
			// 50 or 100 coins, each with equal chance.
			int coinCount	= UnityEngine.Random.value > 0.5f? 50:100;
			
			coinReward.text	= coinCount.ToString();
			
			NGUITools.SetActive(coinReward.gameObject, true);

			// Resetting first makes the tweens replay from the start on every gift.
			coinReward.GetComponent<TweenAlpha>().ResetToBeginning();
			coinReward.GetComponent<TweenScale>().ResetToBeginning();
			
			coinReward.GetComponent<TweenAlpha>().PlayForward();
			coinReward.GetComponent<TweenScale>().PlayForward();
			
			yield return new WaitForSeconds(0.25f);
			
			// Coins are added a quarter second after the label starts animating, and the machine
			// widget is then refreshed to show the new balance.
			VirtualCurrency.instance.OnAddCurrency(coinCount);
			MachineController.instance.widget.UpdateWidget();
		}

		// Records which branch ran through lastRewardType.
		UnityEngine.Analytics.Analytics.CustomEvent("GiftReward", new Dictionary<string, object>
		                      {
			{ "RewardType" , lastRewardType }
		});
	}

	public IEnumerator LocalRotationMesh()
	{
		while (true)
		{
			// Turns 30 degrees per second around the local Y axis regardless of frame rate, until
			// OnContinue stops it.
			rewardMesh.transform.Rotate(new Vector3(0, 30*Time.deltaTime, 0), Space.Self);
			yield return null;
		}
	}

	public void OnContinue()
	{
		// Stopped by name, which works because it was started by name.
		StopCoroutine("LocalRotationMesh");

		NGUITools.SetActive(rewardBackgroundScale.gameObject, false);
		skinRewardParent.gameObject.SetActive(false);

		// Coin reward tweens are played back in reverse. For a skin, the widget is only retracted
		// if it is still shown, because SelectSkin clears the flag after retracting it itself.
		if (lastRewardType == FinishSpecialRewardWindow.SpecialBoxRewardType.Currency)
		{
			coinReward.GetComponent<TweenAlpha>().PlayReverse();
			coinReward.GetComponent<TweenScale>().PlayReverse();
		}
		else if (selectSkinButtonEnabled)
		{
			selectSkinWidget.PlayReverse();
		}

		selectSkinButtonEnabled = false;
		NGUITools.SetActive(clickToContinueLabel, false);
		NGUITools.SetActive(nextGiftLabel.gameObject, true);
		
		// InitializeGift has already advanced this index, so it gives the wait for the next gift.
		int giftTimesId	= PlayerPrefs.GetInt("GiftTime");

		nextGiftLabel.text = Localization.Get("nextGiftTime");

		// All entries but the last are shown in minutes, replacing the "*" placeholder. The last
		// is shown in hours, so for example 120 becomes RoundToInt(2.0) = 2.
		if (giftTimesId < giftTimes.Count -1)
		{
			nextGiftLabel.text = nextGiftLabel.text.Replace("*", giftTimes[giftTimesId].ToString() ) + " " + Localization.Get("minutes");
		}
		else
		{
			nextGiftLabel.text = nextGiftLabel.text.Replace("*", Mathf.RoundToInt( giftTimes[giftTimesId]/60f ).ToString() ) + " " + Localization.Get("hours");
		}

		options.ShowWidget();
		// Gift interaction is re-enabled only after the reward is dismissed.
		giftEnabled		= true;
	}
}
