/*
 * Runs one gameplay scene: it caches and toggles the HUD, dialogs and end panels, adds distance
 * and score to static fields each frame, and awards distance milestone bonuses and unlocks that it
 * stores in PlayerPrefs. The PlayerPrefs key Demolishion_Gameplay chooses between an endless run,
 * which Crash ends, and a timed mode with a four second countdown and a timer that ends in
 * DemolishionEndScreen. The component exposes itself through the static Instance set in Awake,
 * reads ScrollTexture speeds in Update, and times each dialog with coroutines. After a crash,
 * Update drives a continue progress bar until the end buttons reopen. The options panel pauses
 * through Time.timeScale, and restart or garage clear the static scores before loading a scene,
 * while banner and interstitial display depend on the UADS, SHOWS_COUNT and RESTART_COUNT
 * preference keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Manager : MonoBehaviour
{
	Vector3 camPos1;
	/// <summary>
	/// The alternate camera position; camPos1 is taken from the camera in Start, and
	/// changeCameraPosition lerps between the two.
	/// </summary>
	Vector3 camPos2 = new Vector3(8, 5, 0);

	bool pcControlsOnly;
	public bool keyboardControls;
	public string leftKey;
	public string rightKey;
	/// <summary>
	/// Static fields keep their values across scene loads. Start resets distance, coins and
	/// gameOver, but scorePoints and scoreDemolishionPoints are cleared only in restart and garage.
	/// </summary>
	public static float carHighSpeed;
	public static float distance;
	public static float scorePoints;
	public static float scoreDemolishionPoints;
	public static float coins;
	/// <summary>
	/// Set only in timed mode, and cleared by the CountDown coroutine after 4 s; while it is true,
	/// Update rewrites the countdown text each frame.
	/// </summary>
	public static bool count;

	public static bool gameOver;

	/// <summary>
	/// Static so Crash and DemolishionEndScreen can show the best-result labels that Start found
	/// and hid.
	/// </summary>
	public static GameObject bestDistanceLabel;
	public static GameObject bestDistanceLabelDem;
	public static GameObject damageWarning;

	public static GameObject boostVignette;
	public static GameObject boostFlash;

	GameObject gameUI;
	GameObject distanceLabelObj;
	GameObject scoreLabelObj;
	GameObject distanceText;
	GameObject scoreText;
	GameObject scoreDemolishionText;
	GameObject gameOverPanel;
	GameObject distanceObject;
	GameObject gameOverButtons;
	GameObject coinText;
	GameObject retryUnity;
	GameObject Loading_ProgressBar;
	GameObject loadProgress;
	GameObject loadingScreen;
	GameObject musicObject;
	GameObject countDownText;
	GameObject bestDistanceText;
	GameObject optionsPanel;
	GameObject closePassText;
	GameObject slowdown_dialog;
	GameObject jumpBonus_dialog;
	GameObject distanceDialog;
	GameObject cooldriver_dialog;
	GameObject speedlimit_flash;
	GameObject coinsParticle;
	GameObject policeSiren;
	GameObject demolishionScore;
	GameObject gameOverDemolishionPanel;
	GameObject scoreDemolishionEndText;
	GameObject timerText;
	GameObject timerLabel;
	GameObject buttonsSteering;
	GameObject buttonsArrows;
	GameObject button_wheelie;
	Image button_wheelie_image;
	GameObject button_handbrake;

	public Slider volumeSlider;

	/// <summary>
	/// camStartTime is when the current camera move began, and camJourneyLength is the gap between
	/// the two positions; Update uses both to turn elapsed time into a lerp fraction.
	/// </summary>
	float camStartTime;
	float camJourneyLength;
	bool goToCamPos1;
	bool goToCamPos2;   
	
	/// <summary>
	/// Counts down from 3.5 in Update during timed mode; startTime is reused by both modes, as a
	/// frame timestamp in the run and as the timer base in timed mode.
	/// </summary>
	float countDown;
	float startTime;
	float timeProgress;
	
	/// <summary>
	/// One-shot latches: stopMassRetry pairs CloseButtonsWhenProgressBar with OpenButtonsNoRetry,
	/// and stopWhenButtonsRetry stops the continue-bar branch of Update once the buttons have
	/// reopened.
	/// </summary>
	bool stopMassRetry;
	bool adWatched;
	bool stopMassBlinking;
	bool stopMassGifSave;
	bool stopWhenButtonsRetry;
	/// <summary>
	/// Each milestone flag guards its showDialog coroutine so the bonus is paid once per scene
	/// load, even though Update starts the coroutine on every frame near that distance.
	/// </summary>
	bool dist1KM;
	bool dist2KM;
	bool dist5KM;
	bool dist10KM;
	bool dist15KM;
	bool dist20KM;
	bool dist50KM;
	
	public static Manager Instance;
	private AudioSource audioS;
	public AudioClip sound_slowdown;
	public AudioClip sound_jumpbonus;
	public AudioClip sound_survived;
	public AudioClip sound_timerTick;
	public AudioClip sound_plop;
	public AudioClip sound_unlockeWheelie;
	public AudioClip sound_scratch;
	public AudioClip sound_photo;
	public string textTime;
	int hours;
	int minutes;
	int seconds;
	/// <summary>
	/// Seconds left in timed mode, recomputed each frame as startTime minus time since level load.
	/// </summary>
	public float guiTime;
	public Text DisplayTimer;
	bool timerStart;
	bool StartWatchingVidAd;
	/// <summary>
	/// Fraction of the continue progress bar that remains; Update moves it from 1 to 0 at 0.25 per
	/// second, so it takes 4 s.
	/// </summary>
	float timeLeft = 1.0f;
	public int numberOfPlayToShowInterstitial = 1;

	void Awake()
	{
		// Awake runs before any Start, so other objects can use Instance in their own Start.
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// timeScale is global and openOptionsPanel sets it to 0, so a scene loaded while paused
		// would otherwise stay frozen.
		Time.timeScale = 1f;
		AdmobMIRETRA_Interstitial._loadInterstitialAd();
		Show_Admob_Banner();


		// Gif temp ON / OFF
		if(PlayerPrefs.HasKey("GIF_OFF")){
		}

		// Per-run values are reset here. The countdown begins at 3.5 so the first number shown,
		// rounded by "f0", is 4 or 3.
		distance = 0f;
		countDown = 3.5f;
		coins = 0f;

		gameOver = false;

		// Any nonzero stored value counts as true.
		if (PlayerPrefs.GetInt("pcOnly") == 0)
		{
			pcControlsOnly = false;
		}
		else
		{
			pcControlsOnly = true;
		}

		// The camera's start position becomes one end of the camera toggle, and the lerp length is
		// measured once from it.
		camPos1 = Camera.main.transform.position;
		camJourneyLength = Vector3.Distance(camPos1, camPos2);

		audioS = GetComponent<AudioSource>();
		musicObject = GameObject.Find("MusicObj");

		// CheckSettings uses musicObject, so it must run after the lookup above.
		CheckSettings();
		
		// GameObject.Find skips inactive objects, so each reference is cached while the object is
		// still active and only then hidden; later code toggles the cached references.
		loadingScreen = GameObject.Find("loading");
		loadingScreen.SetActive(false);

		gameUI = GameObject.Find("Game UI");
		distanceLabelObj = GameObject.Find("Distance label");
		scoreLabelObj = GameObject.Find("Score label");
		distanceText = GameObject.Find("Distance text");
		scoreText = GameObject.Find("Score text");
		bestDistanceLabel = GameObject.Find("best_distance_l");
		bestDistanceLabel.SetActive(false);
		bestDistanceLabelDem = GameObject.Find("best_distance_l_dem");
		bestDistanceLabelDem.SetActive(false);
		gameOverPanel = GameObject.Find("game_over_panel");
		distanceObject = GameObject.Find("Distance");
		gameOverButtons = GameObject.Find("buttons");
		coinText = GameObject.Find("coin text");
		retryUnity = GameObject.Find("Retry_unityads");
		
		Loading_ProgressBar = GameObject.Find("loading_progress");
		loadProgress = GameObject.Find("loadprogress");

		gameOverPanel.SetActive(false);
		retryUnity.SetActive(false);

		optionsPanel = GameObject.Find("options panel");
		optionsPanel.SetActive(false);
		buttonsSteering = GameObject.Find("Buttons_Steering");
		button_wheelie = GameObject.Find("ButtonWheelie");
		button_handbrake = GameObject.Find("ButtonHandbrake");
		buttonsArrows = GameObject.Find("Button_arrows");

		countDownText = GameObject.Find("count down text");
		bestDistanceText = GameObject.Find("best");
		closePassText = GameObject.Find("ClosePass_Text");
		closePassText.SetActive(false);
		slowdown_dialog = GameObject.Find("Dialog_SlowDown");
		slowdown_dialog.SetActive(false);
		jumpBonus_dialog = GameObject.Find("Dialog_JumpBonus");
		jumpBonus_dialog.SetActive(false);
		distanceDialog = GameObject.Find("Dialog_1KM");
		distanceDialog.SetActive(false);
		speedlimit_flash = GameObject.Find("ImageFlash");
		speedlimit_flash.SetActive(false);
		cooldriver_dialog = GameObject.Find("Dialog_CoolDriver");
		cooldriver_dialog.SetActive(false);
		
		coinsParticle = GameObject.Find("ShFX_Pickup4");
		coinsParticle.SetActive(false);
		
		policeSiren = GameObject.Find("ButtonPolice");

		// Timer Trial GUI
		timerLabel = GameObject.Find("TimeDemolishion label");
		timerText = GameObject.Find("TimeDemolishion text");
		timerLabel.SetActive(false);
		timerText.SetActive(false);


		// The arrow steering buttons stay visible only if the Steer_Arrows key exists; its value
		// is not read.
		if(!PlayerPrefs.HasKey("Steer_Arrows")){
			buttonsArrows.SetActive(false);
		}

		// Timed mode: the HUD and steering are hidden until the CountDown coroutine reveals them,
		// and the countdown text stays visible.
		if (PlayerPrefs.HasKey("Demolishion_Gameplay"))
		{
			count = true;
			bestDistanceText.GetComponent<Text>().text = "BEST SCORE: " + PlayerPrefs.GetFloat("bestDestroyedCars").ToString();

			// hours, minutes and seconds are never assigned here, so this gives "0:00:00".
			textTime = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
			buttonsSteering.SetActive(false);
			gameUI.SetActive(false);
			distanceLabelObj.SetActive(false);
			scoreLabelObj.SetActive(false);
			demolishionScore = GameObject.Find("ScoreDemolishion label");
			scoreDemolishionText = GameObject.Find("ScoreDemolishion text");
			scoreDemolishionEndText = GameObject.Find("ScoreDestroyedCars");
			gameOverDemolishionPanel = GameObject.Find("gameOverDemolishion panel");
			gameOverDemolishionPanel.SetActive(false);
			demolishionScore.SetActive(false);
			
			// Both coroutines start together: three tick sounds one second apart, and after 4 s
			// the HUD and timer appear.
			StartCoroutine(CountDown());
			StartCoroutine(timerCountdownSound());
		}
		else
		{
			// Run mode shows the HUD at once and hides the countdown and the timed-mode panels.
			gameUI.SetActive(true);
			countDownText.SetActive(false);
			demolishionScore = GameObject.Find("ScoreDemolishion label");
			demolishionScore.SetActive(false);
			gameOverDemolishionPanel = GameObject.Find("gameOverDemolishion panel");
			gameOverDemolishionPanel.SetActive(false);
		}

		// The wheelie and handbrake buttons stay hidden until their keys exist; Unlock_Wheelie and
		// Unlock_Handbrake show them again during a run.
		if (!PlayerPrefs.HasKey("UnlockedWheelie"))
		{
			button_wheelie.SetActive(false);
		}
		if (!PlayerPrefs.HasKey("UnlockedHandbrake"))
		{
			button_handbrake.SetActive(false);
		}

		returnButton.Instance.ImInGamePlay();
	}

	// Set Looping & Volume from options setting
	void CheckSettings()
	{
		// A saved volume overrides the listener volume, and the MusicOff key hides the music
		// object no matter what value it holds.
		if (PlayerPrefs.HasKey("volume"))
		{
			AudioListener.volume = PlayerPrefs.GetFloat("volume");
		}
		
		if (PlayerPrefs.HasKey("MusicOff"))
		{
			musicObject.SetActive(false);
		}
	}

    //// Turn off Police siren on UI Button when start race
    public void policeLightsGUI()
    {
		// Guarded because the police button may not have been found.
		if(policeSiren!=null){
        policeSiren.SetActive(false);
		}
    }

	void Update()
	{
		if (!gameOver)
		{
			if (!PlayerPrefs.HasKey("Demolishion_Gameplay"))
			{
				// For example, at bikeSpeedScroll 100 over 10 s, distance grows by 100 × 0.000277
				// × 10 = 0.277 km.
				distance += ScrollTexture.bikeSpeedScroll * 277e-6f * Time.deltaTime;
				scorePoints += ScrollTexture.bikeSpeedScrollScore * 0.01f * Time.deltaTime;
				distanceText.GetComponent<Text>().text = distance.ToString("f2") + " KM";
				scoreText.GetComponent<Text>().text = scorePoints.ToString("f0");
				
                // Rounding to two decimals gives each milestone a window; any distance from 0.995
                // to just under 1.005 rounds to 1 and starts the 1KM dialog.
                float myDist = Mathf.Round(distance*100)/100;
				// Refreshed every running frame, so after a crash it holds roughly the crash time.
				startTime = Time.time;

				// This runs on every frame inside a milestone window, so the dist flags checked in
				// each coroutine keep the bonus to once.
				if (myDist == 1)
				{
					StartCoroutine(showDialog_1KM());
				}
				else if (myDist == 2)
				{
					StartCoroutine(showDialog_2KM());
				}
				else if (myDist == 5)
				{
					StartCoroutine(showDialog_5KM());
				}
				else if (myDist == 10)
				{
					StartCoroutine(showDialog_10KM());
				}
				else if (myDist == 15)
				{
					StartCoroutine(showDialog_15KM());
				}
				else if (myDist == 20)
				{
					StartCoroutine(showDialog_20KM());
				}
				else if (myDist == 50)
				{
					StartCoroutine(showDialog_50KM());
				}
			}
			else
			{
				scoreDemolishionText.GetComponent<Text>().text = scoreDemolishionPoints.ToString("f0");

				// Once the timer starts, startTime is held at 124. Four seconds after load,
				// guiTime is 120, which shows as 2:00.
				guiTime = startTime - Time.timeSinceLevelLoad;
				// Blinking starts once, when 10 s are left, and the latch stops a second blink
				// loop.
				if(guiTime <= 10 && stopMassBlinking==false && timerStart){
					stopMassBlinking = true;
					StartCoroutine(blinkTimer());
				}
				// The round ends at 0.5 s rather than 0, and clearing timerStart stops both the
				// timer display and blinkTimer.
				if (guiTime <= 0.5f && timerStart)
				{
					guiTime = 0;
					timerStart = false;
					audioS.PlayOneShot(sound_slowdown);
					DemolishionEndScreen();
				}
				// Before the countdown ends and after the round, the base is pinned to 124, so the
				// timer always starts from that value.
				if (!timerStart)
				{
					startTime = 124;
				}
				else
				{
					// For example, 75.6 s truncates to 75 and shows 1:15.
					timerText.GetComponent<Text>().text = string.Format("{0}:{1:00}", (int)guiTime / 60, (int)guiTime % 60);
				}
					
			}
		}
		// When player wants START RETRY progress
		else if (stopWhenButtonsRetry == false)
		{
			timeProgress = Time.time - startTime;
			// MoveTowards stops at 0, so the bar's x scale shrinks from 1 to 0 over 4 s and stays
			// there.
			timeLeft = Mathf.MoveTowards(timeLeft, 0, Time.deltaTime*0.25f);
			Loading_ProgressBar.transform.localScale = new Vector3 (timeLeft, Loading_ProgressBar.transform.localScale.y, Loading_ProgressBar.transform.localScale.z);
			
			// Called every frame, but the latch hides the end buttons only on the first call.
			CloseButtonsWhenProgressBar();
			
			// The buttons reopen when the bar runs out, unless a video ad has been started or
			// already watched.
			if (timeLeft <= 0 && adWatched ==false && StartWatchingVidAd==false)
			{
				OpenButtonsNoRetry();
				if (stopMassGifSave == false)
				{
					stopMassGifSave = true;
				}
			}
			
			
			// After a continue, adWatched stays set, so a later crash reopens the buttons and
			// hides Retry_unityads on the same frame, without a new countdown.
			if (adWatched == true)
			{
				OpenButtonsNoRetry();
			}
		}
		
		// Count down at START GUI
		if (count)
		{
			countDown -= Time.deltaTime;
			// "f0" rounds, so 2.7 shows "3", 1.4 shows "1", and below 0.5 the text turns red and
			// reads SMASH!.
			if (countDown > 0.5f)
			{
				countDownText.GetComponent<Text>().text = countDown.ToString("f0");
			}
			else
			{
				countDownText.GetComponent<Text>().color = Color.red;
				countDownText.GetComponent<Text>().text = "SMASH!";
			}
		}
		// Move Camera Bike View to Boss View with Lerp
		if (!gameOver)
		{
			if (goToCamPos2)
			{
				// The camera moves at 10 units per second. For a 10 unit gap, the fraction reaches
				// 0.5 after 0.5 s. Lerp clamps at 1, so the camera then stays at the target while
				// the flag remains set.
				float distCovered = (Time.time - camStartTime) * 10;
				float fracJourney = distCovered / camJourneyLength;
				Camera.main.transform.position = Vector3.Lerp(camPos1, camPos2, fracJourney);
			}
		}
		// Move Camera Boss View to Bike View with Lerp
		if (!gameOver)
		{
			if (goToCamPos1)
			{
				float distCovered = (Time.time - camStartTime) * 10;
				float fracJourney = distCovered / camJourneyLength;
				Camera.main.transform.position = Vector3.Lerp(camPos2, camPos1, fracJourney);
			}
		}
	}
	
	// Options panel
	public void DeletePlayerPrefs()
	{
		// Clears every saved key, then saves the slider volume back so sound settings survive the
		// wipe.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetFloat("volume", volumeSlider.value);
	}

	public void StartWatchingVideoAd()
	{
		// Once set, the continue bar can run out without reopening the end buttons.
		StartWatchingVidAd = true;
	}

	// In Editor Skip Continue When Comboed Crash
	public void SkipContinue()
	{
		// Running out the bar makes the next Update frame reopen the end buttons, unless an ad was
		// started or watched.
		timeLeft = 0.0f;
	}

	// ADD SCORE POINTS AND SHOW DIALOG

	// CLOSE PASS
	public void AddPoints_ClosePass()
	{
		// A close pass adds 20 points; the coroutine only shows feedback.
		scorePoints += 20;
		StartCoroutine(showClosePassText());
	}

	/// <summary>
	/// The score turns red for 0.5 s, and the close-pass text stays up for 1.5 s in all.
	/// </summary>
	IEnumerator showClosePassText()
	{
		closePassText.SetActive(true);
		scoreText.GetComponent<Text>().color = Color.red;
		audioS.PlayOneShot(sound_survived);
		yield return new WaitForSeconds(0.5f);
		scoreTextColorBasic();
		yield return new WaitForSeconds(1.0f);
		closePassText.SetActive(false);
	}

	public void AddPoints_Demolishion()
	{
		// Each destroyed car adds one point to the timed-mode score shown in Update.
		scoreDemolishionPoints++;
		StartCoroutine(showDemolishionText());
	}

	IEnumerator showDemolishionText()
	{
		// The counter flashes red for 0.25 s and then returns to white; the final 0.5 s wait has
		// no visible effect.
		scoreDemolishionText.GetComponent<Text>().color = Color.red;
		audioS.PlayOneShot(sound_survived);
		yield return new WaitForSeconds(0.25f);
		scoreDemolishionText.GetComponent<Text>().color = Color.white;
		yield return new WaitForSeconds(0.5f);
	}

	// JUMP BONUS
	public void AddPoints_JumpBonus()
	{
		// The jump bonus is worth 25 points and is added only from showDialog_JumpBonus after a
		// clean landing.
		scorePoints += 25;
	}

	IEnumerator showDialog_JumpBonus()
	{
		// This waits frame by frame until the bike lands or the game ends.
		while (BikeControl.Instance.grounded == false && !gameOver)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.1f); 			// Delay from first landing to missing ground pick up (sensitivity balance)
		
		// A short bounce off the ground during the 0.1 s delay, or a crash on landing, cancels the
		// bonus.
		if (BikeControl.Instance.grounded && !BikeControl.Instance.crash)
		{

			jumpBonus_dialog.SetActive(true);
			audioS.PlayOneShot(sound_jumpbonus);
			AddPoints_JumpBonus();
			scoreText.GetComponent<Text>().color = Color.red;
			yield return new WaitForSeconds(0.5f);
			scoreTextColorBasic();
			yield return new WaitForSeconds(0.5f);
			jumpBonus_dialog.SetActive(false);
		}
	}

	//COINS
	public void AddPoints_Coins()
	{
		// A coin adds 10 points and flashes the score; the pickup particle object is switched on
		// but not switched off in this class.
		scorePoints += 10;
		StartCoroutine(showDialog_Coins());
		coinsParticle.SetActive(true);						// Particle Active (Coins)
	}

	////   TIME BONUS

	void AddPoints_1KM()
	{
		// Milestone bonuses: 5, 10, 25, 50, 75, 100 and 500 points for 1, 2, 5, 10, 15, 20 and 50
		// km. Each amount matches the text its dialog shows.
		scorePoints += 5;
	}

	// 2KM
	void AddPoints_2KM()
	{
		scorePoints += 10;
	}

	// 5KM
	void AddPoints_5KM()
	{
		scorePoints += 25;
	}

	// 10KM
	void AddPoints_10KM()
	{
		scorePoints += 50;
	}

	// 15KM
	void AddPoints_15KM()
	{
		scorePoints += 75;
	}

	// 20KM
	void AddPoints_20KM()
	{
		scorePoints += 100;
	}


	// 50KM
	void AddPoints_50KM()
	{
		scorePoints += 500;
	}

	// COOL DRIVER
	void AddPoints_CoolDrive()
	{
		// A cool drive adds 40 points and is added partway through showDialog_CoolDriver, after
		// the camera flash.
		scorePoints += 40;
	}


	// COLOR CHANGE TEXT
	void scoreTextColorBasic()
	{
		// The default score colour, given as 0–255 channel values divided into Unity's 0–1 range.
		scoreText.GetComponent<Text>().color = new Color(234/255f, 220/255f, 65/255f, 1);
	}

	////  DIALOG COUNTINERS

	IEnumerator showDialog_Coins()
	{
		// Flashes the score red for 0.35 s with the jump bonus sound.
		scoreText.GetComponent<Text>().color = Color.red;
		audioS.PlayOneShot(sound_jumpbonus);
		yield return new WaitForSeconds(0.35f);
		scoreTextColorBasic();
	}

	public void _showDialog_SlowDown()
	{
		// The slowdown dialog is shown only in run mode.
		if (!PlayerPrefs.HasKey("Demolishion_Gameplay"))
		{
			StartCoroutine(showDialog_SlowDown());
		}
	}

	IEnumerator showDialog_SlowDown()
	{
		// The dialog stays up for 1 s.
		slowdown_dialog.SetActive(true);
		audioS.PlayOneShot(sound_slowdown);
		yield return new WaitForSeconds(1.0f);
		slowdown_dialog.SetActive(false);
	}



	public void _showDialog_JumpBonus()
	{
		// Not show bonus jump on demolishion AND speed < 75
		if (PlayerPrefs.HasKey("Demolishion_Gameplay") == false && BikeControl.Instance.speed >= 75f)
		{
			StartCoroutine(showDialog_JumpBonus());
		}
	}

	// 1KM
	IEnumerator showDialog_1KM()
	{
		
		// The flag is set before the first yield, so coroutines started on later frames in the
		// same window exit at once.
		if (dist1KM == false)
		{
			dist1KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "1KM!\n+5 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_1KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			// If the wheelie is still locked, after 2 s the same dialog switches to the unlock
			// message and the wheelie is saved and shown, which makes the dialog last 4 s instead
			// of 2.
			if(!PlayerPrefs.HasKey("UnlockedWheelie")){
				yield return new WaitForSeconds(2);
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "WHEELIE UNLOCKED!";
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Wheelie();
			}
			
			// This closing wait runs in every case.
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}

	// 2KM
	IEnumerator showDialog_2KM()
	{
		if (dist2KM == false)
		{
			dist2KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "2KM!\n+10 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_2KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			// The 2 km milestone unlocks the handbrake the same way the 1 km milestone unlocks the
			// wheelie.
			if(!PlayerPrefs.HasKey("UnlockedHandbrake")){
				yield return new WaitForSeconds(2);
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Handbrake();
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "HANDBRAKE UNLOCKED!";
			}
			
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}

	// 5KM
	IEnumerator showDialog_5KM()
	{
		if (dist5KM == false)
		{
			dist5KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "5KM!\n+25 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_5KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			// The 5, 10, 15, 20 and 50 km milestones each unlock a skin key the same way, if that
			// key is not saved yet.
			if (!PlayerPrefs.HasKey("Skin_Trucker_Unlocked"))
			{
				yield return new WaitForSeconds(2);
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Trucker();
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "TRUCKER UNLOCKED!";
			}
			
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}

	// 10KM
	IEnumerator showDialog_10KM()
	{
		if (dist10KM == false)
		{
			dist10KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "10KM!\n+50 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_10KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			if (!PlayerPrefs.HasKey("Skin_Robber_Unlocked"))
			{
				yield return new WaitForSeconds(2);
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Robber();
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "ROBBER UNLOCKED!";
			}
			
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}
	
	// 15KM
	IEnumerator showDialog_15KM()
	{
		if (dist15KM == false)
		{
			dist15KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "15KM!\n+75 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_15KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			if (!PlayerPrefs.HasKey("Skin_Prostitute_Unlocked"))
			{
				yield return new WaitForSeconds(2);
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Chick();
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "CHICK UNLOCKED!";
			}
			
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}
	
	// 20KM
	IEnumerator showDialog_20KM()
	{
		if (dist20KM == false)
		{
			dist20KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "20KM!\n+100 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_20KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			if (!PlayerPrefs.HasKey("Skin_Emo_Unlocked"))
			{
				yield return new WaitForSeconds(2);
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Emo();
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "EMO UNLOCKED!";
			}
			
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}
	
	// 50KM
	IEnumerator showDialog_50KM()
	{
		if (dist50KM == false)
		{
			dist50KM = true;
			distanceDialog.SetActive(true);
			distanceDialog.GetComponent<Text>().text = "50KM!\n+500 POINTS";
			scoreText.GetComponent<Text>().color = Color.red;
			AddPoints_50KM();
			audioS.PlayOneShot(sound_jumpbonus);
			
			if (!PlayerPrefs.HasKey("Skin_Firefighter_Unlocked"))
			{
				yield return new WaitForSeconds(2);
				audioS.PlayOneShot(sound_unlockeWheelie);
				Unlock_Firefigher();
				scoreTextColorBasic();
				distanceDialog.GetComponent<Text>().text = "FIREFIGHTER UNLOCKED!";
			}
			
			yield return new WaitForSeconds(2);
			scoreTextColorBasic();
			distanceDialog.SetActive(false);
		}
	}
	
	// COOL DRIVER
	public void CoolDriverFake()
	{
		// Public entry point; it always shows the cool driver sequence and pays the bonus.
		StartCoroutine(showDialog_CoolDriver());
	}
	/// <summary>
	/// The flash image is on for 0.1 s, the score is red for 0.4 s, and the dialog closes 0.9 s
	/// after it opened.
	/// </summary>
	IEnumerator showDialog_CoolDriver()
	{
		cooldriver_dialog.SetActive(true);
		audioS.PlayOneShot(sound_photo);
		speedlimit_flash.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		speedlimit_flash.SetActive(false);
		AddPoints_CoolDrive();
		scoreText.GetComponent<Text>().color = Color.red;
		yield return new WaitForSeconds(0.4f);
		scoreTextColorBasic();
		yield return new WaitForSeconds(0.4f);
		cooldriver_dialog.SetActive(false);
	}

	// UNLOCK SKINS
	// Wheelie Unlocked
	public void Unlock_Wheelie()
	{
		// Only the key's presence is checked in this class, through HasKey; the stored string is
		// never read here.
		PlayerPrefs.SetString("UnlockedWheelie", "uwh");
		button_wheelie.SetActive(true);
	}
	
	// Handbrake Unlocked
	public void Unlock_Handbrake()
	{
		// Saves the unlock and shows the handbrake button at once, so it works in the current run.
		PlayerPrefs.SetString("UnlockedHandbrake", "uha");
		button_handbrake.SetActive(true);
	}
	
	// Trucker Unlocked
	public void Unlock_Trucker()
	{
		// Skin unlocks only write keys; nothing in this scene reacts to them.
		PlayerPrefs.SetString("Skin_Trucker_Unlocked", "sk_16");
	}
	
	// Robber Unlocked
	public void Unlock_Robber()
	{
		PlayerPrefs.SetString("Skin_Robber_Unlocked", "sk_7");
	}
	
	// Chick Unlocked
	public void Unlock_Chick()
	{
		PlayerPrefs.SetString("Skin_Prostitute_Unlocked", "sk_10");
	}


	// Emo Unlocked
	public void Unlock_Emo()
	{
		PlayerPrefs.SetString("Skin_Emo_Unlocked", "sk_31");
	}

	// Firefighter Unlocked
	public void Unlock_Firefigher()
	{
		PlayerPrefs.SetString("Skin_Firefighter_Unlocked", "sk_15");
	}



	// ADMOB/UNITYADS GUI
	public void CloseButtonsWhenProgressBar()
	{
		// Hides the end buttons once per crash; OpenButtonsNoRetry clears the latch again.
		if (stopMassRetry == false)
		{
			gameOverButtons.SetActive(false);
			stopMassRetry = true;
		}
	}

	public void OpenButtonsNoRetry()
	{
		// Does nothing unless the buttons were hidden first, so repeated calls from Update reopen
		// them and log the screen only once.
		if (stopMassRetry ==true)
		{
			gameOverButtons.SetActive(true);
			retryUnity.SetActive(false);
			stopMassRetry = false;
			stopWhenButtonsRetry = true;
			// The screen is logged only when an analytics instance exists.
			if(GoogleAnalyticsV4.instance)
			GoogleAnalyticsV4.instance.LogScreen("BMR - Race End Screen");
		}
	}

	public void ContinueAfterWatchVideo()
	{
		// Resumes the run after a rewarded ad: clearing gameOver sends Update back to scoring, and
		// adWatched marks that the continue has been used.
		Show_Admob_Banner();
		gameOver = false;
		gameUI.SetActive(true);
		retryUnity.SetActive(false);
		gameOverPanel.SetActive(false);
		adWatched = true;
		if(!PlayerPrefs.HasKey("MusicOff"))
		{
			musicObject.SetActive(true);
		}
		returnButton.Instance.ImInGamePlay();
	}

	///// OPTIONS MENU /////
	public void openOptionsPanel()
	{
		
		// After a crash, the panel only swaps views; time and sound are left alone.
		if (gameOver)
		{
			gameUI.SetActive(false);
			gameOverPanel.SetActive(false);
			optionsPanel.SetActive(true);
		}

		if(!gameOver)
		{
			BikeControl.Instance.StopPointEventsWhenCrash();
			// Pausing sets timeScale to 0, which also freezes every scaled WaitForSeconds in the
			// dialog coroutines until closeOptionsPanel sets it back to 1.
			Time.timeScale = 0;
			Hide_Admob_Banner();
			gameUI.SetActive(false);
			gameOverPanel.SetActive(false);
			optionsPanel.SetActive(true);
			audioS.PlayOneShot(sound_plop);
			returnButton.Instance.ImInPaused();
			// All audio is muted while paused; closeOptionsPanel and restart restore the saved
			// volume, or 1.
			AudioListener.volume = 0;
		}
	}

	///// RESTART AND RESUME BUTTONS /////
	public void restart()
	{

		// Time must run again before Invoke below, because Invoke uses scaled time and would never
		// fire at timeScale 0.
		Time.timeScale = 1;
		distance = 0;
		scorePoints = 0;
		scoreDemolishionPoints = 0;
		offCanvasGif.Instance.Switch_off_canvas();
		if (PlayerPrefs.HasKey("volume"))
		{
			AudioListener.volume = PlayerPrefs.GetFloat("volume");
		}
		else
		{
			AudioListener.volume = 1;
		}
		// The restart counter is advanced before the reload, so an interstitial can show during
		// the 0.5 s delay.
		ShowAdmobInterstitial();
		Invoke("LoadScene_SameScene", 0.5f);
	}

	private void LoadScene_SameScene()
	{
		loadingScreen.SetActive(true);
		// Reloads the current scene by name; Start then resets the per-run fields.
		SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
	}

	private void ShowAdmobInterstitial(){


			// Show Count Logic
			// If restart count is > then shows count -> Show Int and reset counter
			int restart_Count = PlayerPrefs.GetInt("RESTART_COUNT",0);
			// If SHOWS_COUNT is 2, restarts 1 and 2 only save the count, and restart 3 shows the
			// interstitial and resets it to 0. If the key is missing, it reads as 0, so every
			// restart shows one.
			restart_Count++;
			PlayerPrefs.SetInt("RESTART_COUNT", restart_Count);
			PlayerPrefs.Save();
			
			if(restart_Count>PlayerPrefs.GetInt("SHOWS_COUNT"))
			{
				PlayerPrefs.SetInt("RESTART_COUNT", 0);
				AdmobMIRETRA_Interstitial._showInterstitial();
			}
			
			else if (PlayerPrefs.GetInt("SHOWS_COUNT")==200)
			{
				// When SHOWS_COUNT is exactly 200, every restart shows an interstitial, because
				// this branch is reached only when the count is at most 200.
				AdmobMIRETRA_Interstitial._showInterstitial();
			}
			
			else{
				PlayerPrefs.SetInt("RESTART_COUNT", restart_Count);
			}
	}

	///// In Build Options Button /////
	public void garage()
	{
		// Leaving for the Garage scene clears the static scores, because Start in this scene does
		// not reset them.
		distance = 0;
		scorePoints = 0;
		scoreDemolishionPoints = 0;
		loadingScreen.SetActive(true);
		offCanvasGif.Instance.Switch_off_canvas();
		Hide_Admob_Banner();
		SceneManager.LoadSceneAsync("Garage");
	}

	///// RESUME BUTTON
	public void closeOptionsPanel()
	{

		// After a crash, closing only goes back to the end panel.
		if (gameOver)
		{
			optionsPanel.SetActive(false);
			gameOverPanel.SetActive(true);
		}

		if (!gameOver)
		{

			Show_Admob_Banner();
			optionsPanel.SetActive(false);
			gameUI.SetActive(true);
			Time.timeScale = 1;
			audioS.PlayOneShot(sound_plop);
			returnButton.Instance.ImInGamePlay();
			// The volume is taken again from the saved value, because the slider may have changed
			// it while paused.
			if (PlayerPrefs.HasKey("volume"))
			{
				AudioListener.volume = PlayerPrefs.GetFloat("volume");
			}
			else
			{
				AudioListener.volume = 1;
			}
		}
	}

	///// CAMERA /////
	public void changeCameraPosition()
	{
		// Vector3 equality in Unity is approximate, so a camera that finished its lerp to camPos1
		// counts as being there; any other position sends the camera back toward camPos1.
		if (Camera.main.transform.position == camPos1)
		{
			camStartTime = Time.time;
			goToCamPos1 = false;
			goToCamPos2 = true;
		}
		else
		{
			camStartTime = Time.time;
			goToCamPos2 = false;
			goToCamPos1 = true;
		}
	}

	//// COUNT DOWN/////
	IEnumerator CountDown()
	{
		// Four seconds after load, the countdown ends and the timed HUD appears. Setting
		// timerStart is what lets Update begin running the round timer.
		yield return new WaitForSeconds(4f);
		count = false;
		timerStart = true;
		countDownText.SetActive(false);
		
		// TIMER GUI Demolishion
		buttonsSteering.SetActive(true);
		demolishionScore.SetActive(true);
		timerLabel.SetActive(true);
		timerText.SetActive(true);
		gameUI.SetActive(true);
	}

	////  Crash ////
	public void Crash()
	{
		Hide_Admob_Banner();

		// Setting gameOver first stops scoring and starts the continue bar on the next frame.
		gameOver = true;

		// Set Record Distance with PlayerPrefs

		if (distance > PlayerPrefs.GetFloat("bestDistance"))
		{
			// The best distance and the best score are recorded separately, but the best label is
			// shown only for a new best score.
			PlayerPrefs.SetFloat("bestDistance", distance);
			GPautentication.Instance.UpdateLeaderboardsEndLevel_distance();
		}

		if (scorePoints > PlayerPrefs.GetFloat("bestScore"))
		{
			PlayerPrefs.SetFloat("bestScore", scorePoints);
			bestDistanceLabel.SetActive(true);
			GPautentication.Instance.UpdateLeaderboardsEndLevel();
		}

		gameUI.SetActive(false);
		gameOverPanel.SetActive(true);
		retryUnity.SetActive(true);
		distanceObject.GetComponent<Text>().text = distance.ToString("f2") + " KM";
		// The end panel's coin text shows the score truncated to an integer; 123.9 shows 123.
		coinText.GetComponent<Text>().text = string.Empty + (int)scorePoints;

		// Stop Music
		if (!PlayerPrefs.HasKey("MusicOff"))
		{
			musicObject.SetActive(false);
            // The scratch sound plays 0.4 s after the music stops, and only when music is enabled.
            StartCoroutine(delayScratch());
		}

		// Both calls run after the panels are set; BikeControl stops its point events, and
		// returnButton switches to its end-screen state.
		BikeControl.Instance.StopPointEventsWhenCrash();
		returnButton.Instance.ImInEndScreen();
    }

    IEnumerator delayScratch()
    {
        yield return new WaitForSeconds(0.4f);
        audioS.PlayOneShot(sound_scratch);
    }

	/// WHEELIE UI State
	public void WheelieEnabled()
	{
		// Before the wheelie is unlocked, these do nothing; once it is, they set the button's
		// alpha to 1 for enabled or 0.4 for disabled.
		if (PlayerPrefs.HasKey("UnlockedWheelie"))
		{
			button_wheelie_image = button_wheelie.GetComponent<Image>();
			Color wheelieColor = button_wheelie_image.color;
			wheelieColor.a = 1.0f;
			button_wheelie_image.color = wheelieColor;
		}
	}

	public void WheelieDisabled()
	{
		if (PlayerPrefs.HasKey("UnlockedWheelie"))
		{
			button_wheelie_image = button_wheelie.GetComponent<Image>();
			Color wheelieColor = button_wheelie_image.color;
			wheelieColor.a = 0.4f;
			button_wheelie_image.color = wheelieColor;
		}
	}


	////  Demolishion Gameplay ////
	public void DemolishionEndScreen()
	{
		// gameOver stays false here, and the timed round is held ended by timerStart being false.
		// The timer text stays visible with its last value, while its label is hidden.
		Hide_Admob_Banner();

		gameUI.SetActive(false);
		gameOverDemolishionPanel.SetActive(true);
		buttonsSteering.SetActive(false);
		demolishionScore.SetActive(false);
		timerLabel.SetActive(false);
		// Throttle is zeroed so the bike stops driving behind the end panel.
		BikeControl.Instance.AccelZero();

		// Set Record Demolishion Score with PlayerPrefs
		if (scoreDemolishionPoints > PlayerPrefs.GetFloat("bestDestroyedCars"))
		{
			// A new best destroyed-car count is saved, its label is shown, and the leaderboard is
			// updated.
			PlayerPrefs.SetFloat("bestDestroyedCars", scoreDemolishionPoints);
			bestDistanceLabelDem.SetActive(true);
			GPautentication.Instance.UpdateLeaderboardsEndDemoLevel();
		}
		scoreDemolishionEndText.GetComponent<Text>().text = string.Empty + (int)scoreDemolishionPoints;
		
		// Stop Music
		if (!PlayerPrefs.HasKey("MusicOff"))
		{
			musicObject.SetActive(false);
			// Here the scratch plays immediately, unlike the 0.4 s delay in Crash.
			audioS.PlayOneShot(sound_scratch);
		}
		
	returnButton.Instance.ImInEndScreen();
	}

	// Blink Timer Demolishion
	IEnumerator blinkTimer()
	{
		// Each loop is 2 s, with two ticks, red then the light colour. timerStart is checked only
		// between loops, so one more tick can play after the round ends.
		while(timerStart)
		{
			timerText.GetComponent<Text>().color = Color.red;
			audioS.PlayOneShot(sound_timerTick);
			yield return new WaitForSeconds(1f);
		
			timerText.GetComponent<Text>().color = new Color(254/255f, 255/255f, 158/255f, 1f);
			audioS.PlayOneShot(sound_timerTick);
			yield return new WaitForSeconds(1f);
		}
	}

	// Start countdown sound Demolishion
	IEnumerator timerCountdownSound()
	{
		// Three ticks at 0, 1 and 2 s and a final sound at 3 s match the start countdown.
		audioS.PlayOneShot(sound_timerTick);
		yield return new WaitForSeconds(1f);
		audioS.PlayOneShot(sound_timerTick);
		yield return new WaitForSeconds(1f);
		audioS.PlayOneShot(sound_timerTick);
		yield return new WaitForSeconds(1f);
		audioS.PlayOneShot(sound_slowdown);
	}

	////    GUI Timer
	public void FloatOriginGUIfake()
	{
	}

	////  ADMOB ////
	public void Hide_Admob_Banner()
	{
		// With the UADS key present, the banner is never touched.
		if (!PlayerPrefs.HasKey("UADS"))
		{
			
			// Gif off
			smartBannerSeparator.Instance.Separator_OFF();

			AdmobMIRETRA._hideBanner();
		}
	}

	////  ADMOB ////
	public void Show_Admob_Banner()
	{
		
		// remove ads device check
		if (!PlayerPrefs.HasKey("UADS"))
		{
			// A banner shows only on screens larger than 480×320 and while SHOWS_COUNT is below
			// 400; a missing key reads as 0.
			bool isLarge = (Screen.width > 480) && (Screen.height > 320);
			int showsCount = PlayerPrefs.GetInt("SHOWS_COUNT");
			if(isLarge && showsCount<400)
			{
					// Gif on
					smartBannerSeparator.Instance.Separator_ON();
					
					AdmobMIRETRA._showBanner();
			}
		}
	}

}
