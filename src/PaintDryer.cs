/*
 * Timed drying step. Enabling shows every child and starts sound 7. Update fills the meter at 0.1
 * per second, and after about ten seconds hides it, advances GameManager's task, disables itself
 * and stops the sound. Disabling hides the children again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintDryer : MonoBehaviour {
	public Image filler;
	public float filler_timer;
	public GameObject pointer;
	private SoundManager sound_manager;

	void OnEnable(){
		filler_timer = 0;
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(true);
		}
		sound_manager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
		sound_manager.playSound (7);
	}

	void OnDisable(){
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void Update () {
		filler.transform.parent.gameObject.SetActive(true);
		filler_timer += 0.1f * Time.deltaTime;
		filler.fillAmount = filler_timer;
		if(filler_timer >= 1){
			filler.transform.parent.gameObject.SetActive(false);
			GameManager.instance.currentTask++;
			GameManager.instance.activatingTasks();
			this.enabled = false;
			sound_manager.StopSound (7);
		}
	}

}
