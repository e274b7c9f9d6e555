/*
 * Passes throttle and steer values to the VehicleController on this object, which is looked up
 * again each time the component is enabled.
 */
using UnityEngine;

public class InputCarControls : MonoBehaviour {
	private EVP.VehicleController vc;
	// Use this for initialization
	void OnEnable ()
	{
		vc = GetComponent<EVP.VehicleController> ();
	}

	public void throttleInput(float val){
		vc.throttleInput = val;
	}

	public void steerInput(float val){
		vc.steerInput = val;
	}
}
