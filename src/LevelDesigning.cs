/*
 * Per-level settings. The arrays are indexed by GameManager's currentTask.
 */
using UnityEngine;

[System.Serializable]
public class LevelDesigning{
	public int tasks;
	public int baseCarNo;
	public int[] noOfMachines;
	public int[] currentPartNo;
	public int[] stopNo;
	public string[] objectiveText;
}
