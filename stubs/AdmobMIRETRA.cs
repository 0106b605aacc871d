// Stand-in for the AdMob plugin (banner and interstitial ads), an ad service that is not rebuilt
// here: what it would show is written to the log, and an interstitial shows only once loaded.
using UnityEngine;

public class AdmobMIRETRA {
	public static void _showBanner () {
		Debug.Log ("banner shown");
	}

	public static void _hideBanner () {
		Debug.Log ("banner hidden");
	}
}

public class AdmobMIRETRA_Interstitial {
	static bool loaded;

	public static void _loadInterstitialAd () {
		loaded = true;
		Debug.Log ("interstitial loaded");
	}

	public static void _showInterstitial () {
		Debug.Log (loaded ? "interstitial shown" : "interstitial not loaded");
		loaded = false;
	}
}
