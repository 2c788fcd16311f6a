/*
 * Handles the reward window for the surprise boxes collected in a run. ShowWindow copies
 * RewardsController's box count into a local counter and shows the window. Each OnOpenBox spends
 * one box and shows either a random unlocked part or 50 or 100 coins. OnContinue hides that
 * reward, and after the last box it zeroes RewardsController's count and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Opens, one by one, the surprise boxes taken in the run: each gives a locked part (coins or free) or coins.
/// </summary>
public class FinishSpecialRewardWindow : MonoBehaviour
{
	public static FinishSpecialRewardWindow instance;

	public enum SpecialBoxRewardType
	{
		Skin,
		Currency
	}

	public GameObject content;
	public UILabel countLabel;
	public MeshRenderer rewardMesh;
	public UILabel coinReward;

	[HideInInspector]
	public RobotSkinPart lastSkinReward;

	/// <summary>
	/// Counts down from RewardsController.specialBoxCount; that count only changes on the last
	/// OnContinue.
	/// </summary>
	int boxesLeft;

	void Awake()
	{
		instance = this;
	}

	public void ShowWindow()
	{
		boxesLeft = RewardsController.instance.specialBoxCount;
		countLabel.text = boxesLeft.ToString ();
		NGUITools.SetActive (content, true);
	}

	public void OnOpenBox()
	{
		// A tap after the last box changes nothing.
		if (boxesLeft <= 0)
			return;

		boxesLeft--;
		countLabel.text = boxesLeft.ToString ();
		PoolManager.Spawn ("ColoredExplosion", rewardMesh.transform.position);

		List<RobotSkinPart> lockedSkins = new List<RobotSkinPart> ();
		lockedSkins.AddRange (MarketContentController.instance.heads.Where (skin => !skin.unlocked && skin.priceType != PriceType.IAP));
		lockedSkins.AddRange (MarketContentController.instance.bodies.Where (skin => !skin.unlocked && skin.priceType != PriceType.IAP));
		lockedSkins.AddRange (MarketContentController.instance.legs.Where (skin => !skin.unlocked && skin.priceType != PriceType.IAP));

		// Parts priced as IAP never drop. When no other part is locked, the box always gives
		// coins; otherwise each outcome has about even odds.
		if (lockedSkins.Count > 0 && Random.value > 0.5f)
		{
			AudioManager.instance.PlayClip ("UI", "reward_other");

			lastSkinReward = lockedSkins [Random.Range (0, lockedSkins.Count)];
			rewardMesh.GetComponent<MeshFilter> ().mesh = lastSkinReward.skinMesh;
			rewardMesh.material = lastSkinReward.normalMaterial;
			NGUITools.SetActive (rewardMesh.gameObject, true);

			// The part is unlocked before progress is saved, so the save includes it.
			lastSkinReward.unlocked = true;
			SocialServices.GameManager.instance.SaveProgress ();
			MarketController.instance.OnUnlockSkin ();
		}
		else
		{
			AudioManager.instance.PlayClip ("UI", "reward_currency");

			// Either 50 or 100 coins, at even odds.
			int coinCount = Random.value > 0.5f ? 50 : 100;
			coinReward.text = coinCount.ToString ();
			NGUITools.SetActive (coinReward.gameObject, true);
			VirtualCurrency.instance.OnAddCurrency (coinCount);
		}
	}

	/// <summary>
	/// Clears the last reward; the window closes once no box is left.
	/// </summary>
	public void OnContinue()
	{
		NGUITools.SetActive (rewardMesh.gameObject, false);
		NGUITools.SetActive (coinReward.gameObject, false);

		if (boxesLeft <= 0)
		{
			RewardsController.instance.specialBoxCount = 0;
			NGUITools.SetActive (content, false);
		}
	}
}
