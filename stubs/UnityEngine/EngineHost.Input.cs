// Stand-in for the Unity engine: the host's input side of EngineHost (screen size, keys, touches, mouse, pointer over UI).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>Screen.width / Screen.height (and so Camera.aspect).</summary>
		public static void SetScreen(int w, int h)
		{
			Screen.s_Width = w;
			Screen.s_Height = h;
		}

		/// <summary>Holds or releases a key from the next frame on; GetKeyDown / GetKeyUp are true in the first frame that sees the change.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				Input.s_KeysHeld.Add(key);
			}
			else
			{
				Input.s_KeysHeld.Remove(key);
			}
		}

		/// <summary>
		/// The touches of the next frame (none clears them). After that frame they roll on by themselves:
		/// Ended and Canceled touches are gone, Began and Moved ones become Stationary with no delta,
		/// until the host sets new ones.
		/// </summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		/// <summary>Input.mousePosition and whether button 0 is held; GetMouseButtonDown / Up follow the change.</summary>
		public static void SetMouse(Vector3 position, bool button0Held)
		{
			Input.s_MousePosition = position;
			Input.s_MouseHeld = button0Held;
		}

		/// <summary>What EventSystem.IsPointerOverGameObject(pointerId) answers (pointer id = finger id; -1 is the mouse).</summary>
		public static void SetPointerOverUI(int pointerId, bool overUI)
		{
			if (overUI)
			{
				EventSystem.s_PointersOverUI.Add(pointerId);
			}
			else
			{
				EventSystem.s_PointersOverUI.Remove(pointerId);
			}
		}

		/// <summary>Keeps this frame's held state as the previous frame's and rolls the touches on.</summary>
		static partial void EndInputFrame()
		{
			Input.s_KeysHeldLastFrame.Clear();
			Input.s_KeysHeldLastFrame.UnionWith(Input.s_KeysHeld);
			Input.s_MouseHeldLastFrame = Input.s_MouseHeld;

			List<Touch> next = new List<Touch>();
			foreach (Touch touch in Input.s_Touches)
			{
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					continue;
				}
				Touch rolled = touch;
				rolled.phase = TouchPhase.Stationary;
				rolled.deltaPosition = Vector2.zero;
				next.Add(rolled);
			}
			Input.s_Touches = next.ToArray();
		}

		/// <summary>Screen back to its default size, no keys, touches, mouse button or pointer over UI.</summary>
		internal static void ResetInput()
		{
			Screen.s_Width = Screen.DefaultWidth;
			Screen.s_Height = Screen.DefaultHeight;
			Input.s_KeysHeld.Clear();
			Input.s_KeysHeldLastFrame.Clear();
			Input.s_Touches = new Touch[0];
			Input.s_MousePosition = Vector3.zero;
			Input.s_MouseHeld = false;
			Input.s_MouseHeldLastFrame = false;
			EventSystem.s_PointersOverUI.Clear();
		}
	}
}
