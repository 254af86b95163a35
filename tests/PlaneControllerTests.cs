/*
 * Checks PlaneController in the stub engine: each test gets a fresh Scene from the field
 * initializer, drives it with input axes, button states, slider values or direct calls, steps 0.02
 * s frames and asserts on transforms, flags and audio. Hold sets one axis, steps and returns yaw,
 * body bank and pitch, and the axis stays set afterwards. Scene clears the static engine and input
 * state, but PlayerPrefs keeps a gun level from one test for the next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// xunit makes a new instance for each test, so each lays a fresh scene.
public class PlaneControllerTests {

	readonly PlaneController plane = new Scene ().plane;

	(float yaw, float bank, float pitch) Hold (string axis, float value, int frames) {
		CrossPlatformInputManager.SetAxis (axis, value);
		Engine.Step (frames);
		return (plane.transform.eulerAngles.y, plane.planeBody.localEulerAngles.z, plane.transform.eulerAngles.x);
	}

	[Fact]
	public void StartsInPlaneMode () {
		Assert.False (plane.fireButton.activeSelf || plane.fireButton.GetComponent<Image> ().enabled);
		// Switching enabled runs OnDisable and OnEnable through the stub setter, so this checks
		// that enabling again restores the control hidden here and starts the fly sound.
		plane.enabled = false;
		Assert.False (plane.flyAudio.isPlaying);
		plane.disableControlles [0].SetActive (false);
		plane.enabled = true;
		Assert.True (plane.disableControlles [0].activeSelf && plane.flyAudio.isPlaying);
	}

	[Theory]
	[InlineData (3, 8f)]
	[InlineData (2, 4f)]
	public void GunLevelSetsTheDamage (int level, float damage) {
		// PlayerPrefs outlives each Scene, so the level has to be stored before the scene is
		// built.
		PlayerPrefs.SetInt ("gunLevel", level);
		var bullets = new Scene ().plane.bullets;
		Assert.Equal (damage, bullets [0].GetComponent<BulletScript> ().damage);
	}

	[Fact]
	public void SteersBanksAndPitches () {
		// Three frames at full right give yaw 3 and bank 330, that is -30 wrapped into 0..360; the
		// left hold brings yaw back to 0 with bank 20.
		Assert.Equal ((3, 330, 0), Hold ("Horizontal", 1, 3));
		Assert.Equal ((0, 20, 0), Hold ("Horizontal", -1, 3));
		var levelling = Hold ("Horizontal", 0, 1);
		Assert.Equal (18, levelling.bank, 3);
		// An axis of 0.5 must leave all three angles as the levelling frame left them.
		Assert.Equal (levelling, Hold ("Horizontal", 0.5f, 1));
		// After 60 frames up the pitch is 50; after 120 frames down it is 310, that is -50; one
		// frame at rest gives 315.
		Assert.Equal (50, Hold ("Vertical", 1, 60).pitch);
		Assert.Equal (310, Hold ("Vertical", -1, 120).pitch);
		Assert.Equal (315, Hold ("Vertical", 0, 1).pitch, 3);
	}

	[Fact]
	public void ThrottleDrivesAlongTheHeading () {
		// Heading 90 makes the stub's forward (1, 0, 0), so the speed shows up in velocity.x.
		plane.transform.eulerAngles = new Vector3 (0, 90, 0);
		plane.planeSlider.value = 0.5f;
		Engine.Step (10);
		Assert.Equal (1, plane.GetComponent<Rigidbody> ().velocity.x, 3);
		Assert.True (plane.particlesEffectPlane.activeSelf);
		Assert.Equal ((1.1f, 0.5f), (plane.dragonAnimator.speed, plane.jetSource.pitch));
		plane.planeSlider.value = 0;
		Engine.Step (1);
		Assert.False (plane.particlesEffectPlane.activeSelf);
		Assert.Equal (0.6f, plane.dragonAnimator.speed);
	}

	[Fact]
	public void FireButtonRunsTheGuns () {
		var fire = plane.fireButton.GetComponent<ButtonHandler> ();
		var gunSound = plane.bullets [0].GetComponent<AudioSource> ();
		// Each gun's child is moved off zero, so the release check can see it put back.
		foreach (var gun in plane.bullets)
			gun.transform.GetChild (0).localPosition = new Vector3 (0, 0, 5);
		fire.SetDownState ();
		Engine.Step (1);
		Assert.True (plane.bullets [0].isPlaying && plane.bullets [1].isPlaying && gunSound.isPlaying);
		fire.SetUpState ();
		Engine.Step (1);
		Assert.False (plane.bullets [0].isPlaying || plane.bullets [1].isPlaying || gunSound.isPlaying);
		Assert.All (plane.bullets, gun => Assert.Equal (Vector3.zero, gun.transform.GetChild (0).localPosition));
	}

	[Theory]
	[InlineData (9, true)]
	[InlineData (4, false)]
	public void AimsAtWhatTheCameraSees (int layer, bool aims) {
		// The camera sits at (0, 2, -10) facing +z, so this target projects to (400, 300), the
		// screen centre; layer 4 is expected to be outside the aim mask and to leave the crosshair
		// at the origin.
		var target = new GameObject { layer = layer };
		target.AddComponent<SphereCollider> ();
		target.transform.position = new Vector3 (0, 2, 50);
		Engine.Step (1);
		var cross = plane.crossHair.GetComponent<RectTransform> ().position;
		Assert.Equal (aims ? (400, 300) : (0, 0), (cross.x, cross.y));
		Assert.All (plane.bullets, gun => Assert.Equal (aims, gun.transform.eulerAngles.x != 0));
	}

	[Fact]
	public void MissileButtonPlaysItsSound () {
		var missile = plane.missileButton.GetComponent<ButtonHandler> ();
		missile.SetDownState ();
		Engine.Step (2);
		Assert.True (plane.fireAudio.isPlaying);
		missile.SetUpState ();
		Engine.Step (1);
		Assert.False (plane.fireAudio.isPlaying);
	}

	[Fact]
	public void RobotTransformHandsOverToTheRobot () {
		var rb = plane.GetComponent<Rigidbody> ();
		var parts = plane.transformer.transform;
		var cam = plane.mainCam.position;
		plane.transform.eulerAngles = new Vector3 (20, 90, 10);
		plane.planeSlider.value = 0.5f;
		plane.fireButton.GetComponent<ButtonHandler> ().SetDownState ();
		plane.RobotTransform ();
		Assert.Same (plane.transformationsound, plane.GetComponent<AudioSource> ().oneShot);
		Assert.False (plane.disableControlles [0].activeSelf || plane.missileButton.activeSelf || CrossPlatformInputManager.GetButton ("FireBullets"));
		// Expects the transformer at height -0.8, the Rev trigger, the throttle back to zero and
		// the body kinematic, all straight after the call.
		Assert.Equal ((-0.8f, "Rev", 0f, true), (parts.position.y, plane.transformer.GetComponent<Animator> ().trigger, plane.planeSlider.value, rb.isKinematic));
		// After 99 frames the camera has orbited and the transformer's second child is still
		// hidden; a second RobotTransform call on frame 100 is expected to show both children.
		Engine.Step (99);
		Assert.NotEqual (cam, plane.mainCam.position);
		Assert.False (parts.GetChild (1).gameObject.activeSelf);
		Engine.Step (1);
		plane.RobotTransform ();
		Assert.True (parts.GetChild (0).gameObject.activeSelf && parts.GetChild (1).gameObject.activeSelf);
		// 200 more frames, 300 and six seconds in all, finish the hand-over; pitch and bank are
		// expected dropped, leaving yaw 90.
		Engine.Step (200);
		Assert.False (plane.enabled || plane.flyAudio.isPlaying || plane.mainCam.GetComponent<CameraSmoothFollow> ().enabled);
		Assert.True (plane.GetComponent<PlayerController> ().enabled && plane.planeBtn.activeSelf && plane.robotControlles.activeSelf);
		Assert.Equal ((1, new Vector3 (0, 90, 0)), (plane.GetComponent<CapsuleCollider> ().direction, plane.transform.eulerAngles));
		Engine.Step (50);
		Assert.True (rb.useGravity && !rb.isKinematic);
	}

	[Fact]
	public void AirplaneHandsOverAtOneAndAHalfSeconds () {
		plane.RobotTransformPlane ();
		Assert.False (plane.transform.GetChild (2).gameObject.activeSelf);
		Assert.Equal (plane.transAnimPosition.position, plane.planeTransformer.transform.position);
		// Invoke turns 1.5 s into round(1.5 / 0.02) = 75 frames, so at frame 74 the plane is still
		// enabled.
		Engine.Step (74);
		Assert.True (plane.enabled);
		Engine.Step (1);
		Assert.False (plane.enabled);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (5)]
	public void EnableRobotButtonShowsItsButtonAfterTwoSeconds (int i) {
		plane.robotBtn.SetActive (false);
		plane.planeToRobotBtn.SetActive (false);
		plane.EnableRobotButton (i);
		// Two seconds are 100 frames; argument 0 shows robotBtn and 5 shows planeToRobotBtn.
		Engine.Step (99);
		Assert.False (plane.robotBtn.activeSelf || plane.planeToRobotBtn.activeSelf);
		Engine.Step (1);
		Assert.Equal ((i == 0, i != 0), (plane.robotBtn.activeSelf, plane.planeToRobotBtn.activeSelf));
	}

	[Fact]
	public void BankingMovesTheNewBody () {
		var old = plane.planeBody;
		plane.ChangePlaneBody (plane.transform.GetChild (2));
		// One frame at full right banks the new body to 350 and leaves the old one level.
		Assert.Equal (350, Hold ("Horizontal", 1, 1).bank);
		Assert.Equal (0, old.localEulerAngles.z);
	}

	[Theory]
	[InlineData ("seabound", true)]
	[InlineData ("water", false)]
	public void SeaboundTriggerTakesTheViewUnderWater (string tag, bool under) {
		var sea = new GameObject { tag = tag }.AddComponent<SphereCollider> ();
		plane.gameObject.SendMessage ("OnTriggerStay", sea);
		// Only the seabound tag is expected to move the far clip plane, to 350 inside and 50 on
		// exit, and to swap the robot mode button for the water image.
		Assert.Equal ((under ? 350 : 1000, under, !under), (Camera.main.farClipPlane, plane.waterImage.activeSelf, plane.robotModeBtn.activeSelf));
		plane.gameObject.SendMessage ("OnTriggerExit", sea);
		Assert.Equal ((under ? 50 : 1000, false), (Camera.main.farClipPlane, plane.waterImage.activeSelf));
		// With the vehicle's second child inactive, staying in the trigger is expected to leave
		// the robot mode button shown.
		plane.transform.GetChild (1).gameObject.SetActive (false);
		plane.gameObject.SendMessage ("OnTriggerStay", sea);
		Assert.True (plane.robotModeBtn.activeSelf);
	}
}
