// Stand-in for the engine's Input on a phone: one finger at most (also seen as the mouse, as the engine does
// on a touch screen) and the back key (Escape), both put in by the host through Player.
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	/// <summary>
	/// Only Escape is defined; Unity's KeyCode lists every key.
	/// </summary>
	public enum KeyCode { Escape = 27 }

	public static class Input {

		static bool hasTouch, touchNext;
		static Touch touch, nextTouch;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static Vector3 _mousePosition;

		internal static void SetTouch(Vector2 position, Vector2 delta, TouchPhase phase) {
			nextTouch = new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase, tapCount = 1 };
			touchNext = true;
		}
		internal static void ClearTouch() { touchNext = false; hasTouch = false; }
		internal static void PressKey(KeyCode key) { keysNext.Add(key); }

		internal static void BeginFrame() {
			hasTouch = touchNext;
			touchNext = false;
			if (hasTouch) {
				touch = nextTouch;
				touch.deltaTime = Time.unscaledDeltaTime;
				_mousePosition = new Vector3(touch.position.x, touch.position.y, 0f);
			}
			keysDown.Clear();
			keysDown.UnionWith(keysNext);
			keysNext.Clear();
		}
		internal static void EndFrame() { }

		public static int touchCount { get { return hasTouch ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the one stored touch comes back, even when touchCount is zero.
		/// Unity throws for an index out of range.
		/// </summary>
		public static Touch GetTouch(int index) { return touch; }

		public static Vector3 mousePosition { get { return _mousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && hasTouch && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && hasTouch && touch.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && hasTouch && touch.phase == TouchPhase.Ended; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}
}
