/*
 * activateCheckPoint shows only the child at the given index and hides all others, or hides every
 * child if the index is past the last one. Enabling shows child 0.
 */
using UnityEngine;

public class CheckPointManager : MonoBehaviour {

	public int currentCheckPoint;
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
		activateCheckPoint(0);
	}

	public void activateCheckPoint(int val){
		for(int i=0;i<transform.childCount;i++){
			if(i==val){
				transform.GetChild(i).gameObject.SetActive(true);
			}else{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
