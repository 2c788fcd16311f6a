/*
 * Drives one entry in a world-unlock list. Init spawns a pooled model for a WorldType under
 * itemParent, shows it in greyscale and hides the buy button. UpdateItem then sets the material,
 * buy button, localized name and unlocked marker from the world's unlocked flag. OnCenter reports
 * the item to UnlockLevelsController and fills in the store price, and PurchaseLevel buys the same
 * product. Init must run before the other methods, which use currentItem or unlockWorld.
 */
using UnityEngine;

public class UnlockLevelItem : MonoBehaviour
{
	[HideInInspector]
	public WorldType unlockWorld;

    public UILabel nameLabel;
	public GameObject itemParent;
	public GameObject currentItem;
    public GameObject buyButton;
    public UILabel priceLabel;
    public GameObject unlockedLevel;

    public void Init(WorldType world)
    {
        unlockWorld = world;
        // The pool key is worldName plus a fixed suffix; the transform reset below places the
        // model at the parent's origin with no rotation and at unit scale.
        currentItem = PoolManager.Spawn(world.worldName+"_maqueta_prefab").gameObject;
		currentItem.transform.parent = itemParent.transform;
		currentItem.transform.localPosition = Vector3.zero;
		currentItem.transform.localEulerAngles = Vector3.zero;
		currentItem.transform.localScale = Vector3.one;
        currentItem.GetComponent<MeshRenderer>().material = world.greyScaleMaterial;
        EnableButton(false);
    }

	public void UpdateItem()
    {
		if (unlockWorld.unlocked)
        {
            currentItem.GetComponent<MeshRenderer>().material = unlockWorld.material;
            EnableButton(false);
        }
        else {
            currentItem.GetComponent<MeshRenderer>().material = unlockWorld.greyScaleMaterial;
            EnableButton(true);
        }

        // The localization key is the world name in lowercase.
        nameLabel.text = Localization.Get(unlockWorld.worldName.ToLower());
        NGUITools.SetActive(unlockedLevel, unlockWorld.unlocked);
    }

    public void EnableButton(bool t)
    {
        NGUITools.SetActive(buyButton, t);
    }

	public void OnUnlockItem()
    {
        currentItem.GetComponent<MeshRenderer>().material = unlockWorld.material;
	}

	public void Recycle()
    {
		// Detaching first takes the pooled object out of itemParent; setting the field to null
		// makes a repeat call do nothing.
		if (currentItem != null) {
			currentItem.transform.parent = null;
			currentItem.GetComponent<PoolItem>().Recycle();
			currentItem = null;
		}
	}

    public void OnCenter()
    {
        UnlockLevelsController.instance.OnCentered(this);
        
        // Worlds with id 1 or below keep whatever priceLabel already shows.
        if(unlockWorld.id > 1)
            priceLabel.text =  Purchaser.m_StoreController.products.WithID("com.sybevel.crossyrobot." + unlockWorld.worldName.ToLower()).metadata.localizedPriceString;


    }

    public void PurchaseLevel()
    {
        // The product id is the fixed prefix plus the lowercased world name, the same id OnCenter
        // uses to look up the price.
        Purchaser.instance.BuyProductID("com.sybevel.crossyrobot." + unlockWorld.worldName.ToLower());
    }
}
