// Stand-in for the Google Play Games plugin (sign-in, leaderboards, achievements), a sign-in service
// that is not rebuilt here: what it would send is written to the log.
using UnityEngine;

public class GPautentication : MonoBehaviour {
	public static GPautentication Instance;

	void Awake () {
		Instance = this;
	}

	public void UpdateLeaderboardsEndLevel_distance () {
		SendBest ("Best distance", "bestDistance");
	}

	public void UpdateLeaderboardsEndLevel () {
		SendBest ("Best score", "bestScore");
	}

	public void UpdateLeaderboardsEndDemoLevel () {
		SendBest ("Most destroyed cars", "bestDestroyedCars");
	}

	public void GP_Superbike_Unlocked () {
		Debug.Log ("achievement Superbike unlocked");
	}

	public void GP_Police_Unlocked () {
		Debug.Log ("achievement Police unlocked");
	}

	void SendBest (string leaderboard, string key) {
		Debug.Log ("leaderboard " + leaderboard + " <- " + PlayerPrefs.GetFloat (key));
	}
}
