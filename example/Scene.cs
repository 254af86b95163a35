// Plays the Unity editor's part: lays out the scene that PlaneController expects, wires its fields
// and switches on what the loaded scene has on, PlaneController last.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds a new world each time it is constructed; plane is the PlaneController it wires up.
/// </summary>
public class Scene {

	public PlaneController plane;

	public Scene () {
		// Clearing drops earlier scenes' components and pending Invoke calls and resets the frame
		// count, so Time.time starts at zero again.
		Engine.Clear ();
		CrossPlatformInputManager.Clear ();

		var vehicle = new GameObject ();
		// The vehicle's children keep this order: index 0 starts inactive, 1 is the body and 2 is
		// spare, and the tests reach them by GetChild index.
		Child (vehicle).SetActive (false);
		var body = Child (vehicle);
		Child (vehicle);
		vehicle.AddComponent<Rigidbody> ().useGravity = false;
		// Direction 2 is the Z axis; the tests expect 1, the Y axis, once the robot takes over.
		vehicle.AddComponent<CapsuleCollider> ().direction = 2;
		vehicle.AddComponent<Animator> ();
		vehicle.AddComponent<AudioSource> ();
		vehicle.AddComponent<ThirdPersonUserControl> ();
		vehicle.AddComponent<ThirdPersonCharacter> ();
		var player = vehicle.AddComponent<PlayerController> ();
		plane = vehicle.AddComponent<PlaneController> ();
		plane.planeBody = body.transform;
		plane.dragonAnimator = body.AddComponent<Animator> ();
		plane.bullets = new [] { Gun (body), Gun (body) };

		// The tag lets Camera.main find this camera.
		var cam = new GameObject { tag = "MainCamera" };
		cam.transform.position = new Vector3 (0, 2, -10);
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraSmoothFollow> ().enabled = true;
		cam.AddComponent<SmoothFollow> ();
		plane.mainCam = cam.transform;
		plane.camScript = cam.AddComponent<RotateCam> ();
		plane.camScript.target = vehicle.transform;
		plane.camScript.enabled = true;

		// The transformer gets two children, which the robot test reads as index 0 and 1.
		plane.transformer = new GameObject ();
		plane.transformer.AddComponent<Animator> ();
		Child (plane.transformer);
		Child (plane.transformer);
		plane.planeTransformer = new GameObject ();
		plane.planeTransformer.AddComponent<Animator> ();
		plane.transAnimPosition = new GameObject ().transform;
		plane.transAnimPosition.position = new Vector3 (0, 1, 3);
		plane.fireButton = Button ("FireBullets");
		plane.missileButton = Button ("FireMissile");
		plane.crossHair = new GameObject ();
		plane.crossHair.AddComponent<RectTransform> ();
		plane.planeSlider = new GameObject ().AddComponent<Slider> ();
		// The stub Slider calls this only when the value changes.
		plane.planeSlider.onValueChanged += plane.PlaneForward;
		plane.fireAudio = new GameObject ().AddComponent<AudioSource> ();
		plane.flyAudio = new GameObject ().AddComponent<AudioSource> ();
		plane.jetSource = new GameObject ().AddComponent<AudioSource> ();
		plane.transformationsound = new AudioClip ();
		// Plain GameObjects for the fields left.
		foreach (var field in typeof (PlaneController).GetFields ())
			if (field.FieldType == typeof (GameObject) && field.GetValue (plane) == null)
				field.SetValue (plane, new GameObject ());
		// Must follow the loop above, which is what gives planeControlles a value.
		plane.disableControlles = new [] { plane.planeControlles, plane.planeSlider.gameObject };
		player.crossHair = plane.crossHair;
		player.planeBtn = plane.planeBtn;
		// These start hidden; the tests expect some of them to be shown later.
		foreach (var hidden in new [] { plane.transformer, plane.planeTransformer, plane.planeBtn, plane.robotControlles, plane.waterImage, plane.waterBubbles })
			hidden.SetActive (false);

		// Enabled last, so OnEnable, which the stub's enabled setter runs, sees the fields set
		// above.
		plane.enabled = true;
	}

	static GameObject Child (GameObject parent) {
		var child = new GameObject ();
		child.transform.parent = parent.transform;
		return child;
	}

	static ParticleSystem Gun (GameObject body) {
		// Each gun is a child of the body with one child of its own, which the fire test moves and
		// then expects back at zero.
		var gun = Child (body);
		Child (gun);
		gun.AddComponent<AudioSource> ();
		gun.AddComponent<BulletScript> ().damage = 4;
		return gun.AddComponent<ParticleSystem> ();
	}

	static GameObject Button (string name) {
		var button = new GameObject ();
		// The Image is enabled here; the start test expects the fire button hidden or this Image
		// turned off.
		button.AddComponent<Image> ().enabled = true;
		button.AddComponent<ButtonHandler> ().Name = name;
		return button;
	}
}
