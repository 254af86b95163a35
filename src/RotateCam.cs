/*
 * Orbits the camera about its target in the horizontal plane, keeping its height: StartRotation
 * arms a countdown, and each Update while time remains turns the offset and faces the target.
 */
using UnityEngine;

public class RotateCam : MonoBehaviour {

	public Transform target;
	public float rotationSpeed = 60f;
	public float rotationTime = 6f;
	float timeLeft;

	// Turns the camera about the target for the length of the transformation.
	public void StartRotation(){
		timeLeft = rotationTime;
	}

	void Update(){
		if (timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			// At 60 degrees a second and 0.02 s frames this is 1.2 degrees a frame, so six
			// seconds, 300 frames, make a full 360.
			float angle = rotationSpeed * Time.deltaTime * Mathf.Deg2Rad;
			Vector3 offset = transform.position - target.position;
			transform.position = target.position + new Vector3 (offset.x * Mathf.Cos (angle) + offset.z * Mathf.Sin (angle), offset.y,
				offset.z * Mathf.Cos (angle) - offset.x * Mathf.Sin (angle));
			transform.LookAt (target.position);
		}
	}
}
