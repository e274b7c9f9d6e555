/*
 * Plays sound 3 on enable, swaps the car frame for the first base car's first child with its
 * materials changed, then starts level 0 and shows its objective.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstAnim : MonoBehaviour
{
   
    public GameObject carFrame;
    public SoundManager sound_manager;

    private void OnEnable()
    {
        sound_manager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        sound_manager.playSound(3);

    }

    void activaingPart()
    {
        carFrame.SetActive(false);

        GameManager.instance.baseCars[0].transform.GetChild(0).gameObject.SetActive(true);
        GameManager.instance.baseCars[0].transform.GetChild(0).GetComponent<ChangeMaterials>().changeMaterials();
    }

    public void activatingLevel()
    {
        GameManager.instance.activatingLevels(0);
        UIManager.instance.currentTaskObjectiveText.gameObject.SetActive(true);
        // currentTask must be a valid index into objectiveText, or this throws.
        UIManager.instance.currentTaskObjectiveText.text = GameManager.instance.getLevelValues.objectiveText[GameManager.instance.currentTask];
        // Stops the sound started in OnEnable.
        sound_manager.StopSound(3);
    }
}
