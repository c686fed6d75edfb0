// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers every purchase unpaid
// (OnPurchaseFailed, PaymentDeclined) unless a test's own call sets StandInStore.Paid (reset on
// every Engine.Boot). A paid purchase gets a Google Play style receipt signed with this store's
// key, which only the validator of UnityEngine.Purchasing.Security accepts. Answers come on the
// next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Facebook.MiniJSON;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Unity IAP's ProductType also has NonConsumable and Subscription; this stub offers only
	/// Consumable.
	/// </summary>
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { NoProductsAvailable }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> m_rIds = new Dictionary<string, string>();

		public void Add(string id, params string[] stores) { foreach (string strStore in stores) { m_rIds[strStore] = id; } }
		IEnumerator IEnumerable.GetEnumerator() { return m_rIds.GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_rAll = new List<Product>();

		public Product WithID(string id) { return m_rAll.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_rProducts = new List<ProductDefinition>();

		/// <summary>
		/// The module argument is ignored in this stub, unlike Unity IAP, which configures its
		/// store from the modules it is given.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Only the Google Play id is kept, and a product added without one throws
			// KeyNotFoundException here, unlike Unity IAP, which keeps the id for each store
			// named.
			m_rProducts.Add(new ProductDefinition { id = id, storeSpecificId = storeIDs.m_rIds[GooglePlay.Name] });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore rStore = new StandInStore(listener, builder.m_rProducts);
			NextFrame.Add(() =>
			{
				if (rStore.products.m_rAll.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); }
				else { listener.OnInitialized(rStore, rStore); }
			});
		}
	}

	public class StandInStore : IStoreController, IExtensionProvider
	{
		public static bool Paid;
		internal static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
		static int s_iOrders;

		readonly IStoreListener m_rListener;
		public ProductCollection products { get; } = new ProductCollection();

		static StandInStore() { Engine.OnReset += () => Paid = false; }

		internal StandInStore(IStoreListener rListener, IEnumerable<ProductDefinition> rDefinitions)
		{
			m_rListener = rListener;
			products.m_rAll.AddRange(rDefinitions.Select(d => new Product { definition = d, availableToPurchase = true }));
		}

		public void InitiatePurchase(Product product)
		{
			NextFrame.Add(() =>
			{
				if (!Paid) { m_rListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				string strOrder = "StandIn." + (++s_iOrders);
				string strData = Json.Serialize(new Dictionary<string, object> {
					{ "orderId", strOrder }, { "packageName", Application.bundleIdentifier }, { "productId", product.definition.storeSpecificId },
					{ "purchaseState", 0 }, { "purchaseToken", strOrder } });
				string strSignature = Convert.ToBase64String(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(strData)));
				product.receipt = Json.Serialize(new Dictionary<string, object> {
					{ "Store", GooglePlay.Name }, { "TransactionID", strOrder },
					{ "Payload", Json.Serialize(new Dictionary<string, object> { { "json", strData }, { "signature", strSignature } }) } });
				m_rListener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			});
		}
	}
}
