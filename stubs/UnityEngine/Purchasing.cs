// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not rebuilt here. It
// never takes a payment: every purchase is answered unpaid through OnPurchaseFailed, and an Apple
// restore finds nothing owned. Prices come from the list the host gives; a product without one is not
// for sale. The store answers Initialize on the next frame, as a real store answers later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension {
	}

	public interface IExtensionProvider {
		T GetExtension<T> () where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions (Action<bool> callback);
	}

	public class ProductDefinition {
		public string id;
		public string storeSpecificId;
	}

	public class ProductMetadata {
		public string localizedPriceString;
	}

	public class Product {
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection {
		internal readonly List<Product> all = new List<Product> ();

		public Product WithID (string id) {
			return all.FirstOrDefault (p => p.definition.id == id);
		}
	}

	/// <summary>Only the store makes these; here, only a test may, to play a paid purchase.</summary>
	public class PurchaseEventArgs {
		public readonly Product purchasedProduct;

		public PurchaseEventArgs (Product purchasedProduct) {
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance () {
			return new StandardPurchasingModule ();
		}
	}

	public class ConfigurationBuilder {
		internal readonly List<string> ids = new List<string> ();

		public static ConfigurationBuilder Instance (StandardPurchasingModule module) {
			return new ConfigurationBuilder ();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type) {
			ids.Add (id);
			return this;
		}
	}

	public static class UnityPurchasing {
		/// <summary>Localized prices by product id, as the store lists them; the host fills it.</summary>
		public static readonly Dictionary<string, string> prices = new Dictionary<string, string> ();

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			var store = new Store (listener);
			foreach (var id in builder.ids)
				store.products.all.Add (new Product {
					definition = new ProductDefinition { id = id, storeSpecificId = id },
					metadata = new ProductMetadata { localizedPriceString = prices.GetValueOrDefault (id) },
					availableToPurchase = prices.ContainsKey (id)
				});
			Engine.Resume ((MonoBehaviour)listener, Answer (store, listener));
		}

		static IEnumerator Answer (Store store, IStoreListener listener) {
			yield return null;
			Debug.Log ("store initialized");
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			readonly IStoreListener listener;

			public Store (IStoreListener listener) {
				this.listener = listener;
			}

			public ProductCollection products { get; } = new ProductCollection ();

			public void InitiatePurchase (Product product) {
				Debug.Log ("store: " + product.definition.id + " not paid");
				listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T> () where T : IStoreExtension {
				return (T)(object)this;
			}

			public void RestoreTransactions (Action<bool> callback) {
				Debug.Log ("store: restore found nothing owned");
				callback (true);
			}
		}
	}
}
