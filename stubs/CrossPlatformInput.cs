// Stand-in for Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput): the
// on-screen joystick's axes, set by the host and read by the scripts.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static void SetAxis(string name, float value) => axes[name] = value;
	}
}
