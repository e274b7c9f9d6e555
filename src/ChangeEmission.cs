using UnityEngine;

/// <summary>
/// Pulses the emission of every material on this renderer between black and full yellow.
/// </summary>
public class ChangeEmission : MonoBehaviour {
	private Renderer renderer;
	public Material mat;
	private float emission;
	private float floor = 0.3f;
	private float ceiling = 1f;

	void Start () {
		renderer = GetComponent<Renderer>();	
		mat = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		// PingPong gives a value running 0 to 1 and back with a two-second period, so at 1.5 s it
		// is 0.5.
		emission = Mathf.PingPong(Time.time, 1.0f);
		Color baseColor = Color.yellow; //Replace this with whatever you want for your base color at emission level '1'

		// The gamma conversion makes the brightness ramp look even on screen.
		Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);
		// Reading renderer.materials creates per-object material copies, so other objects sharing
		// the material are not affected.
		for (int i = 0; i < renderer.materials.Length; i++) {
			renderer.materials[i].SetColor("_EmissionColor", finalColor);
		}
		
	}
	
}
