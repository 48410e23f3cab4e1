// Stands in for the billing service (UnityEngine.Purchasing): it answers unpaid; only a test's own call to BillingStandIn pays one purchase.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IExtensionProvider
	{
	}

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

		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string localizedDescription { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }

		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		private readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all { get { return products; } }

		public Product WithStoreSpecificID(string id)
		{
			foreach (Product p in products)
				if (p.definition.storeSpecificId == id)
					return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Reports the registered products to the listener at once, with their listed price and blank store data.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Every product is available, with a blank title and description and the currency
			// fixed as USD. Unity takes these from the store.
			List<Product> products = new List<Product>();
			foreach (ProductDefinition d in builder.products)
				products.Add(new Product
				{
					definition = d,
					metadata = new ProductMetadata
					{
						localizedPriceString = BillingStandIn.prices.ContainsKey(d.id) ? BillingStandIn.prices[d.id] : "",
						localizedTitle = "",
						localizedDescription = "",
						isoCurrencyCode = "USD"
					},
					availableToPurchase = true
				});
			listener.OnInitialized(new StandInController(listener, new ProductCollection(products.ToArray())), new StandInExtensions());
		}
	}

	/// <summary>What the host may set on the billing stand-in (a product's listed price), and what tests only may set (a paid purchase).</summary>
	public static class BillingStandIn
	{
		internal static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

		/// <summary>The store lists the product with this price, reported from the next Initialize on.</summary>
		public static void ListProduct(string productId, string localizedPriceString)
		{
			prices[productId] = localizedPriceString;
		}

		internal static long? paidPurchaseTime;

		/// <summary>
		/// The next purchase is paid: ProcessPurchase gets a receipt with this purchaseTime (milliseconds since
		/// 1970). One purchase only; after it the store answers unpaid again.
		/// </summary>
		public static void PayNextPurchase(long purchaseTimeMillis)
		{
			paidPurchaseTime = purchaseTimeMillis;
		}
	}

	internal class StandInExtensions : IExtensionProvider
	{
	}

	internal class StandInController : IStoreController
	{
		private readonly IStoreListener listener;

		internal StandInController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		/// <summary>Unpaid unless a test called BillingStandIn.PayNextPurchase.</summary>
		public void InitiatePurchase(Product product)
		{
			if (BillingStandIn.paidPurchaseTime == null)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			long time = BillingStandIn.paidPurchaseTime.Value;
			BillingStandIn.paidPurchaseTime = null;
			// Product id and purchase time sit at the top level of the receipt. Unity's receipt
			// holds store-specific data inside a Payload string.
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"standin." + time + "\",\"productId\":\"" + product.definition.storeSpecificId
				+ "\",\"purchaseTime\":" + time + ",\"purchaseState\":0}";
			// The Complete or Pending result is not used. Unity keeps a Pending purchase open
			// until it is confirmed.
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}
	}
}
