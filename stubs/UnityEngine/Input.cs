// Stand-in for Unity's Input: one touch and the keys pressed this frame, fed by player/ before
// each frame. The mouse is never pressed here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Vector2 lastTouch;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static bool GetMouseButtonDown(int button) { return false; }

		public static bool GetMouseButtonUp(int button) { return false; }

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		/// <summary>
		/// By Unity's key name, "p" or "a".
		/// </summary>
		public static bool GetKeyDown(string name)
		{
			KeyCode key;
			return Enum.TryParse(name, true, out key) && GetKeyDown(key);
		}

		/// <summary>
		/// The touch for the next frame, in screen pixels.
		/// </summary>
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch();
			touch.phase = phase;
			touch.position = position;
			touch.deltaPosition = phase == TouchPhase.Began ? new Vector2(0f, 0f) : position - lastTouch;
			lastTouch = position;
			touches.Clear();
			touches.Add(touch);
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		/// <summary>
		/// Touches and key presses last one frame.
		/// </summary>
		internal static void EndFrame()
		{
			touches.Clear();
			keysDown.Clear();
		}
	}
}
