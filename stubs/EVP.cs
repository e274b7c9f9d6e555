// Stand-in for the vehicle-physics package (EVP): the vehicle controller holds the inputs it is
// given. No physics: the vehicle does not move.
namespace EVP {
	public class VehicleController : UnityEngine.MonoBehaviour {
		public float steerInput, throttleInput, brakeInput, handbrakeInput;
	}
}
