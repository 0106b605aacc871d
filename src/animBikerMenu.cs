/*
 * Keeps the last woken instance and fires the Animator's Salute trigger.
 */
using UnityEngine;

public class animBikerMenu : MonoBehaviour {

	public static animBikerMenu Instance;

	void Awake(){
		Instance = this;
	}

	public void PlaySalute(){
		GetComponent<Animator> ().SetTrigger ("Salute");
	}
}
