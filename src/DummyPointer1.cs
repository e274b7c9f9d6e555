/*
 * Once car comes within 0.3 units, it parents the car to the belt at a set local pose, advances
 * GameManager's task and deactivates itself. isSnapped is only ever set true, so the snap never
 * repeats.
 */
using UnityEngine;

public class DummyPointer1 : MonoBehaviour {
	public GameObject pointer;
	public GameObject car;
	private bool isSnapped;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!isSnapped){
			if(Vector3.Distance(transform.position,car.transform.position) < 0.3f){
				car.transform.parent = GameManager.instance.Belt.transform;
				car.transform.localPosition = new Vector3(-0.04899979f,-0.3320008f,0.09400015f);
				car.transform.localRotation = Quaternion.Euler(90,0,0);
				car.transform.SetSiblingIndex(1);
				GameManager.instance.currentTask++;
				GameManager.instance.activatingTasks();
				isSnapped = true;
				gameObject.SetActive(false);
			}
		}
	}
}
