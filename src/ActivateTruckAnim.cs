/*
 * When a collider tagged Player enters this trigger, it enables the ActivatingParking component
 * and pins the main camera to TruckCamPos. It also sets full brake and handbrake with zero steer
 * and throttle, then deactivates its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class ActivateTruckAnim : MonoBehaviour {

	public GameObject TruckCamPos;
	public ActivatingParking activateParking;

	void OnEnable(){

	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			activateParking.enabled = true;
			Camera.main.GetComponent<VehicleCameraController> ().mode = VehicleCameraController.Mode.Fixed;
			Camera.main.GetComponent<VehicleCameraController>().targetFixedPosition = TruckCamPos.transform;
			VehicleController vc = col.transform.root.GetComponent<VehicleController>();
			vc.handbrakeInput = 1;
			vc.brakeInput = 1;
			vc.steerInput = 0;
			vc.throttleInput = 0;
			gameObject.SetActive(false);
		}
	}

}
