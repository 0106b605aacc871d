/*
 * These xUnit tests load the "Garage" scene and drive the Purchaser singleton through it.
 * Engine.Frame lets store initialization move forward, and Logged counts how often a message was
 * written. A purchase is simulated by calling ProcessPurchase directly. Results are checked
 * through PlayerPrefs keys and through which scene objects are shown or still exist.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Play {
	/// <summary>
	/// The getter reads Purchaser.Instance on every access, so after a Load it returns the current
	/// instance.
	/// </summary>
	static Purchaser P { get { return Purchaser.Instance; } }

	/// <summary>What the store would hand the game for a paid purchase; only a test plays it.</summary>
	static void Paid (string id) {
		// The id and the store-specific id are the same string, so a lookup by either one finds
		// this product.
		P.ProcessPurchase (new PurchaseEventArgs (new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } }));
	}

	[Fact]
	public void Prices_show_once_the_store_is_initialized () {
		Load ("Garage");
		// Until a frame has run, the price label shows the placeholder "...".
		Assert.Equal ("...", P.priceFor_unlock.text);
		Engine.Frame ();
		Assert.Equal ("$2.99", P.priceFor_unlock.text);
		Assert.Equal ("$0.99", P.priceFor_unlock_skins.text);
		Assert.Equal ("$4.99", P.priceFor_unlock_all_skins.text);
		// Reloading the scene shows the price at once, with no extra frame, so the earlier
		// initialization carries over.
		Load ("Garage");
		Assert.Equal ("$2.99", P.priceFor_unlock.text);
	}

	[Fact]
	public void Every_buy_button_is_answered_unpaid_and_unlocks_nothing () {
		Load ("Garage");
		Engine.Frame ();
		// Every public method whose name starts with "Buy" counts as a button, except
		// BuySubscription.
		var buttons = typeof (Purchaser).GetMethods ().Where (m => m.Name.StartsWith ("Buy") && m.Name != "BuySubscription").ToList ();
		int keys = PlayerPrefs.all.Count;
		foreach (var buy in buttons)
			buy.Invoke (P, null);
		Assert.Equal (34, buttons.Count);
		Assert.Equal (34, Logged ("OnPurchaseFailed: FAIL"));
		// An unchanged key count shows that no failed purchase saved an unlock.
		Assert.Equal (keys, PlayerPrefs.all.Count);
	}

	[Fact]
	public void Buying_before_the_store_answers_fails () {
		Load ("Garage");
		P.BuyNonConsumable_unlock ();
		Assert.Equal (1, Logged ("BuyProductID FAIL. Not initialized."));
	}

	[Fact]
	public void Paid_unlock_everything_gives_minutes_no_ads_and_the_city_and_closes_the_buy_panel () {
		PlayerPrefs.SetInt ("selectedCar", 2);
		Load ("Garage");
		garage.Instance.Open_Buy_Panel ();
		Paid (Purchaser.NonConsumable_unlock);
		Assert.Equal (200, PlayerPrefs.GetInt ("Time_InGame"));
		Assert.True (PlayerPrefs.HasKey ("UADS") && PlayerPrefs.HasKey ("City_Unlocked"));
		// After the unlock, the selected car's price label reads "0".
		Assert.Equal ("0", TextOf ("car price"));
		Assert.True (Shown ("text_ready_unlock") && Shown ("garageMenu"));
		Assert.False (Shown ("buyPanel"));
		Assert.DoesNotContain (Engine.objects, o => o.name == "unlock everything button" || o.name == "remove ads button");
	}

	[Fact]
	public void Paid_unlock_everything_from_the_skins_panel_keeps_the_skins_panel () {
		Load ("Garage");
		garage.Instance.Open_Skins_Panel ();
		Paid (Purchaser.NonConsumable_unlock);
		Assert.True (PlayerPrefs.HasKey ("UADS"));
		Assert.True (Shown ("skinsPanel"));
		Assert.False (Shown ("garageMenu"));
	}

	[Fact]
	public void Paid_skins_unlock_their_keys_and_drop_their_locks () {
		Load ("Garage");
		Paid (Purchaser.skin_17);
		Assert.True (PlayerPrefs.HasKey ("Skin_Hobo_Unlocked"));
		Assert.False (Shown ("skin 17 lock"));
		// Buying skin 17 removes only its own lock; skin 18 stays locked.
		Assert.True (Shown ("skin 18 lock"));
		Paid (Purchaser.skin_unlock_all);
		Assert.True (PlayerPrefs.HasKey ("Skin_Unlock_All"));
		Assert.DoesNotContain (Engine.objects, o => o.name.EndsWith (" lock") && o.activeSelf);
	}

	[Fact]
	public void An_unknown_product_changes_nothing () {
		Load ("Garage");
		int keys = PlayerPrefs.all.Count;
		Paid ("skin_99_bmr");
		Assert.Equal (keys, PlayerPrefs.all.Count);
		Assert.Equal (1, Logged ("ProcessPurchase: FAIL. Unrecognized product: 'skin_99_bmr'"));
	}

	[Fact]
	public void Restore_initializes_first_then_runs_only_on_apple () {
		Load ("Garage");
		P.RestorePurchases ();
		Assert.Equal (1, Logged ("RestorePurchases FAIL. Not initialized."));
		Engine.Frame ();
		// The store needs two frames before restore gets past the initialization check; the
		// platform here reads as Android.
		Engine.Frame ();
		P.RestorePurchases ();
		Assert.Equal (1, Logged ("RestorePurchases FAIL. Not supported on this platform. Current = Android"));
		Application.platform = RuntimePlatform.IPhonePlayer;
		P.RestorePurchases ();
		Assert.Equal (1, Logged ("RestorePurchases continuing: True"));
	}
}
