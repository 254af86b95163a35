using UnityEngine;

public class PlayerController : MonoBehaviour {

	public GameObject crossHair;
	public GameObject planeBtn;

	// Shows the button that turns the robot back into the plane.
	public void EnablePlaneButton(){
		planeBtn.SetActive (true);
	}
}
