/*
 * Each Player entry into this trigger advances GameManager to the next task.
 */
using UnityEngine;

public class Parking : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.CompareTag("Player")){
			GameManager.instance.currentTask++;
			GameManager.instance.activatingTasks();
		}
	}
}
