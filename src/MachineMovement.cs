/*
 * Drives a two-joint machine from cross-platform input: the horizontal axis spins the base, and
 * the vertical axis tilts the arm within set limits. In Attachment mode, the current task's part
 * is parented to Parent once within 0.3 units. In Welding mode, holding the weld button near each
 * weld point fills a meter, first for weldOne and then for weldTwo, and the second weld advances
 * GameManager's task.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class MachineMovement : MonoBehaviour {
	public SoundManager sound_manager;
	public float speed = 20f;
	public float minRotation = -10f;
	public float maxRotation = 10f;
	public MachineType machineType;
	[Range(-1, 1)]
	public float baseRotValue;
	[Range(-1, 1)]
	public float verticalValue;
	public GameObject _base;
	public GameObject arm;
	bool isInRange;
	public GameObject[] attachPart;
	public GameObject Parent;
	public bool temp;
	public int weldCount;
	public GameObject weldOne;
	public GameObject weldTwo;
	public GameObject weldImage;
	public Image weldImageFiller;
	public GameObject btnWeld;
	public bool isWeldOne;
	public bool isWeldTwo;
	public float weldTimer;
	public GameObject flare;

	// Use this for initialization
	void OnEnable(){
		// Each enable restarts welding at the first point with an empty timer.
		temp = false;
		isWeldOne = false;
		isWeldTwo = false;
		weldCount = 0;
		weldTimer = 0;
		if(machineType == MachineType.Attachment){
			
		}else if(machineType == MachineType.Dry){
			
		}else if(machineType == MachineType.Paint){
			
		}else if(machineType == MachineType.Welding){
			flare.SetActive(false);
			weldOne.SetActive(true);
			weldTwo.SetActive(false);
		}else{
			weldOne.SetActive(false);
			weldTwo.SetActive(false);
		}
		sound_manager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
	}
	void Start () {
		_base = transform.GetChild (0).gameObject;
		arm = transform.GetChild (0).GetChild (0).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		baseRotValue = CrossPlatformInputManager.GetAxis("Horizontal");
		verticalValue = -1 * CrossPlatformInputManager.GetAxis ("Vertical");
		if(baseRotValue == 0 && verticalValue == 0){
			sound_manager.StopSound (3);
		}else{
			sound_manager.playSound (3);
		}
			

		_base.transform.Rotate(Vector3.up,speed * Time.deltaTime * baseRotValue);
		// The arm angle is mapped to -180..180 before the limit check, e.g. a stored 355 becomes
		// -5, which is inside the default -10..10.
		var armAngle = arm.transform.localEulerAngles.z + verticalValue * speed * Time.deltaTime;
		armAngle = armAngle > 180 ? armAngle - 360 :armAngle;
		// A step that would leave the range is skipped entirely, so the arm stops short of the
		// limit rather than on it.
		if (armAngle >= minRotation && armAngle <= maxRotation) {
			arm.transform.localEulerAngles = new Vector3 (arm.transform.localEulerAngles.x, arm.transform.localEulerAngles.y, armAngle);
		}
		if(machineType == MachineType.Attachment){
			if(!temp){
			if(Vector3.Distance(attachPart[GameManager.instance.currentTask].transform.position, Parent.transform.position) < 0.3f){
				attachPart[GameManager.instance.currentTask].transform.parent = Parent.transform;
				temp = true;
			}
			}
		}else if(machineType == MachineType.Welding){
			// When weldCount is 0 the target is weldOne, otherwise weldTwo. The button and meter
			// show only within 0.2 units of that target.
			if(weldCount == 0){
			if(Vector3.Distance(Parent.transform.position,weldOne.transform.position) < 0.2f){
				btnWeld.SetActive(true);
				weldImage.SetActive(true);
			}else{
				btnWeld.SetActive(false);
				weldImage.SetActive(false);
			}
			}else{
				if(Vector3.Distance(Parent.transform.position,weldTwo.transform.position) < 0.2f){
					btnWeld.SetActive(true);
					weldImage.SetActive(true);
				}else{
					btnWeld.SetActive(false);
					weldImage.SetActive(false);
				}
			}	
			if(isWeldOne){
				// Adding 0.1 per second means about ten seconds of holding completes a weld.
				weldTimer += 0.1f * Time.deltaTime;
				// Finishing the first weld resets the timer and meter, swaps the marker to weldTwo
				// and sets weldCount to 1, so doWelding then starts the second weld.
				if(weldTimer > 1){
					weldTimer = 1;
					weldCount++;
					isWeldOne = false;
					weldTimer = 0;
					weldImageFiller.fillAmount = 0;
					weldOne.SetActive(false);
					weldTwo.SetActive(true);
					sound_manager.playSound(8);
				}
				weldImageFiller.fillAmount = weldTimer;
			}
			if(isWeldTwo){
				weldTimer += 0.1f * Time.deltaTime;
				// Clearing isWeldTwo makes the task advance once, and the timer stays at 1.
				if(weldTimer > 1){
					weldTimer = 1;
					GameManager.instance.currentTask++;
					GameManager.instance.activatingTasks();
					isWeldTwo = false;
					sound_manager.playSound(8);
				}
				weldImageFiller.fillAmount = weldTimer;
			}
		}
	}

	public void setZeroRotation(){
		// Sets both joints to zero world rotation, not local rotation.
		_base.transform.rotation = Quaternion.Euler(Vector3.zero);
		arm.transform.rotation = Quaternion.Euler(Vector3.zero);
	}

	/// <summary>
	/// weldCount 0 starts the first weld and 1 the second. Any other count starts neither but still
	/// shows the flare and plays sound 4.
	/// </summary>
	public void doWelding(){
		flare.SetActive (true);
		if (weldCount == 0) {
			isWeldOne = true;
			isWeldTwo = false;
		} else if(weldCount == 1) {
			isWeldOne = false;
			isWeldTwo = true;
		}
		sound_manager.playSound (4);
	}

	/// <summary>
	/// Releasing stops the filling but keeps weldTimer, so progress carries over to the next hold.
	/// </summary>
	public void PointerUpDoWelding(){
		isWeldOne = false;
		isWeldTwo = false;
		flare.SetActive (false);
		sound_manager.StopSound (4);
	}

}

public enum MachineType{
	Attachment,
	Welding,
	Paint,
	Dry
}
