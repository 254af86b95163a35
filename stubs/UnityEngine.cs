// A plain stand-in for the parts of the Unity engine that the game and example/ call: not Unity.
// Engine.Step runs frames. Behaviours start off: the scene switches on what it has on, once wired.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<Component> components = new ();
		internal static List<(Behaviour behaviour, string method, int frame)> invokes = new ();

		public static void Clear () => (components, invokes, Time.frameCount) = (new (), new (), 0);

		public static void Step (int frames = 1) {
			for (int i = 0; i < frames; i++) {
				Time.frameCount++;
				var due = invokes.FindAll (x => x.frame <= Time.frameCount);
				invokes.RemoveAll (due.Contains);
				due.ForEach (x => x.behaviour.Call (x.method));
				// FixedUpdate runs once each frame here; Unity may run it zero or several times
				// per frame.
				foreach (var method in new [] { "FixedUpdate", "Update" })
					foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
						if (b.enabled && b.gameObject.activeInHierarchy)
							b.Call (method);
			}
		}
	}

	public static class Time {
		/// <summary>
		/// A fixed 0.02 s each frame, unlike Unity, where deltaTime follows the frame rate.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static int frameCount { get; internal set; }
		public static float time => frameCount * deltaTime;
	}

	public class Object {
		/// <summary>
		/// True for any non-null object, unlike Unity, where a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool (Object o) => o is not null;
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public bool CompareTag (string tag) => gameObject.tag == tag;
	}

	public class Behaviour : Component {
		/// <summary>
		/// Starts false, unlike Unity, where a newly added component is enabled.
		/// </summary>
		bool on;

		public bool enabled {
			get => on;
			set {
				if (on != value)
					Call ((on = value) ? "OnEnable" : "OnDisable");
			}
		}

		internal void Call (string method, params object[] args) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) =>
			Engine.invokes.Add ((this, methodName, Time.frameCount + (int) MathF.Round (time / Time.deltaTime)));
	}

	public class GameObject : Object {
		List<Component> components = new ();
		public string tag;
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public GameObject () {
			AddComponent<Transform> ();
		}

		/// <summary>
		/// Calls no OnEnable or OnDisable, unlike Unity's SetActive.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		// A RectTransform takes the place of the Transform, as in Unity.
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			Engine.components.Add (c);
			return c;
		}

		public void SendMessage (string methodName, object value) {
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				b.Call (methodName, value);
		}
	}

	// One set of angles per transform, kept in 0..360; a child's position is its parent's plus its own.
	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new ();
		Vector3 angles;
		public Vector3 localPosition;

		/// <summary>
		/// Setting null throws here, and the old parent keeps the child in its list, unlike Unity.
		/// </summary>
		public Transform parent { get => parentTransform; set => (parentTransform = value).children.Add (this); }

		public Vector3 position {
			// Parent rotation and scale are ignored, unlike Unity.
			get => parent ? parent.position + localPosition : localPosition;
			set => localPosition = parent ? value - parent.position : value;
		}

		public Vector3 eulerAngles {
			get => angles;
			set => angles = new Vector3 (Mathf.Repeat (value.x, 360), Mathf.Repeat (value.y, 360), Mathf.Repeat (value.z, 360));
		}

		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
		public Quaternion rotation { get => new Quaternion { eulerAngles = angles }; set => eulerAngles = value.eulerAngles; }

		public Vector3 forward {
			get {
				var a = angles * Mathf.Deg2Rad;
				return new Vector3 (Mathf.Sin (a.y) * Mathf.Cos (a.x), -Mathf.Sin (a.x), Mathf.Cos (a.y) * Mathf.Cos (a.x));
			}
		}

		public Transform GetChild (int index) => children [index];

		public void LookAt (Vector3 worldPosition) {
			var d = worldPosition - position;
			eulerAngles = new Vector3 (-MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)), MathF.Atan2 (d.x, d.z), 0) * (1 / Mathf.Deg2Rad);
		}
	}

	public class RectTransform : Transform {}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 zero => new ();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new (a.x * d, a.y * d, a.z * d);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180;
		public static float Abs (float f) => MathF.Abs (f);
		public static float Sin (float f) => MathF.Sin (f);
		public static float Cos (float f) => MathF.Cos (f);
		public static float Repeat (float t, float length) => t - MathF.Floor (t / length) * length;
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float LerpAngle (float a, float b, float t) {
			float delta = Repeat (b - a, 360);
			return a + (delta > 180 ? delta - 360 : delta) * Clamp (t, 0, 1);
		}
	}

	public enum ForceMode { Acceleration }
	public enum RigidbodyInterpolation { None, Interpolate }

	/// <summary>
	/// Nothing moves the transform by velocity or applies gravity here, unlike Unity's physics.
	/// </summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public RigidbodyInterpolation interpolation;

		// ForceMode.Acceleration, the one mode called: the acceleration over one physics step.
		public void AddForce (Vector3 force, ForceMode mode) => velocity += force * Time.deltaTime;
	}

	public class Collider : Component {}

	public class CapsuleCollider : Collider {
		public int direction;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		// The nearest sphere on a layer in the mask that the ray, a unit direction, enters within maxDistance.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = default;
			bool found = false;
			foreach (var s in Engine.components.OfType<SphereCollider> ()) {
				var c = s.transform.position - origin;
				float along = Vector3.Dot (c, direction), depth = s.radius * s.radius - Vector3.Dot (c, c) + along * along;
				float enter = along - MathF.Sqrt (depth);
				if (s.gameObject.activeInHierarchy && (layerMask & 1 << s.gameObject.layer) != 0 && depth >= 0 && enter >= 0 && enter <= maxDistance) {
					maxDistance = enter;
					hitInfo.point = origin + direction * enter;
					found = true;
				}
			}
			return found;
		}
	}

	public class Camera : Behaviour {
		public float farClipPlane = 1000;
		public static Camera main => Engine.components.OfType<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera"));

		// A pinhole camera with Unity's default 60 degree field of view on an 800 x 600 screen.
		public Vector3 WorldToScreenPoint (Vector3 position) {
			var a = transform.eulerAngles * Mathf.Deg2Rad;
			var d = position - transform.position;
			float x = d.x * Mathf.Cos (a.y) - d.z * Mathf.Sin (a.y), z = d.x * Mathf.Sin (a.y) + d.z * Mathf.Cos (a.y);
			float y = d.y * Mathf.Cos (a.x) + z * Mathf.Sin (a.x);
			z = z * Mathf.Cos (a.x) - d.y * Mathf.Sin (a.x);
			float f = 300 / MathF.Tan (30 * Mathf.Deg2Rad);
			return new Vector3 (400 + f * x / z, 300 + f * y / z, z);
		}
	}

	public class Animator : Behaviour {
		public float speed = 1;
		public string trigger;
		public void SetTrigger (string name) => trigger = name;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		public struct EmissionModule {}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public bool isPlaying;
		public AudioClip oneShot;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		public void PlayOneShot (AudioClip clip) => oneShot = clip;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept only in memory, unlike Unity, which saves them between runs.
		/// </summary>
		static Dictionary<string, int> ints = new ();
		public static int GetInt (string key) => ints.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => ints [key] = value;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class HideInInspector : Attribute {}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {}

	public class Slider : Behaviour {
		float current;
		public Action<float> onValueChanged;

		public float value {
			get => current;
			// No clamp to the slider's range, unlike Unity, where the value stays within min and
			// max, 0 to 1 by default.
			set {
				if (current != value)
					onValueChanged?.Invoke (current = value);
			}
		}
	}
}
