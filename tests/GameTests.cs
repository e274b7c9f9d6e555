/*
 * Tests that drive the factory game through FactoryScene. Build(level) sets up a level,
 * Command(line) runs one text command and answers "ok\n" or a one-line error, and Find looks an
 * object up by name. Each test builds a level, usually presses the objective OK, then feeds axis,
 * slider, wait, send and enter commands. It then checks panels, task text, belt position, sounds,
 * saved PlayerPrefs and GameAnalytics.events. The helper properties read GameManager.instance and
 * UIManager.instance again on every access, so they see whichever level the last Play built.
 */
using System.Linq;
using EVP;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays the example's scene through its own commands. One class, so that the tests,
// which share the engine's one scene, run one after another.
public class GameTests {
	/// <summary>
	/// The OK press on the objective panel; on every level tested it starts that level's first
	/// step.
	/// </summary>
	const string ok = "send UIManager btnEvents ObjectiveOk";
	/// <summary>
	/// Half a second up, then 4.5 seconds sideways: the move that brings the arm to a part and
	/// takes it, as the arm test shows by the door part becoming a child of arm.Parent.
	/// </summary>
	static readonly string[] pick = { "axis Vertical 1", "wait 0.5", "axis Vertical 0", "axis Horizontal 1", "wait 4.5", "axis Horizontal 0" };
	/// <summary>
	/// The same as pick but downward, which carries a held part to its slot and lets it go.
	/// </summary>
	static readonly string[] place = { "axis Vertical -1", "wait 0.5", "axis Vertical 0", "axis Horizontal 1", "wait 4.5", "axis Horizontal 0" };

	/// <summary>
	/// Expression-bodied, so each use reads the current instance rather than one cached from an
	/// earlier level.
	/// </summary>
	static GameManager gm => GameManager.instance;
	static GameObject[] panels => UIManager.instance.panels;
	static string taskText => UIManager.instance.currentTaskObjectiveText.text;
	static float beltZ => gm.Belt.transform.position.z;
	/// <summary>
	/// Each test assumes the name resolves; a missing object shows up as a failure on the next
	/// member access.
	/// </summary>
	static GameObject O(string name) => FactoryScene.Find(name);
	static SoundManager sound => O("SoundManager").GetComponent<SoundManager>();

	/// <summary>
	/// Every line must answer exactly "ok\n", so the first rejected line fails the test and the
	/// rest are not run; expected errors go through FactoryScene.Command directly.
	/// </summary>
	static void Run(params string[] lines) {
		foreach (string line in lines) {
			Assert.Equal("ok\n", FactoryScene.Command(line));
		}
	}

	static void Play(int level, params string[] lines) {
		FactoryScene.Build(level);
		Run(lines);
	}

	[Fact]
	public void LevelStartShowsTheObjectiveWhitensEarlyBodiesAndSendsStart() {
		// At level 3 start only panels[7], the objective panel, is active and the body is reset to
		// white; level 4 keeps its colour.
		Play(3);
		Assert.Equal(new[] { panels[7] }, panels.Where(p => p.activeSelf));
		Assert.Equal("Paint the body. Dry the paint", UIManager.instance.objectiveText.text);
		Assert.Equal(Color.white, gm.bodyMat.color);
		Assert.Equal(new[] { "Start level 3 0" }, GameAnalytics.events);
		Play(4);
		Assert.NotEqual(Color.white, gm.bodyMat.color);
	}

	[Fact]
	public void ObjectiveOkStartsTheFirstMachineTheBeltOrTheTruck() {
		// One OK press starts something different per level: level 0 the first machine, level 5
		// the belt at z -15, and level 8 the truck with the camera following it and only the first
		// checkpoint lit.
		Play(0, ok);
		Assert.True(O("FirstMachine").activeSelf);
		Assert.True(O("BaseCar0").activeSelf);
		Assert.True(panels[0].activeSelf);
		Play(5, ok);
		Assert.True(O("BaseCar1").activeSelf);
		Assert.False(O("BaseCar0").activeSelf);
		Assert.True(gm.Belt.GetComponent<ConveyerBelt>().enabled);
		Assert.Equal(-15, beltZ);
		Assert.Equal("Weld the frame", taskText);
		Assert.True(O("BeltControls").activeSelf);
		Play(8, ok);
		Assert.True(O("TruckControls").activeSelf);
		VehicleCameraController cam = Camera.main.GetComponent<VehicleCameraController>();
		Assert.Equal(VehicleCameraController.Mode.SmoothFollow, cam.mode);
		Assert.Equal(O("Truck").transform, cam.target);
		Assert.True(O("Truck").activeSelf);
		Assert.True(O("CheckPoint0").activeSelf);
		Assert.False(O("CheckPoint1").activeSelf);
	}

	[Fact]
	public void FirstMachineSwapsTheFrameForTheCarsFirstPartAndStartsTheBelt() {
		Play(0, ok);
		Assert.True(sound.sounds[3].isPlaying);
		// The first message swaps the plain frame for the car's frame with the "Finished"
		// material; the second stops sounds[3] and hands over to the belt.
		Run("send FirstMachine activaingPart");
		Assert.False(O("CarFrame").activeSelf);
		Assert.True(O("BaseCar0Frame").activeSelf);
		Assert.Equal("Finished", O("BaseCar0Frame").GetComponent<Renderer>().material.name);
		Run("send FirstMachine activatingLevel");
		Assert.False(sound.sounds[3].isPlaying);
		Assert.True(gm.Belt.GetComponent<ConveyerBelt>().enabled);
		Assert.Equal("Put the car body on the belt", taskText);
	}

	[Fact]
	public void SliderDrivesTheBeltWithinItsEndsToTheStop() {
		// Half deflection leaves the belt at -15, while full deflection moves it about 5 units in
		// a second, from -15 to -10.
		Play(5, ok, "slider -0.5", "wait 1");
		Assert.Equal(-15, beltZ);
		Run("slider -1", "wait 1");
		Assert.Equal(-10, beltZ, 0.01f);
		Assert.True(sound.sounds[2].isPlaying);
		// Releasing the pointer holds the belt where it is and stops its sound.
		Run("send Belt sliderPointerUp", "wait 1");
		Assert.Equal(-10, beltZ, 0.01f);
		Assert.False(sound.sounds[2].isPlaying);
		// At 5 units a second, 15 seconds from -10 would pass -85, so -76.35 is the far end where
		// the belt stops.
		Run("slider 1", "wait 15");
		Assert.Equal(-76.35f, beltZ, 0.01f);
		// From -76.35 the stop at 10 is about 86 units, some 17 seconds away. Reaching it disables
		// the belt, hides Stop5_0 and hands control to the welder.
		Run("slider -1", "wait 20");
		Assert.Equal(10, beltZ, 0.1f);
		Assert.False(gm.Belt.GetComponent<ConveyerBelt>().enabled);
		Assert.False(sound.sounds[2].isPlaying);
		Assert.False(O("Stop5_0").activeSelf);
		Assert.True(O("Welder").GetComponent<MachineMovement>().enabled);
		Assert.True(O("MachineControls").activeSelf);
	}

	[Fact]
	public void ArmTiltsWithinItsLimitsAndPlacesTheGlowingPartOnItsSlot() {
		// After the skip, one second of upward input leaves the arm at a local z near 350 and no
		// further, and the door part glows.
		Play(1, ok, "slider -1", "wait 3", "send GameManager buttone", "axis Vertical 1", "wait 1");
		MachineMovement arm = O("Arm").GetComponent<MachineMovement>();
		Assert.InRange(arm.arm.transform.localEulerAngles.z, 349.9f, 350.4f);
		Assert.NotNull(O("DoorPart").GetComponent<ChangeEmission>());
		Run("axis Vertical 0", "axis Horizontal 1", "wait 4.5", "axis Horizontal 0");
		Assert.Equal(arm.Parent.transform, O("DoorPart").transform.parent);
		Run(place);
		Assert.False(O("DoorPart").activeSelf);
		Assert.Equal(2, gm.currentTask);
	}

	[Fact]
	public void PointerSnapsTheCarBodyOntoTheBelt() {
		// Three seconds at full slider bring the belt to its stop before the body is moved.
		Play(1, ok, "slider -1", "wait 3");
		Run(pick);
		Run(place);
		Assert.Equal(gm.Belt.transform, O("CarBody").transform.parent);
		// Under the belt, the body lands as its second child.
		Assert.Equal(1, O("CarBody").transform.GetSiblingIndex());
		Assert.False(O("Pointer").activeSelf);
		Assert.Equal(1, gm.currentTask);
		Assert.Equal("Fit the door", taskText);
	}

	[Fact]
	public void WeldButtonShowsNearTheWeldAndTwoHeldWeldsFinish() {
		// The weld button stays hidden until four and a half seconds of sideways travel bring the
		// welder near the seam.
		Play(5, ok, "slider -1", "wait 6");
		Assert.False(O("BtnWeld").activeSelf);
		Run("axis Horizontal 1", "wait 4.5", "axis Horizontal 0");
		Assert.True(O("BtnWeld").activeSelf);
		// Five seconds held fills the bar to 0.5, so one weld takes about ten seconds, and the
		// fill stays after release.
		Run("send Welder doWelding", "wait 5", "send Welder PointerUpDoWelding", "wait 1");
		Assert.Equal(0.5f, O("WeldFill").GetComponent<Image>().fillAmount, 0.01f);
		// The second hold finishes that weld. The button hides until the welder moves, and a third
		// full hold completes the task.
		Run("send Welder doWelding", "wait 5.5");
		Assert.True(O("WeldTwo").activeSelf);
		Assert.False(O("BtnWeld").activeSelf);
		Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
		Assert.True(O("BtnWeld").activeSelf);
		Run("send Welder doWelding", "wait 10.5");
		Assert.Equal(1, gm.currentTask);
	}

	[Fact]
	public void PaintButtonColoursTheBodyAndFinishesTheTask() {
		Play(3, ok, "slider -1", "wait 7");
		Assert.True(O("PaintSpray").activeSelf);
		// The argument picks the colour index, so 1 paints the body with colors[1].
		Run("send PaintMachine paintBody 1");
		Assert.Equal(O("PaintMachine").GetComponent<PaintTaskController>().colors[1], gm.bodyMat.color);
		Assert.False(O("PaintSpray").activeSelf);
		Assert.False(O("PaintControls").activeSelf);
		Assert.Equal(1, gm.currentTask);
		Assert.True(O("Dryer").GetComponent<PaintDryer>().enabled);
	}

	[Fact]
	public void DryerFillsInTenSecondsWithItsEffectsShown() {
		// Nine seconds in, the dryer is running with heat shown and sounds[7] playing.
		Play(4, ok, "slider -1", "wait 9");
		Assert.True(O("DryerHeat").activeSelf);
		Assert.True(sound.sounds[7].isPlaying);
		Run("wait 9.5");
		// At 9.5 seconds the task is still 0 and a second later it is 1, so drying takes about ten
		// seconds.
		Assert.Equal(0, gm.currentTask);
		Run("wait 1");
		Assert.Equal(1, gm.currentTask);
		Assert.False(O("DryerHeat").activeSelf);
		Assert.False(O("DryBar").activeSelf);
		Assert.False(sound.sounds[7].isPlaying);
	}

	[Fact]
	public void TyreAnimationEndHidesTheTyresAndFinishesTheTask() {
		Play(6, ok, "slider -1", "wait 12", "send TyreMachine animComplete");
		Assert.False(O("Tyre0").activeSelf);
		Assert.Equal(1, gm.currentTask);
	}

	[Fact]
	public void SecondStopSendsTheBeltBackAndTheLevelCompletesTwoSecondsAfter() {
		// On level 4, nineteen seconds in, the task moves on and the belt has been sent back
		// toward its next stop, Stop4_1.
		Play(4, ok, "slider -1", "wait 19");
		Assert.Equal("Fit the tyres", taskText);
		Assert.Equal(O("Stop4_1"), gm.nextStop);
		Assert.InRange(beltZ, -14, -12);
		Assert.False(O("BaseCar1Wheels").activeSelf);
		Run("wait 11");
		Assert.True(O("TyreMachine").GetComponent<TyreMachine>().enabled);
		Assert.True(O("BaseCar1Wheels").activeSelf);
		// The saved level equals the one played, so completing it unlocks 5; the skip test shows
		// that a lower saved value stays.
		PlayerPrefs.SetInt("LevelNumber", 4);
		// The completion panel comes two seconds after the animation ends: at 1.9 seconds
		// panels[0] is still up, and at 2.0 panels[4] shows.
		Run("send TyreMachine animComplete", "wait 1.9");
		Assert.True(panels[0].activeSelf);
		Run("wait 0.1");
		Assert.True(panels[4].activeSelf);
		Assert.True(sound.sounds[0].isPlaying);
		Assert.Equal(5, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal("Complete level 4 0", GameAnalytics.events.Last());
	}

	[Fact]
	public void SkipButtonMovesOnAndOnlyTheSavedLevelUnlocksTheNext() {
		Play(2, ok, "send GameManager buttone");
		Assert.Equal(1, gm.currentTask);
		Assert.True(O("PaintMachine").GetComponent<PaintTaskController>().enabled);
		// Saved level 1 is below the level played, 2, so finishing leaves it at 1.
		PlayerPrefs.SetInt("LevelNumber", 1);
		Run("send GameManager buttone", "wait 2");
		Assert.True(panels[4].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelNumber"));
	}

	[Fact]
	public void ButtonsPauseResumeAskForScenesAndClick() {
		// With the time scale at 0 the slider leaves the belt at its start, -12, and the belt
		// sound is muted rather than stopped.
		Play(2, ok, "send UIManager btnEvents Pause", "slider -1", "wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.True(panels[1].activeSelf);
		Assert.True(sound.sounds[2].mute);
		Assert.Equal(-12, beltZ);
		Run("send UIManager btnEvents Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(panels[0].activeSelf);
		Assert.False(sound.sounds[2].mute);
		foreach ((string button, string scene) in new[] { ("Restart", "1"), ("Home", "1"), ("Next", "LevelSelection"), ("RateUsNo", "LevelSelection") }) {
			// Stopping the click before each press proves that this button played it.
			sound.clickSound.Stop();
			Run("send UIManager btnEvents " + button);
			Assert.Equal(scene, Application.levelAsked);
			Assert.True(sound.clickSound.isPlaying);
		}
		Assert.True(panels[4].activeSelf);
	}

	[Fact]
	public void TruckTakesTheControlsAndOnlyTheLitCheckPointCounts() {
		Play(8, ok, "send Truck throttleInput 1", "send Truck steerInput -0.5");
		VehicleController vc = O("Truck").GetComponent<VehicleController>();
		Assert.Equal(1, vc.throttleInput);
		Assert.Equal(-0.5f, vc.steerInput);
		// An unlit checkpoint rejects entry, so checkpoints must be reached in order.
		Assert.StartsWith("error", FactoryScene.Command("enter CheckPoint1"));
		Run("enter CheckPoint0");
		Assert.False(O("CheckPoint0").activeSelf);
		Assert.True(O("CheckPoint1").activeSelf);
	}

	[Fact]
	public void ParkingBrakesFixesTheCameraOnceThenTheBayEndsTheLastLevel() {
		// Entering the trigger cuts throttle, applies both brakes, fixes the camera at TruckCamPos
		// and plays the parking animation, and it works once only.
		Play(8, ok, "send Truck throttleInput 1", "enter ActivateTruckAnim", "wait 1");
		VehicleController vc = O("Truck").GetComponent<VehicleController>();
		VehicleCameraController cam = Camera.main.GetComponent<VehicleCameraController>();
		Assert.Equal((0, 1, 1), (vc.throttleInput, vc.brakeInput, vc.handbrakeInput));
		Assert.Equal(VehicleCameraController.Mode.Fixed, cam.mode);
		Assert.Equal(O("TruckCamPos").transform.position.ToString(), cam.transform.position.ToString());
		Assert.True(O("ParkingAnim").GetComponent<Animation>().isPlaying);
		Assert.StartsWith("error", FactoryScene.Command("enter ActivateTruckAnim"));
		// The animation's end releases both brakes and returns the camera to following.
		Run("send ParkingAnim animEnd");
		Assert.Equal((0, 0), (vc.brakeInput, vc.handbrakeInput));
		Assert.Equal(VehicleCameraController.Mode.SmoothFollow, cam.mode);
		Assert.False(O("ParkingAnim").GetComponent<Animation>().isPlaying);
		PlayerPrefs.SetInt("LevelNumber", 8);
		// On the last level the bay shows panels[6] two seconds later, and the saved level stays
		// 8.
		Run("enter Parking", "wait 2");
		Assert.True(panels[6].activeSelf);
		Assert.Equal(8, PlayerPrefs.GetInt("LevelNumber"));
	}

	[Fact]
	public void CameraFollowsBehindAndAboveAndOrbitsWithinItsLimits() {
		// After five seconds the following camera sits 5 above and at z 90.
		Play(8, ok, "wait 5");
		Transform cam = Camera.main.transform;
		Assert.Equal("(0.00, 5.00, 90.00)", cam.position.ToString());
		Camera.main.GetComponent<VehicleCameraController>().mode = VehicleCameraController.Mode.Orbit;
		// Large inputs hit the orbit limits: a pitch of 80 and a distance of 50 one way, and 340
		// and 5 the other.
		Run("axis Mouse Y -100", "axis Mouse ScrollWheel -100", "wait 5");
		Assert.Equal(80, cam.eulerAngles.x, 0.1f);
		Assert.Equal(50, Vector3.Distance(cam.position, O("Truck").transform.position), 0.1f);
		Run("axis Mouse Y 100", "axis Mouse ScrollWheel 100", "wait 5");
		Assert.Equal(340, cam.eulerAngles.x, 0.1f);
		Assert.Equal(5, Vector3.Distance(cam.position, O("Truck").transform.position), 0.1f);
	}

	[Fact]
	public void GlowPulsesMaterialsSwapTaskTextHidesAndGradientShades() {
		// A second and a half into the glow, the emission red is 0.735; the task text hides at
		// five seconds.
		Play(1, ok, "send GameManager buttone", "wait 1.5");
		Assert.Equal(0.735f, O("DoorPart").GetComponent<Renderer>().material.GetColor("_EmissionColor").r, 0.001f);
		Assert.Equal("Finished", O("BaseCar0Frame").GetComponent<Renderer>().material.name);
		Run("wait 3.4");
		Assert.True(O("TaskText").activeSelf);
		Run("wait 0.1");
		Assert.False(O("TaskText").activeSelf);
		// Vertices at heights 0, 10 and 5 get red 0, 255 and 127, so the shade spreads from the
		// lowest to the highest vertex.
		VertexHelper mesh = new VertexHelper();
		foreach (float y in new[] { 0f, 10f, 5f }) {
			mesh.vertices.Add(new UIVertex { position = new Vector3(0, y, 0) });
		}
		O("ObjectiveText").GetComponent<Gradient>().ModifyMesh(mesh);
		Assert.Equal(new byte[] { 0, 255, 127 }, mesh.vertices.Select(v => v.color.r));
	}

	[Fact]
	public void UnreadableLinesPrintOneLineErrorsAndTheRunGoesOn() {
		// Each bad line, including an enter the level doesn't have, answers a single error line,
		// and the next command still runs.
		Play(0);
		foreach (string line in new[] { "fly", "show Nowhere", "wait soon", "send UIManager nothing", "enter Parking" }) {
			Assert.Matches("^error: [^\n]*\n$", FactoryScene.Command(line));
		}
		Assert.Contains("task: 0\n", FactoryScene.Command("show"));
	}
}
