/*
 * When the Player enters this trigger, the parent CheckPointManager's counter goes up by one and
 * the child at that new index is activated.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.CompareTag("Player")){
			transform.parent.GetComponent<CheckPointManager>().currentCheckPoint++;
			transform.parent.GetComponent<CheckPointManager>().activateCheckPoint(transform.parent.GetComponent<CheckPointManager>().currentCheckPoint);
		}
	}
}
