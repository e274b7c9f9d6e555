// The engine's part for the example: builds the smallest game scene from the game's own classes
// on the stand-in engine, loads it, and turns typed commands into the input that the scene's
// buttons, slider, joystick and triggers give. Art is left out.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EVP;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds a whole scene for one level, then answers text commands against it. Build must run before
/// Command, because Find looks objects up in Engine.objects. A later Build resets the engine first,
/// so it replaces the earlier scene rather than adding to it.
/// </summary>
public static class FactoryScene {
	// One frame, in seconds of game time: a power of two, so that waits add up exactly.
	public const float frame = 1f / 64;
	// Where an arm's gripper is with the base turned 90 degrees and the arm tilted down 10.
	const float pickY = -0.521f, pickZ = -2.954f;

	/// <summary>
	/// Sets tasks to the number of texts, so each objective text counts as one task. The machine
	/// and part arrays are read per index, as Build does with noOfMachines[k] for the k-th stop.
	/// </summary>
	static LevelDesigning Level(int car, int[] machines, int[] parts, int[] stops, params string[] texts) =>
		new LevelDesigning { tasks = texts.Length, baseCarNo = car, noOfMachines = machines, currentPartNo = parts, stopNo = stops, objectiveText = texts };

	// Machines, in the container's order: 0 arm, 1 welder, 2 paint, 3 dryer, 4 tyres; machine i
	// stands by the belt at z = 10 * i. Car parts: 0 frame, 1 door, 2 wheels.
	static LevelDesigning[] Levels() => new[] {
		Level(0, new[] { 0 }, new[] { 0 }, new[] { 0 }, "Put the car body on the belt"),
		Level(0, new[] { 0, 0 }, new[] { 0, 1 }, new[] { 0 }, "Put the car body on the belt", "Fit the door"),
		Level(0, new[] { 1, 2 }, new[] { 2, 2 }, new[] { 0 }, "Weld the frame", "Paint the body"),
		Level(0, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 0 }, "Paint the body", "Dry the paint"),
		Level(1, new[] { 3, 4 }, new[] { 0, 2 }, new[] { 4, 4 }, "Dry the paint", "Fit the tyres"),
		Level(1, new[] { 1 }, new[] { 2 }, new[] { 0 }, "Weld the frame"),
		Level(1, new[] { 4 }, new[] { 2 }, new[] { 0 }, "Fit the tyres"),
		Level(1, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 0 }, "Paint the body", "Dry the paint"),
		Level(1, new int[0], new int[0], new int[0], "Park the truck"),
	};

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent, or are
	/// world coordinates when parent is null. SetActive comes last, after the object is placed.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Engine.Sync returns early until Engine.Load, so a script added during Build gets no Awake or
	/// OnEnable at once. With enabled false, Load later gives it Awake but not OnEnable or Start.
	/// </summary>
	static T Add<T>(GameObject o, bool enabled = true) where T : Behaviour, new() {
		T c = o.AddComponent<T>();
		c.enabled = enabled;
		return c;
	}

	// An arm machine by the belt: base, arm, and the gripper three units out along the arm.
	static MachineMovement Arm(string name, GameObject container, int index) {
		// Machine index i stands at x = 3, z = 10 * i. For example, the welder (index 1) stands at
		// (3, 0, 10).
		GameObject machine = Make(name, container, 3, 0, 10 * index);
		MachineMovement m = Add<MachineMovement>(machine, false);
		// Nests Base, then Arm, then Gripper; the gripper sits 3 units along the arm's local x.
		// MachineMovement.Parent gets the gripper, not the machine root.
		m.Parent = Make(name + "Gripper", Make(name + "Arm", Make(name + "Base", machine)), 3);
		return m;
	}

	// A car on the belt whose parts stay hidden until their task; the door is the arm's slot.
	static GameObject Car(string name, GameObject belt, GameObject door) {
		// The car and each of its parts start inactive. Each part gets a "Primer" renderer
		// material and a ChangeMaterials holding one "Finished" material.
		GameObject car = Make(name, belt, active: false);
		foreach (string part in new[] { "Frame", "Door", "Wheels" }) {
			GameObject p = Make(name + part, car, active: false);
			p.AddComponent<Renderer>().material = new Material { name = "Primer" };
			Add<ChangeMaterials>(p).mat = new[] { new Material { name = "Finished" } };
		}
		// Children keep the order they were added in (Frame, Door, Wheels), so child 1 is the
		// door.
		Add<PartsAttachment>(car.transform.GetChild(1).gameObject).attachedPart = door;
		return car;
	}

	/// <summary>
	/// Clearing the analytics events and input axes, as well as the engine, lets a rebuild start
	/// without state from the last run. The level goes into LevelSelection.current_level before any
	/// object exists.
	/// </summary>
	public static void Build(int level) {
		Engine.Reset();
		GameAnalytics.events.Clear();
		CrossPlatformInputManager.axes.Clear();
		LevelSelection.current_level = level;
		// The game scene's build index in this example.
		Application.loadedLevel = 2;

		GameObject soundObject = Make("SoundManager");
		soundObject.tag = "SoundManager";
		SoundManager sound = Add<SoundManager>(soundObject);
		// Nine AudioSources, indices 0 to 8, match the numbers in SoundManager's own list.
		// clickSound is a tenth source on the same object.
		sound.sounds = Enumerable.Range(0, 9).Select(i => Add<AudioSource>(soundObject)).ToArray();
		sound.clickSound = Add<AudioSource>(soundObject);
		GameObject cameraObject = Make("MainCamera");
		cameraObject.tag = "MainCamera";
		Add<Camera>(cameraObject);
		Add<VehicleCameraController>(cameraObject);

		UIManager ui = Add<UIManager>(Make("UIManager"));
		ui.sound_manager = sound;
		ui.panelContainer = Make("Panels", ui.gameObject);
		foreach (string panel in new[] { "PlayPanel", "PausePanel", "Panel2", "Panel3", "LevelCompletePanel", "Panel5", "FinalLevelCompletePanel", "ObjectivePanel" }) {
			Make(panel, ui.panelContainer);
		}
		// Control sets by index: 0 belt, 1 machine, 2 truck. All three start inactive.
		ui.controls = new[] { "BeltControls", "MachineControls", "TruckControls" }.Select(c => Make(c, ui.gameObject, active: false)).ToArray();
		LevelDesigning[] levels = Levels();
		// Each level's texts are joined with ". ". For example, level 1 reads "Put the car body on
		// the belt. Fit the door".
		ui.objectiveTexts = levels.Select(l => string.Join(". ", l.objectiveText)).ToArray();
		ui.objectiveText = Add<Text>(Make("ObjectiveText", ui.gameObject));
		Add<Gradient>(ui.objectiveText.gameObject);
		ui.currentTaskObjectiveText = Add<Text>(Make("TaskText", ui.gameObject, active: false));
		Add<DeactivateObject>(ui.currentTaskObjectiveText.gameObject);
		Slider slider = Add<Slider>(Make("BeltSlider", ui.controls[0]));
		// With maxValue left at 1, the slider runs from -1 to 1 and starts at 0, so a negative
		// value can drive the belt backward.
		slider.minValue = -1;
		GameObject weldBar = Make("WeldBar", ui.controls[1], active: false);
		GameObject dryBar = Make("DryBar", ui.controls[1], active: false);

		GameManager gm = Add<GameManager>(Make("GameManager"));
		gm.levelDesigning = levels;
		gm.bodyMat = new Material { name = "Body", color = new Color(0.8f, 0.1f, 0.1f) };
		gm.paintControlsMain = Make("PaintControls", ui.gameObject, active: false);
		// A stop group for each level on the belt: at the machine of the first task and, where the
		// belt goes back, of the second.
		for (int i = 0; i < 8; i++) {
			// Only the length of stopNo matters here. Stop k goes at z = 10 * noOfMachines[k]; for
			// level 4 (machines 3 and 4) that gives stops at z 30 and 40.
			GameObject stops = Make("Stops" + i, gm.gameObject);
			for (int k = 0; k < levels[i].stopNo.Length; k++) {
				Add<DummyPointer>(Make($"Stop{i}_{k}", stops, 0, 0, 10 * levels[i].noOfMachines[k]));
			}
		}
		gm.convayerInitialPosContainer = Make("BeltStarts");
		for (int i = 0; i < 8; i++) {
			// BeltStart i sits at z = -10 - i. BeltStart0, at -10, matches where the belt itself
			// is placed.
			Make("BeltStart" + i, gm.convayerInitialPosContainer, 0, 0, -10 - i);
		}
		gm.Belt = Make("Belt", null, 0, 0, -10);
		ConveyerBelt belt = Add<ConveyerBelt>(gm.Belt, false);
		belt.speed = 5;
		belt.slider = slider;
		belt.posContainer = gm.convayerInitialPosContainer;
		// Replaces any earlier handler. Because Slider's setter clamps and returns on no change,
		// setting the same value twice calls setThrottleInput once.
		slider.onValueChanged = v => belt.setThrottleInput();

		// The body and door start where arm 0's gripper reaches. Arm 0 stands at (3, 0, 0) with a
		// 3-unit arm, and 3·sin 10° ≈ 0.521 and 3·cos 10° ≈ 2.954 give the offsets.
		GameObject body = Make("CarBody", null, 3, pickY, pickZ);
		body.AddComponent<Renderer>().material = gm.bodyMat;
		GameObject door = Make("DoorPart", null, 3, pickY, pickZ);
		door.AddComponent<Renderer>();
		Add<DummyPointer1>(Make("Pointer", gm.Belt)).car = body;
		gm.baseCars = new[] { Car("BaseCar0", gm.Belt, door), Car("BaseCar1", gm.Belt, door) };
		// Stays inactive, behind the belt start at z = -20.
		gm.firstMachine = Make("FirstMachine", null, 0, 0, -20, false);
		Add<FirstAnim>(gm.firstMachine).carFrame = Make("CarFrame", gm.firstMachine);

		gm.machineContainer = Make("Machines");
		Arm("Arm", gm.machineContainer, 0).attachPart = new[] { body, door };
		MachineMovement welder = Arm("Welder", gm.machineContainer, 1);
		welder.machineType = MachineType.Welding;
		welder.weldOne = Make("WeldOne", welder.gameObject, 0, 0, -3);
		// weldTwo is relative to the welder at z = 10, so it lands at world (3, -0.521, 7.046),
		// the same pick point as for arm 0.
		welder.weldTwo = Make("WeldTwo", welder.gameObject, 0, pickY, pickZ);
		welder.btnWeld = Make("BtnWeld", ui.controls[1], active: false);
		welder.weldImage = weldBar;
		welder.weldImageFiller = Add<Image>(Make("WeldFill", weldBar));
		welder.flare = Make("Flare", welder.Parent, active: false);
		// The paint machine, the dryer and the tyre machine are not built with Arm, so they have
		// no base, arm or gripper. They stand at z 20, 30 and 40 to match their indices.
		PaintTaskController paint = Add<PaintTaskController>(Make("PaintMachine", gm.machineContainer, 3, 0, 20), false);
		paint.colors = new[] { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.2f, 0.8f), new Color(0.1f, 0.6f, 0.2f) };
		// The child that PaintTaskController.ActivateTask shows and paintBody hides again.
		Make("PaintSpray", paint.gameObject, active: false);
		PaintDryer dryer = Add<PaintDryer>(Make("Dryer", gm.machineContainer, 3, 0, 30), false);
		dryer.filler = Add<Image>(Make("DryFill", dryBar));
		Make("DryerHeat", dryer.gameObject, active: false);
		TyreMachine tyres = Add<TyreMachine>(Make("TyreMachine", gm.machineContainer, 3, 0, 40), false);
		Add<Animator>(tyres.gameObject, false);
		tyres.tyres = new[] { Make("Tyre0", tyres.gameObject), Make("Tyre1", tyres.gameObject) };

		// The truck starts inactive at z = 100, tagged "Player". The enter command refuses to run
		// until the truck is active in the hierarchy.
		gm.carPhysics = Make("Truck", null, 0, 0, 100, false);
		gm.carPhysics.tag = "Player";
		VehicleController vc = Add<VehicleController>(gm.carPhysics);
		Add<InputCarControls>(gm.carPhysics);
		gm.carPhysics.AddComponent<Collider>();
		gm.checkPointManager = Add<CheckPointManager>(Make("CheckPoints"), false);
		for (int i = 0; i < 3; i++) {
			// Three inactive checkpoints, at z 120, 140 and 160.
			Add<CheckPoint>(Make("CheckPoint" + i, gm.checkPointManager.gameObject, 0, 0, 120 + 20 * i, false));
		}
		ActivatingParking parking = Add<ActivatingParking>(Make("ParkingAnim"), false);
		Add<Animation>(parking.gameObject, false);
		parking.vc = vc;
		ActivateTruckAnim trigger = Add<ActivateTruckAnim>(Make("ActivateTruckAnim", null, 0, 0, 180));
		trigger.TruckCamPos = Make("TruckCamPos", trigger.gameObject, 10, 8, 10);
		trigger.activateParking = parking;
		Add<Parking>(Make("Parking", null, 0, 0, 200));
		// Runs Awake and OnEnable for every active script, then Start. No frame passes until a
		// wait command.
		Engine.Load();
	}

	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects. It throws rather than returning
	/// null, which Command turns into an error line.
	/// </summary>
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads the same under any locale. Malformed text
	/// throws FormatException, which Command catches.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// Runs one command line and returns what it prints.
	public static string Command(string line) {
		// A blank line leaves an empty array. FirstOrDefault then gives null, and the command
		// prints nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.FirstOrDefault()) {
				case null:
					return "";
				case "wait":
					// Rounds seconds to whole frames. For example, "wait 1" runs 64 frames, "wait
					// 0.01" runs Math.Round(0.64) = 1 frame, and 0.0078125 (half a frame) rounds
					// to 0 frames.
					for (int i = (int)Math.Round(Number(w[1]) / frame); i > 0; i--) {
						Engine.Frame(frame);
					}
					return "ok\n";
				case "send":
					GameObject o = Find(w[1]);
					// Takes the parameter list from the first component that declares the method,
					// and converts the fourth word to that parameter's type. For example, "send
					// PaintMachine paintBody 1" passes the int 1. Without a fourth word, or
					// without exactly one parameter, null is passed.
					ParameterInfo[] p = o.components.Select(c => c.GetType().GetMethod(w[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)).FirstOrDefault(m => m != null)?.GetParameters();
					o.SendMessage(w[2], w.Length > 3 && p?.Length == 1 ? Convert.ChangeType(w[3], p[0].ParameterType, CultureInfo.InvariantCulture) : null);
					return "ok\n";
				case "slider":
					// Goes through the Slider's setter, so the value is clamped to -1..1 and
					// onValueChanged fires only on a change.
					Find("BeltSlider").GetComponent<Slider>().value = Number(w[1]);
					return "ok\n";
				case "axis":
					// The axis name is every word between the command and the last word, so it may
					// contain spaces. For example, "axis Mouse ScrollWheel 0.5" sets "Mouse
					// ScrollWheel" to 0.5. The value stays set until changed again or until Build
					// runs.
					CrossPlatformInputManager.SetAxis(string.Join(" ", w[1..^1]), Number(w[^1]));
					return "ok\n";
				case "enter":
					GameObject truck = Find("Truck");
					if (!truck.activeInHierarchy) {
						return "error: the truck is not on the road\n";
					}
					// Every script on the named object that has OnTriggerEnter is called with the
					// truck's collider.
					Find(w[1]).SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
					return "ok\n";
				case "show":
					return w.Length > 1 ? Show(Find(w[1])) : Show();
			}
			return "error: no command " + w[0] + "\n";
		} catch (Exception e) {
			// Catches errors from parsing, a missing word, Find and SendMessage. An exception
			// thrown inside a script's method is logged by Engine.Call and does not reach this
			// catch.
			return "error: " + e.Message + "\n";
		}
	}

	/// <summary>
	/// Checks activeSelf, not activeInHierarchy, and gives "none" when no object in the set is
	/// active.
	/// </summary>
	static string Active(GameObject[] set) => set.FirstOrDefault(o => o.activeSelf)?.name ?? "none";

	static string Show() {
		GameManager gm = GameManager.instance;
		UIManager ui = UIManager.instance;
		SoundManager sound = Find("SoundManager").GetComponent<SoundManager>();
		// Playing sounds are listed by index, then "click". For example, "2 4 click (muted)". An
		// unset LevelNumber reads as 0.
		return string.Join("\n",
			"level: " + gm.levelNo,
			"task: " + gm.currentTask,
			"panel: " + Active(ui.panels),
			"controls: " + Active(ui.controls),
			"objective: " + ui.objectiveText.text,
			"task text: " + ui.currentTaskObjectiveText.text + (ui.currentTaskObjectiveText.gameObject.activeSelf ? "" : " (hidden)"),
			"belt z: " + gm.Belt.transform.position.z.ToString("F2", CultureInfo.InvariantCulture),
			"sounds playing: " + (string.Join(" ", Enumerable.Range(0, sound.sounds.Length).Where(i => sound.sounds[i].isPlaying)) + (sound.clickSound.isPlaying ? " click" : "")).Trim() + (sound.clickSound.mute ? " (muted)" : ""),
			"time scale: " + Time.timeScale,
			"camera: " + Camera.main.GetComponent<VehicleCameraController>().mode,
			"LevelNumber: " + PlayerPrefs.GetInt("LevelNumber"),
			"scene asked: " + (Application.levelAsked ?? "none"),
			"analytics: " + string.Join("; ", GameAnalytics.events)) + "\n";
	}

	static string Show(GameObject o) {
		string s = $"{o.name}: {(o.activeSelf ? "active" : "inactive")}, position {o.transform.position}, angles {o.transform.eulerAngles}\n";
		foreach (GameObject child in Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).gameObject)) {
			s += $"  child {child.name}: {(child.activeSelf ? "active" : "inactive")}\n";
		}
		// Transform is skipped. Only public instance fields are listed, so properties such as
		// Slider.value are not shown.
		foreach (Component c in o.components.Where(c => !(c is Transform))) {
			s += "  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "") + "\n";
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				s += $"    {f.Name}: {Value(f.GetValue(c))}\n";
			}
		}
		return s;
	}

	/// <summary>
	/// Strings are tested before IEnumerable, because a string would otherwise print as a list of
	/// characters. Arrays print recursively, for example "[Tyre0, Tyre1]".
	/// </summary>
	static string Value(object v) => v == null ? "none" : v is string t ? t : v is IEnumerable e ? "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]" : v.ToString();
}
