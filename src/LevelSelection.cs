using UnityEngine;

/// <summary>
/// The level chosen on the level-selection screen; the game scene reads it when it starts.
/// </summary>
public class LevelSelection : MonoBehaviour {
	public static int current_level;
}
