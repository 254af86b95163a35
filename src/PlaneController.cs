/*
 * Flies a plane-like vehicle and hands control over to a robot form. Each physics step,
 * FixedUpdate casts a ray from the camera to place the crosshair and aim two bullet emitters. It
 * then calls MUpdate, which reads cross-platform input to fire, yaw and bank the body mesh, pitch
 * within about ±50 degrees, and push the rigidbody forward by the throttle stored through
 * PlaneForward. RobotTransform and RobotTransformPlane set the shared transforming flag, which
 * halts MUpdate, and freeze the body. They then schedule ActuallTransform, which enables the
 * robot's character components and camera follow and disables this component. OnEnable clears the
 * flag and re-shows the controls, so flight resumes when the component is enabled again.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;


public class PlaneController : MonoBehaviour {

	public Animator dragonAnimator;
	public GameObject firePS;

	public Transform planeBody;

	public GameObject planeBtn;
	public GameObject robotBtn;
	public GameObject planeToRobotBtn;

	public GameObject robotControlles;
	public GameObject planeControlles;
	public GameObject AirPlaneControlles;
	public GameObject crossHair;
	public Transform mainCam;
	public float fireRate = 5f;
	public float missileRate = 2f;
	public float rotationSpeedH = 1f;
	public float rotationSpeedV = 1f;
	public float moveSpeed = 500f;
	public float tiltBackSpeed = 5f;
	public float tiltSpeedMesh = 5f;
	public float tiltBackSpeedMesh = 5f;

	public ParticleSystem[] bullets;
	/// <summary>
	/// True while both bullet emitters are playing, so Play and Stop run only when the fire button
	/// changes state rather than every step.
	/// </summary>
	bool airShooting = false;
	ParticleSystem.EmissionModule bulletFireRate;

	public GameObject missile;
	public Slider planeSlider;
	public GameObject transformer;
	public GameObject planeTransformer;

	public GameObject[] disableControlles;

	public GameObject fireButton;
	public GameObject missileButton;
	public AudioSource fireAudio;
	public AudioSource flyAudio;

	public GameObject waterImage;
	public GameObject waterBubbles;

	public GameObject robotModeBtn;
	public RotateCam camScript;

	public AudioClip transformationsound;

	//controller
	ThirdPersonUserControl tpu;
	ThirdPersonCharacter tpc;
	PlayerController playerController;
	Animator anime;
	CapsuleCollider capsuleCollider;
	public float missileSpeedAdjustment = 1f;

	/// <summary>
	/// Layer bitmask that limits what the camera ray in FixedUpdate can hit.
	/// </summary>
	int layerMask = 513;
	RaycastHit hit;

	float h;
	float v;
	float forwardInput;
	GameObject spawnedMissile;

	float nextFireTime;

	/// <summary>
	/// Set by either transform method and cleared only in OnEnable; while true, MUpdate does
	/// nothing and further transform requests are ignored.
	/// </summary>
	bool transforming = false;

	Rigidbody rb;
	AudioSource myAudio;
	bool underWater;
	/// <summary>
	/// Static, so every instance shares one value; it is reset both when flight starts and when the
	/// robot takes over.
	/// </summary>
	public static bool isSharkMode = false;
	[HideInInspector]
	public bool isAirPlaneMode = false;
	public GameObject particlesEffectPlane;
	public AudioSource jetSource;
	public Transform transAnimPosition;

	void OnEnable(){
		tpu = GetComponent<ThirdPersonUserControl>();
		tpc = GetComponent<ThirdPersonCharacter>();
		playerController = GetComponent<PlayerController> ();
		anime = GetComponent<Animator>();
		rb = GetComponent<Rigidbody> ();
		capsuleCollider = GetComponent<CapsuleCollider> ();
		myAudio = GetComponent<AudioSource> ();

		transforming = false;

		EnableAllControlles ();
		SetFireValue ();

		fireButton.GetComponent<Image> ().enabled = false;

		flyAudio.Play();
		fireButton.SetActive (false);
		isSharkMode = false;
	}

	void OnDisable(){
		flyAudio.Stop();
	}

	/// <summary>
	/// Maps the saved gunLevel to the damage of the first emitter only; any level other than 1, 3
	/// or 8 leaves the existing damage unchanged.
	/// </summary>
	void SetFireValue(){
		if (PlayerPrefs.GetInt ("gunLevel") == 3) {
			bullets [0].GetComponent<BulletScript> ().damage = 8f;
		} else if (PlayerPrefs.GetInt ("gunLevel") == 8) {
			bullets [0].GetComponent<BulletScript> ().damage = 6f;
		} else if (PlayerPrefs.GetInt ("gunLevel") == 1) {
			bullets [0].GetComponent<BulletScript> ().damage = 5f;
		}
	}

	void MUpdate(){

		if (transforming == true)
			return;

		if (CrossPlatformInputManager.GetButton ("FireBullets")) {
			if (!airShooting) {
				airShooting = true;
				bullets[0].Play ();
				bullets[1].Play ();
				bullets [0].GetComponent<AudioSource> ().Play ();
			}
		} else {
			if (airShooting) {
				airShooting = false;
				bullets[0].Stop ();
				bullets[1].Stop ();
				bullets [0].GetComponent<AudioSource> ().Stop ();
				// Returns each emitter's first child to its emitter's origin once firing stops.
				bullets [0].transform.GetChild (0).localPosition = Vector3.zero;
				bullets [1].transform.GetChild (0).localPosition = Vector3.zero;
			}
		}

		h = CrossPlatformInputManager.GetAxis("Horizontal");

		// Turning only happens beyond ±0.8. An input such as 0.5 is nonzero, so the body neither
		// turns nor eases back toward level.
		if(h != 0){
				if (h > 0.8f) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + rotationSpeedH, 0);
					// Yaw advances by rotationSpeedH per step, and the mesh's local x and y are
					// zeroed while it banks.
					planeBody.localEulerAngles = new Vector3 (0, 0, planeBody.localEulerAngles.z - tiltSpeedMesh);
				if (!isAirPlaneMode) {
					// This follows the bank step already applied above, so it banks a second time
					// and clamps. Starting from 0 with tiltSpeedMesh 5, z becomes 355, which reads
					// as -5, then -10 after clamping to [-30, 0].
					planeBody.localEulerAngles = new Vector3 (planeBody.localEulerAngles.x, planeBody.localEulerAngles.y, 
						Mathf.Clamp (ClampAngle (planeBody.localEulerAngles.z) - tiltSpeedMesh, -30, 0));
				}
				}
				else if (h < -0.8f) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - rotationSpeedH, 0);
					planeBody.localEulerAngles = new Vector3 (0, 0, planeBody.localEulerAngles.z + tiltSpeedMesh);
				if (!isAirPlaneMode) {
					planeBody.localEulerAngles = new Vector3 (planeBody.localEulerAngles.x, planeBody.localEulerAngles.y, 
						Mathf.Clamp (ClampAngle (planeBody.localEulerAngles.z) + tiltSpeedMesh, 0, 30));
				}
				}
		} else {
				// Eases the bank back to level only when the horizontal axis is exactly zero.
				planeBody.localEulerAngles = new Vector3 (0, 0, Mathf.LerpAngle (planeBody.localEulerAngles.z, 0, Time.deltaTime * tiltBackSpeedMesh));
		}
			
			
		v = CrossPlatformInputManager.GetAxis("Vertical");

		if (v != 0) {
			if (v > 0.8f) {
				// ClampAngle turns a stored 350 into -10, so the pitch limit holds in both
				// directions even though Unity reports angles in 0..360.
				if(ClampAngle(transform.eulerAngles.x) < 50){
				transform.eulerAngles = new Vector3(transform.eulerAngles.x + rotationSpeedV, transform.eulerAngles.y, 0);
				}
			}
			else if (v < -0.8f) {
				if(ClampAngle(transform.eulerAngles.x) > -50){
				transform.eulerAngles = new Vector3(transform.eulerAngles.x - rotationSpeedV, transform.eulerAngles.y, 0);
				}
			}

		} else {
				// With no vertical input, pitch and roll both ease toward zero, while yaw is kept.
				transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (transform.localEulerAngles.x, 0, Time.deltaTime * tiltBackSpeed), transform.localEulerAngles.y,
				Mathf.LerpAngle (transform.localEulerAngles.z, 0, Time.deltaTime * tiltBackSpeed));
		}
		// forwardInput is the throttle stored by PlaneForward. Force is applied only while it is
		// positive, and the exhaust effect is shown only then.
		if(forwardInput > 0){
			particlesEffectPlane.SetActive(true);
			rb.AddForce (transform.forward * moveSpeed * forwardInput * Time.deltaTime, ForceMode.Acceleration);
            
           
		}else{
            particlesEffectPlane.SetActive(false);
        }
        // The animator runs at 0.6 with zero throttle, and the jet sound's pitch equals the
        // throttle, so it is 0 at rest.
        dragonAnimator.speed = 0.6f + forwardInput;
        jetSource.pitch = forwardInput;
        
  


    }

	/// <summary>
	/// Replaces the mesh that MUpdate banks and levels.
	/// </summary>
	public void ChangePlaneBody(Transform tar){
		planeBody = tar;
        
    }

	/// <summary>
	/// When the ray misses, the crosshair and emitter aim keep their last values; steering runs
	/// either way.
	/// </summary>
	void FixedUpdate () {
		if (Physics.Raycast(mainCam.position, mainCam.forward, out hit, 1000.0f, layerMask)) {
			crossHair.GetComponent<RectTransform>().position = mainCam.GetComponent<Camera> ().WorldToScreenPoint (hit.point);
			if (bullets [0] && bullets [1]) {
				bullets [0].transform.LookAt (hit.point);
				bullets [1].transform.LookAt (hit.point);
			}
		}
			MUpdate ();
	}

	/// <summary>
	/// Starts the missile sound on the button press and stops it on release.
	/// </summary>
	void Update(){
        if (CrossPlatformInputManager.GetButtonDown("FireMissile"))
        {
            fireAudio.Play();
        }
        else if (CrossPlatformInputManager.GetButtonUp("FireMissile"))
        {
            fireAudio.Stop();
        }
    }

	/// <summary>
	/// Sequence: freeze the body and play the reverse animation, re-show the transformer's two
	/// children after 2 seconds, and hand over to the robot after 6 seconds.
	/// </summary>
	public void RobotTransform(){
		if (transforming == false) {
			myAudio.PlayOneShot (transformationsound);
			camScript.StartRotation ();
			transforming = true;
			DisableAllControlles ();
			fireButton.SetActive (false);
			missileButton.SetActive (false);
			fireButton.GetComponent<ButtonHandler> ().SetUpState ();
			missileButton.GetComponent<ButtonHandler> ().SetUpState ();
			transform.GetChild (1).gameObject.SetActive (false);
			transformer.transform.GetChild (0).gameObject.SetActive (false);
			transformer.transform.GetChild (1).gameObject.SetActive (false);

			// Places the transformer model 0.8 units below the vehicle, facing the same way.
			transformer.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.8f, transform.position.z);

			transformer.transform.rotation = transform.rotation;

			transformer.SetActive (true);
			transformer.GetComponent<Animator> ().SetTrigger ("Rev");
			planeSlider.value = 0;

			myAudio.Play ();
			// Kinematic keeps physics from moving the body during the animation; ChangeCapsule
			// restores physics one second after the handover.
			rb.isKinematic = true;
			Invoke ("EnableBody", 2f);
			Invoke ("ActuallTransform", 6f);
		}
	}

	/// <summary>
	/// Variant that uses planeTransformer at transAnimPosition, hides child 2 instead of child 1,
	/// skips the camera rotation, and fires both scheduled calls at 1.5 seconds.
	/// </summary>
	public void RobotTransformPlane(){
		if (transforming == false) {
			myAudio.PlayOneShot (transformationsound);

			transforming = true;
			DisableAllControlles ();
			fireButton.SetActive (false);
			missileButton.SetActive (false);
			fireButton.GetComponent<ButtonHandler> ().SetUpState ();
			missileButton.GetComponent<ButtonHandler> ().SetUpState ();
			transform.GetChild (2).gameObject.SetActive (false);

			planeTransformer.transform.position = transAnimPosition.position;

			planeTransformer.transform.rotation = transform.rotation;

			planeTransformer.SetActive (true);
			planeTransformer.GetComponent<Animator> ().SetTrigger ("Rev");
			planeSlider.value = 0;

			myAudio.Play ();
			rb.isKinematic = true;
			Invoke ("EnableBody", 1.5f);
			Invoke ("ActuallTransform", 1.5f);
		}
	}

	void EnableBody(){
		transformer.transform.GetChild (0).gameObject.SetActive (true);
		transformer.transform.GetChild (1).gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides both transformer models and enables the robot's character, input and animator
	/// components. It swaps the plane UI and camera follow for the robot versions, keeps only the
	/// yaw, and then disables this component, which stops the fly sound through OnDisable.
	/// </summary>
	void ActuallTransform(){
		isSharkMode = false;
		transformer.SetActive (false);
		tpc.enabled = true;
		tpu.enabled = true;
		playerController.enabled = true;
		transform.GetChild (0).gameObject.SetActive (true);
		anime.enabled = true;
		robotBtn.SetActive (false);
		playerController.EnablePlaneButton ();
		planeControlles.SetActive (false);
		AirPlaneControlles.SetActive (false);
		rb.interpolation = RigidbodyInterpolation.Interpolate;
		// Direction 1 aligns the capsule collider with the Y axis, making it upright for the
		// standing robot.
		capsuleCollider.direction = 1;
		robotControlles.SetActive (true);
		playerController.crossHair.SetActive (false);
		mainCam.GetComponent<CameraSmoothFollow> ().enabled = false;
		mainCam.GetComponent<SmoothFollow> ().enabled = true;
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		this.enabled = false;
		planeTransformer.SetActive (false);
		Invoke ("ChangeCapsule", 1f);
	}

	void ChangeCapsule(){
		rb.useGravity = true;
		rb.isKinematic = false;
	}

	public void PlaneForward (float inputValue){
		forwardInput = inputValue;
	}

	/// <summary>
	/// An argument of 0 shows robotBtn after 2 seconds; any other value shows planeToRobotBtn
	/// instead.
	/// </summary>
	public void EnableRobotButton(int i){
		if (i == 0) {
			Invoke ("Enable", 2f);
		} else {
			Invoke ("EnablePlane", 2f);
		}
	}

	void Enable(){
		robotBtn.SetActive (true);
	}

	void EnablePlane(){
		planeToRobotBtn.SetActive (true);
	}

	void DisableAllControlles(){
		foreach(GameObject controlle in disableControlles){
				controlle.SetActive (false);
			}
	}

	void EnableAllControlles(){
		foreach(GameObject controlle in disableControlles){
			controlle.SetActive (true);
		}
	}

	/// <summary>
	/// Converts an angle to a signed value by taking its magnitude and shifting anything above 270
	/// down by 360. For example, 300 gives -60, 45 stays 45, and -30 gives 30.
	/// </summary>
	float ClampAngle(float angle)
	{
		angle = Mathf.Abs (angle);
		if(angle > 270)
		{
			angle =angle- 360;
			return angle;
		}
		return angle;
	}

	/// <summary>
	/// While inside a seabound trigger, the far clip plane is set to 350 and the water overlays are
	/// shown. The robot-mode button is hidden if child 1 is active.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.CompareTag ("water")) {
			underWater = true;
		}
		if (other.CompareTag ("seabound")) {
			if (rb) {
				Debug.Log ("in");
			}
			Camera.main.farClipPlane = 350;
			waterBubbles.SetActive(true);
			waterImage.SetActive (true);
			if (transform.GetChild (1).gameObject.activeInHierarchy) {
				robotModeBtn.SetActive (false);
			}
		}

	}

	void OnTriggerExit(Collider other){
		if (other.CompareTag ("water")) {
			underWater = false;
		}
		if (other.CompareTag ("seabound")) {
			if(rb){
				// Restores the far clip plane to 50 only when rb is set; rb is assigned in
				// OnEnable.
				Camera.main.farClipPlane = 50;
			}
				waterBubbles.SetActive(false);
				waterImage.SetActive (false);
			if (transform.GetChild (1).gameObject.activeInHierarchy) {
				robotModeBtn.SetActive (true);
			}
			Debug.Log ("out");
		}
	}
}
