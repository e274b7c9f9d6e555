/*
 * Once attachedPart comes within 0.5 units, it hides the part, advances GameManager's task and
 * disables itself. At start, attachedPart gets a ChangeEmission pulse only if this slot's sibling
 * index equals the current part number.
 */
using UnityEngine;

public class PartsAttachment : MonoBehaviour {
	public GameObject attachedPart;
	bool isPlaced;
	// Use this for initialization
	void Start () {
		int currentPart = GameManager.instance.getLevelValues.currentPartNo [GameManager.instance.currentTask];
		if (transform.GetSiblingIndex() == currentPart) {
			attachedPart.AddComponent<ChangeEmission> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isPlaced){
		if(Vector3.Distance(transform.position, attachedPart.transform.position) < 0.5f){
				attachedPart.SetActive(false);
				GameManager.instance.currentTask++;
				GameManager.instance.activatingTasks();
				this.enabled = false;
				isPlaced = true;
				}
		}
	}
}
