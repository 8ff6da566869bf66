// Stand-in for Unity's Input: the mouse (the first finger), key presses and the accelerometer,
// fed by the host program.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static bool mouseDown, mouseWentDown, mouseWentUp;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled = true;
		/// <summary>
		/// The touch count is always 0 here, whereas Unity reports how many fingers are touching
		/// the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch { position = mousePosition, phase = TouchPhase.Stationary }; }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseWentDown; } }
		public static bool anyKey { get { return keysHeld.Count > 0 || mouseDown; } }

		/// <summary>
		/// Only button 0 is tracked in this stub, so buttons 1 and 2 always read false, unlike
		/// Unity, which reports the right and middle buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseWentDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseWentUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) || keysDown.Contains(key); }
		/// <summary>
		/// Always false here, whereas Unity returns true in the frame a key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		/// <summary>
		/// Always 0 here, whereas Unity returns the value of the named input axis.
		/// </summary>
		public static float GetAxis(string axis) { return 0f; }

		// the host's side
		/// <summary>Moves the pointer to a screen position.</summary>
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		/// <summary>Presses or releases the first mouse button (the finger).</summary>
		public static void SetMouseButton(bool down)
		{
			if (down && !mouseDown) mouseWentDown = true;
			if (!down && mouseDown) mouseWentUp = true;
			mouseDown = down;
		}
		/// <summary>A key press seen by GetKeyDown during the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame() { keysDown.Clear(); mouseWentDown = mouseWentUp = false; }
	}
}
