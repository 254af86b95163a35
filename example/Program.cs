// Flies one short run through the example scene and prints what each step changed.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// Stored before the Scene is built; the tests likewise set the level first and expect damage 8 at
// level 3 and 4 at level 2, from the 4 that Scene gives each gun.
PlayerPrefs.SetInt ("gunLevel", 3);
var plane = new Scene ().plane;
var rb = plane.GetComponent<Rigidbody> ();
var fire = plane.fireButton.GetComponent<ButtonHandler> ();
// Runs the frames first, then prints the time at 0.02 s a frame beside the text, which the lambda
// builds only after stepping.
void Step (int frames, Func<string> what) {
	Engine.Step (frames);
	Console.WriteLine ($"{Time.time,5:F2} s  {what ()}");
}

Step (0, () => $"plane mode: fly sound {plane.flyAudio.isPlaying}, gun level 3 damage {plane.bullets [0].GetComponent<BulletScript> ().damage}");
plane.planeSlider.value = 0.5f;
// Fifty frames are one second of flight.
Step (50, () => $"throttle 0.5: velocity {rb.velocity}, exhaust {plane.particlesEffectPlane.activeSelf}, jet pitch {plane.jetSource.pitch}");
CrossPlatformInputManager.SetAxis ("Horizontal", 1);
Step (10, () => $"turned right: heading {plane.transform.eulerAngles.y}, bank {plane.planeBody.localEulerAngles.z}");
// Back to zero, or every later frame would keep turning.
CrossPlatformInputManager.SetAxis ("Horizontal", 0);
fire.SetDownState ();
Step (5, () => $"fire held: guns {plane.bullets [1].isPlaying}, gun sound {plane.bullets [0].GetComponent<AudioSource> ().isPlaying}");
fire.SetUpState ();
Step (1, () => $"fire let go: guns {plane.bullets [1].isPlaying}");
plane.RobotTransform ();
Step (0, () => $"RobotTransform: throttle {plane.planeSlider.value}, kinematic {rb.isKinematic}, transformer at {plane.transformer.transform.position}");
// These 300 frames are six seconds, the time after which the tests expect the robot to have taken
// over.
Step (300, () => $"robot: PlaneController on {plane.enabled}, robot controls shown {plane.robotControlles.activeSelf}");
Step (50, () => $"physics back: kinematic {rb.isKinematic}, gravity {rb.useGravity}");
