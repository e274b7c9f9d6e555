/*
 * Singleton that shows one panel and one control set at a time by index. btnEvents handles named
 * button actions and plays the click sound after every name, including unknown ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	public static UIManager instance;
	public GameObject panelContainer;
	public GameObject[] panels;
	public GameObject[] controls;
	public SoundManager sound_manager;
	public string[] objectiveTexts;
	public Text objectiveText;
	public Text currentTaskObjectiveText;

	void Awake(){
		if (instance == null) {
			instance = this;
		} else if (instance != this){
			Destroy (gameObject);
		}	
	}

	void Start(){
		// Panel numbers used elsewhere are sibling indices under panelContainer. At start it shows
		// the selected level's objective text and panel 7.
		panels = new GameObject[panelContainer.transform.childCount];
		for(int i = 0; i < panels.Length; i++){
			panels[i] = panelContainer.transform.GetChild(i).gameObject;
		}
		objectiveText.text = objectiveTexts [LevelSelection.current_level];
		activatingPanels (7);
	}

	public void activatingPanels(int val){
		for (int i=0;i < panels.Length;i++) {
			if(i == val){
				panels[i].SetActive(true);
			}else{
				panels[i].SetActive(false);
			}
		}
	}

	public void activatingControls(int val){
		for (int i=0;i < controls.Length;i++) {
			if(i == val){
				controls[i].SetActive(true);
			}else{
				controls[i].SetActive(false);
			}
		}
	}

	public void btnEvents(string name){
		if(name == "Pause"){
			// A time scale of 0 freezes scaled time while paused, and Resume, Restart and Home set
			// it back to 1.
			Time.timeScale = 0;
			activatingPanels(1);
			sound_manager.MuteSound(true);
		}else if(name == "Resume"){
			Time.timeScale = 1;
			activatingPanels(0);
			sound_manager.MuteSound(false);
		}else if(name == "Restart"){
			Time.timeScale = 1;
			// Loads the scene whose build index is one below the current scene.
			Application.LoadLevel(Application.loadedLevel-1);
		}else if(name == "Home"){
			Time.timeScale = 1;
			Application.LoadLevel(1);
		}else if(name == "RateUsYes"){
			activatingPanels(4);
		}else if(name == "RateUsNo"){
			activatingPanels(4);
		}else if(name == "MoreApps"){
			
		}else if(name == "ObjectiveOk"){
			 activatingPanels(0);
			GameManager.instance.objectiveOk();
		}else if(name == "Next"){
			Application.LoadLevel("LevelSelection");
		}
		sound_manager.ButtonClickSound ();
	}
}
