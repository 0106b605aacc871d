/*
 * Destroys every object in its list when ObjectsToDestroy is called; Awake publishes the instance
 * through the static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class destroyObjectsOnPurchase : MonoBehaviour {

	public List<GameObject> objects;

	public static destroyObjectsOnPurchase Instance;

	void Awake(){
		Instance = this;
	}

	public void ObjectsToDestroy(){
		foreach (GameObject obj in objects) {
			Destroy (obj);
		}
	}
}
