// A plain stand-in for the parts of Unity's Standard Assets that PlaneController names: not the Standard Assets.
// GetButtonDown and GetButtonUp are true in the one frame after the press or release.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static Dictionary<string, float> axes = new ();
		static Dictionary<string, (bool held, int frame)> buttons = new ();

		public static void Clear () => (axes, buttons) = (new (), new ());

		public static void SetAxis (string name, float value) => axes [name] = value;
		public static float GetAxis (string name) => axes.GetValueOrDefault (name);
		public static void SetButtonDown (string name) => buttons [name] = (true, Time.frameCount + 1);
		public static void SetButtonUp (string name) => buttons [name] = (false, Time.frameCount + 1);
		public static bool GetButton (string name) => buttons.GetValueOrDefault (name).held;
		public static bool GetButtonDown (string name) => buttons.TryGetValue (name, out var b) && b.held && b.frame == Time.frameCount;
		public static bool GetButtonUp (string name) => buttons.TryGetValue (name, out var b) && !b.held && b.frame == Time.frameCount;
	}

	public class ButtonHandler : MonoBehaviour {
		public string Name;
		public void SetDownState () => CrossPlatformInputManager.SetButtonDown (Name);
		public void SetUpState () => CrossPlatformInputManager.SetButtonUp (Name);
	}
}

namespace UnityStandardAssets.Characters.ThirdPerson {
	/// <summary>
	/// Both empty here; the Standard Assets pair turn input into character movement.
	/// </summary>
	public class ThirdPersonUserControl : MonoBehaviour {}
	public class ThirdPersonCharacter : MonoBehaviour {}
}

namespace UnityStandardAssets.Utility {
	/// <summary>
	/// Empty here; the real one makes its object trail a target.
	/// </summary>
	public class SmoothFollow : MonoBehaviour {}
}
