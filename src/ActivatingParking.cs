/*
 * Enabling this component plays its Animation. animEnd stops the animation, zeroes every vc input
 * and puts the main camera back in smooth-follow mode aimed at vc.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class ActivatingParking : MonoBehaviour {

	public VehicleController vc;
	// Use this for initialization
	void OnEnable () {
		GetComponent<Animation> ().enabled = true;
		GetComponent<Animation> ().Play ();
	}
	public void animStart(){
		
	}
	public void animEnd(){
		GetComponent<Animation> ().Stop ();
		vc.handbrakeInput = 0;
		vc.brakeInput = 0;
		vc.steerInput = 0;
		vc.throttleInput = 0;
		Camera.main.GetComponent<VehicleCameraController> ().mode = VehicleCameraController.Mode.SmoothFollow;
		Camera.main.GetComponent<VehicleCameraController>().targetFixedPosition = vc.transform;

	}
}
