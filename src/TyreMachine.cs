/*
 * Enabling turns on the Animator. animComplete hides every tyre and advances GameManager's task.
 */
using UnityEngine;

public class TyreMachine : MonoBehaviour {
	private Animator anim;
	public GameObject[] tyres;
	// Use this for initialization
	void OnEnable () {
		anim = GetComponent<Animator>();
		anim.enabled = true;
	
	}

	public void animComplete(){
		for (int i = 0;i < tyres.Length;i++) {
			tyres[i].SetActive(false);
		}
		GameManager.instance.currentTask++;
		GameManager.instance.activatingTasks();
	}
}
