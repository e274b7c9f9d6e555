/*
 * Each time it is enabled, it hides its GameObject five seconds later.
 */
using UnityEngine;

public class DeactivateObject : MonoBehaviour {

	void OnEnable(){
		Invoke ("DeactivateMe", 5f);
	}

	void DeactivateMe(){
		gameObject.SetActive (false);
	}

}
