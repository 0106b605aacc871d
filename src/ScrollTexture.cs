using UnityEngine;

public class ScrollTexture : MonoBehaviour {

	// The bike's speed in km/h, read by Manager for the distance and the score.
	public static float bikeSpeedScroll;
	public static float bikeSpeedScrollScore;

	// Texture offset per km/h and second.
	public float scrollSpeed = 0.001f;

	float offset;

	void Update(){
		bikeSpeedScroll = BikeControl.Instance.speed;
		bikeSpeedScrollScore = BikeControl.Instance.speed;

		offset = (offset + bikeSpeedScroll * scrollSpeed * Time.deltaTime) % 1f;
		GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, offset);
	}
}
