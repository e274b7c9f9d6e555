using UnityEngine;

/// <summary>
/// Marker component only.
/// </summary>
public class DummyPointer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
