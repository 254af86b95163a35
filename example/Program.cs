// Flies one short run through the example scene and prints what each step changed.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

PlayerPrefs.SetInt ("gunLevel", 3);
var plane = new Scene ().plane;
var rb = plane.GetComponent<Rigidbody> ();
var fire = plane.fireButton.GetComponent<ButtonHandler> ();
void Say (string what) => Console.WriteLine ($"{Time.time,5:F2} s  {what}");

Say ($"plane mode: fly sound {plane.flyAudio.isPlaying}, gun damage {plane.bullets [0].GetComponent<BulletScript> ().damage}");
plane.planeSlider.value = 0.5f;
Engine.Step (50);
Say ($"throttle 0.5: velocity {rb.velocity}, exhaust {plane.particlesEffectPlane.activeSelf}, jet pitch {plane.jetSource.pitch}");
CrossPlatformInputManager.SetAxis ("Horizontal", 1);
Engine.Step (10);
CrossPlatformInputManager.SetAxis ("Horizontal", 0);
Say ($"turned right: heading {plane.transform.eulerAngles.y}, bank {plane.planeBody.localEulerAngles.z}");
fire.SetDownState ();
Engine.Step (5);
Say ($"fire held: guns {plane.bullets [0].isPlaying}, gun sound {plane.bullets [0].GetComponent<AudioSource> ().isPlaying}");
fire.SetUpState ();
Engine.Step (1);
Say ($"fire let go: guns {plane.bullets [0].isPlaying}");
plane.RobotTransform ();
Say ($"RobotTransform: throttle {plane.planeSlider.value}, kinematic {rb.isKinematic}, transformer at {plane.transformer.transform.position}");
Engine.Step (300);
Say ($"robot: PlaneController on {plane.enabled}, robot controls shown {plane.robotControlles.activeSelf}, kinematic {rb.isKinematic}");
Engine.Step (50);
Say ($"physics back: kinematic {rb.isKinematic}, gravity {rb.useGravity}");
