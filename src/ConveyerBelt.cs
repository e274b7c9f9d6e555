/*
 * Moves the belt along Z from a slider-driven throttle, kept within a fixed range. When the belt
 * comes within 0.1 units of GameManager's nextStop, that stop is hidden and the machine task
 * starts. Enabling selects control set 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConveyerBelt : MonoBehaviour {
	public float speed;
	[Range(-1.0f, 1.0f)]
	public float inputThrottle;
	public GameObject posContainer;
	public Slider slider;
	public SoundManager sound_manager;

	void OnEnable(){
		UIManager.instance.activatingControls(0);
		sound_manager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
	}

	void OnDisable(){
		sound_manager.StopSound (2);
	}

	// Update is called once per frame
	void Update () {
		// Lerp with deltaTime as t adds speed*inputThrottle*deltaTime each frame, e.g. speed 10,
		// throttle 1, deltaTime 0.02 moves 0.2 units.
		transform.position = new Vector3 (transform.position.x,transform.position.y,Mathf.Lerp(transform.position.z,transform.position.z + speed * inputThrottle, Time.deltaTime));
		transform.position = new Vector3 (transform.position.x,transform.position.y,Mathf.Clamp(transform.position.z,-76.35f,49.70608f));
		// activatingMachine disables this component, so the stop check ends after the frame in
		// which it first succeeds.
		if(Vector3.Distance(transform.localPosition, GameManager.instance.nextStop.transform.localPosition) <  0.1f){
			GameManager.instance.nextStop.SetActive(false);
			GameManager.instance.activatingMachine ();
		}
	}

	public void setThrottleInput(){
		// The slider value is truncated to an integer and then negated, so 0.7 gives 0 and -1
		// gives a throttle of 1.
		inputThrottle = -1 * (int)slider.value;
		if (inputThrottle != 0f) {
			sound_manager.playSound (2);
		} else {
			sound_manager.StopSound (2);
		}
	}

	public void sliderPointerUp(){
		slider.value = 0f;
	}

}
