/*
 * Carries the damage a gun's bullets deal; Scene starts it at 4.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {

	public float damage;
}
