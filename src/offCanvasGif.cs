/*
 * Hides its gifCanvas object when Switch_off_canvas is called; Awake sets Instance.
 */
using UnityEngine;

public class offCanvasGif : MonoBehaviour {

	public GameObject gifCanvas;

	public static offCanvasGif Instance;

	void Awake(){
		Instance = this;
	}

	public void Switch_off_canvas(){
		gifCanvas.SetActive (false);
	}
}
