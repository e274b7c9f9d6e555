/*
 * Singleton that runs one level's task sequence from the LevelDesigning entry selected by levelNo.
 * objectiveOk sets up the level. After that, each task component increments currentTask and calls
 * activatingTasks, which either moves the belt toward the next stop or starts the next machine in
 * place. Once currentTask reaches the task count, levelComplete shows a result panel, unlocks the
 * next level in PlayerPrefs and sends a GameAnalytics completion event.
 */
using UnityEngine;
using System.Collections;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public GameObject machineContainer;
	public GameObject[] machines;
	public GameObject[] baseCars;
	public GameObject firstMachine;
	public GameObject Belt;
	public GameObject convayerInitialPosContainer;
	public GameObject[] convayerInitialPos;
	public GameObject nextStop;
	public int levelNo;
	public int currentTask = 0;
	public LevelDesigning[] levelDesigning;
	public GameObject paintControlsMain;
	public Material bodyMat;
	private SoundManager sound_manager; 
	public GameObject carPhysics;
	public CheckPointManager checkPointManager;

	void Awake(){
		if (instance == null) {
			instance = this;
		} else if (instance != this){
			Destroy (gameObject);
		}	
	}

	void OnEnable(){
		sound_manager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
	}

	/// <summary>
	/// Data for the current level. levelNo must be a valid index into levelDesigning.
	/// </summary>
	public LevelDesigning getLevelValues{
		get{
			return levelDesigning[levelNo];
		}
	}

	// Use this for initialization
	void Start () {
		initializeConveyerBeltPosition ();
		setMachines ();
		levelNo = LevelSelection.current_level;
		if(levelNo < 4){
			bodyMat.color = Color.white;
		}
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "level", LevelSelection.current_level.ToString(), 0);
	}
	
	private void setMachines(){
		// Caches machineContainer's children in sibling order. The noOfMachines values index into
		// this array.
		machines = new GameObject[machineContainer.transform.childCount];
		for(int i=0;i<machines.Length;i++){
			machines[i] = machineContainer.transform.GetChild(i).gameObject;
		}
	}

	/// <summary>
	/// The level stop groups must be direct children of this object, in level order. The group's
	/// first child becomes nextStop, which ConveyerBelt drives toward.
	/// </summary>
	private void enablingLevelStops(int val){
		for(int i=0;i<transform.childCount;i++){
			if(i == val){
				transform.GetChild(i).gameObject.SetActive(true);
				nextStop = transform.GetChild(i).GetChild(0).gameObject;
			}else{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	private void initializeConveyerBeltPosition(){
		// The belt start points in child order. activatingLevels indexes this array by levelNo and
		// activatingTasks by stopNo.
		convayerInitialPos = new GameObject[convayerInitialPosContainer.transform.childCount];
		for(int i=0;i<convayerInitialPos.Length;i++){
			convayerInitialPos[i] = convayerInitialPosContainer.transform.GetChild(i).gameObject;
		}
	}

	public void objectiveOk(){
		for(int i=0;i<baseCars.Length;i++){
			if(i == getLevelValues.baseCarNo){
				baseCars[i].SetActive(true);
			}else{
				baseCars[i].SetActive(false);
			}
		}
		// Level 0 shows firstMachine and the first stop group. Level 8 switches to the car-physics
		// setup with checkpoints and a following camera. Every other level places the belt and
		// parts and shows the first objective.
		if(levelNo == 0){
			firstMachine.SetActive(true);
			enablingLevelStops(levelNo);	
			carPhysics.SetActive(false);
		}else if(levelNo == 8){
			UIManager.instance.activatingControls(2);
			Camera.main.GetComponent<VehicleCameraController> ().mode = VehicleCameraController.Mode.SmoothFollow;
			Camera.main.GetComponent<VehicleCameraController> ().target = carPhysics.transform;
			carPhysics.SetActive(true);
			checkPointManager.enabled = true;
		}else{
			firstMachine.SetActive(false);
			activatingLevels(levelNo);
			carPhysics.SetActive(false);
			UIManager.instance.currentTaskObjectiveText.gameObject.SetActive(true);
			UIManager.instance.currentTaskObjectiveText.text = instance.getLevelValues.objectiveText[instance.currentTask];
		}
	}

	public void activatingLevels(int val){
		// The belt start point comes from levelNo while val picks the stop group. objectiveOk
		// passes levelNo for both.
		Belt.transform.position = convayerInitialPos[levelNo].transform.position;
		Belt.GetComponent<ConveyerBelt> ().enabled = true;
		enablingLevelStops (val);
		activatingParts();
	}

	/// <summary>
	/// Runs two seconds after the last task. LevelNumber rises only when the level just beaten is
	/// the highest one stored, e.g. beating 3 with LevelNumber 3 stores 4, while replaying 1
	/// changes nothing.
	/// </summary>
	IEnumerator levelComplete(){
		yield return new WaitForSeconds(2f);
		sound_manager.playSound (0);
		if(levelNo < 8){
			UIManager.instance.activatingPanels(4);
		}else{
			UIManager.instance.activatingPanels(6);
		}
		if(levelNo == PlayerPrefs.GetInt("LevelNumber") && levelNo < 8 ){
			PlayerPrefs.SetInt("LevelNumber",levelNo+1);
		}
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "level", LevelSelection.current_level.ToString(), 0);
	}

	public void activatingTasks(){
		// The level is done when currentTask reaches the task count, e.g. tasks 3 ends after the
		// third increment.
		if(getLevelValues.tasks <= currentTask){
			StartCoroutine (levelComplete());
		}else{
			sound_manager.playSound (8);
			UIManager.instance.currentTaskObjectiveText.gameObject.SetActive(true);
			UIManager.instance.currentTaskObjectiveText.text = getLevelValues.objectiveText[currentTask];
			// With more than one stopNo entry, the belt jumps to this task's start point and runs
			// again, and nextStop becomes the second child of the level's stop group. Otherwise
			// the parts are refreshed and the next machine starts at once.
			if(getLevelValues.stopNo.Length > 1){
				Belt.transform.localPosition = convayerInitialPos [getLevelValues.stopNo[currentTask]].transform.localPosition;
				Belt.GetComponent<ConveyerBelt> ().enabled = true;
				for (int i = 0; i < transform.childCount; i++) {
					if (i == levelNo) {
						transform.GetChild (i).gameObject.SetActive (true);
						nextStop = transform.GetChild (i).GetChild (1).gameObject;
					} else {
						transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}else{
				activatingParts();
				activatingMachine();
			}
			sound_manager.playSound (8);
		}
	}

	private void activatingParts(){
		// Shows the current task's part, keeps every lower-indexed part visible with its
		// ChangeMaterials swap applied, and hides higher ones. For example, currentPartNo 2 shows
		// parts 0 to 2.
		for(int i=0; i < baseCars[getLevelValues.baseCarNo].transform.childCount ; i++){
			if( i == getLevelValues.currentPartNo[currentTask]){
				baseCars[getLevelValues.baseCarNo].transform.GetChild(i).gameObject.SetActive(true);
			}else{
				if(i < getLevelValues.currentPartNo[currentTask]){
					baseCars[getLevelValues.baseCarNo].transform.GetChild(i).gameObject.SetActive(true);
					if (baseCars [getLevelValues.baseCarNo].transform.GetChild (i).GetComponent<ChangeMaterials> ()) {
						baseCars [getLevelValues.baseCarNo].transform.GetChild (i).GetComponent<ChangeMaterials> ().changeMaterials();
					}
				}else{
					baseCars[getLevelValues.baseCarNo].transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	public void activatingMachine(){
		// Selects control set 1 and stops the belt. It then enables only the machine at
		// noOfMachines[currentTask], checking for MachineMovement, PaintTaskController, PaintDryer
		// and TyreMachine in that order.
		UIManager.instance.activatingControls (1);
		Belt.GetComponent<ConveyerBelt> ().enabled = false;
		for (int i = 0; i < machines.Length; i++) {
			if(i == getLevelValues.noOfMachines[currentTask]){
				if(machines[i].GetComponent<MachineMovement>()){
					machines[i].GetComponent<MachineMovement>().enabled = true;
					// Clearing temp lets that machine's attachment check run again for the new
					// task.
					machines[i].GetComponent<MachineMovement>().temp = false;
				}else if(machines[i].GetComponent<PaintTaskController>()){
					machines[i].GetComponent<PaintTaskController>().enabled = true;
					paintControlsMain.SetActive(true);
					machines[i].GetComponent<PaintTaskController>().ActivateTask();
				}else if(machines[i].GetComponent<PaintDryer>()){
					machines[i].GetComponent<PaintDryer>().enabled = true;
				}else if(machines[i].GetComponent<TyreMachine>()){
					machines[i].GetComponent<TyreMachine>().enabled = true;
				}
			}else{
				// Every other MachineMovement is disabled, and any active one is first reset to
				// zero rotation.
				if(machines[i].GetComponent<MachineMovement>()){
					if(machines[i].GetComponent<MachineMovement>().isActiveAndEnabled){
						machines[i].GetComponent<MachineMovement>().setZeroRotation();
					}
						machines[i].GetComponent<MachineMovement>().enabled = false;
				}
			}
		}
		if(levelNo == 4){
			activatingParts();
		}
	}

	/// <summary>
	/// Advances one task with the same pair of calls that the task components make.
	/// </summary>
	public void buttone(){
		currentTask++;
		activatingTasks ();
	}
}
