using UnityEngine;

/// <summary>
/// The paint machine: readies the booth, then paints the body in the colour picked on
/// paintControlsMain and finishes the task.
/// </summary>
public class PaintTaskController : MonoBehaviour {
	public Color[] colors;

	/// <summary>
	/// Shows the booth's child effects.
	/// </summary>
	public void ActivateTask(){
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Called by the colour buttons with an index into colors.
	/// </summary>
	public void paintBody(int val){
		GameManager.instance.bodyMat.color = colors[val];
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
		GameManager.instance.paintControlsMain.SetActive(false);
		GameManager.instance.currentTask++;
		GameManager.instance.activatingTasks();
		this.enabled = false;
	}
}
