/*
 * Registers 34 non-consumable store products with Unity IAP, shows three of their localized prices
 * in UI text, starts purchases from button handlers, and turns each completed purchase into
 * PlayerPrefs entries plus calls on other scene singletons. Control runs from Start to
 * InitializePurchasing to UnityPurchasing.Initialize, then back through OnInitialized, which fills
 * the two static store fields and calls GetPrices. A Buy method goes through BuyProductID to
 * InitiatePurchase, and the store answers with ProcessPurchase or OnPurchaseFailed. The store
 * fields are static, so a component created after initialization reuses the controller and only
 * refreshes prices.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using UnityEngine.UI;

namespace CompleteProject
{
	/// <summary>
	/// Acts as the single IStoreListener passed to UnityPurchasing.Initialize, so all four store
	/// callbacks arrive on whichever instance first ran InitializePurchasing.
	/// </summary>
	public class Purchaser : MonoBehaviour, IStoreListener
	{
		/// <summary>
		/// Product IDs are static and mutable; AddProduct, BuyProductID and ProcessPurchase all
		/// read the same fields, so an ID must be changed here, and before initialization, for
		/// registration and matching to stay in step.
		/// </summary>
		public static String NonConsumable_unlock = "unlock_everything_bmr";
		public static String skin_3 = "skin_3_swat_bmr";
		public static String skin_4 = "skin_4_sheriff_bmr";
		public static String skin_5 = "skin_5_mountie_bmr";
		public static String skin_6 = "skin_6_doctor_bmr";
		public static String skin_7 = "skin_7_robber_bmr";
		public static String skin_8 = "skin_8_punk_bmr";
		public static String skin_9 = "skin_9_wife_bmr";
		public static String skin_10 = "skin_10_chick_bmr";
		public static String skin_11 = "skin_11_pimp_bmr";
		public static String skin_12 = "skin_12_businessman_bmr";
		public static String skin_13 = "skin_13_roadworker_bmr";
		public static String skin_14 = "skin_14_waitress_bmr";
		public static String skin_15 = "skin_15_firefighter_bmr";
		public static String skin_16 = "skin_16_trucker_bmr";
		public static String skin_17 = "skin_17_traveler_bmr";
		public static String skin_18 = "skin_18_beachbabe_bmr";
		public static String skin_19 = "skin_19_streetman_bmr";
		public static String skin_20 = "skin_20_cheerleader_bmr";
		public static String skin_21 = "skin_21_grandma_bmr";
		public static String skin_22 = "skin_22_grandpa_bmr";
		public static String skin_23 = "skin_23_nerd_bmr";
		public static String skin_24 = "skin_24_prisoner_bmr";
		public static String skin_25 = "skin_25_racer_bmr";
		public static String skin_26 = "skin_26_runner_bmr";
		public static String skin_27 = "skin_27_shopkeeper_bmr";
		public static String skin_28 = "skin_28_tourist_bmr";
		public static String skin_29 = "skin_29_luchador_bmr";
		public static String skin_30 = "skin_30_hippie_bmr";
		public static String skin_31 = "skin_31_emo_bmr";
		public static String skin_32 = "skin_32_clown_bmr";
		public static String skin_33 = "skin_33_footballer_bmr";
		public static String skin_34 = "skin_34_redneck_bmr";
		/// <summary>
		/// Bundle product; its ProcessPurchase branch writes every per-skin key that the individual
		/// skin products write, plus a policeman key that no product in this list sells on its own.
		/// </summary>
		public static String skin_unlock_all = "unlock_all_skins_bmr";
		/// <summary>
		/// Static so the controller outlives scene loads. A null here is the signal Start uses to
		/// decide between full initialization and just refreshing prices.
		/// </summary>
		private static IStoreController m_StoreController = null;
        private static IExtensionProvider m_StoreExtensionProvider = null; // The store-specific Purchasing subsystem.
        
		/// <summary>
		/// Assigned in the Inspector. GetPrices writes into these three labels, showing a localized
		/// price or "..." while the store is not ready.
		/// </summary>
		public Text priceFor_unlock;
		public Text priceFor_unlock_skins;
		public Text priceFor_unlock_all_skins;

		/// <summary>
		/// Set in Awake with no duplicate check, so when several Purchaser objects exist the last
		/// one to wake is the one other scripts reach.
		/// </summary>
		public static Purchaser Instance;

		/// <summary>
		/// Awake runs before any Start, so other scripts can read Instance from their own Start
		/// even before the store has initialized.
		/// </summary>
		void Awake ()
		{
			Instance = this;
		}

		/// <summary>
		/// On first load the controller is null and initialization starts asynchronously, with
		/// prices filled later by OnInitialized. On a later scene the static controller already
		/// exists, so only the labels of this new instance need refreshing.
		/// </summary>
		void Start ()
		{
			// Only the controller is tested here, while IsInitialized also needs the extension
			// provider. Both are assigned together in OnInitialized, so the two checks agree in
			// practice.
			if (m_StoreController == null) {
				InitializePurchasing ();
			} else {
				GetPrices ();
			}
		}

		public void InitializePurchasing ()
		{
			// Guards against registering products and calling UnityPurchasing.Initialize a second
			// time, for example when RestorePurchases retries initialization after the store has
			// already come up.
			if (IsInitialized ()) {
				return;
			}
            // StandardPurchasingModule picks the store backend for the running platform. The
            // builder collects the product definitions that Initialize sends to it.
            var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
            
			// Every product is registered as NonConsumable, so the store keeps ownership records
			// for them, which is what lets Apple restore them later through RestoreTransactions.
			builder.AddProduct (NonConsumable_unlock, ProductType.NonConsumable);
			builder.AddProduct (skin_3, ProductType.NonConsumable);
			builder.AddProduct (skin_4, ProductType.NonConsumable);
			builder.AddProduct (skin_5, ProductType.NonConsumable);
			builder.AddProduct (skin_6, ProductType.NonConsumable);
			builder.AddProduct (skin_7, ProductType.NonConsumable);
			builder.AddProduct (skin_8, ProductType.NonConsumable);
			builder.AddProduct (skin_9, ProductType.NonConsumable);
			builder.AddProduct (skin_10, ProductType.NonConsumable);
			builder.AddProduct (skin_11, ProductType.NonConsumable);
			builder.AddProduct (skin_12, ProductType.NonConsumable);
			builder.AddProduct (skin_13, ProductType.NonConsumable);
			builder.AddProduct (skin_14, ProductType.NonConsumable);
			builder.AddProduct (skin_15, ProductType.NonConsumable);
			builder.AddProduct (skin_16, ProductType.NonConsumable);
			builder.AddProduct (skin_17, ProductType.NonConsumable);
			builder.AddProduct (skin_18, ProductType.NonConsumable);
			builder.AddProduct (skin_19, ProductType.NonConsumable);
			builder.AddProduct (skin_20, ProductType.NonConsumable);
			builder.AddProduct (skin_21, ProductType.NonConsumable);
			builder.AddProduct (skin_22, ProductType.NonConsumable);
			builder.AddProduct (skin_23, ProductType.NonConsumable);
			builder.AddProduct (skin_24, ProductType.NonConsumable);
			builder.AddProduct (skin_25, ProductType.NonConsumable);
			builder.AddProduct (skin_26, ProductType.NonConsumable);
			builder.AddProduct (skin_27, ProductType.NonConsumable);
			builder.AddProduct (skin_28, ProductType.NonConsumable);
			builder.AddProduct (skin_29, ProductType.NonConsumable);
			builder.AddProduct (skin_30, ProductType.NonConsumable);
			builder.AddProduct (skin_31, ProductType.NonConsumable);
			builder.AddProduct (skin_32, ProductType.NonConsumable);
			builder.AddProduct (skin_33, ProductType.NonConsumable);
			builder.AddProduct (skin_34, ProductType.NonConsumable);
			// A product missing from this list is unknown to the controller, so BuyProductID would
			// find no product for it and only log a failure.
			builder.AddProduct (skin_unlock_all, ProductType.NonConsumable);

            // Asynchronous call: success arrives in OnInitialized and failure in
            // OnInitializeFailed, both on this instance.
            UnityPurchasing.Initialize (this, builder);
		}

		/// <summary>
		/// Fills the three price labels from store metadata once the store is ready, and otherwise
		/// shows "..." placeholders. It is called from Start when the store already exists and from
		/// OnInitialized when it first comes up.
		/// </summary>
		void GetPrices ()
		{
			// Of the three labels only priceFor_unlock_skins is null-checked. If it is unassigned,
			// both branches are skipped and nothing is written.
			if (m_StoreController != null && m_StoreExtensionProvider != null 
			    && priceFor_unlock_skins != null
                && IsInitialized ()) {

				// localizedPriceString comes from the store and is already formatted in the
				// player's currency, so no formatting happens here.
				priceFor_unlock.text = m_StoreController.products.WithID (NonConsumable_unlock).metadata.localizedPriceString;
				// The label for individual skins shows the price of skin_3 alone, so it stands for
				// every single-skin product only if they all share that price in the store.
				priceFor_unlock_skins.text = m_StoreController.products.WithID (skin_3).metadata.localizedPriceString;
				priceFor_unlock_all_skins.text = m_StoreController.products.WithID (skin_unlock_all).metadata.localizedPriceString;

			} else if (priceFor_unlock_skins != null) {
				// Placeholder shown while initialization is pending. OnInitialized calls GetPrices
				// again, which replaces it with real prices.
				priceFor_unlock.text = "...";
				priceFor_unlock_skins.text = "...";
				priceFor_unlock_all_skins.text = "...";
			}

		}

		/// <summary>
		/// Both fields are set together in OnInitialized and never cleared in this class, so once
		/// this returns true it stays true for the rest of the session.
		/// </summary>
		private bool IsInitialized ()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		/// <summary>
		/// Public parameterless wrapper so a UI Button OnClick can start the unlock purchase
		/// without passing an ID. The BuySkin methods further down follow the same pattern.
		/// </summary>
		public void BuyNonConsumable_unlock() {
			BuyProductID (NonConsumable_unlock);
		}

		public void BuySubscription ()
		{
		
		}

		/// <summary>
		/// Shared entry point for every Buy method. It starts a purchase only when the store is
		/// ready and the product is known and purchasable, and otherwise just logs. No result is
		/// returned, so the UI gets no signal of a failure.
		/// </summary>
		void BuyProductID (string productId)
		{
			if (IsInitialized ()) {
				// WithID looks up the ID among the products registered in InitializePurchasing,
				// and an unregistered ID gives null, which the next check handles.
				Product product = m_StoreController.products.WithID (productId);

				// availableToPurchase is false when the store did not return the product, for
				// example when it is not configured in the store console, so the purchase is
				// skipped.
				if (product != null && product.availableToPurchase) {
					// The outcome is asynchronous: the store later calls ProcessPurchase on
					// success or OnPurchaseFailed otherwise.
					m_StoreController.InitiatePurchase (product);
				} else {
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			} else {
				Debug.Log ("BuyProductID FAIL. Not initialized.");
			}
		}

		/// <summary>
		/// Asks the store to replay earlier non-consumable purchases. Only Apple platforms take
		/// this path. Restored purchases come back through ProcessPurchase, which re-applies the
		/// same PlayerPrefs writes as a new purchase.
		/// </summary>
		public void RestorePurchases ()
		{
			// If the store is not ready, this starts initialization and returns at once, so the
			// player must trigger restore again after initialization completes.
			if (!IsInitialized ()) {
				InitializePurchasing ();
				Debug.Log ("RestorePurchases FAIL. Not initialized.");

				return;
			}

        
			// Restore is limited to iOS and macOS players. Other platforms fall through to the log
			// branch.
			if (Application.platform == RuntimePlatform.IPhonePlayer || 
			    Application.platform == RuntimePlatform.OSXPlayer) {        
				Debug.Log ("RestorePurchases started ...");

				// Fetches the Apple-specific extension from the provider stored in OnInitialized.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();

				// The callback's boolean only reports whether the restore request itself
				// succeeded; each restored product arrives separately through ProcessPurchase.
				apple.RestoreTransactions ((result) => {

					Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

				});
			} else {
				Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		/// <summary>
		/// Store callback on successful initialization. Saving both references here is what makes
		/// IsInitialized and BuyProductID work from then on, for every Purchaser instance.
		/// </summary>
		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
            
			// Prices can only be read once the controller exists, so the labels are filled here
			// rather than in Start on the first launch.
			GetPrices ();
		}

		/// <summary>
		/// On failure both static fields stay null, so the labels keep "..." and every purchase
		/// attempt logs "Not initialized" until InitializePurchasing runs again, which only happens
		/// from Start on a later load or from RestorePurchases.
		/// </summary>
		public void OnInitializeFailed (InitializationFailureReason error)
		{
			Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		}

		/// <summary>
		/// Dispatches on the purchased product ID with ordinal, case-sensitive comparisons. Each
		/// skin branch stores a PlayerPrefs string, calls skinsController.Instance.Skin_Checker,
		/// logs, and sends an analytics screen name when the analytics singleton exists. The same
		/// path runs for new purchases and for restored ones.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
			// The unlock branch writes three PlayerPrefs values and then calls into garage,
			// destroyObjectsOnPurchase and returnButton through their static Instance fields, so
			// those objects must be in the scene when a purchase completes.
			if (String.Equals (args.purchasedProduct.definition.id, NonConsumable_unlock, StringComparison.Ordinal)) {

				// These values are written but never read in this class; other scripts are
				// expected to read these exact keys and values, so renaming one here breaks that
				// match.
				PlayerPrefs.SetInt ("Time_InGame", 200);
				PlayerPrefs.SetString ("UADS", "Unad");
				PlayerPrefs.SetString ("City_Unlocked", "ciun");
				// Called right after the PlayerPrefs writes, so garage.Instance can read the new
				// values within the same callback.
				garage.Instance.CheckTimeAfterPurchase ();
				destroyObjectsOnPurchase.Instance.ObjectsToDestroy ();

				// Exit_Buy_Panel runs only when returnButton.Instance.inSkins is false.
				if (returnButton.Instance.inSkins == false)
					garage.Instance.Exit_Buy_Panel ();

				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				// The analytics call is made only when its singleton exists, so a scene without it
				// still completes the purchase.
				if(GoogleAnalyticsV4.instance)
				{
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed Unlocked Everything");
				}
        
			} else if (String.Equals (args.purchasedProduct.definition.id, skin_3, StringComparison.Ordinal)) {
				// Writes the same key and value that the unlock-all branch writes for this skin,
				// so buying one skin and buying the bundle leave the same flag; the other
				// single-skin branches follow this pattern with their own key.
				PlayerPrefs.SetString ("Skin_Swat_Unlocked", "sk_3");

				// Called after the key is written so skinsController.Instance can read the newly
				// stored flag in the same frame.
				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_3 swat");
				}
			} else if (String.Equals (args.purchasedProduct.definition.id, skin_4, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Sheriff_Unlocked", "sk_4");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_4 sheriff");
				}
			} else if (String.Equals (args.purchasedProduct.definition.id, skin_5, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Mountie_Unlocked", "sk_5");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_5 mountie");
				}
			} else if (String.Equals (args.purchasedProduct.definition.id, skin_6, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Doctor_Unlocked", "sk_6");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_6 doctor");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_7, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Robber_Unlocked", "sk_7");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_7 robber");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_8, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Punk_Unlocked", "sk_8");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_8 punk");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_9, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Wife_Unlocked", "sk_9");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_9 wife");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_10, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Prostitute_Unlocked", "sk_10");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_10 chick");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_11, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Pimp_Unlocked", "sk_11");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_11 pimp");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_12, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Businessman_Unlocked", "sk_12");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_12 businessman");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_13, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Roadworker_Unlocked", "sk_13");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_13 roadworker");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_14, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Waitress_Unlocked", "sk_14");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_14 waitress");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_15, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Firefighter_Unlocked", "sk_15");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_15 firefighter");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_16, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Trucker_Unlocked", "sk_16");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_16 trucker");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_17, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Hobo_Unlocked", "sk_17");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_17 traveler");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_18, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Beachbabe_Unlocked", "sk_18");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_18 beachbabe");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_19, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Streetman_Unlocked", "sk_19");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_19 streetman");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_20, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Cheerleader_Unlocked", "sk_20");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_20 cheerleader");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_21, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Grandma_Unlocked", "sk_21");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_21 grandma");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_22, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Grandpa_Unlocked", "sk_22");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_22 grandpa");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_23, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Nerd_Unlocked", "sk_23");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_23 nerd");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_24, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Prisoner_Unlocked", "sk_24");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_24 prisoner");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_25, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Racer_Unlocked", "sk_25");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_25 racer");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_26, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Runner_Unlocked", "sk_26");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_26 runner");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_27, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Shopkeeper_Unlocked", "sk_27");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_27 shopkeeper");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_28, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Tourist_Unlocked", "sk_28");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_28 tourist");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_29, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Luchador_Unlocked", "sk_29");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_29 luchador");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_30, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Hippie_Unlocked", "sk_30");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_30 hippie");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_31, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Emo_Unlocked", "sk_31");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_31 emo");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_32, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Clown_Unlocked", "sk_32");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_32 clown");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_33, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Footballer_Unlocked", "sk_33");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_33 footballer");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_34, StringComparison.Ordinal)) {
				PlayerPrefs.SetString ("Skin_Redneck_Unlocked", "sk_34");

				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed skin_34 redneck");
				}

			} else if (String.Equals (args.purchasedProduct.definition.id, skin_unlock_all, StringComparison.Ordinal)) {
				// Writes a separate bundle flag and then every per-skin key. Changing the key or
				// value in any single-skin branch means changing it here too, or the two ways of
				// buying a skin would leave different flags.
				PlayerPrefs.SetString ("Skin_Unlock_All", "sk_ua");

				// This policeman key has no individual product in this class, so the bundle is the
				// only path here that sets it.
				PlayerPrefs.SetString ("Skin_Policeman_Unlocked", "sk_2");
				PlayerPrefs.SetString ("Skin_Swat_Unlocked", "sk_3");
				PlayerPrefs.SetString ("Skin_Sheriff_Unlocked", "sk_4");
				PlayerPrefs.SetString ("Skin_Mountie_Unlocked", "sk_5");
				PlayerPrefs.SetString ("Skin_Doctor_Unlocked", "sk_6");
				PlayerPrefs.SetString ("Skin_Robber_Unlocked", "sk_7");
				PlayerPrefs.SetString ("Skin_Punk_Unlocked", "sk_8");
				PlayerPrefs.SetString ("Skin_Wife_Unlocked", "sk_9");
				PlayerPrefs.SetString ("Skin_Prostitute_Unlocked", "sk_10");
				PlayerPrefs.SetString ("Skin_Pimp_Unlocked", "sk_11");
				PlayerPrefs.SetString ("Skin_Businessman_Unlocked", "sk_12");
				PlayerPrefs.SetString ("Skin_Roadworker_Unlocked", "sk_13");
				PlayerPrefs.SetString ("Skin_Waitress_Unlocked", "sk_14");
				PlayerPrefs.SetString ("Skin_Firefighter_Unlocked", "sk_15");
				PlayerPrefs.SetString ("Skin_Trucker_Unlocked", "sk_16");
				PlayerPrefs.SetString ("Skin_Hobo_Unlocked", "sk_17");
				PlayerPrefs.SetString ("Skin_Beachbabe_Unlocked", "sk_18");
				PlayerPrefs.SetString ("Skin_Streetman_Unlocked", "sk_19");
				PlayerPrefs.SetString ("Skin_Cheerleader_Unlocked", "sk_20");
				PlayerPrefs.SetString ("Skin_Grandma_Unlocked", "sk_21");
				PlayerPrefs.SetString ("Skin_Grandpa_Unlocked", "sk_22");
				PlayerPrefs.SetString ("Skin_Nerd_Unlocked", "sk_23");
				PlayerPrefs.SetString ("Skin_Prisoner_Unlocked", "sk_24");
				PlayerPrefs.SetString ("Skin_Racer_Unlocked", "sk_25");
				PlayerPrefs.SetString ("Skin_Runner_Unlocked", "sk_26");
				PlayerPrefs.SetString ("Skin_Shopkeeper_Unlocked", "sk_27");
				PlayerPrefs.SetString ("Skin_Tourist_Unlocked", "sk_28");
				PlayerPrefs.SetString ("Skin_Luchador_Unlocked", "sk_29");
				PlayerPrefs.SetString ("Skin_Hippie_Unlocked", "sk_30");
				PlayerPrefs.SetString ("Skin_Emo_Unlocked", "sk_31");
				PlayerPrefs.SetString ("Skin_Clown_Unlocked", "sk_32");
				PlayerPrefs.SetString ("Skin_Footballer_Unlocked", "sk_33");
				PlayerPrefs.SetString ("Skin_Redneck_Unlocked", "sk_34");

				// One Skin_Checker call after all writes, so all flags are already stored when it
				// runs.
				skinsController.Instance.Skin_Checker ();
	        
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				if (GoogleAnalyticsV4.instance) {
					GoogleAnalyticsV4.instance.LogScreen ("BMR - Buyed Unlock All Skins");
				}

			} else {
				// Unrecognized IDs change nothing in PlayerPrefs, but the method still returns
				// Complete below.
				Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}

			// Complete tells the store the purchase is fully handled, so it is not sent to
			// ProcessPurchase again on the next launch. It is returned for every branch, including
			// unrecognized IDs.
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Store callback when a purchase started by InitiatePurchase does not finish. It only logs
		/// and sends an analytics screen, so no UI change or PlayerPrefs write happens on failure.
		/// </summary>
		public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
		{
			if(GoogleAnalyticsV4.instance)
			{
				GoogleAnalyticsV4.instance.LogScreen ("BMR - OnPurchaseFailed");
			}

			// Logs storeSpecificId, not the definition id that the rest of the class compares
			// against, so this message may show the store's own product ID.
			Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}

		/// <summary>
		/// One wrapper per skin product for Button OnClick bindings. Each passes its matching
		/// static ID to BuyProductID.
		/// </summary>
		public void BuySkin_3 () {
			BuyProductID (skin_3);
		}
		public void BuySkin_4 () {
			BuyProductID (skin_4);
		}
		public void BuySkin_5 () {
			BuyProductID (skin_5);
		}
		public void BuySkin_6 () {
			BuyProductID (skin_6);
		}
		public void BuySkin_7 () {
			BuyProductID (skin_7);
		}
		public void BuySkin_8 () {
			BuyProductID (skin_8);
		}
		public void BuySkin_9 () {
			BuyProductID (skin_9);
		}
		public void BuySkin_10 () {
			BuyProductID (skin_10);
		}
		public void BuySkin_11 () {
			BuyProductID (skin_11);
		}
		public void BuySkin_12 () {
			BuyProductID (skin_12);
		}
		public void BuySkin_13 () {
			BuyProductID (skin_13);
		}
		public void BuySkin_14 () {
			BuyProductID (skin_14);
		}
		public void BuySkin_15 () {
			BuyProductID (skin_15);
		}
		public void BuySkin_16 () {
			BuyProductID (skin_16);
		}
		public void BuySkin_17 () {
			BuyProductID (skin_17);
		}
		public void BuySkin_18 () {
			BuyProductID (skin_18);
		}
		public void BuySkin_19 () {
			BuyProductID (skin_19);
		}
		public void BuySkin_20 () {
			BuyProductID (skin_20);
		}
		public void BuySkin_21 () {
			BuyProductID (skin_21);
		}
		public void BuySkin_22 () {
			BuyProductID (skin_22);
		}
		public void BuySkin_23 () {
			BuyProductID (skin_23);
		}
		public void BuySkin_24 () {
			BuyProductID (skin_24);
		}
		public void BuySkin_25 () {
			BuyProductID (skin_25);
		}
		public void BuySkin_26 () {
			BuyProductID (skin_26);
		}
		public void BuySkin_27 () {
			BuyProductID (skin_27);
		}
		public void BuySkin_28 () {
			BuyProductID (skin_28);
		}
		public void BuySkin_29 () {
			BuyProductID (skin_29);
		}
		public void BuySkin_30 () {
			BuyProductID (skin_30);
		}
		public void BuySkin_31 () {
			BuyProductID (skin_31);
		}
		public void BuySkin_32 () {
			BuyProductID (skin_32);
		}
		public void BuySkin_33 () {
			BuyProductID (skin_33);
		}
		public void BuySkin_34 () {
			BuyProductID (skin_34);
		}
		/// <summary>
		/// Buys the bundle product, whose ProcessPurchase branch sets every skin key at once.
		/// </summary>
		public void BuySkin_UnlockAll () {
			BuyProductID (skin_unlock_all);
		}

	}
}
