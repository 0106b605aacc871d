/*
 * Keeps one screen name, set by the public ImIn methods. On a frame when Escape is down, Update
 * looks up that name and calls the matching exit on garage.Instance or Manager.Instance.
 */
using UnityEngine;

/// <summary>
/// The Android back key (Escape): the scripts tell it which screen the player is on, and the key does
/// that screen's back action.
/// </summary>
public class returnButton : MonoBehaviour {

	public static returnButton Instance;

	/// <summary>
	/// Each scene builds a new instance, so Escape in a fresh scene opens the quit panel until some
	/// script reports another screen.
	/// </summary>
	string screen = "MainMenu";

	/// <summary>
	/// True from ImInSkins until the next call of any other ImIn method.
	/// </summary>
	public bool inSkins { get { return screen == "Skins"; } }

	void Awake(){
		Instance = this;
	}

	void ImIn(string name){
		screen = name;
	}

	public void ImInMainMenu(){ ImIn ("MainMenu"); }
	public void ImInMotoChoose(){ ImIn ("MotoChoose"); }
	public void ImInSettings(){ ImIn ("Settings"); }
	public void ImInLocation(){ ImIn ("Location"); }
	public void ImInSteering(){ ImIn ("Steering"); }
	public void ImInVideoAds(){ ImIn ("VideoAds"); }
	public void ImInBuy(){ ImIn ("Buy"); }
	public void ImInRate(){ ImIn ("Rate"); }
	public void ImInSkins(){ ImIn ("Skins"); }
	public void ImInPP(){ ImIn ("PP"); }
	public void ImInCredits(){ ImIn ("Credits"); }
	public void ImInGamePlay(){ ImIn ("GamePlay"); }
	public void ImInPaused(){ ImIn ("Paused"); }
	public void ImInEndScreen(){ ImIn ("EndScreen"); }

	void Update(){
		if (!Input.GetKeyDown (KeyCode.Escape)) {
			return;
		}

		// The garage-menu screens call garage.Instance and the last three call Manager.Instance;
		// MotoChoose and Settings both go back to the main menu.
		switch (screen) {
		case "MainMenu": garage.Instance.Open_Quit_Panel (); break;
		case "MotoChoose": garage.Instance.MainMenu (); break;
		case "Settings": garage.Instance.MainMenu (); break;
		case "Location": garage.Instance.backFromLocation (); break;
		case "Steering": garage.Instance.backFromSteering (); break;
		case "VideoAds": garage.Instance.backFromVideoPanel (); break;
		case "Buy": garage.Instance.Exit_Buy_Panel (); break;
		case "Rate": garage.Instance.Exit_Rate_Panel (); break;
		case "Skins": garage.Instance.Exit_Skins_Panel (); break;
		case "PP": garage.Instance.Exit_PP_Panel (); break;
		case "Credits": garage.Instance.Exit_Credits_Panel (); break;
		case "GamePlay": Manager.Instance.openOptionsPanel (); break;
		case "Paused": Manager.Instance.closeOptionsPanel (); break;
		case "EndScreen": Manager.Instance.garage (); break;
		}
	}
}
