/*
 * Connects the game to Unity IAP. Start registers every IAP-priced skin part and every normal
 * world with an id above 1 as non-consumable products. OnInitialized stores the store controller
 * in a static field, and BuyProductID does nothing until then. ProcessPurchase maps a bought id
 * back to a world first and a part second, and unlocks it through UnlockLevelsController or
 * MarketController.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;

/// <summary>
/// The store listener: registers the IAP parts and the worlds for sale, and unlocks what a completed
/// purchase bought.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public static Purchaser instance;
	/// <summary>
	/// Static, so it outlives the component; a later Purchaser's Start sees it set and does not
	/// initialize again.
	/// </summary>
	public static IStoreController m_StoreController;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing ();
		}
	}

	public void InitializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		foreach (RobotSkinPart part in AllParts ().Where (p => p.priceType == PriceType.IAP))
		{
			builder.AddProduct (part.sku, ProductType.NonConsumable);
		}

		// Worlds 0 and 1 are unlocked from the start and never sold; only normal worlds are bought.
		foreach (WorldType world in TerrainContentController.instance.worlds.Where (w => w.gameType == GameTypeWorld.Normal && w.id > 1))
		{
			builder.AddProduct (WorldSku (world), ProductType.NonConsumable);
		}

		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyProductID(string productId)
	{
		if (m_StoreController == null)
		{
			Debug.Log ("BuyProductID FAIL. Not initialized.");
			return;
		}

		Product product = m_StoreController.products.WithID (productId);
		// A product that is missing or not for sale only logs a message.
		if (product != null && product.availableToPurchase)
		{
			m_StoreController.InitiatePurchase (product);
		}
		else
		{
			Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;

		// Worlds are matched before parts, so an id used by both unlocks the world.
		WorldType world = TerrainContentController.instance.worlds.Find (w => WorldSku (w) == id);
		if (world != null)
		{
			UnlockLevelsController.instance.OnLevelBought (world);
		}
		else
		{
			RobotSkinPart part = AllParts ().FirstOrDefault (p => p.sku == id);
			if (part != null)
			{
				MarketController.instance.OnSkinBought (part);
			}
		}

		// Completes every purchase, including an id that matches nothing.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product != null ? product.definition.id : "", failureReason));
	}

	static string WorldSku(WorldType world)
	{
		// The UnlockLevelsController prefix followed by the lowercased world name; Garden gives
		// prefix + "garden".
		return UnlockLevelsController.skuPrefix + world.worldName.ToLower ();
	}

	static System.Collections.Generic.IEnumerable<RobotSkinPart> AllParts()
	{
		MarketContentController market = MarketContentController.instance;
		// Heads, then bodies, then legs, read fresh from MarketContentController on each call.
		return market.heads.Concat (market.bodies).Concat (market.legs);
	}
}
