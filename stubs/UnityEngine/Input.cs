// Stand-in for the Unity engine: UnityEngine.Input, keys, touches and mouse as the host feeds them (EngineHost.Input.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		internal static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_KeysHeldLastFrame = new HashSet<KeyCode>();
		internal static Touch[] s_Touches = new Touch[0];
		internal static Vector3 s_MousePosition;
		internal static bool s_MouseHeld;
		internal static bool s_MouseHeldLastFrame;

		/// <summary>True in the frame the key was released.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return !s_KeysHeld.Contains(key) && s_KeysHeldLastFrame.Contains(key);
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		/// <summary>The touch at index (0 to touchCount - 1) of this frame.</summary>
		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		/// <summary>Screen pixels, (0, 0) at the bottom left.</summary>
		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		/// <summary>True while the button is held; the host feeds only button 0.</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_MouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseHeld && !s_MouseHeldLastFrame;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !s_MouseHeld && s_MouseHeldLastFrame;
		}
	}
}
