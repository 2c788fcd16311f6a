// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing): not the store, just the usual shape a
// store listener uses. The store lists every product added, each at 0.99 USD, and answers every purchase
// unpaid (OnPurchaseFailed) unless a test's own code sets UnityPurchasing.testPays.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		public readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection
	{
		public Product[] all;
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public static class UnityPurchasing
	{
		public static bool testPays; // set only by a test: the next purchases are paid

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
			// Every product gets the same fixed price string and is marked purchasable, and
			// OnInitialized runs before Initialize returns, where Unity's store fetches real
			// metadata and calls back later.
			StoreController store = new StoreController(listener, builder.products.Select(d => new Product {
				definition = d, availableToPurchase = true,
				metadata = new ProductMetadata { localizedPriceString = "$" + 0.99m.ToString("0.00", CultureInfo.InvariantCulture) } }).ToArray());
			listener.OnInitialized(store, store);
		}

		class StoreController : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, Product[] all)
			{
				this.listener = listener;
				products = new ProductCollection { all = all };
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null || !product.availableToPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
				// A purchase fails as declined unless testPays is set, and the result of
				// ProcessPurchase is dropped, unlike Unity, where a Pending result keeps the
				// transaction open.
				if (!testPays) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
