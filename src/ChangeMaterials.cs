/*
 * changeMaterials replaces this Renderer's whole material array with mat.
 */
using UnityEngine;

public class ChangeMaterials : MonoBehaviour {
	public Material[] mat;
	// Use this for initialization
	void Start () {
	
	}

	public void changeMaterials()
	{
		GetComponent<Renderer>().materials = mat;
	}
}
