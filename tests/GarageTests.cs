/*
 * Drives the garage scene's script through its public button handlers and checks the results only
 * through what the stubs expose: which named objects are shown, label text, PlayerPrefs keys and
 * values, AudioListener.volume, Engine.sceneName and how many log lines contain given words. Each
 * test inherits Play, so it starts with statics reset, prefs empty and output captured. A test
 * seeds PlayerPrefs before Load("Garage") when the start-up of the scene should see them.
 * Engine.Run advances scaled time, so delayed effects can be checked, such as the scene change
 * after about half a second and the two-second price flash.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : Play {
	/// <summary>
	/// Read on every access rather than cached, so it follows whatever garage.Instance holds after
	/// each Load.
	/// </summary>
	static garage G { get { return garage.Instance; } }

	[Fact]
	public void Start_shows_the_saved_bike_its_minutes_left_and_the_saved_settings () {
		// Written before Load so the garage's start-up reads them; each settings string is
		// expected to pick one button of its pair.
		PlayerPrefs.SetInt ("selectedCar", 1);
		PlayerPrefs.SetInt ("Time_InGame", 45);
		PlayerPrefs.SetFloat ("volume", 0);
		PlayerPrefs.SetString ("MusicOff", "musoff");
		PlayerPrefs.SetString ("MPH", "mp");
		PlayerPrefs.SetString ("PP", "ppp");
		PlayerPrefs.SetString ("Hi_Quality", "hiq");
		PlayerPrefs.SetString ("GIF_OFF", "gio");
		Load ("Garage");
		Assert.True (Shown ("Superbike model") && Shown ("locked car panel") && Shown ("text_notready_unlock") && Shown ("left") && Shown ("right"));
		Assert.False (Shown ("Chopper model") || Shown ("raceButton") || Shown ("MusicObj") || Shown ("button_kmh") || Shown ("button_gif_on"));
		// The price label holds the minutes still to play: 45 of the Superbike's 60 are played, so
		// it reads 60 − 45 = 15.
		Assert.Equal ("15", TextOf ("car price"));
		Assert.Equal ("Superbike", TextOf ("car name"));
		Assert.True (Shown ("button_mph") && Shown ("button_cheat"));
		Assert.Equal (0, AudioListener.volume);
		// Logged counts matching lines, so a second quality call during start-up would fail this
		// check just as a missing one would.
		Assert.Equal (1, Logged ("quality level 2"));
	}

	[Fact]
	public void Start_marks_a_bike_ready_when_its_minutes_are_played_and_falls_back_to_bike_1_for_a_bad_index () {
		PlayerPrefs.SetInt ("selectedCar", 7);
		PlayerPrefs.SetInt ("Time_InGame", 60);
		Load ("Garage");
		// Start replaces the out-of-range 7 with 1. An out-of-range index met by left or right
		// resets to 0 instead, as the next test expects.
		Assert.Equal (1, PlayerPrefs.GetInt ("selectedCar"));
		Assert.True (Shown ("Superbike model") && Shown ("text_ready_unlock"));
		Assert.False (Shown ("text_notready_unlock"));
		Assert.Equal ("0", TextOf ("car price"));
		// At exactly 60 minutes, one log line names the 60-minute Superbike and none names the
		// 120-minute Police bike, so a milestone is reported only once its minutes are reached.
		Assert.Equal (1, Logged ("BMR - 60min Superbike"));
		Assert.Equal (0, Logged ("BMR - 120min Police"));
	}

	[Fact]
	public void Arrows_switch_the_bike_and_hide_at_the_ends () {
		Load ("Garage");
		// Index 0 is the first bike, so there is no left arrow. Two presses of right reach index
		// 2, the last, where the right arrow hides.
		Assert.False (Shown ("left"));
		G.right ();
		Assert.True (Shown ("Superbike model") && Shown ("locked car panel") && Shown ("left"));
		Assert.False (Shown ("Chopper model") || Shown ("raceButton"));
		// No minutes are played in this test, so the price is the Superbike's full 60.
		Assert.Equal ("60", TextOf ("car price"));
		G.right ();
		Assert.Equal ("Police", TextOf ("car name"));
		Assert.Equal ("120", TextOf ("car price"));
		Assert.False (Shown ("right"));
		G.left ();
		// Two presses of left go from index 2 back to 0, the Chopper, which is playable with zero
		// minutes and so shows the race button instead of the locked panel.
		G.left ();
		Assert.True (Shown ("Chopper model") && Shown ("raceButton"));
		Assert.False (Shown ("locked car panel") || Shown ("Superbike model"));
	}

	[Fact]
	public void A_stored_index_outside_the_bikes_resets_to_the_first_bike () {
		Load ("Garage");
		G.right ();
		// Written directly behind the garage's back. Stepping left from 3 would give 2, yet 0 is
		// expected, so an index out of range is reset rather than stepped.
		PlayerPrefs.SetInt ("selectedCar", 3);
		G.left ();
		Assert.Equal (0, PlayerPrefs.GetInt ("selectedCar"));
		Assert.True (Shown ("Chopper model") && Shown ("raceButton"));
		Assert.False (Shown ("Superbike model") || Shown ("locked car panel") || Shown ("left"));
		Assert.Equal ("Chopper", TextOf ("car name"));
	}

	[Fact]
	public void BuyCar_unlocks_the_bike_once_its_minutes_are_played () {
		PlayerPrefs.SetInt ("selectedCar", 2);
		PlayerPrefs.SetInt ("Time_InGame", 120);
		Load ("Garage");
		G.buyCar ();
		// The unlock is stored under two keys: an int 1 under the bike's name and a string under
		// the name plus Unlocked. Both are checked, so a change to either key is caught.
		Assert.Equal (1, PlayerPrefs.GetInt ("Police"));
		Assert.Equal ("pbun", PlayerPrefs.GetString ("PoliceUnlocked"));
		Assert.True (Shown ("raceButton") && Shown ("unlockParticle"));
		Assert.False (Shown ("locked car panel"));
		Assert.Equal (1, Logged ("biker animation Salute"));
		Assert.Equal (1, Logged ("achievement Police unlocked"));
	}

	[Fact]
	public void BuyCar_before_the_minutes_denies_and_flashes_the_price () {
		PlayerPrefs.SetInt ("selectedCar", 1);
		// 59 is one minute short of the Superbike's 60, the boundary case for a denied purchase.
		PlayerPrefs.SetInt ("Time_InGame", 59);
		Load ("Garage");
		G.buyCar ();
		Assert.Equal (Color.red, Obj ("car price").GetComponent<Text> ().color);
		Assert.True (Shown ("textDecrease") && Shown ("locked car panel"));
		Assert.Equal (1, Logged ("sound sound_accessdenied"));
		Engine.Run (2.1f);
		// 2.1 s of scaled time outlasts the flash. Color has no Equals override, so this compares
		// all four floats exactly and the garage must restore exactly these values.
		Assert.Equal (new Color (1f, 0.89f, 0f, 1f), Obj ("car price").GetComponent<Text> ().color);
		Assert.False (Shown ("textDecrease"));
		Assert.False (PlayerPrefs.HasKey ("Superbike"));
	}

	[Fact]
	public void Menu_buttons_open_and_close_their_panels () {
		Load ("Garage");
		(System.Action press, string shown, string hidden)[] steps = {
			(G.play, "garageMenu", "Start panel"), (G.race, "location panel", null), (G.backFromLocation, null, "location panel"),
			(G.race, "location panel", null), (G.back, null, "location panel"), (G.Race_Level, "steering panel", "location panel"),
			(G.backFromSteering, "location panel", "steering panel"), (G.City_Level, "videoAdsPanel", "location panel"),
			(G.backFromVideoPanel, "location panel", "videoAdsPanel"), (G.Open_Buy_Panel, "buyPanel", "garageMenu"),
			(G.Exit_Buy_Panel, "garageMenu", "buyPanel"), (G.Open_Skins_Panel, "skinsPanel", "garageMenu"),
			(G.Exit_Skins_SelectButton_Panel, "garageMenu", "skinsPanel"), (G.MainMenu, "Start panel", "garageMenu"),
			(G.SettingsMenu, "settingsPanel", "start panel content"), (G.Open_PP_Panel, "ppPanel", null), (G.Exit_PP_Panel, null, "ppPanel"),
			(G.Open_Credits_Panel, "CreditsObj", "settingsPanel"), (G.Exit_Credits_Panel, "settingsPanel", "CreditsObj"),
			(G.MainMenu, "start panel content", "settingsPanel"), (G.Open_Rate_Panel, "ratePanel", "start panel content"),
			(G.Exit_Rate_Panel, "start panel content", "ratePanel"), (G.Open_Skins_Panel, "cameraSkins", "cameraDefault"),
			(G.Exit_Skins_Panel, "cameraDefault", "skinsPanel"),
		};
		// Each step presses a button and then checks one panel that must be shown and one that
		// must be hidden; null skips that check. The steps run in order and each starts from the
		// state the previous one left, so reordering rows changes what is being tested.
		foreach (var step in steps) {
			step.press ();
			// The handler's method name goes into the failure message, so a failing row can be
			// found.
			Assert.True (step.shown == null || Shown (step.shown), step.press.Method.Name + " shows " + step.shown);
			Assert.True (step.hidden == null || !Shown (step.hidden), step.press.Method.Name + " hides " + step.hidden);
		}
		G.Open_Skins_Panel ();
		float bikeTurn = G._rotateCar.transform.eulerAngles.y;
		Engine.Run (1);
		Assert.Equal (bikeTurn, G._rotateCar.transform.eulerAngles.y);
		// With skins open for 1 s, the bike's angle is unchanged, and the skins turntable's y
		// angle equals its speed to two decimals. That implies it turned speed degrees in that
		// second, starting from 0.
		Assert.Equal (G._rotateSkins.speed, G._rotateSkins.transform.eulerAngles.y, 2);
		G.quit ();
		Assert.Equal (1, Logged ("application quit"));
	}

	[Fact]
	public void Settings_keep_their_keys_exclusive_and_the_selector_shows_them () {
		Load ("Garage");
		G.Arrows_Steering ();
		G.Kmh_unit ();
		G.Quality_Hi ();
		G.Music_On ();
		G.Tilt_Steering ();
		G.Mph_unit ();
		G.Quality_Low ();
		G.Gif_Off ();
		G.Mute_On ();
		G.Music_Off ();
		// The last press of each pair wins and deletes its opposite key. Mute_On is expected to
		// set the volume to 0.
		Assert.True (PlayerPrefs.HasKey ("Steer_Tilt") && PlayerPrefs.HasKey ("MPH") && PlayerPrefs.HasKey ("Low_Quality") && PlayerPrefs.HasKey ("GIF_OFF"));
		Assert.False (PlayerPrefs.HasKey ("Steer_Arrows") || PlayerPrefs.HasKey ("KMH") || PlayerPrefs.HasKey ("Hi_Quality") || PlayerPrefs.HasKey ("MusicOn") || Shown ("MusicObj"));
		Assert.Equal (0, AudioListener.volume);
		G.Arrows_Steering ();
		G.Kmh_unit ();
		G.Quality_Hi ();
		G.Music_On ();
		Assert.True (PlayerPrefs.HasKey ("Steer_Arrows") && PlayerPrefs.HasKey ("KMH") && PlayerPrefs.HasKey ("Hi_Quality") && Shown ("MusicObj"));
		Assert.False (PlayerPrefs.HasKey ("Steer_Tilt") || PlayerPrefs.HasKey ("MPH") || PlayerPrefs.HasKey ("Low_Quality") || PlayerPrefs.HasKey ("MusicOff"));
		G.Gif_On ();
		G.Mute_Off ();
		Assert.False (PlayerPrefs.HasKey ("GIF_OFF"));
		Assert.Equal (1, AudioListener.volume);

		PlayerPrefs.SetFloat ("volume", 0);
		PlayerPrefs.SetString ("MusicOff", "musoff");
		// Steer_Tilt is written directly while Steer_Arrows from the earlier press is still
		// present, so the selector is expected to highlight tilt when both keys exist.
		PlayerPrefs.SetString ("Steer_Tilt", "3");
		G.Settings_Selector ();
		// Each button follows the prefs at the moment of the call: volume 0 shows mute on,
		// MusicOff shows music off, Hi_Quality and KMH from the presses above, and the deleted
		// GIF_OFF shows gif on.
		Assert.True (Shown ("button_muteon") && Shown ("button_musicoff") && Shown ("button_hiQuality_on") && Shown ("button_gif_on") && Shown ("button_kmh"));
		Assert.False (Shown ("button_muteoff") || Shown ("button_musicon") || Shown ("button_mph"));
		Assert.Equal (new Color (0.984f, 1f, 0f, 1f), G.tiltControls.color);
	}

	[Fact]
	public void Privacy_policy_opens_the_page_and_shows_the_cheat_button_from_then_on () {
		Load ("Garage");
		G.Open_PP_lorrorix ();
		Assert.Equal (1, Logged ("open URL http://studio.example/privacy-policy"));
		// Prefs survive Load, because only the Play constructor clears them. The second start-up
		// therefore sees what opening the page stored and shows the cheat button.
		Load ("Garage");
		Assert.True (Shown ("button_cheat"));
	}

	[Fact]
	public void Cheat_gives_120_minutes_after_7_taps_then_shows_the_test_button () {
		Load ("Garage");
		for (int i = 0; i < 6; i++)
			G.Cheating ();
		// Six taps grant nothing.
		Assert.False (PlayerPrefs.HasKey ("Time_InGame"));
		G.Cheating ();
		Assert.Equal (120, PlayerPrefs.GetInt ("Time_InGame"));
		Assert.False (Shown ("crashlyticsTest"));
		PlayerPrefs.SetInt ("Time_InGame", 10);
		G.Cheating ();
		// The seventh tap granted 120 minutes. The eighth leaves the 10 written just before
		// unchanged, so the grant happens on the seventh tap only, and this tap shows the test
		// button instead.
		Assert.Equal (10, PlayerPrefs.GetInt ("Time_InGame"));
		Assert.True (Shown ("crashlyticsTest"));
	}

	[Fact]
	public void Race_level_asks_for_steering_then_ChooseLevel_loads_the_desert () {
		Load ("Garage");
		G.Choose_Steering ();
		Assert.True (Shown ("steering panel"));
		G.backFromSteering ();
		G.Race_Gameplay ();
		G.Race_Level ();
		// Race_Gameplay does not skip steering. With no steering key stored, Race_Level still
		// opens the steering panel.
		Assert.True (Shown ("steering panel"));
		G.Arrows_Steering ();
		G.backFromSteering ();
		G.Choose_Steering ();
		// Once Arrows_Steering has stored a choice, Choose_Steering goes on without the panel.
		Assert.False (Shown ("steering panel"));
		G.ChooseLevel ();
		Assert.Equal (1, Logged ("interstitial shown"));
		// 0.6 s covers the delay between the interstitial and the scene change.
		Engine.Run (0.6f);
		Assert.Equal ("Desert", Engine.sceneName);
		Assert.NotNull (Manager.Instance);
	}

	[Fact]
	public void Each_level_button_loads_its_scene () {
		foreach (var (press, gameplay, scene) in new (string, string, string)[] {
			("Demolishion_Level", null, "Desert"), ("desert", null, "Desert"), ("village", null, "A_MainMap"),
			("ChooseLevel", "Demolishion_Gameplay", "Desert"), ("ChooseLevel", "City_Gameplay", "A_MainMap"), ("ChooseLevel", null, "Garage") }) {
			// Each row clears prefs and reloads, so the mode chosen by an earlier row cannot carry
			// over. Steer_Tilt is then set so no steering panel stands in the way.
			PlayerPrefs.DeleteAll ();
			Load ("Garage");
			PlayerPrefs.SetString ("Steer_Tilt", "3");
			if (gameplay != null)
				typeof (garage).GetMethod (gameplay).Invoke (G, null);
			typeof (garage).GetMethod (press).Invoke (G, null);
			Engine.Run (0.6f);
			// The last row expects ChooseLevel with no mode set to go back to Garage.
			Assert.True (scene == Engine.sceneName, press + " " + gameplay);
		}
	}

	[Fact]
	public void City_stays_behind_the_video_panel_until_unlocked () {
		Load ("Garage");
		PlayerPrefs.SetString ("Steer_Arrows", "2");
		G.City_Level ();
		Engine.Run (0.6f);
		// Without City_Unlocked, City_Level stops at the video panel even after the scene-change
		// delay.
		Assert.True (Shown ("videoAdsPanel"));
		PlayerPrefs.SetString ("City_Unlocked", "ciun");
		G.City_Level ();
		Assert.Equal (1, Logged ("interstitial shown"));
		Engine.Run (0.6f);
		Assert.Equal ("A_MainMap", Engine.sceneName);
	}

	[Fact]
	public void Interstitial_shows_when_the_count_passes_SHOWS_COUNT_and_always_at_200 () {
		Load ("Garage");
		// Each row gives the stored SHOWS_COUNT (−1 means none), the number of calls and the
		// expected shows. With no key, both calls show. With 2, six calls show twice, one in
		// three. With 200, every call shows.
		foreach (var (showsCount, calls, shown) in new[] { (-1, 2, 2), (2, 6, 2), (200, 3, 3) }) {
			// Both counters are cleared so each row counts from a fresh start.
			PlayerPrefs.DeleteKey ("RESTART_COUNT");
			PlayerPrefs.DeleteKey ("SHOWS_COUNT");
			if (showsCount >= 0)
				PlayerPrefs.SetInt ("SHOWS_COUNT", showsCount);
			// An attempt counts whether the ad was loaded or not, so the baseline adds both log
			// lines.
			int before = Logged ("interstitial shown") + Logged ("interstitial not loaded");
			for (int i = 0; i < calls; i++)
				G.ShowInterstitialAdmob ();
			Assert.Equal (shown, Logged ("interstitial shown") + Logged ("interstitial not loaded") - before);
		}
	}

	[Fact]
	public void Rewarded_video_unlocks_the_city_and_loads_it_without_an_interstitial () {
		Load ("Garage");
		PlayerPrefs.SetString ("Steer_Arrows", "2");
		G.City_Level ();
		G.ShowRewardedAd ();
		// The reward stores City_Unlocked and City_Gameplay, so the load that follows runs the
		// city mode.
		Assert.True (PlayerPrefs.HasKey ("City_Unlocked") && PlayerPrefs.HasKey ("City_Gameplay"));
		Assert.False (Shown ("videoAdsPanel"));
		Engine.Run (0.6f);
		Assert.Equal ("A_MainMap", Engine.sceneName);
		// The rewarded path loads the city without the interstitial that City_Level logs once the
		// city is unlocked.
		Assert.Equal (0, Logged ("interstitial shown"));
	}

	[Fact]
	public void Rewarded_video_for_skins_unlocks_the_policeman () {
		Load ("Garage");
		// The Policeman is skin 2, locked until the reward.
		Assert.True (Shown ("skin 2 lock"));
		G.ShowRewardedAd_Skin ();
		Assert.True (PlayerPrefs.HasKey ("Skin_Policeman_Unlocked"));
		Assert.False (Shown ("skin 2 lock"));
	}

	/// <summary>
	/// One Engine.Frame is the single frame in which the Input stub reports the key as down.
	/// </summary>
	static void Back () {
		Input.keyDown = KeyCode.Escape;
		Engine.Frame ();
	}

	[Fact]
	public void Back_key_does_the_back_action_of_each_screen () {
		Load ("Garage");
		(System.Action open, string panel)[] screens = {
			(G.play, "garageMenu"), (G.SettingsMenu, "settingsPanel"), (G.race, "location panel"), (G.Race_Level, "steering panel"),
			(G.City_Level, "videoAdsPanel"), (G.Open_Buy_Panel, "buyPanel"), (G.Open_Rate_Panel, "ratePanel"), (G.Open_Skins_Panel, "skinsPanel"),
		};
		// Each screen is opened from whatever the previous back press left and must be hidden
		// after one back press.
		foreach (var screen in screens) {
			screen.open ();
			Assert.True (Shown (screen.panel));
			Back ();
			Assert.False (Shown (screen.panel), screen.open.Method.Name);
		}
		G.SettingsMenu ();
		G.Open_PP_Panel ();
		Back ();
		Assert.False (Shown ("ppPanel"));
		G.Open_Credits_Panel ();
		Back ();
		// Back from Credits returns to the settings panel instead of closing everything.
		Assert.True (Shown ("settingsPanel") && !Shown ("CreditsObj"));
		G.MainMenu ();
		Back ();
		// Back on the start screen makes the Java exit call, logged once.
		Assert.Equal (1, Logged ("java com.unity3d.player.cross.s.exit()"));

		Load ("Desert");
		Back ();
		// In the race, the first back pauses with timeScale 0 and the second resumes.
		Assert.Equal (0, Time.timeScale);
		Back ();
		Assert.Equal (1, Time.timeScale);
		Manager.Instance.Crash ();
		Back ();
		// After a crash, back changes the scene within that one frame, with no Engine.Run delay.
		Assert.Equal ("Garage", Engine.sceneName);
	}

	[Fact]
	public void Debug_buttons_set_minutes_clear_prefs_and_call_the_exit_plugin () {
		Load ("Garage");
		G.GiveMe60Minutes ();
		Assert.Equal (60, PlayerPrefs.GetInt ("Time_InGame"));
		G.GiveMeMinutes ();
		Assert.Equal (120, PlayerPrefs.GetInt ("Time_InGame"));
		G.DelAllPrefs ();
		// DelAllPrefs leaves no key at all, unlike Manager.DeletePlayerPrefs in the race, which
		// keeps the volume.
		Assert.Empty (PlayerPrefs.all);
		G.Open_Quit_Panel ();
		Assert.Equal (1, Logged ("java com.unity3d.player.cross.s.exit()"));
	}

	[Fact]
	public void Skins_panel_shows_a_lock_on_each_skin_not_yet_unlocked () {
		PlayerPrefs.SetString ("Skin_Swat_Unlocked", "sk_3");
		PlayerPrefs.SetString ("Skin_Redneck_Unlocked", "sk_34");
		Load ("Garage");
		// The number in each stored value names the skin whose lock hides, as in skin 3 and skin
		// 34.
		Assert.False (Shown ("skin 3 lock") || Shown ("skin 34 lock"));
		Assert.True (Shown ("skin 2 lock") && Shown ("skin 33 lock"));
		PlayerPrefs.SetString ("Skin_Clown_Unlocked", "sk_32");
		G.Open_Skins_Panel ();
		G.Exit_Skins_Panel ();
		// Clown is unlocked after Load, and its lock hides only once the skins panel has been
		// opened and closed, so the locks are refreshed on that path.
		Assert.False (Shown ("skin 32 lock"));
	}
}
