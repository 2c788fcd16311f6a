/*
 * Runs the paid skin reward machine as a small state machine. ShowWindow sets Waiting, and
 * OnPayForReward charges the price, sets Playing and starts RewardRoutine. That routine picks a
 * skin, unlocks it, saves, and starts LocalRotationMesh, which spins the reward for as long as the
 * state stays Playing. OnContinueOpeningRewards hides the reward, holds the machine on its first
 * frame and returns to Waiting. CloseWindow sets None. The shared state field is what gates
 * payment, continuation and the spin.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class MachineController : MonoBehaviour {

	public static MachineController instance;

	public GameObject content;

	public OptionButtonWidget options;

	public GameObject machine;
	public UILabel priceLabel;
	public int useMachinePrice = 200;
	public MeshRenderer rewardMesh;
	public TweenScale rewardBackgroundScale;
	public TweenAlpha rewardBackgroundAlpha;
	public GameObject skinRewardParent;
	public Transform openRewardPosition;

	public MachineState state;

	/// <summary>
	/// Waiting accepts a payment, Playing blocks further payments and keeps the reward mesh
	/// spinning, and None means the window is closed.
	/// </summary>
	public enum MachineState
	{
		Waiting = 0,
		Playing = 1, 
		None = 2
	}

	public GameObject clickToContinueLabel;

	public RobotMachineWidget widget;

	public GameObject machineButton;

	[HideInInspector]
	public RobotSkinPart lastSkinReward;

	private bool selectSkinButtonEnabled;
	public TweenTransform selectSkinWidget;

	public TweenScale newLabel;
	private bool newUnlocked;

	void Awake()
	{
		// The machine starts in None, so payments are ignored until ShowWindow has run.
		state = MachineState.None;
		instance = this;
	}

	public void ShowWindow()
	{
		priceLabel.text = useMachinePrice.ToString ();
		state = MachineState.Waiting;
		NGUITools.SetActive (content, true);

		options.ShowWidget();
	}

	public void CloseWindow()
	{
		state = MachineState.None;
		NGUITools.SetActive (content, false);

		options.CloseWidget ();
	}

	public void OnPayForReward()
	{
		if (state == MachineState.Waiting 
			&& VirtualCurrency.instance.currency >= useMachinePrice
		)
		{
			// Playing is set before the coroutine starts, so a second tap during the animation
			// fails the Waiting check and pays nothing.
			state = MachineState.Playing;

			VirtualCurrency.instance.OnSpent (useMachinePrice);

			widget.UpdateWidget ();

			Animation anim = machine.GetComponent<Animation> ();

			// Rewinding to time 0 with speed 1 replays the machine animation from its start, even
			// though OnContinueOpeningRewards left it frozen.
			anim ["Play"].time = 0f;
			anim ["Play"].speed = 1f;
			anim.Play ("Play");

			options.CloseWidget();

			StartCoroutine ("RewardRoutine");
		}

		// The sprite is updated after every tap, paid or not, and uses the balance after spending.
		// With price 200 and balance 350, the tap pays, leaves 150, and shows the not-enough
		// sprites at once.
		UIButton but = machineButton.GetComponent<UIButton>();

		//We have not enough money, so change de machineButton sprite
		if (VirtualCurrency.instance.currency < useMachinePrice)
		{
			but.normalSprite = "dr_boton_alargado_ro";
			but.pressedSprite = "dr_boton_alargado_ro_pulsado";
		}
		else
		{
			but.normalSprite = "dr_boton_alargado";
			but.pressedSprite = "dr_boton_alargado_pulsado";
		}
	}

	public void SelectSkin()
	{
		// Clearing the flag stops OnContinueOpeningRewards from reversing the widget a second
		// time.
		selectSkinButtonEnabled = false;
		RobotCreator.instance.SelectSkin (lastSkinReward);

		selectSkinWidget.PlayReverse ();
	}

	public IEnumerator RewardRoutine()
	{
		AudioManager.instance.PlayClip ("UI", "insertCoin");
		// The two waits add up to the clip length minus 0.7 seconds and split it near the middle.
		// For a 4 second clip they are 1.7 s and 1.6 s, so the explosion comes at 3.3 s.
		yield return new WaitForSeconds(machine.GetComponent<Animation>().clip.length / 2f - 0.3f);

		AudioManager.instance.PlayClip ("UI", "combination");
		yield return new WaitForSeconds(machine.GetComponent<Animation>().clip.length / 2f - 0.4f);

		PoolManager.Spawn ("ColoredExplosion", openRewardPosition.position - Vector3.forward * 2f + Vector3.up * 0.1f);


		NGUITools.SetActive (rewardBackgroundScale.gameObject, true);
		rewardBackgroundScale.enabled = true;
		rewardBackgroundScale.PlayForward ();
		rewardBackgroundAlpha.enabled = true;
		rewardBackgroundAlpha.PlayForward ();

		AudioManager.instance.PlayClip ("UI", "machineReward");

		List<RobotSkinPart> availableSkins = new List<RobotSkinPart>();
		//Wisdom: we give priority to free skins for every single reward we give

		//Fisrt of all, check if exists free skins that have not been unlocked yet
		if (VariablesGlobales.isNewPlayer
			|| VariablesGlobales.playsCount > 5
			|| (Random.value > 0.5f && VirtualCurrency.instance.currency < 200)
		)
		{
			availableSkins.AddRange (MarketContentController.instance.heads.Where (skin => skin.priceType == PriceType.Free && !skin.unlocked).ToList ());
			availableSkins.AddRange (MarketContentController.instance.bodies.Where (skin => skin.priceType == PriceType.Free && !skin.unlocked).ToList ());
			availableSkins.AddRange (MarketContentController.instance.legs.Where (skin => skin.priceType == PriceType.Free && !skin.unlocked).ToList ());
		}

		//If we have no results, that's because we unlocked all free skins before, then look for gold skins
		if (availableSkins.Count == 0)
		{
			availableSkins = new List<RobotSkinPart> ();
			availableSkins.AddRange (MarketContentController.instance.heads.Where (skin => skin.priceType == PriceType.Coins).ToList ());
			availableSkins.AddRange (MarketContentController.instance.bodies.Where (skin => skin.priceType == PriceType.Coins).ToList ());
			availableSkins.AddRange (MarketContentController.instance.legs.Where (skin => skin.priceType == PriceType.Coins).ToList ());
		}

		// This drops the last skins given by this machine and by the other reward sources, so they
		// do not come straight back.
		RemovePreviouslyRewards (ref availableSkins);

		lastSkinReward = availableSkins [Random.Range(0, availableSkins.Count)];

		rewardMesh.GetComponent<MeshFilter>().mesh = lastSkinReward.skinMesh;
		rewardMesh.GetComponent<MeshRenderer> ().material = lastSkinReward.normalMaterial;
		skinRewardParent.gameObject.SetActive (true);
		skinRewardParent.GetComponent<Animation> ().Play ();

		// Spinning starts only after the full reveal clip has played.
		yield return new WaitForSeconds (skinRewardParent.GetComponent<Animation> ().clip.length);
		StartCoroutine ("LocalRotationMesh");

		//Analytics Event
		var event_params = new Dictionary<string, object>();
		// The analytics event records whether the skin was owned before the unlock just below.
		event_params.Add("PreviouslyUnlocked", lastSkinReward.unlocked);
		UnityEngine.Analytics.Analytics.CustomEvent("MachineReward", event_params);

		// The "new" label shows only for skins that were locked until now.
		if (!lastSkinReward.unlocked)
		{
			newUnlocked = true;
			newLabel.enabled = true;
			newLabel.PlayForward ();
		}

		// The unlock is saved right away and the market is told, before the player continues.
		lastSkinReward.unlocked = true;
		SocialServices.GameManager.instance.SaveProgress ();

		MarketController.instance.OnUnlockSkin();

		NGUITools.SetActive (clickToContinueLabel, true);

		//If we have not selected the skin and it's not default
		if (!RobotCreator.instance.IsSkinSelected(lastSkinReward))
		{
			selectSkinButtonEnabled = true;
			selectSkinWidget.PlayForward ();
		}
	}

	public IEnumerator LocalRotationMesh()
	{
		// The mesh turns 30 degrees a second about its local Y axis. Once the state leaves
		// Playing, through OnContinueOpeningRewards or CloseWindow, it snaps back to its starting
		// rotation.
		Quaternion startRotation = rewardMesh.transform.rotation;

		while (state == MachineState.Playing)
		{
			rewardMesh.transform.Rotate (new Vector3(0f, 30f * Time.deltaTime, 0f), Space.Self);
			yield return null;
		}

		rewardMesh.transform.rotation = startRotation;
	}

	/// <summary>
	/// Nothing is removed until this machine has given at least one reward. Each other source's
	/// last reward is removed only when it is set and present in the list.
	/// </summary>
	public void RemovePreviouslyRewards(ref List<RobotSkinPart> availableSkins)
	{
		//Remove previously rewards
		if (lastSkinReward != null)
		{
			if (availableSkins.Contains (lastSkinReward))
			{
				availableSkins.Remove (lastSkinReward);
			}

			if (GiftController.instance.lastSkinReward != null && availableSkins.Contains (GiftController.instance.lastSkinReward))
			{
				availableSkins.Remove (GiftController.instance.lastSkinReward);
			}

			if (FinishSpecialRewardWindow.instance.lastSkinReward != null && availableSkins.Contains (FinishSpecialRewardWindow.instance.lastSkinReward))
			{
				availableSkins.Remove (FinishSpecialRewardWindow.instance.lastSkinReward);
			}

			if (ChallengesController.instance.lastSkinReward != null && availableSkins.Contains (ChallengesController.instance.lastSkinReward))
			{
				availableSkins.Remove (ChallengesController.instance.lastSkinReward);
			}
		}
	}

	public void OnContinueOpeningRewards()
	{
		// Taps outside Playing do nothing, so a closed or waiting machine cannot be reset from
		// here.
		if (state == MachineState.Playing)
		{
			if (selectSkinButtonEnabled)
			{
				selectSkinWidget.PlayReverse ();
			}

			if (newUnlocked)
			{
				newUnlocked = false;
				newLabel.PlayReverse ();
			}

			selectSkinButtonEnabled = false;

			NGUITools.SetActive (clickToContinueLabel, false);

			NGUITools.SetActive (rewardBackgroundScale.gameObject, false);
			skinRewardParent.gameObject.SetActive (false);

			options.ShowWidget();

			Animation anim = machine.GetComponent<Animation> ();

			// Time 0 with speed 0 holds the machine animation on its first frame instead of
			// replaying it.
			anim ["Play"].time = 0f;
			anim ["Play"].speed = 0f;
			anim.Play ("Play");

			// Setting Waiting last ends LocalRotationMesh on its next frame and allows payment
			// again.
			state = MachineState.Waiting;
		}
	}
}
