using UnityEngine;
using System.Collections.Generic;

public class skinsController : MonoBehaviour {

	// The skins 2 to 34 in order, as their unlock keys "Skin_<name>_Unlocked" name them.
	string[] skinNames = { "Policeman", "Swat", "Sheriff", "Mountie", "Doctor", "Robber", "Punk", "Wife", "Prostitute",
		"Pimp", "Businessman", "Roadworker", "Waitress", "Firefighter", "Trucker", "Hobo", "Beachbabe", "Streetman",
		"Cheerleader", "Grandma", "Grandpa", "Nerd", "Prisoner", "Racer", "Runner", "Shopkeeper", "Tourist",
		"Luchador", "Hippie", "Emo", "Clown", "Footballer", "Redneck" };

	// The lock shown over each skin of the skins panel, skin 2 first.
	public List<GameObject> skinLocks;

	public static skinsController Instance;

	void Awake(){
		Instance = this;
	}

	void Start(){
		Check_Skin_OnLevelStart ();
	}

	public void Check_Skin_OnLevelStart(){
		Skin_Checker ();
	}

	/// <summary>
	/// A skin's lock shows while its unlock key is missing.
	/// </summary>
	public void Skin_Checker(){
		for (int i = 0; i < skinNames.Length; i++) {
			skinLocks [i].SetActive (!PlayerPrefs.HasKey ("Skin_" + skinNames [i] + "_Unlocked"));
		}
	}
}
