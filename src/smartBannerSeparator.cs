using UnityEngine;

public class smartBannerSeparator : MonoBehaviour {

	// The bar that keeps room for the banner.
	public GameObject separator;

	public static smartBannerSeparator Instance;

	void Awake(){
		Instance = this;
	}

	public void Separator_ON(){
		separator.SetActive (true);
	}

	public void Separator_OFF(){
		separator.SetActive (false);
	}
}
