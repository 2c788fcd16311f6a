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
		else if (part.priceType == PriceType.Coins && VirtualCurrency.instance.currency >= part.price)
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
	/// Buy buttons show only for locked parts that are sold (for coins or in the store), with their price; a
	/// Free part is only won.
	/// </summary>
	public void OnUnlockSkin()
	{
		foreach (BuySkinButton button in buyButtons)
		{
			RobotSkinPart part = RobotCreator.instance.GetPart (button.type);
			bool sold = !part.unlocked && part.priceType != PriceType.Free;
			NGUITools.SetActive (button.gameObject, sold);
			if (sold)
				button.UpdatePrice ();
		}
	}

	// The market's arrows: the next or the previous part of a kind, round the list. An unlocked part shown is
	// the one worn; a locked one is only shown.
	public void ShowNextHead()
	{
		ShowPart (MarketContentController.instance.heads, 1);
	}

	public void ShowPreviousHead()
	{
		ShowPart (MarketContentController.instance.heads, -1);
	}

	public void ShowNextBody()
	{
		ShowPart (MarketContentController.instance.bodies, 1);
	}

	public void ShowPreviousBody()
	{
		ShowPart (MarketContentController.instance.bodies, -1);
	}

	public void ShowNextLegs()
	{
		ShowPart (MarketContentController.instance.legs, 1);
	}

	public void ShowPreviousLegs()
	{
		ShowPart (MarketContentController.instance.legs, -1);
	}

	void ShowPart(List<RobotSkinPart> parts, int step)
	{
		int shown = parts.IndexOf (RobotCreator.instance.GetPart (parts [0].type));
		RobotSkinPart part = parts [(shown + step + parts.Count) % parts.Count];
		if (part.unlocked)
			RobotCreator.instance.SelectSkin (part);
		else
			RobotCreator.instance.ShowSkin (part);
		OnUnlockSkin ();
		marketCamera.CenterCamera ();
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
