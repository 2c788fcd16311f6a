/*
 * Buy button for one kind of skin part. UpdatePrice reads the part of its type currently selected
 * in RobotCreator. For a locked part it sets active or greyed sprites and flickering by
 * affordability, and shows either a coin price or the store's local price. OnBuySkin passes the
 * tap to MarketController's buy method for that part type.
 */
using UnityEngine;

public class BuySkinButton : MonoBehaviour {

	public UILabel priceLabel;
	public UILabel nameLabel;
	public SkinPartType type;
	public ButtonBackgroundFlickering flickering;
	public UILabel iapLabel;
	public UISprite coinIcon;

	public void UpdatePrice()
	{
		RobotSkinPart item=null;
		if(type==SkinPartType.Head)item=RobotCreator.instance.head;
		else if(type==SkinPartType.Body)item=RobotCreator.instance.body;
		else if(type==SkinPartType.Legs)item=RobotCreator.instance.legs;
		// Nothing changes for a type other than Head, Body or Legs, or for a part already
		// unlocked.
		if(item!=null)
		{		
			if(!item.unlocked)
			{
				UIButton ub=this.GetComponent<UIButton>();
				// Example: a price of 500 coins with 300 coins in hand greys the button. In-app
				// purchase items skip the coin check and always look active.
				if(item.price<= VirtualCurrency.instance.currency || item.priceType==PriceType.IAP )
				{
					ub.normalSprite="dr_boton_alargado";				
					ub.pressedSprite="dr_boton_alargado_pulsado";					
					flickering.enabled=true;				
				}
				else
				{
					ub.normalSprite="dr_boton_alargado_ro";				
					ub.pressedSprite="dr_boton_alargado_ro_pulsado";		
					flickering.enabled=false;					
				}

				// Coin items show the coin icon and number. Other items show only the store price
				// label.
				if(item.priceType==PriceType.Coins)
				{
					NGUITools.SetActive(coinIcon.gameObject,true);
					NGUITools.SetActive(priceLabel.gameObject,true);
					NGUITools.SetActive(iapLabel.gameObject,false);
										
					if(item.type==SkinPartType.Head)nameLabel.text=Localization.Get("buyHeadName");
					else if(item.type==SkinPartType.Body)nameLabel.text=Localization.Get("buyBodyName");
					else if(item.type==SkinPartType.Legs)nameLabel.text=Localization.Get("buyLegsName");
					priceLabel.text=item.price.ToString();
				}
				else
				{
					NGUITools.SetActive(coinIcon.gameObject,false);
					NGUITools.SetActive(priceLabel.gameObject,false);
					NGUITools.SetActive(iapLabel.gameObject,true);
					if(item.type==SkinPartType.Head)nameLabel.text=Localization.Get("buyHeadEpicName");
					else if(item.type==SkinPartType.Body)nameLabel.text=Localization.Get("buyBodyEpicName");
					else if(item.type==SkinPartType.Legs)nameLabel.text=Localization.Get("buyLegsEpicName");
					// The price text comes from Unity IAP's store controller via the part's sku,
					// so that controller must already be initialized.
					iapLabel.text = Purchaser.m_StoreController.products.WithID(item.sku).metadata.localizedPriceString;
					
				}
			}


		}

	}

	public void OnBuySkin()
	{
		if(type==SkinPartType.Head)MarketController.instance.BuySelectedHead();
		else if(type==SkinPartType.Body)MarketController.instance.BuySelectedBody();
		else if(type==SkinPartType.Legs)MarketController.instance.BuySelectedLegs();
	}
}
