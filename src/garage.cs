/*
 * Drives the main menu and garage screen. Awake repairs a bad saved selection index and sets the
 * shared Instance. Start works out each car's lock state from saved play time and finds scene
 * objects by name. The public methods are UI handlers that switch panels, play a click sound and
 * save choices. Most state lives in PlayerPrefs: selectedCar is an index into cars, a car's name
 * key holds 1 once it is owned, and settings are flags that either exist or do not. Level handlers
 * may show an interstitial, then load a scene half a second later through Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class garage : MonoBehaviour {

	private AudioSource _audioSource;

	public AudioClip sound_accessdenied;
	public AudioClip sound_plop;
	public AudioClip sound_unlockedMoto;

	public Slider speedSlider;

	/// <summary>
	/// Indexed by the saved selectedCar value. Index 0 is always owned, while indices 1 and 2
	/// unlock from play time. left, right and leftRightButtonHandler only handle indices 0 to 2.
	/// </summary>
	public List<Car> cars;
	/// <summary>
	/// Static, so this reference outlives any one instance. Start assigns it by searching the scene
	/// by name, and the navigation methods toggle it.
	/// </summary>
	public static GameObject startPanel;
	public static GameObject startPanelContent;
	public GameObject garageMenu;
	GameObject loading;
	
	GameObject currentCar;
	GameObject leftButton;
	GameObject rightButton;
	public GameObject raceButton;
	
	GameObject carName;
	GameObject carLock;
	GameObject carPrice;
	GameObject coinsLabel;
	
	GameObject locationPanel;
	GameObject steeringPanel;
	GameObject musicObject;

	public GameObject text_notready_unlock;
	public GameObject text_ready_unlock;

	public GameObject button_muteoff;
	public GameObject button_muteon;
	public GameObject button_hiQuality_off;
	public GameObject button_hiQuality_on;
	public GameObject button_musicoff;
	public GameObject button_musicon;
	public GameObject button_gif_off;
	public GameObject button_gif_on;
	public GameObject button_kmh;
	public GameObject button_mph;
	public GameObject button_cheat;

	public GameObject videoAdsPanel;
	public GameObject ppPanel;
	public GameObject settingsPanel;
	public GameObject CreditsObj;
	public GameObject Credits_background;
	public GameObject quitPanel;
	public GameObject buyPanel;
	public GameObject ratePanel;
	public GameObject skinsPanel;
	public GameObject crashlyticsTest;

	/// <summary>
	/// Assigned in Awake so that other scripts can call the public handlers, such as the skin and
	/// purchase callbacks, through garage.Instance.
	/// </summary>
	public static garage Instance;

	AndroidJavaClass sharePluginClass;

	/// <summary>
	/// Cheating unlocks on the first tap whose count exceeds this value. With 6, that is the
	/// seventh tap.
	/// </summary>
	int numberToCheat = 6;

	public Text timeLeftSuperbike;
	public bool fading;
	/// <summary>
	/// Set only after a finished rewarded video. While true, the city handlers skip the
	/// interstitial, so the player gets no second ad straight after the video.
	/// </summary>
	private bool firstTimeVideoAd;
	public int timeLeftBike;
	public int timeLeftPolice;
	/// <summary>
	/// Becomes true once the remaining amount for car 2 drops below 1. It only switches which
	/// unlock text is shown; buyCar checks the price itself.
	/// </summary>
	private bool timeToUnlockBike;
	private bool timeToUnlockPolice;

	public GameObject textDecrease;
	public GameObject unlockParticle;

	public Image touchControls;
	public Image tiltControls;

	/// <summary>
	/// Mirrors PlayerPrefs selectedCar. leftRightButtonHandler reads it to decide which arrows to
	/// show.
	/// </summary>
	private int selectedMoto;

	public GameObject cameraDefault;
	public GameObject cameraSkins;
	public rotateCar _rotateCar;
	public rotateSkins _rotateSkins;

	public Image startPanelImage;


	/// <summary>
	/// Runs before any Start. It checks that the saved selection indexes a real car, because Start
	/// and the arrows index cars with it directly.
	/// </summary>
	void Awake(){


		try{
			// An index outside the list makes the List indexer throw ArgumentOutOfRangeException.
			// A missing key reads as 0, which is valid.
			Debug.Log(PlayerPrefs.GetInt("" + cars[PlayerPrefs.GetInt("selectedCar")].carName));
		}

		catch(System.ArgumentOutOfRangeException){
			Debug.Log("EXCEPTION System.ArgumentOutOfRangeException ex");
			Debug.Log("PlayerPrefs.GetInt(selectedCar)" + PlayerPrefs.GetInt("selectedCar"));
			// An invalid saved index falls back to car 1, not car 0.
			PlayerPrefs.SetInt("selectedCar", 1);
		}

		sharePluginClass = new AndroidJavaClass("com.unity3d.player.cross.s");
		// Set here, in Awake, so it is ready before other objects' Start methods run.
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Resets time scale in case the previous scene left the game paused or slowed.
		Time.timeScale = 1;
		_audioSource = GetComponent<AudioSource>();		

		AdmobMIRETRA_Interstitial._loadInterstitialAd ();

		// The first car is marked as owned on every start, so a fresh install always has something
		// to race.
		PlayerPrefs.SetInt("" + cars[0].carName, 1);

		// The remaining amount is the car's configured price minus the saved Time_InGame. For
		// example, a price of 60 with Time_InGame at 45 leaves 15, and that value replaces the
		// price shown and checked by buyCar.
		timeLeftBike = cars [1].carPrice - PlayerPrefs.GetInt ("Time_InGame");
		timeLeftPolice = cars [2].carPrice - PlayerPrefs.GetInt ("Time_InGame");
		cars [1].carPrice = timeLeftBike;
		cars [2].carPrice = timeLeftPolice;


		// When play time reaches the price (for example 70 against 60 gives -10), the price is
		// clamped to 0 so buyCar will accept it. Once SuperbikeUnlocked exists, the flag is left
		// false and the analytics screen is not logged again.
		if (timeLeftBike < 1 && !PlayerPrefs.HasKey ("SuperbikeUnlocked")) {	

			cars [1].carPrice = 0;
			timeToUnlockBike = true;
			if (GoogleAnalyticsV4.instance) {
				GoogleAnalyticsV4.instance.LogScreen ("BMR - 60min Superbike");
			}
		} 

		if (timeLeftPolice < 1 && !PlayerPrefs.HasKey ("PoliceUnlocked")) {			

			cars [2].carPrice = 0;
			timeToUnlockPolice = true;
			if (GoogleAnalyticsV4.instance) {
				GoogleAnalyticsV4.instance.LogScreen ("BMR - 120min Police");
			}
		} 


		// GameObject.Find only returns active objects, so these named objects must be active in
		// the scene when Start runs. Start deactivates some of them itself after finding them.
		carLock = GameObject.Find ("locked car panel");
		carPrice = GameObject.Find ("car price");
		carPrice.GetComponent<Text> ().text = "" + cars [PlayerPrefs.GetInt ("selectedCar")].carPrice;

		musicObject = GameObject.Find ("MusicObj");

		startPanel = GameObject.Find("Start panel");
		startPanel.SetActive(true);

		startPanelContent = GameObject.Find ("start panel content");
		startPanelContent.SetActive (true);

		locationPanel = GameObject.Find("location panel");
		locationPanel.SetActive(false);

		steeringPanel = GameObject.Find("steering panel");
		steeringPanel.SetActive(false);

		loading = GameObject.Find("loading");
		loading.SetActive(false);
		
		leftButton = GameObject.Find("left");
		rightButton = GameObject.Find("right");
		
		// The prefab entries are scene objects that get toggled rather than instantiated. Exactly
		// one should be active at a time, and the arrow handlers and SetMoto0IfException swap
		// which one.
		currentCar = cars[PlayerPrefs.GetInt("selectedCar")].carPrefab;
		currentCar.SetActive(true);
		
		carName = GameObject.Find("car name");
		carName.GetComponent<Text>().text = "" + cars[PlayerPrefs.GetInt("selectedCar")].carName;
		
		// A car counts as locked while its name key reads 0, which is also the result for a
		// missing key. Locked cars show the lock panel and price and hide the race button.
		if(PlayerPrefs.GetInt("" + cars[PlayerPrefs.GetInt("selectedCar")].carName) == 0) {
			carLock.SetActive(true);
			carPrice.GetComponent<Text>().text = "" + cars[PlayerPrefs.GetInt("selectedCar")].carPrice;
			raceButton.SetActive(false);

			// Shows the "ready" text instead of the "not ready" text when the selected locked
			// car's remaining amount has reached zero.
			if (PlayerPrefs.GetInt ("selectedCar") == 1 && timeToUnlockBike == true) {
				text_notready_unlock.SetActive (false);
				text_ready_unlock.SetActive (true);
			} else if (PlayerPrefs.GetInt ("selectedCar") == 2 && timeToUnlockPolice == true) {
				text_notready_unlock.SetActive (false);
				text_ready_unlock.SetActive (true);
			}  else {
				text_notready_unlock.SetActive (true);
				text_ready_unlock.SetActive (false);
			}
		} else {
			raceButton.SetActive(true);
			carLock.SetActive(false);
		}

		// Must be set before leftRightButtonHandler runs, because that method reads this field
		// rather than PlayerPrefs.
		selectedMoto = PlayerPrefs.GetInt ("selectedCar");

		CheckSettingsGarage();

		leftRightButtonHandler ();

		if (GoogleAnalyticsV4.instance) {
			GoogleAnalyticsV4.instance.LogScreen ("BMR - Main Menu");
		}
	}

	/// <summary>
	/// With three cars, index 0 hides the left arrow and index 2 hides the right arrow. Every other
	/// index shows both arrows.
	/// </summary>
	void leftRightButtonHandler(){

		if (selectedMoto < 1) {
			leftButton.SetActive(false);
		} else {
			leftButton.SetActive(true);
		}

		if (selectedMoto == 2) {
			rightButton.SetActive(false);
		} else {
			rightButton.SetActive(true);
		}

	}
	
	/// <summary>
	/// Moves the selection one car forward and refreshes the shown car, the lock panel, the price,
	/// the unlock text, the arrows and the name. A saved index outside 0 to 2 is reset to car 0
	/// instead.
	/// </summary>
	public void right () {

		if (PlayerPrefs.GetInt ("selectedCar") >= 0 && PlayerPrefs.GetInt ("selectedCar") <= 2) {

			_audioSource.PlayOneShot (sound_plop);

			// PlayerPrefs is written first, and selectedMoto is then read back from it, so the
			// saved value and the field stay equal.
			PlayerPrefs.SetInt("selectedCar", PlayerPrefs.GetInt("selectedCar") + 1);
			selectedMoto = PlayerPrefs.GetInt("selectedCar");

			currentCar.SetActive(false);

			currentCar = cars[selectedMoto].carPrefab;
			currentCar.SetActive(true);
		
			// Repeats the lock check from Start for the newly selected car. Start, left and
			// CheckTimeAfterPurchase run the same check, so a change to it has to be made in each
			// of them.
			if(PlayerPrefs.GetInt("" + cars[selectedMoto].carName) == 0) {
				carLock.SetActive(true);
				raceButton.SetActive(false);
				carPrice.GetComponent<Text>().text = "" + cars[selectedMoto].carPrice;

				if (PlayerPrefs.GetInt ("selectedCar") == 1 && timeToUnlockBike == true) {
					text_notready_unlock.SetActive (false);
					text_ready_unlock.SetActive (true);
				} else if (PlayerPrefs.GetInt ("selectedCar") == 2 && timeToUnlockPolice == true) {
					text_notready_unlock.SetActive (false);
					text_ready_unlock.SetActive (true);
				}  else {
					text_notready_unlock.SetActive (true);
					text_ready_unlock.SetActive (false);
				}

			} else {
				raceButton.SetActive(true);
				carLock.SetActive(false);
			}

			leftRightButtonHandler ();

				carName.GetComponent<Text>().text = "" + cars[selectedMoto].carName;
		} else {
			SetMoto0IfException ();
		}
	}
	
	/// <summary>
	/// The mirror of right: it moves the selection one car back, guarded by the same 0 to 2 range
	/// check.
	/// </summary>
	public void left () {
		if (PlayerPrefs.GetInt ("selectedCar") >= 0 && PlayerPrefs.GetInt ("selectedCar") <= 2) {

			_audioSource.PlayOneShot (sound_plop);

			PlayerPrefs.SetInt("selectedCar", PlayerPrefs.GetInt("selectedCar") - 1);
			selectedMoto = PlayerPrefs.GetInt("selectedCar");
			
			currentCar.SetActive(false);
			
			currentCar = cars[selectedMoto].carPrefab;
			currentCar.SetActive(true);

			if(PlayerPrefs.GetInt("" + cars[selectedMoto].carName) == 0) {
				carLock.SetActive(true);
				raceButton.SetActive(false);
				carPrice.GetComponent<Text>().text = "" + cars[selectedMoto].carPrice;

				if (PlayerPrefs.GetInt ("selectedCar") == 1 && timeToUnlockBike == true) {
					text_notready_unlock.SetActive (false);
					text_ready_unlock.SetActive (true);
				} else if (PlayerPrefs.GetInt ("selectedCar") == 2 && timeToUnlockPolice == true) {
					text_notready_unlock.SetActive (false);
					text_ready_unlock.SetActive (true);
				} else {
					text_notready_unlock.SetActive(true);
					text_ready_unlock.SetActive (false);
				}
			} else {
				raceButton.SetActive(true);
				carLock.SetActive(false);
			}
			
			leftRightButtonHandler();

				carName.GetComponent<Text>().text = "" + cars[selectedMoto].carName;
		} else {
			SetMoto0IfException ();
		}
	}

	/// <summary>
	/// Recovery path for the arrow handlers. It forces car 0, which is always owned, so the race
	/// button is shown and the lock panel hidden without checking prefs.
	/// </summary>
	void SetMoto0IfException(){
		PlayerPrefs.SetInt ("selectedCar", 0);
		selectedMoto = 0;

		currentCar.SetActive (false);

		currentCar = cars [0].carPrefab;
		currentCar.SetActive (true);

		raceButton.SetActive (true);
		carLock.SetActive (false);

		carName.GetComponent<Text> ().text = "" + cars [0].carName;

		leftRightButtonHandler ();

		Debug.Log ("Moto0Excetpion");
	}

		
	/// <summary>
	/// Unlocks the selected car once its remaining amount, held in carPrice, is below 1. Otherwise
	/// it flashes the price and shows a short message. Both paths play the click sound first.
	/// </summary>
	public void buyCar () {
		_audioSource.PlayOneShot (sound_plop);
	
		if (cars [PlayerPrefs.GetInt ("selectedCar")].carPrice < 1) {
			
			// Writing 1 under the car's name is what every lock check reads as owned.
			PlayerPrefs.SetInt ("" + cars [PlayerPrefs.GetInt ("selectedCar")].carName, 1);
			raceButton.SetActive (true);
			carLock.SetActive (false);

			unlockParticle.SetActive (true);
			animBikerMenu.Instance.PlaySalute ();
			_audioSource.PlayOneShot (sound_unlockedMoto);

			// Stores the unlock flag that Start checks, so the unlock analytics screen is not
			// logged again, and reports the unlock to GPautentication.
			Check_Moto_GP ();
			return;
		} else {
			_audioSource.PlayOneShot (sound_accessdenied);
			StartCoroutine (ChangeColorMinutesLeft ());
			StartCoroutine (DecreaseText ());
			return;
		}
	}

	/// <summary>
	/// Only indices 1 and 2 have unlock flags. Buying car 0 writes nothing here.
	/// </summary>
	void Check_Moto_GP(){
		if (PlayerPrefs.GetInt ("selectedCar") == 1) {
			PlayerPrefs.SetString ("SuperbikeUnlocked", "sbun");
			GPautentication.Instance.GP_Superbike_Unlocked ();
			return;
		}

		if (PlayerPrefs.GetInt ("selectedCar") == 2) {
			PlayerPrefs.SetString ("PoliceUnlocked", "pbun");
			GPautentication.Instance.GP_Police_Unlocked ();
			return;
		}
	}

	/// <summary>
	/// Turns the price text red for 0.2 seconds, then sets it to a fixed yellow. The yellow is
	/// written as a constant, so it does not restore any other colour the label had.
	/// </summary>
	IEnumerator ChangeColorMinutesLeft(){
		carPrice.GetComponent<Text>().color = Color.red;
		yield return new WaitForSeconds (.2f);
		carPrice.GetComponent<Text>().color = new Color(1f, 0.89f, 0f, 1f);
		
	}

	/// <summary>
	/// Shows the decrease text for two seconds. Overlapping calls each hide it when their own timer
	/// ends.
	/// </summary>
	IEnumerator DecreaseText(){
		textDecrease.SetActive (true);
		yield return new WaitForSeconds (2f);
		textDecrease.SetActive (false);
	}
	
	
	/// <summary>
	/// Leaves the start panel for the garage. Like the other panel switches, it tells
	/// returnButton.Instance which screen is now showing.
	/// </summary>
	public void play() {
		_audioSource.PlayOneShot (sound_plop);
		startPanelContent.SetActive(false);
		startPanel.SetActive(false);
		garageMenu.SetActive(true);
		returnButton.Instance.ImInMotoChoose ();
	}

	public void SettingsMenu(){
		_audioSource.PlayOneShot (sound_plop);
		settingsPanel.SetActive (true);
		startPanelContent.SetActive (false);
		returnButton.Instance.ImInSettings ();
	}

	/// <summary>
	/// Restores the start panel from the garage or settings and re-enables the start image that
	/// Open_Skins_Panel disables.
	/// </summary>
	public void MainMenu(){
		startPanelContent.SetActive(true);
		startPanel.SetActive (true);
		garageMenu.SetActive (false);
		settingsPanel.SetActive (false);
		startPanelImage.enabled = true;

		returnButton.Instance.ImInMainMenu ();
		_audioSource.PlayOneShot (sound_plop);
	}

	public void quit(){
		Application.Quit ();
	}
	
	public void race () {
		_audioSource.PlayOneShot (sound_plop);
		locationPanel.SetActive(true);
		returnButton.Instance.ImInLocation ();
	}

	public void backFromLocation(){
		_audioSource.PlayOneShot (sound_plop);
		locationPanel.SetActive (false);
		returnButton.Instance.ImInMotoChoose ();
	}

	public void backFromSteering(){
		_audioSource.PlayOneShot (sound_plop);
		locationPanel.SetActive (true);
		steeringPanel.SetActive (false);
		returnButton.Instance.ImInLocation ();
	}

	public void backFromVideoPanel(){
		_audioSource.PlayOneShot (sound_plop);
		locationPanel.SetActive (true);
		videoAdsPanel.SetActive (false);
		returnButton.Instance.ImInLocation ();
	}

	public void back() {
		locationPanel.SetActive(false);
	}

	/// <summary>
	/// Applies saved settings at startup. Mute is a volume value, while music, quality, GIF, unit
	/// and PP are flags that count only by whether the key exists.
	/// </summary>
	void CheckSettingsGarage(){
		if (PlayerPrefs.HasKey ("volume") == true) {
			AudioListener.volume = PlayerPrefs.GetFloat ("volume");
		} else {
			AudioListener.volume = 1;
		}

		if (PlayerPrefs.HasKey ("MusicOff") == true) {
			musicObject.SetActive (false);
		} else {
			musicObject.SetActive (true);
		}

		// If neither quality key exists, the current quality level is left unchanged.
		if (PlayerPrefs.HasKey ("Hi_Quality") == true) {
			QualitySettings.SetQualityLevel (2, true);
		} else if (PlayerPrefs.HasKey ("Low_Quality") == true) {
			QualitySettings.SetQualityLevel (1, true);
		}

		if (PlayerPrefs.HasKey ("GIF_OFF") == true) {
			button_gif_on.SetActive (false);
		} else  {
			button_gif_on.SetActive (true);
		}

		if (PlayerPrefs.HasKey ("MPH") == true) {
			button_kmh.SetActive (false);
			button_mph.SetActive (true);
		} else {
			button_mph.SetActive (false);
			button_kmh.SetActive (true);
		}

		// PP is written by Open_PP_lorrorix. Once it exists, the cheat button is shown, and
		// nothing here hides it again.
		if (PlayerPrefs.HasKey ("PP") == true) {
			button_cheat.SetActive (true);
		}
	}

	/// <summary>
	/// Syncs the settings toggle buttons with saved prefs, presumably when the settings screen is
	/// shown.
	/// </summary>
	public void Settings_Selector(){
		// Only a stored volume of exactly 0 shows the muted state. A missing key, 1 or any other
		// value shows the unmuted state.
		if (PlayerPrefs.HasKey ("volume") == true && PlayerPrefs.GetFloat ("volume") == 1f) {
			button_muteon.SetActive (false);
			button_muteoff.SetActive (true);
		} else if (PlayerPrefs.HasKey ("volume") == true && PlayerPrefs.GetFloat ("volume") == 0f) {
			button_muteon.SetActive (true);
			button_muteoff.SetActive (false);
		} else {
			button_muteon.SetActive (false);
			button_muteoff.SetActive (true);
		}

		if (PlayerPrefs.HasKey ("MusicOff") == true) {
			button_musicon.SetActive (false);
			button_musicoff.SetActive (true);
		} else {
			button_musicon.SetActive (true);
			button_musicoff.SetActive (false);
		}

		if (PlayerPrefs.HasKey ("Hi_Quality") == true) {
			button_hiQuality_off.SetActive (false);
			button_hiQuality_on.SetActive (true);
		} else {
			button_hiQuality_off.SetActive (true);
			button_hiQuality_on.SetActive (false);
		}

		if (PlayerPrefs.HasKey ("GIF_OFF") == true) {
			button_gif_on.SetActive (false);
			button_gif_off.SetActive (true);
		} else  {
			button_gif_on.SetActive (true);
			button_gif_off.SetActive (false);
		}

		if (PlayerPrefs.HasKey ("MPH") == true) {
			button_kmh.SetActive (false);
			button_mph.SetActive (true);
		} else {
			button_kmh.SetActive (true);
			button_mph.SetActive (false);
		}

		// The active steering option gets the yellow tint and the other gets grey. With no
		// steering key, touch is shown as selected.
		if (PlayerPrefs.HasKey ("Steer_Tilt") == true) {
			touchControls.color = new Color (0.705f, 0.705f, 0.705f, 1f);
			tiltControls.color = new Color (0.984f, 1f, 0f, 1f);
		} else {
			touchControls.color = new Color (0.984f, 1f, 0f, 1f);
			tiltControls.color = new Color (0.705f, 0.705f, 0.705f, 1f);
		}

		if (PlayerPrefs.HasKey ("PP") == true) {
			button_cheat.SetActive (true);
		} 


	}

	/// <summary>
	/// The paired setters below keep each pair exclusive by saving one key and deleting the other.
	/// Choose_Steering and the level handlers rely on this to see whether steering has been chosen
	/// at all.
	/// </summary>
	public void Arrows_Steering(){
		PlayerPrefs.SetString ("Steer_Arrows", "2");
		PlayerPrefs.DeleteKey ("Steer_Tilt");
		touchControls.color = new Color (0.984f, 1f, 0f, 1f);
		tiltControls.color = new Color (0.705f, 0.705f, 0.705f, 1f);
		_audioSource.PlayOneShot (sound_plop);
	}

	public void Tilt_Steering(){
		PlayerPrefs.SetString ("Steer_Tilt", "3");
		PlayerPrefs.DeleteKey ("Steer_Arrows");
		touchControls.color = new Color (0.705f, 0.705f, 0.705f, 1f);
		tiltControls.color = new Color (0.984f, 1f, 0f, 1f);
		_audioSource.PlayOneShot (sound_plop);
	}

	/// <summary>
	/// Only MPH is read elsewhere in this class, and KMH is removed when MPH is chosen.
	/// </summary>
	public void Kmh_unit() {
		button_mph.SetActive (false);
		button_kmh.SetActive (true);
		PlayerPrefs.SetString ("KMH", "km");
		PlayerPrefs.DeleteKey ("MPH");
		_audioSource.PlayOneShot (sound_plop);
	}

	public void Mph_unit() {
		button_mph.SetActive (true);
		button_kmh.SetActive (false);
		PlayerPrefs.SetString ("MPH", "mp");
		PlayerPrefs.DeleteKey ("KMH");
		_audioSource.PlayOneShot (sound_plop);
	}

	public void Gif_On() {
		button_gif_on.SetActive (true);
		button_gif_off.SetActive (false);
		PlayerPrefs.DeleteKey ("GIF_OFF");
		_audioSource.PlayOneShot (sound_plop);
	}

	public void Gif_Off() {
		button_gif_on.SetActive (false);
		button_gif_off.SetActive (true);
		PlayerPrefs.SetString ("GIF_OFF", "gio");
		_audioSource.PlayOneShot (sound_plop);

	}

	public void Quality_Hi() {
		PlayerPrefs.SetString ("Hi_Quality", "hiq");
		PlayerPrefs.DeleteKey ("Low_Quality");
		QualitySettings.SetQualityLevel (2, true);
		button_hiQuality_off.SetActive (false);
		button_hiQuality_on.SetActive (true);
		_audioSource.PlayOneShot (sound_plop);
	}
	
	public void Quality_Low() {
		PlayerPrefs.SetString ("Low_Quality", "loq");
		PlayerPrefs.DeleteKey ("Hi_Quality");
		QualitySettings.SetQualityLevel (1, true);
		button_hiQuality_off.SetActive (true);
		button_hiQuality_on.SetActive (false);
		_audioSource.PlayOneShot (sound_plop);
	}

	/// <summary>
	/// Saves the volume and applies it at once. CheckSettingsGarage reapplies it on the next start.
	/// </summary>
	public void Mute_Off() {
		PlayerPrefs.SetFloat ("volume", 1);
		button_muteon.SetActive (false);
		button_muteoff.SetActive (true);
		_audioSource.PlayOneShot (sound_plop);
		AudioListener.volume = 1;
	}

	public void Mute_On() {
		PlayerPrefs.SetFloat ("volume", 0);
		button_muteon.SetActive (true);
		button_muteoff.SetActive (false);
		_audioSource.PlayOneShot (sound_plop);
		AudioListener.volume = 0;
	}

	/// <summary>
	/// Turning music off disables the music object found in Start. CheckSettingsGarage keeps it
	/// disabled on later starts while MusicOff exists.
	/// </summary>
	public void Music_Off() {
		button_musicon.SetActive (false);
		button_musicoff.SetActive (true);
		musicObject.SetActive (false);
		_audioSource.PlayOneShot (sound_plop);
		PlayerPrefs.SetString ("MusicOff", "musoff");
		PlayerPrefs.DeleteKey ("MusicOn");
	}

	public void Music_On() {
		button_musicon.SetActive (true);
		button_musicoff.SetActive (false);
		musicObject.SetActive (true);
		_audioSource.PlayOneShot (sound_plop);
		PlayerPrefs.SetString ("MusicOn", "muson");
		PlayerPrefs.DeleteKey ("MusicOff");
	}

	/// <summary>
	/// Queues the scene load by method name half a second later. The Invoke strings must match the
	/// LoadScene method names exactly.
	/// </summary>
	public void desert() {
		Invoke("LoadScene_Desert", 0.5f);
		ShowInterstitialAdmob ();
	}

	public void village() {
		ShowInterstitialAdmob ();
		Invoke("LoadScene_MainMap", 0.5f);
	}

	public void Open_PP_lorrorix(){
		Application.OpenURL ("http://studio.example/privacy-policy");
		PlayerPrefs.SetString ("PP", "ppp");
	}

	public void Open_PP_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		ppPanel.SetActive (true);
		returnButton.Instance.ImInPP ();
	}

	public void Exit_PP_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		ppPanel.SetActive (false);
		returnButton.Instance.ImInSettings ();
	}

	/// <summary>
	/// Counts taps in prefs, saving after each one. On the tap that passes numberToCheat, it sets
	/// Time_InGame to 120 and marks Cheated. Every tap after that only activates crashlyticsTest.
	/// </summary>
	public void Cheating() {
		if (PlayerPrefs.HasKey ("Cheated")) {
			crashlyticsTest.SetActive (true);
		} else {

			// Defaults to 0, so the first tap stores 1.
			int cheatCount = PlayerPrefs.GetInt ("CH_COUNT", 0);
			cheatCount++;

			PlayerPrefs.SetInt ("CH_COUNT", cheatCount);
			PlayerPrefs.Save ();

			if (cheatCount > numberToCheat) {
				PlayerPrefs.SetInt ("Time_InGame", 120);
				PlayerPrefs.SetString ("Cheated", "chhh");
				_audioSource.PlayOneShot (sound_accessdenied);
			} else {
				PlayerPrefs.SetInt ("CH_COUNT", cheatCount);
			}
		}
	}

	public void Open_Credits_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		settingsPanel.SetActive (false);
		CreditsObj.SetActive (true);
		Credits_background.SetActive (true);
		returnButton.Instance.ImInCredits ();
	}

	public void Exit_Credits_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		settingsPanel.SetActive (true);
		CreditsObj.SetActive (false);
		Credits_background.SetActive (false);
		returnButton.Instance.ImInSettings ();
	}

	/// <summary>
	/// Calls the static exit method on the Android Java class created in Awake.
	/// </summary>
	public void Open_Quit_Panel(){
		sharePluginClass.CallStatic ("exit");
	}

	public void Exit_Quit_Panel(){
	}

	public void Open_Buy_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		buyPanel.SetActive (true);
		garageMenu.SetActive (false);
		returnButton.Instance.ImInBuy ();
	}

	public void Exit_Buy_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		buyPanel.SetActive (false);
		garageMenu.SetActive (true);
		returnButton.Instance.ImInMotoChoose ();
	}

	public void Open_Rate_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		ratePanel.SetActive (true);
		startPanelContent.SetActive (false);
		returnButton.Instance.ImInRate ();
	}

	public void Exit_Rate_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		ratePanel.SetActive (false);
		startPanelContent.SetActive (true);
		returnButton.Instance.ImInMainMenu ();
	}

	public void GA_Rate_Menu_Button(){
		if (GoogleAnalyticsV4.instance) {
			GoogleAnalyticsV4.instance.LogScreen ("BMR - Rate menu");
		}
	}

	/// <summary>
	/// Switches to the skins camera and turntable by disabling rotateCar and enabling rotateSkins.
	/// The exit methods below reverse both toggles.
	/// </summary>
	public void Open_Skins_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		cameraDefault.SetActive (false);
		cameraSkins.SetActive (true);
		skinsPanel.SetActive (true);
		startPanelContent.SetActive (false);
		garageMenu.SetActive (false);
		_rotateCar.enabled = false;
		_rotateSkins.enabled = true;
		startPanelImage.enabled = false;

		returnButton.Instance.ImInSkins ();

		if(GoogleAnalyticsV4.instance){
			GoogleAnalyticsV4.instance.LogScreen ("BMR - Skins menu");
		}
	}

	/// <summary>
	/// Returns to the main menu.
	/// </summary>
	public void Exit_Skins_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		cameraDefault.SetActive (true);
		cameraSkins.SetActive (false);
		garageMenu.SetActive (true);
		skinsPanel.SetActive (false);
		startPanelContent.SetActive (true);
		startPanelImage.enabled = true;
		returnButton.Instance.ImInMainMenu ();
		_rotateCar.enabled = true;
		_rotateSkins.enabled = false;
		// Called after the panels are restored, so the chosen skin is reapplied to the garage
		// model.
		skinsController.Instance.Check_Skin_OnLevelStart ();
	}

	/// <summary>
	/// Returns to the garage selection rather than the main menu, so the start content is not
	/// reactivated.
	/// </summary>
	public void Exit_Skins_SelectButton_Panel(){
		_audioSource.PlayOneShot (sound_plop);
		cameraDefault.SetActive (true);
		cameraSkins.SetActive (false);
		garageMenu.SetActive (true);
		skinsPanel.SetActive (false);
		returnButton.Instance.ImInMotoChoose ();
		_rotateCar.enabled = true;
		_rotateSkins.enabled = false;
		skinsController.Instance.Check_Skin_OnLevelStart ();
	}
	
	/// <summary>
	/// Opens the steering choice only if no steering key exists yet.
	/// </summary>
	public void Choose_Steering(){

		if (!PlayerPrefs.HasKey ("Steer_Arrows") && !PlayerPrefs.HasKey ("Steer_Tilt")) {
		steeringPanel.SetActive (true);
		returnButton.Instance.ImInSteering ();
		_audioSource.PlayOneShot (sound_plop);
		}
	}

	/// <summary>
	/// With steering already chosen, it hides the steering panel, may show an interstitial and
	/// loads Desert. Otherwise it swaps the location panel for the steering panel.
	/// Demolishion_Level behaves the same way.
	/// </summary>
	public void Race_Level(){
		if (PlayerPrefs.HasKey ("Steer_Arrows") || PlayerPrefs.HasKey ("Steer_Tilt")) {
			_audioSource.PlayOneShot (sound_plop);
			steeringPanel.SetActive (false);
			ShowInterstitialAdmob ();
			Invoke("LoadScene_Desert", 0.5f);
		} else {
			locationPanel.SetActive (false);
			steeringPanel.SetActive (true);
			returnButton.Instance.ImInSteering ();
			_audioSource.PlayOneShot (sound_plop);
		}
	}

	public void Demolishion_Level(){
		if (PlayerPrefs.HasKey ("Steer_Arrows") || PlayerPrefs.HasKey ("Steer_Tilt")) {
			_audioSource.PlayOneShot (sound_plop);
			steeringPanel.SetActive (false);
			ShowInterstitialAdmob ();
			Invoke("LoadScene_Desert", 0.5f);
		} else {
			locationPanel.SetActive (false);
			steeringPanel.SetActive (true);
			returnButton.Instance.ImInSteering ();
			_audioSource.PlayOneShot (sound_plop);
		}
	}

	/// <summary>
	/// The city needs City_Unlocked, which WatchedAdGarage sets after a finished rewarded video.
	/// Without it, the video ads panel opens instead.
	/// </summary>
	public void City_Level(){
		if(PlayerPrefs.HasKey("City_Unlocked")){
			if (PlayerPrefs.HasKey ("Steer_Arrows") || PlayerPrefs.HasKey ("Steer_Tilt")) {
				_audioSource.PlayOneShot (sound_plop);
				steeringPanel.SetActive (false);
					// The flag stays true for the rest of this scene, so every city load after the
					// rewarded video skips the interstitial.
					if(!firstTimeVideoAd){
						ShowInterstitialAdmob ();
					}	
				
					Invoke("LoadScene_MainMap", 0.5f); 
			} else {
				locationPanel.SetActive (false);
				steeringPanel.SetActive (true);
				returnButton.Instance.ImInSteering ();
				_audioSource.PlayOneShot (sound_plop);
			}
			return;
		}
		// Reached only when the key is missing, because the unlocked branch returns first.
		if(!PlayerPrefs.HasKey("City_Unlocked")){
			videoAdsPanel.SetActive (true);
			locationPanel.SetActive (false);
			returnButton.Instance.ImInVideoAds();
			_audioSource.PlayOneShot (sound_plop);
		}
	}

	/// <summary>
	/// Picks the scene from whichever gameplay key exists, checking race, then demolition, then
	/// city. With none of the keys, nothing happens.
	/// </summary>
	public void ChooseLevel(){
		if (PlayerPrefs.HasKey ("Race_Gameplay")) {
			steeringPanel.SetActive (false);
			locationPanel.SetActive (false);
			ShowInterstitialAdmob ();
			Invoke ("LoadScene_Desert", 0.5f);
		} else if (PlayerPrefs.HasKey ("Demolishion_Gameplay")) {
			steeringPanel.SetActive (false);
			locationPanel.SetActive (false);
			ShowInterstitialAdmob ();
			Invoke ("LoadScene_Desert", 0.5f);
		} else if (PlayerPrefs.HasKey ("City_Gameplay")) {
			steeringPanel.SetActive (false);
			locationPanel.SetActive (false);
			if(!firstTimeVideoAd){
				ShowInterstitialAdmob ();
			}	
			Invoke ("LoadScene_MainMap", 0.5f);
		}

	}

	/// <summary>
	/// The three gameplay setters keep exactly one gameplay key by deleting the other two.
	/// ChooseLevel relies on that.
	/// </summary>
	public void Demolishion_Gameplay(){
		PlayerPrefs.SetString ("Demolishion_Gameplay", "dm");
		PlayerPrefs.DeleteKey ("Race_Gameplay");
		PlayerPrefs.DeleteKey ("City_Gameplay");
	}

	public void Race_Gameplay(){
		PlayerPrefs.SetString ("Race_Gameplay", "ra");
		PlayerPrefs.DeleteKey ("Demolishion_Gameplay");
		PlayerPrefs.DeleteKey ("City_Gameplay");
	}

	public void City_Gameplay(){
		PlayerPrefs.SetString ("City_Gameplay", "ci");
		PlayerPrefs.DeleteKey ("Demolishion_Gameplay");
		PlayerPrefs.DeleteKey ("Race_Gameplay");
	}

	/// <summary>
	/// Recomputes the remaining amounts after Time_InGame has changed and refreshes the lock view
	/// of the selected car. Unlike Start, it does not check the unlocked flags, and it leaves the
	/// unlock texts alone when the car is not ready.
	/// </summary>
	public void CheckTimeAfterPurchase(){

		// The subtraction starts from the current carPrice, which Start has already reduced by
		// Time_InGame.
		timeLeftBike = cars [1].carPrice - PlayerPrefs.GetInt ("Time_InGame");
		timeLeftPolice = cars [2].carPrice - PlayerPrefs.GetInt ("Time_InGame");
		cars [1].carPrice = timeLeftBike;
		cars [2].carPrice = timeLeftPolice;


		if (timeLeftBike < 1) {	

			cars [1].carPrice = 0;
			timeToUnlockBike = true;

		} 

		if (timeLeftPolice < 1) {			

			cars [2].carPrice = 0;
			timeToUnlockPolice = true;

		} 

		if (PlayerPrefs.GetInt ("" + cars [PlayerPrefs.GetInt ("selectedCar")].carName) == 0) {
			carLock.SetActive (true);
			raceButton.SetActive (false);
			carPrice.GetComponent<Text> ().text = "" + cars [PlayerPrefs.GetInt ("selectedCar")].carPrice;

			if (PlayerPrefs.GetInt ("selectedCar") == 1 && timeToUnlockBike == true) {
				text_notready_unlock.SetActive (false);
				text_ready_unlock.SetActive (true);
			} else if (PlayerPrefs.GetInt ("selectedCar") == 2 && timeToUnlockPolice == true) {
				text_notready_unlock.SetActive (false);
				text_ready_unlock.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Sets the saved play time directly. The new value reaches the car prices on the next Start or
	/// CheckTimeAfterPurchase.
	/// </summary>
	public void GiveMeMinutes(){
		PlayerPrefs.SetInt ("Time_InGame", 120);
	}

	public void GiveMe60Minutes(){
		PlayerPrefs.SetInt ("Time_InGame", 60);
	}

	public void DelAllPrefs() {
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// Grants the city unlock only when the result is Finished. A skipped or failed video calls
	/// nothing.
	/// </summary>
	public void ShowRewardedAd(){
		Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = (result) => { if (result == ShowResult.Finished) WatchedAdGarage (); } });
	}

	public void ShowRewardedAd_Skin() {
		Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = (result) => { if (result == ShowResult.Finished) WatchedAd_Skins (); } });
	}

	public void WatchedAd_Skins(){
		PlayerPrefs.SetString ("Skin_Policeman_Unlocked", "sk_2");
		skinsController.Instance.Skin_Checker ();
	}

	/// <summary>
	/// Called by the rewarded-ad callback. City_Level now sees City_Unlocked, so it either loads
	/// the map or asks for steering. City_Gameplay then stores city as the chosen mode.
	/// </summary>
	public void WatchedAdGarage(){
		PlayerPrefs.SetString ("City_Unlocked", "ciun");
		firstTimeVideoAd = true;
		videoAdsPanel.SetActive (false);
		City_Level ();
		City_Gameplay ();
	}

	/// <summary>
	/// Counts calls in RESTART_COUNT and shows an interstitial once the count exceeds SHOWS_COUNT,
	/// then resets it. With SHOWS_COUNT at 2, calls 1 and 2 only count and call 3 shows. A missing
	/// SHOWS_COUNT reads as 0, so every call shows.
	/// </summary>
	public void ShowInterstitialAdmob () {

		int restartCount = PlayerPrefs.GetInt ("RESTART_COUNT", 0);
		restartCount++;
		PlayerPrefs.SetInt ("RESTART_COUNT", restartCount);
		// Saved at once so the count survives a crash or a quit during the following scene load.
		PlayerPrefs.Save ();
	


		if (restartCount > PlayerPrefs.GetInt ("SHOWS_COUNT")) {
			PlayerPrefs.SetInt ("RESTART_COUNT", 0);
			AdmobMIRETRA_Interstitial._showInterstitial ();
		} else if (PlayerPrefs.GetInt ("SHOWS_COUNT") == 200) {
			AdmobMIRETRA_Interstitial._showInterstitial ();
		} else {
			PlayerPrefs.SetInt ("RESTART_COUNT", restartCount);
		}
	}

	/// <summary>
	/// Shows the loading object, then starts the asynchronous load. The scene switches when the
	/// load finishes, and this object goes with the old scene.
	/// </summary>
	public void LoadScene_Desert(){
		loading.SetActive(true);
		SceneManager.LoadSceneAsync("Desert");
	}

	public void LoadScene_MainMap(){
		loading.SetActive(true);
		SceneManager.LoadSceneAsync("A_MainMap");
	}
}
