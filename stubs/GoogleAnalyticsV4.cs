// Stand-in for the Google Analytics plugin, an outside service that is not rebuilt here: each screen
// the game reports is written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public static GoogleAnalyticsV4 instance;

	void Awake () {
		instance = this;
	}

	public void LogScreen (string title) {
		Debug.Log ("analytics screen " + title);
	}
}
