// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): one scene of
// GameObjects and components, the messages the engine sends them, frames in game time and the
// few engine services the scripts call. No physics, rendering or sound. Engine is the host's
// side: it loads the scene and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// FirstAnim names this namespace and calls nothing in it.
namespace UnityEngine.SceneManagement {
	public static class SceneManager { }
}

namespace UnityEngine {
#pragma warning disable 660, 661
	public class Object {
		public string name { get; set; }
		internal bool destroyed;
		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name;

		/// <summary>
		/// Destroys at once: the object leaves Engine.objects and compares equal to null straight
		/// away. Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object o) {
			o.destroyed = true;
			if (o is GameObject g) {
				Engine.objects.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
				g.transform.parent?.children.Remove(g.transform);
				foreach (Transform t in g.transform.children.ToList()) Destroy(t.gameObject);
			} else if (o is Component c) c.gameObject.components.Remove(c);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			if (c is MonoBehaviour b) Engine.Sync(b);
			return c;
		}

		public void SetActive(bool value) {
			activeSelf = value;
			foreach (MonoBehaviour b in Engine.Behaviours(this).ToList()) Engine.Sync(b);
		}

		public bool CompareTag(string t) => tag == t;
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string t) => Engine.objects.FirstOrDefault(o => o.tag == t && o.activeInHierarchy);

		// Reaches every script on the object that has the method, private ones too; none on an inactive object.
		public void SendMessage(string method, object value = null) {
			// A missing receiver throws MissingMethodException here, whereas Unity only logs an
			// error. An inactive object counts as having no receiver.
			var hit = activeInHierarchy ? components.OfType<MonoBehaviour>().Where(b => Engine.Method(b, method) != null).ToList() : new List<MonoBehaviour>();
			if (hit.Count == 0) throw new MissingMethodException($"SendMessage {method} has no receiver on {name}");
			foreach (MonoBehaviour b in hit) Engine.Call(b, method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public bool CompareTag(string t) => gameObject.CompareTag(t);
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world pose.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles => rotation.eulerAngles;
		public int childCount => children.Count;
		public Transform root => parent == null ? this : parent.root;
		public Transform GetChild(int i) => children[i];
		/// <summary>
		/// A root object always gives 0 here, and SetSiblingIndex on a root throws because parent
		/// is null. Unity keeps a sibling order for root objects too.
		/// </summary>
		public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);
		public void SetSiblingIndex(int i) {
			parent.children.Remove(this);
			parent.children.Insert(i, this);
		}
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get => on;
			set {
				on = value;
				if (this is MonoBehaviour b) Engine.Sync(b);
			}
		}
		public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
		public void Invoke(string method, float delay) => Engine.waits.Add((Time.time + delay, this, null, method));
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<(float at, MonoBehaviour owner, IEnumerator routine, string method)> waits = new List<(float, MonoBehaviour, IEnumerator, string)>();
		static bool loaded;

		// Unloads the scene: a new one is built and then loaded.
		public static void Reset() {
			foreach (GameObject o in objects.ToList()) Object.Destroy(o);
			loaded = false;
			waits.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			PlayerPrefs.ints.Clear();
			Application.levelAsked = null;
		}

		// Awake and OnEnable for what is active, then Start.
		public static void Load() {
			loaded = true;
			foreach (MonoBehaviour b in objects.ToList().SelectMany(Behaviours).ToList()) Sync(b);
			Starts();
		}

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Starts();
			Each("Update");
			foreach (var w in waits.Where(w => w.at <= Time.time).ToList()) {
				waits.Remove(w);
				if (w.routine != null) Resume(w.owner, w.routine);
				else Call(w.owner, w.method);
			}
			Each("LateUpdate");
		}

		static void Starts() {
			foreach (MonoBehaviour b in Live()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in Live()) if (b.started && b.isActiveAndEnabled) Call(b, message);
		}

		static List<MonoBehaviour> Live() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();

		internal static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => g.components.OfType<MonoBehaviour>().Concat(g.transform.children.SelectMany(t => Behaviours(t.gameObject)));

		// Awake once the object is first active; OnEnable and OnDisable as the script starts or stops being enabled and active.
		internal static void Sync(MonoBehaviour b) {
			if (!loaded || b.destroyed) return;
			if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
			if (b.awoken && b.isActiveAndEnabled != b.live) {
				b.live = !b.live;
				Call(b, b.live ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			// Only WaitForSeconds delays by its time; any other yielded value, including a nested
			// IEnumerator, resumes on the next frame. Unity would run a nested routine to its end
			// before resuming.
			if (routine.MoveNext()) waits.Add((Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0), owner, routine, null));
		}

		internal static MethodInfo Method(MonoBehaviour b, string name) => b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		// As in the engine, an exception in a script is logged and the frame goes on.
		internal static void Call(MonoBehaviour b, string name, object value = null) {
			MethodInfo m = Method(b, name);
			try {
				m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine($"{b.GetType().Name}.{name}: {e.InnerException}");
			}
		}
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Material : Object {
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string property, Color value) => colors[property] = value;
		public Color GetColor(string property) => colors.GetValueOrDefault(property, Color.white);
		public override string ToString() => $"{name} {color}";
	}

	public class Renderer : Component {
		public Material[] materials = { new Material() };
		/// <summary>
		/// Returns the shared material itself. Unity's material getter gives this renderer its own
		/// copy, but here changing a material such as GameManager.bodyMat shows on every renderer
		/// that holds it.
		/// </summary>
		public Material material { get => materials[0]; set => materials[0] = value; }
	}

	public class Collider : Component { }
	public class Animator : Behaviour { }

	public class Animation : Behaviour {
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying, mute;
		/// <summary>
		/// isPlaying stays true until Stop. In Unity it turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory and Engine.Reset clears them. Unity saves PlayerPrefs between
		/// runs.
		/// </summary>
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	// No scene is loaded: the scene asked for is kept for the host.
	public static class Application {
		public static int loadedLevel;
		public static string levelAsked;
		public static void LoadLevel(int index) => levelAsked = index.ToString();
		public static void LoadLevel(string name) => levelAsked = name;
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute(float height) { }
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
