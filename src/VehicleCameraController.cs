using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Main camera: follows target from behind, orbits it from the orbit axes, or looks at it from
/// targetFixedPosition, as mode says.
/// </summary>
public class VehicleCameraController : MonoBehaviour {
	public enum Mode {
		SmoothFollow,
		Orbit,
		Fixed
	}
	public Mode mode;
	public Transform target;
	public Transform targetFixedPosition;
	public CameraSmoothFollowSettings smoothFollowSettings = new CameraSmoothFollowSettings();
	public CameraOrbitSettings orbitSettings = new CameraOrbitSettings();
	private Transform followed;
	private Vector3 lastTargetPosition;
	private Vector3 velocity;
	private float orbitX;
	private float orbitY;

	void LateUpdate(){
		if(target == null || Time.deltaTime == 0){
			return;
		}
		if(target != followed){
			followed = target;
			lastTargetPosition = target.position;
		}
		if(mode == Mode.SmoothFollow){
			smoothFollow();
		}else if(mode == Mode.Orbit){
			orbit();
		}else if(targetFixedPosition != null){
			transform.position = targetFixedPosition.position;
			transform.LookAt(target.position);
		}
		lastTargetPosition = target.position;
	}

	/// <summary>
	/// Keeps distance behind and height above the target, turning toward its heading, or its
	/// direction of travel when followVelocity is set and it moves.
	/// </summary>
	private void smoothFollow(){
		CameraSmoothFollowSettings s = smoothFollowSettings;
		velocity = Vector3.Lerp(velocity, (target.position - lastTargetPosition) / Time.deltaTime, s.velocityDamping * Time.deltaTime);
		float wantedAngle = target.eulerAngles.y;
		if(s.followVelocity && velocity.magnitude > 1f){
			wantedAngle = Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg;
		}
		float angle = Mathf.LerpAngle(transform.eulerAngles.y, wantedAngle, s.rotationDamping * Time.deltaTime);
		float height = Mathf.Lerp(transform.position.y, target.position.y + s.height, s.heightDamping * Time.deltaTime);
		Vector3 behind = target.position - Quaternion.Euler(0, angle, 0) * Vector3.forward * s.distance;
		transform.position = new Vector3(behind.x, height, behind.z);
		transform.LookAt(target.position + Vector3.up * (s.height * s.viewHeightRatio));
	}

	/// <summary>
	/// "Mouse X" turns round the target, "Mouse Y" tilts within the vertical angles and
	/// "Mouse ScrollWheel" zooms within the distances.
	/// </summary>
	private void orbit(){
		CameraOrbitSettings s = orbitSettings;
		orbitX += CrossPlatformInputManager.GetAxis("Mouse X") * s.horizontalSpeed;
		orbitY = Mathf.Clamp(orbitY - CrossPlatformInputManager.GetAxis("Mouse Y") * s.verticalSpeed, s.minVerticalAngle, s.maxVerticalAngle);
		s.distance = Mathf.Clamp(s.distance - CrossPlatformInputManager.GetAxis("Mouse ScrollWheel") * s.distanceSpeed, s.minDistance, s.maxDistance);
		Vector3 angles = transform.eulerAngles;
		float distance = Mathf.Lerp(Vector3.Distance(transform.position, target.position), s.distance, s.distanceDamping * Time.deltaTime);
		transform.rotation = Quaternion.Euler(Mathf.LerpAngle(angles.x, orbitY, s.orbitDamping * Time.deltaTime), Mathf.LerpAngle(angles.y, orbitX, s.orbitDamping * Time.deltaTime), 0);
		transform.position = target.position - transform.rotation * Vector3.forward * distance;
	}
}
