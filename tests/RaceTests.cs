/*
 * Runs the race scenes (Desert and A_MainMap) from Play's fresh state and checks the Manager's
 * HUD, scoring, game-over, pause and ad behaviour through shown objects, label text, prefs,
 * Time.timeScale, AudioListener.volume and log lines. Drive holds BikeControl's speed and advances
 * scaled time, which is how distance and score grow. Some tests write Manager's static distance
 * and scorePoints directly to start near a milestone or a given score. Demolition mode is chosen
 * by the Demolishion_Gameplay pref set before Load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Play {
	/// <summary>
	/// Read on each access, so after a reload it follows the new Manager.Instance.
	/// </summary>
	static Manager M { get { return Manager.Instance; } }

	/// <summary>
	/// Speed is held for the whole span. At the default 100, 30 s is expected to give 0.83 KM,
	/// which fits km per hour: 100 × 30 / 3600 ≈ 0.833.
	/// </summary>
	static void Drive (float seconds, float speed = 100) {
		BikeControl.Instance.speed = speed;
		Engine.Run (seconds);
	}

	[Fact]
	public void Race_mode_starts_with_the_distance_hud_banner_and_locked_buttons_hidden () {
		Load ("Desert");
		Assert.True (Shown ("Game UI") && Shown ("Distance label") && Shown ("separator"));
		Assert.False (Shown ("count down text") || Shown ("ButtonWheelie") || Shown ("ButtonHandbrake") || Shown ("Button_arrows") || Shown ("game_over_panel"));
		// Start-up loads one interstitial and shows the banner once.
		Assert.Equal (1, Logged ("interstitial loaded"));
		Assert.Equal (1, Logged ("banner shown"));
	}

	[Fact]
	public void Demolition_mode_counts_down_then_starts_a_two_minute_timer () {
		PlayerPrefs.SetString ("Demolishion_Gameplay", "dm");
		PlayerPrefs.SetString ("Steer_Arrows", "2");
		PlayerPrefs.SetString ("UnlockedWheelie", "uwh");
		Load ("Desert");
		Assert.True (Shown ("Button_arrows") && Shown ("ButtonWheelie"));
		Assert.False (Shown ("Game UI") || Shown ("Buttons_Steering") || Shown ("ScoreDemolishion label"));
		Engine.Run (0.5f);
		// At 0.5 s the countdown reads 3, by 3.1 s it reads SMASH!, and by 4.1 s play has begun
		// with the HUD and steering buttons shown.
		Assert.Equal ("3", TextOf ("count down text"));
		Engine.Run (2.6f);
		Assert.Equal ("SMASH!", TextOf ("count down text"));
		Engine.Run (1);
		Assert.True (Shown ("Game UI") && Shown ("Buttons_Steering") && Shown ("TimeDemolishion text"));
		Assert.False (Shown ("count down text"));
		// The two-minute timer has run for under a second of its span and reads 1:59.
		Assert.Equal ("1:59", TextOf ("TimeDemolishion text"));
	}

	[Fact]
	public void Driving_adds_distance_and_score_and_the_first_km_unlocks_the_wheelie () {
		Load ("Desert");
		Drive (30);
		Assert.Equal ("0.83 KM", TextOf ("Distance text"));
		// At speed 100 the score here grows by 1 a second: 30 s give 30.
		Assert.Equal ("30", TextOf ("Score text"));
		Drive (7);
		Assert.Equal ("1KM!\n+5 POINTS", TextOf ("Dialog_1KM"));
		Drive (2);
		Assert.True (PlayerPrefs.HasKey ("UnlockedWheelie") && Shown ("ButtonWheelie"));
		Assert.Equal ("WHEELIE UNLOCKED!", TextOf ("Dialog_1KM"));
		// 39 s of driving give 39, plus the 5 points of the first km, which make 44.
		Assert.Equal (44, Manager.scorePoints, 0);
	}

	[Fact]
	public void A_milestone_adds_its_points_and_unlock_once () {
		Load ("Desert");
		Manager.distance = 49.99f;
		// One second at 1000 carries the distance from 49.99 past the 50 km milestone. The idle 6
		// s let the dialog close.
		Drive (1, 1000);
		Drive (6, 0);
		// The 510 holds the milestone's points plus what that one second at speed 1000 adds. The
		// single unlock sound checks that the milestone fires once.
		Assert.Equal (510, Manager.scorePoints, 0);
		Assert.True (PlayerPrefs.HasKey ("Skin_Firefighter_Unlocked"));
		Assert.Equal (1, Logged ("sound sound_unlockeWheelie"));
		Assert.False (Shown ("Dialog_1KM"));
	}

	[Fact]
	public void Point_events_add_their_points () {
		Load ("Desert");
		// Speed 0 keeps driving from adding points, so only the four events count.
		BikeControl.Instance.speed = 0;
		M.AddPoints_ClosePass ();
		M.AddPoints_Coins ();
		M.CoolDriverFake ();
		M._showDialog_SlowDown ();
		Assert.True (Shown ("ClosePass_Text") && Shown ("ShFX_Pickup4") && Shown ("Dialog_CoolDriver") && Shown ("Dialog_SlowDown"));
		Engine.Run (0.2f);
		// The four events together give 70 within 0.2 s, and their dialogs are gone 2 s later.
		Assert.Equal (70, Manager.scorePoints);
		Engine.Run (2);
		Assert.False (Shown ("ClosePass_Text") || Shown ("Dialog_CoolDriver") || Shown ("Dialog_SlowDown"));
	}

	[Fact]
	public void Jump_bonus_needs_speed_and_a_clean_landing () {
		Load ("Desert");
		var bike = BikeControl.Instance;
		bike.speed = 74;
		M._showDialog_JumpBonus ();
		bike.speed = 0;
		Engine.Run (1);
		// 74 fails even with the default landing. 80 succeeds below, so the needed speed lies
		// above 74 and at most 80.
		Assert.Equal (0, Manager.scorePoints);
		bike.speed = 75;
		bike.grounded = false;
		M._showDialog_JumpBonus ();
		bike.speed = 0;
		Engine.Run (1);
		bike.grounded = true;
		bike.crash = true;
		Engine.Run (1);
		// At 75 the bike is airborne and lands with crash set, so no bonus is given.
		Assert.Equal (0, Manager.scorePoints);
		bike.crash = false;
		bike.speed = 80;
		M._showDialog_JumpBonus ();
		bike.speed = 0;
		Engine.Run (0.2f);
		Assert.Equal (25, Manager.scorePoints);
		Assert.True (Shown ("Dialog_JumpBonus"));
	}

	[Fact]
	public void Demolition_counts_destroyed_cars_and_has_no_slow_down_dialog () {
		PlayerPrefs.SetString ("Demolishion_Gameplay", "dm");
		Load ("Desert");
		M.AddPoints_Demolishion ();
		M._showDialog_SlowDown ();
		Engine.Frame ();
		// One frame is enough for the counter label to show the destroyed car.
		Assert.Equal ("1", TextOf ("ScoreDemolishion text"));
		Assert.False (Shown ("Dialog_SlowDown"));
	}

	[Fact]
	public void Crash_stores_the_best_shows_the_game_over_panel_and_the_continue_bar () {
		PlayerPrefs.SetFloat ("bestScore", 1000);
		Load ("Desert");
		Manager.distance = 1.234f;
		Manager.scorePoints = 41.5f;
		M.Crash ();
		Assert.Equal (1.234f, PlayerPrefs.GetFloat ("bestDistance"));
		// The old best score of 1000 beats 41.5, so it stays and only the distance reaches the
		// leaderboard.
		Assert.Equal (1000, PlayerPrefs.GetFloat ("bestScore"));
		Assert.Equal (1, Logged ("leaderboard Best distance <- 1.234"));
		Assert.Equal (0, Logged ("leaderboard Best score"));
		Assert.True (Shown ("game_over_panel") && Shown ("Retry_unityads"));
		Assert.False (Shown ("Game UI") || Shown ("MusicObj") || Shown ("best_distance_l"));
		Assert.Equal ("1.23 KM", TextOf ("Distance"));
		// 41.5 shows as 41, so the fraction is dropped.
		Assert.Equal ("41", TextOf ("coin text"));
		Engine.Run (0.5f);
		Assert.Equal (1, Logged ("sound sound_scratch"));
		// The post-crash buttons stay hidden while the continue bar runs, and show by about 4.5 s,
		// when the bar is gone.
		Assert.False (Shown ("buttons"));
		Engine.Run (4);
		Assert.True (Shown ("buttons"));
		Assert.False (Shown ("Retry_unityads"));
	}

	[Fact]
	public void Crash_with_a_new_best_score_shows_its_label () {
		PlayerPrefs.SetFloat ("bestDistance", 5);
		Load ("Desert");
		Drive (1);
		M.Crash ();
		Assert.True (Shown ("best_distance_l"));
		// The stored 5 km beats the 1 s of driving (100 / 3600 ≈ 0.028 km), so only the score is a
		// new best.
		Assert.Equal (0, Logged ("leaderboard Best distance"));
		Assert.Equal (1, Logged ("leaderboard Best score"));
	}

	[Fact]
	public void Continue_after_a_video_resumes_the_race_and_ends_at_once_on_the_next_crash () {
		Load ("Desert");
		Drive (1);
		M.Crash ();
		M.StartWatchingVideoAd ();
		Engine.Run (5);
		// While the video is being watched, 5 s pass without the bar ending.
		Assert.False (Shown ("buttons"));
		M.ContinueAfterWatchVideo ();
		Assert.True (Shown ("Game UI") && Shown ("MusicObj"));
		Assert.False (Manager.gameOver || Shown ("game_over_panel"));
		Drive (1);
		M.Crash ();
		Engine.Frame ();
		// After one continue has been used, the next crash offers none: one frame later the
		// buttons already show.
		Assert.True (Shown ("buttons"));
	}

	[Fact]
	public void Skip_continue_ends_the_bar_at_once () {
		Load ("Desert");
		M.Crash ();
		M.SkipContinue ();
		Engine.Run (0.1f);
		Assert.True (Shown ("buttons"));
	}

	[Fact]
	public void Pause_stops_time_and_sound_resume_restores_them_and_options_close_back_to_the_game_over_panel () {
		PlayerPrefs.SetFloat ("volume", 0.5f);
		Load ("Desert");
		M.openOptionsPanel ();
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (0, AudioListener.volume);
		Assert.True (Shown ("options panel"));
		Assert.False (Shown ("Game UI") || Shown ("separator"));
		Engine.Run (5);
		// Time scale 0 stops driving, so 5 s of paused play add no distance.
		Assert.Equal (0, Manager.distance);
		M.closeOptionsPanel ();
		Assert.Equal (1, Time.timeScale);
		// Closing restores the saved volume, 0.5, not 1.
		Assert.Equal (0.5f, AudioListener.volume);
		Assert.True (Shown ("Game UI") && Shown ("separator"));
		Assert.False (Shown ("options panel"));
		M.Crash ();
		M.openOptionsPanel ();
		Assert.False (Shown ("game_over_panel"));
		M.closeOptionsPanel ();
		// Options opened after a crash return to the game-over panel, not to the HUD.
		Assert.True (Shown ("game_over_panel"));
		Assert.False (Shown ("options panel") || Shown ("Game UI"));
	}

	[Fact]
	public void Restart_reloads_the_same_scene_and_garage_loads_the_garage () {
		Load ("A_MainMap");
		Drive (5);
		M.openOptionsPanel ();
		M.restart ();
		Assert.Equal (1, Logged ("interstitial shown"));
		Assert.False (Shown ("gifCanvas"));
		Engine.Run (0.6f);
		Assert.Equal ("A_MainMap", Engine.sceneName);
		// The reload starts the distance near 0 again, though the static survived the scene
		// change.
		Assert.True (Manager.distance < 0.01f);
		M.garage ();
		Engine.Frame ();
		// garage() changes the scene within one frame, while restart needed the 0.6 s delay.
		Assert.Equal ("Garage", Engine.sceneName);
	}

	[Fact]
	public void Deleting_prefs_keeps_the_volume () {
		PlayerPrefs.SetFloat ("volume", 0.3f);
		PlayerPrefs.SetInt ("Time_InGame", 50);
		Load ("Desert");
		M.DeletePlayerPrefs ();
		// Only the volume key is left after the delete.
		Assert.Single (PlayerPrefs.all);
		Assert.Equal (0.3f, PlayerPrefs.GetFloat ("volume"));
	}

	[Fact]
	public void Demolition_round_ends_on_the_timer_and_stores_a_new_best () {
		PlayerPrefs.SetString ("Demolishion_Gameplay", "dm");
		Load ("Desert");
		Engine.Run (5);
		M.AddPoints_Demolishion ();
		M.AddPoints_Demolishion ();
		// About 114.5 s in, the timer is red near its end but the round is not over yet.
		Engine.Run (109.5f);
		Assert.Equal (Color.red, Obj ("TimeDemolishion text").GetComponent<Text> ().color);
		Assert.False (Shown ("gameOverDemolishion panel"));
		Engine.Run (10);
		// By 124.5 s the two-minute round has ended, and 2 cars beat the absent best, which counts
		// as 0.
		Assert.True (Shown ("gameOverDemolishion panel") && Shown ("best_distance_l_dem"));
		Assert.False (Shown ("Buttons_Steering") || Shown ("Game UI"));
		Assert.Equal (2, PlayerPrefs.GetFloat ("bestDestroyedCars"));
		Assert.Equal ("2", TextOf ("ScoreDestroyedCars"));
		Assert.Equal (1, Logged ("leaderboard Most destroyed cars <- 2"));
		// The round's end also stops the bike.
		Assert.Equal (0, BikeControl.Instance.speed);
	}

	[Fact]
	public void Camera_moves_between_its_two_views () {
		Load ("Desert");
		M.changeCameraPosition ();
		Engine.Run (2);
		// Vector3 equality in the stub allows 1e-5, so 2 s must bring the camera to that view to
		// within that distance.
		Assert.Equal (new Vector3 (8, 5, 0), Camera.main.transform.position);
		M.changeCameraPosition ();
		Engine.Run (2);
		Assert.Equal (new Vector3 (0, 3, -6), Camera.main.transform.position);
	}

	[Fact]
	public void Wheelie_button_alpha_follows_the_wheelie_once_unlocked () {
		Load ("Desert");
		var image = Obj ("ButtonWheelie").GetComponent<Image> ();
		M.WheelieDisabled ();
		// Before the wheelie is unlocked, WheelieDisabled leaves the button fully opaque.
		Assert.Equal (1, image.color.a);
		PlayerPrefs.SetString ("UnlockedWheelie", "uwh");
		M.WheelieDisabled ();
		Assert.Equal (0.4f, image.color.a);
		M.WheelieEnabled ();
		Assert.Equal (1, image.color.a);
		M.policeLightsGUI ();
		Assert.False (Shown ("ButtonPolice"));
	}

	[Fact]
	public void Banner_shows_only_without_UADS_on_a_large_screen_under_400_shows () {
		// Each row breaks exactly one of the banner's three conditions: the UADS key is present,
		// the width is 480, or 400 shows have been counted.
		foreach (var (key, width, showsCount) in new[] { ("UADS", 1280, 0), ("", 480, 0), ("", 1280, 400) }) {
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.SetString (key, "x");
			PlayerPrefs.SetInt ("SHOWS_COUNT", showsCount);
			Screen.width = width;
			Load ("Desert");
			Assert.Equal (0, Logged ("banner shown"));
		}
		Assert.False (Shown ("separator"));
		M.Crash ();
		// A crash logs the banner hidden even though none was shown in this load.
		Assert.Equal (1, Logged ("banner hidden"));
	}
}
