using UnityEngine;

[System.Serializable]
public class Car {
	public string carName;
	// Minutes of play that unlock the bike.
	public int carPrice;
	public GameObject carPrefab;
}
