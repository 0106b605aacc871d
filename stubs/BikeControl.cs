// Stand-in for the bike's physics controller, which only the engine's physics could drive: the bike
// rides at a cruising speed, on the ground, until the host sets what the physics would.
using UnityEngine;

public class BikeControl : MonoBehaviour {
	public static BikeControl Instance;

	/// <summary>km/h</summary>
	public float speed = 100;
	public bool grounded = true;
	public bool crash;
	public bool pointEvents = true;

	void Awake () {
		Instance = this;
	}

	public void AccelZero () {
		speed = 0;
	}

	public void StopPointEventsWhenCrash () {
		pointEvents = false;
	}
}
