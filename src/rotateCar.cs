using UnityEngine;

public class rotateCar : MonoBehaviour {

	// Degrees per second about the vertical axis.
	public float speed = 20f;

	void Update(){
		transform.Rotate (0, speed * Time.deltaTime, 0);
	}
}
