/*
 * Builds each scene's objects by hand for the engine. Register maps scene names to builders, with
 * both race maps sharing Race, fixes the screen size and lists a price for every product id. Each
 * builder makes plain and text objects, then scripts with the components they fetch, and lets Fill
 * create objects for their empty fields. It then sets the starting state and finally links parents
 * with Inside, which finds objects by name, so every name it uses must already exist.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CompleteProject;

/// <summary>
/// The game's scenes, as the Unity editor would hold them: each builder makes the objects the scripts
/// find by name, adds the scripts and fills their public fields.
/// </summary>
public static class Scenes {

	public static void Register () {
		Engine.scenes["Garage"] = Garage;
		Engine.scenes["Desert"] = Race;
		Engine.scenes["A_MainMap"] = Race;
		Screen.width = 1280;
		Screen.height = 720;
		// Every public static string of Purchaser is taken as a product id at $0.99; the two lines
		// after the loop then raise two of them, so they must stay after it.
		foreach (var id in typeof (Purchaser).GetFields (BindingFlags.Public | BindingFlags.Static))
			if (id.FieldType == typeof (string))
				UnityPurchasing.prices[(string)id.GetValue (null)] = "$0.99";
		UnityPurchasing.prices[Purchaser.NonConsumable_unlock] = "$2.99";
		UnityPurchasing.prices[Purchaser.skin_unlock_all] = "$4.99";
	}

	static void Garage () {
		Objects ("locked car panel", "MusicObj", "Start panel", "start panel content", "location panel", "steering panel", "loading", "left", "right");
		Texts ("car price", "car name");

		var menu = Script<garage> ("garage", typeof (AudioSource));
		menu.cars = new List<Car> ();
		string[] bikes = { "Chopper", "Superbike", "Police" };
		for (int i = 0; i < bikes.Length; i++)
			menu.cars.Add (new Car { carName = bikes[i], carPrice = 60 * i, carPrefab = Hidden (bikes[i] + " model") });
		Fill (menu);
		// Fill made this rotator; disabled, it has its Update skipped by Frame, so it does not
		// turn.
		menu._rotateSkins.enabled = false;
		// Every one of these must be set by now; Fill gave each empty GameObject field a new
		// active object, so they are hidden here.
		foreach (var panel in new[] { menu.garageMenu, menu.videoAdsPanel, menu.ppPanel, menu.settingsPanel, menu.CreditsObj, menu.Credits_background,
			menu.quitPanel, menu.buyPanel, menu.ratePanel, menu.skinsPanel, menu.crashlyticsTest, menu.textDecrease, menu.unlockParticle,
			menu.cameraSkins, menu.button_cheat, menu.button_muteon, menu.button_musicoff, menu.button_hiQuality_on, menu.button_gif_off,
			menu.text_notready_unlock, menu.text_ready_unlock })
			panel.SetActive (false);

		var skins = Script<skinsController> ("skins");
		skins.skinLocks = new List<GameObject> ();
		// Makes 33 locks for skins 2 to 34 at index i - 2, one for each name skinsController
		// checks; parenting them to the skins panel shows them only while that panel is shown.
		for (int i = 2; i <= 34; i++) {
			skins.skinLocks.Add (new GameObject ("skin " + i + " lock"));
			skins.skinLocks[i - 2].transform.parent = menu.skinsPanel.transform;
		}

		var store = Script<Purchaser> ("store");
		Fill (store);
		store.priceFor_unlock.text = store.priceFor_unlock_skins.text = store.priceFor_unlock_all_skins.text = "...";

		// Both buttons are named so that Inside can place them in buyPanel further down.
		Script<destroyObjectsOnPurchase> ("purchase objects").objects = new List<GameObject> { new GameObject ("unlock everything button"), new GameObject ("remove ads button") };
		// The Animator is added because PlaySalute fetches one from this object.
		Script<animBikerMenu> ("biker", typeof (Animator));
		Services ();
		Inside ("settingsPanel", "button_muteoff", "button_muteon", "button_hiQuality_off", "button_hiQuality_on", "button_musicoff", "button_musicon",
			"button_gif_off", "button_gif_on", "button_kmh", "button_mph", "button_cheat", "touchControls", "tiltControls");
		Inside ("locked car panel", "car price", "text_notready_unlock", "text_ready_unlock", "textDecrease");
		Inside ("buyPanel", "priceFor_unlock", "unlock everything button", "remove ads button");
		Inside ("skinsPanel", "priceFor_unlock_skins", "priceFor_unlock_all_skins");
		Inside ("garageMenu", "raceButton");
	}

	static void Race () {
		Objects ("MusicObj", "loading", "Game UI", "Distance label", "Score label", "best_distance_l", "best_distance_l_dem", "game_over_panel",
			"buttons", "Retry_unityads", "loading_progress", "loadprogress", "options panel", "Buttons_Steering", "ButtonHandbrake", "Button_arrows",
			"ClosePass_Text", "Dialog_SlowDown", "Dialog_JumpBonus", "ImageFlash", "Dialog_CoolDriver", "ShFX_Pickup4", "ButtonPolice",
			"TimeDemolishion label", "ScoreDemolishion label", "gameOverDemolishion panel");
		Texts ("Distance text", "Score text", "Distance", "coin text", "count down text", "best", "Dialog_1KM", "TimeDemolishion text",
			"ScoreDemolishion text", "ScoreDestroyedCars");
		// Given an Image so that Look reports its color.
		new GameObject ("ButtonWheelie").AddComponent<Image> ();
		var camera = new GameObject ("Main Camera");
		camera.AddComponent<Camera> ();
		// Look records positions only for objects with a Camera, so this one is printed.
		camera.transform.position = new Vector3 (0, 3, -6);

		Script<BikeControl> ("bike");
		// ScrollTexture sets the material of this object's Renderer every frame.
		Script<ScrollTexture> ("road", typeof (Renderer));
		var manager = Script<Manager> ("Manager", typeof (AudioSource));
		Fill (manager);
		// The slider starts at the saved "volume" pref, or 1 when none is saved.
		manager.volumeSlider.value = PlayerPrefs.GetFloat ("volume", 1);
		Fill (Script<offCanvasGif> ("GIF"));
		var banner = Script<smartBannerSeparator> ("banner");
		Fill (banner);
		banner.separator.SetActive (false);
		Services ();
		Inside ("game_over_panel", "Distance", "coin text", "best_distance_l", "buttons", "Retry_unityads");
		Inside ("Retry_unityads", "loading_progress", "loadprogress");
		Inside ("gameOverDemolishion panel", "ScoreDestroyedCars", "best_distance_l_dem");
		Inside ("ScoreDemolishion label", "ScoreDemolishion text");
		Inside ("TimeDemolishion label", "TimeDemolishion text");
		Inside ("Distance label", "Distance text");
		Inside ("Score label", "Score text");
		Inside ("Game UI", "Distance label", "Score label");
	}

	/// <summary>What each scene holds besides its own scripts: the back key, sign-in and analytics.</summary>
	static void Services () {
		Script<returnButton> ("return button");
		Script<GPautentication> ("Google Play Games");
		Script<GoogleAnalyticsV4> ("analytics");
	}

	static void Objects (params string[] names) {
		foreach (var name in names)
			new GameObject (name);
	}

	static void Texts (params string[] names) {
		foreach (var name in names)
			new GameObject (name).AddComponent<Text> ();
	}

	/// <summary>Puts the objects inside the parent: they show only while it does.</summary>
	static void Inside (string parent, params string[] children) {
		// Uses the first object with each name, hidden ones too, unlike GameObject.Find; a missing
		// name makes Find return null and the access throws NullReferenceException.
		foreach (var child in children)
			Engine.objects.Find (o => o.name == child).transform.parent = Engine.objects.Find (o => o.name == parent).transform;
	}

	static GameObject Hidden (string name) {
		var obj = new GameObject (name);
		obj.SetActive (false);
		return obj;
	}

	/// <summary>
	/// The components the script fetches go on the same object first; Awake and Start run later,
	/// once Load has built the whole scene.
	/// </summary>
	static T Script<T> (string name, params Type[] needs) where T : MonoBehaviour {
		var obj = new GameObject (name);
		foreach (var type in needs)
			obj.AddComponent (type);
		return obj.AddComponent<T> ();
	}

	/// <summary>Each empty public field of a script gets a new object named after the field.</summary>
	static void Fill (MonoBehaviour script) {
		foreach (var field in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			// Fields already set, by a builder or a field initializer, are kept; types other than
			// GameObject, AudioClip and components, such as lists and numbers, are left alone.
			if (field.GetValue (script) != null)
				continue;
			if (field.FieldType == typeof (GameObject))
				field.SetValue (script, new GameObject (field.Name));
			else if (field.FieldType == typeof (AudioClip))
				field.SetValue (script, new AudioClip { name = field.Name });
			else if (typeof (Component).IsAssignableFrom (field.FieldType))
				field.SetValue (script, new GameObject (field.Name).AddComponent (field.FieldType));
		}
	}
}
