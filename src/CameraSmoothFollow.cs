/*
 * Has no members; Scene and the tests use only its enabled flag.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {
}
