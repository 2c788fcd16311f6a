using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The market: the shown part of each kind is bought with coins, or through the store when it is an IAP part.
/// </summary>
public class MarketController : MonoBehaviour
{
	public static MarketController instance;

	public List<BuySkinButton> buyButtons;
	public MarketCameraByCharacterHeight marketCamera;

	void Awake()
	{
		instance = this;
	}

	public void BuySelectedHead()
	{
		BuyPart (RobotCreator.instance.head);
	}

	public void BuySelectedBody()
	{
		BuyPart (RobotCreator.instance.body);
	}

	public void BuySelectedLegs()
	{
		BuyPart (RobotCreator.instance.legs);
	}

	void BuyPart(RobotSkinPart part)
	{
		if (part.unlocked)
			return;

		if (part.priceType == PriceType.IAP)
		{
			// The store answers through Purchaser.ProcessPurchase, which calls OnSkinBought.
			Purchaser.instance.BuyProductID (part.sku);
		}
		else if (VirtualCurrency.instance.currency >= part.price)
		{
			VirtualCurrency.instance.OnSpent (part.price);
			OnSkinBought (part);
		}
	}

	public void OnSkinBought(RobotSkinPart part)
	{
		part.unlocked = true;
		RobotCreator.instance.SelectSkin (part);
		SocialServices.GameManager.instance.SaveProgress ();
		OnUnlockSkin ();
	}

	/// <summary>
	/// Buy buttons show only for locked parts, with their price.
	/// </summary>
	public void OnUnlockSkin()
	{
		foreach (BuySkinButton button in buyButtons)
		{
			NGUITools.SetActive (button.gameObject, !RobotCreator.instance.GetPart (button.type).unlocked);
			button.UpdatePrice ();
		}
	}

	public void OnShowMarket()
	{
		OnUnlockSkin ();
		marketCamera.CenterCamera ();
	}

	public void PrepareToClose()
	{
		marketCamera.CancelCenterCamera ();
	}

	// A part shown but not bought gives way to the selected one before the run shows the robot.
	public void OnCloseMarket()
	{
		RobotCreator.instance.ShowSelected ();
	}
}
