// Stand-in for UnityEngine.Input (engine API, not the engine): keys, virtual axes and buttons, the
// mouse, touches and acceleration, all set by the host for the frames to come.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public partial struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static partial class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly List<KeyCode> s_PendingTaps = new List<KeyCode>();
		static readonly List<KeyCode> s_Tapped = new List<KeyCode>();
		static readonly Queue<(Vector2 pos, bool down)> s_PointerSteps = new Queue<(Vector2, bool)>();
		static bool s_PointerHeld;
		static bool s_PointerDownThisFrame;
		static bool s_PointerUpThisFrame;
		static Vector2 s_PointerGui;
		static Vector2 s_PreviousPointerGui;
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);

		/// Virtual buttons and axes as the project's input settings name them.
		static readonly Dictionary<string, KeyCode[]> s_Buttons = new Dictionary<string, KeyCode[]>
		{
			{ "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
			{ "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
			{ "Jump", new[] { KeyCode.Space } },
			{ "Submit", new[] { KeyCode.Return } },
			{ "Cancel", new[] { KeyCode.Escape } },
		};

		static readonly Dictionary<string, (KeyCode[] neg, KeyCode[] pos)> s_Axes = new Dictionary<string, (KeyCode[], KeyCode[])>
		{
			{ "Horizontal", (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }) },
			{ "Vertical", (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }) },
		};

		// ---- what the host feeds ----

		/// The key is down for the next frame and up the one after.
		public static void Tap(KeyCode key)
		{
			s_PendingTaps.Add(key);
		}

		public static void Hold(KeyCode key)
		{
			s_Held.Add(key);
		}

		public static void Release(KeyCode key)
		{
			s_Held.Remove(key);
		}

		/// A press and release at a point given in GUI coordinates (origin top left): a mouse click, or
		/// a touch on phones.
		public static void Click(float x, float y)
		{
			s_PointerSteps.Enqueue((new Vector2(x, y), true));
			s_PointerSteps.Enqueue((new Vector2(x, y), false));
		}

		/// A drag from one point to another over several frames.
		public static void Swipe(float x1, float y1, float x2, float y2, int steps = 5)
		{
			for (int i = 0; i < steps; i++)
			{
				s_PointerSteps.Enqueue((Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), (float)i / steps), true));
			}
			s_PointerSteps.Enqueue((new Vector2(x2, y2), false));
		}

		static bool IsPhone
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		internal static void BeginFrame()
		{
			var previous = new HashSet<KeyCode>(s_Held);
			foreach (KeyCode key in s_Tapped)
			{
				s_Held.Remove(key);
			}
			s_Tapped.Clear();
			foreach (KeyCode key in s_PendingTaps.ToArray())
			{
				if (!previous.Contains(key) && !s_Tapped.Contains(key))
				{
					s_Held.Add(key);
					s_Tapped.Add(key);
					s_PendingTaps.Remove(key);
				}
			}
			bool wasHeld = s_PointerHeld;
			s_PreviousPointerGui = s_PointerGui;
			if (s_PointerSteps.Count > 0)
			{
				(Vector2 pos, bool down) step = s_PointerSteps.Dequeue();
				s_PointerGui = step.pos;
				s_PointerHeld = step.down;
			}
			s_PointerDownThisFrame = s_PointerHeld && !wasHeld;
			s_PointerUpThisFrame = !s_PointerHeld && wasHeld;
			if (s_PointerHeld)
			{
				s_Held.Add(KeyCode.Mouse0);
			}
			else
			{
				s_Held.Remove(KeyCode.Mouse0);
			}
			s_Down.Clear();
			s_Up.Clear();
			s_Down.UnionWith(s_Held.Except(previous));
			s_Up.UnionWith(previous.Except(s_Held));
			if (IsPhone && (s_PointerHeld || s_PointerUpThisFrame))
			{
				Vector2 pos = ToScreen(s_PointerGui);
				// At most one touch is built per frame, and its tapCount is always 1, unlike
				// Unity, which reports every finger and counts repeated quick taps.
				s_Touches = new[]
				{
					new Touch
					{
						position = pos,
						deltaPosition = s_PointerDownThisFrame ? Vector2.zero : pos - ToScreen(s_PreviousPointerGui),
						deltaTime = Time.deltaTime,
						tapCount = 1,
						phase = s_PointerDownThisFrame ? TouchPhase.Began : s_PointerUpThisFrame ? TouchPhase.Ended
							: s_PointerGui == s_PreviousPointerGui ? TouchPhase.Stationary : TouchPhase.Moved,
					},
				};
			}
			else
			{
				s_Touches = new Touch[0];
			}
		}

		static Vector2 ToScreen(Vector2 gui)
		{
			return new Vector2(gui.x, Screen.height - gui.y);
		}

		/// The GUI events of this frame, between Layout and Repaint.
		internal static IEnumerable<Event> GuiEvents()
		{
			var events = new List<Event>();
			if (s_PointerDownThisFrame)
			{
				events.Add(new Event(EventType.MouseDown) { mousePosition = s_PointerGui });
			}
			else if (s_PointerHeld && s_PointerGui != s_PreviousPointerGui)
			{
				events.Add(new Event(EventType.MouseDrag) { mousePosition = s_PointerGui });
			}
			if (s_PointerUpThisFrame)
			{
				events.Add(new Event(EventType.MouseUp) { mousePosition = s_PointerGui });
			}
			foreach (KeyCode key in s_Down.Where(k => k != KeyCode.Mouse0))
			{
				events.Add(new Event(EventType.KeyDown) { mousePosition = s_PointerGui });
			}
			foreach (KeyCode key in s_Up.Where(k => k != KeyCode.Mouse0))
			{
				events.Add(new Event(EventType.KeyUp) { mousePosition = s_PointerGui });
			}
			return events;
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_PendingTaps.Clear();
			s_Tapped.Clear();
			s_PointerSteps.Clear();
			s_PointerHeld = s_PointerDownThisFrame = s_PointerUpThisFrame = false;
			s_Touches = new Touch[0];
			acceleration = new Vector3(0f, 0f, -1f);
		}

		// ---- what the scripts read ----

		public static bool GetKey(KeyCode key)
		{
			return s_Held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		static KeyCode[] Button(string name)
		{
			if (!s_Buttons.TryGetValue(name, out KeyCode[] keys))
			{
				throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
			}
			return keys;
		}

		public static bool GetButton(string name)
		{
			return Button(name).Any(GetKey);
		}

		public static float GetAxis(string name)
		{
			if (!s_Axes.TryGetValue(name, out (KeyCode[] neg, KeyCode[] pos) axis))
			{
				throw new ArgumentException("Input Axis " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
			}
			// The result jumps straight to -1, 0 or 1, like GetAxisRaw, unlike Unity's GetAxis,
			// which ramps keyboard axes with sensitivity and gravity. With both Left and Right
			// held, the result is 1 - 1 = 0.
			return (axis.pos.Any(GetKey) ? 1f : 0f) - (axis.neg.Any(GetKey) ? 1f : 0f);
		}

		public static bool GetMouseButton(int button)
		{
			// Buttons 1 and 2 always read false here, even when KeyCode.Mouse1 is held through
			// Hold, unlike Unity, which reports the right and middle mouse buttons.
			return button == 0 && s_PointerHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_PointerDownThisFrame;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_PointerUpThisFrame;
		}

		public static Vector3 mousePosition
		{
			get { return ToScreen(s_PointerGui); }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
	}
}
