// Stand-in of the Unity engine (not Unity's code): touches, keys, mouse, accelerometer and pads. The start or a test
// sets them (BeginTouch, MoveTouch, EndTouch, PressKey, SetAxis, acceleration, joystick names) before a frame.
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

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static List<Touch> current = new List<Touch>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];
		static float lastTapTime = -10f;
		static Vector2 lastTapPosition;
		static int lastTapCount;

		public static Vector3 acceleration { get; set; }

		internal static void Reset()
		{
			current.Clear();
			down.Clear();
			held.Clear();
			axes.Clear();
			joysticks = new string[0];
			lastTapTime = -10f;
			lastTapCount = 0;
			acceleration = new Vector3(0f, 0f, -1f);
		}

		public static Touch[] touches
		{
			get { return current.ToArray(); }
		}

		public static int touchCount
		{
			get { return current.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static Vector3 mousePosition
		{
			get
			{
				int i = Index(0);
				return i < 0 ? (Vector3)lastTapPosition : (Vector3)current[i].position;
			}
		}

		public static bool GetMouseButtonDown(int button)
		{
			int i = Index(button);
			return i >= 0 && current[i].phase == TouchPhase.Began;
		}

		public static bool GetMouseButton(int button)
		{
			int i = Index(button);
			return i >= 0 && current[i].phase != TouchPhase.Ended && current[i].phase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonUp(int button)
		{
			int i = Index(button);
			return i >= 0 && current[i].phase == TouchPhase.Ended;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyNames.Parse(name));
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyNames.Parse(name));
		}

		public static float GetAxis(string axisName)
		{
			float v;
			// An axis that was never set reads 0 here, while Unity throws an ArgumentException for
			// an axis missing from its input settings.
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static string[] GetJoystickNames()
		{
			return (string[])joysticks.Clone();
		}

		/// <summary>Connects game pads by their joystick names.</summary>
		public static void SetJoystickNames(params string[] names)
		{
			joysticks = names;
		}

		/// <summary>Holds an axis (a pad's stick) at a value until it is set again.</summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>A key or pad button pressed for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			down.Add(key);
			held.Add(key);
		}

		static int Index(int fingerId)
		{
			return current.FindIndex(t => t.fingerId == fingerId);
		}

		public static void BeginTouch(int fingerId, Vector2 position)
		{
			int taps = 1;
			// The tap count comes from this stub's own rule, not from the device: a touch that
			// begins within 0.3 s and 40 units of the last ended touch gets that touch's count
			// plus one.
			if (Time.realtimeSinceStartup - lastTapTime < 0.3f && Vector2.Distance(position, lastTapPosition) < 40f)
				taps = lastTapCount + 1;
			Touch t = new Touch();
			t.fingerId = fingerId;
			t.position = position;
			t.tapCount = taps;
			t.phase = TouchPhase.Began;
			Set(t);
		}

		public static void MoveTouch(int fingerId, Vector2 position)
		{
			int i = Index(fingerId);
			if (i < 0)
				return;
			Touch t = current[i];
			t.deltaPosition = position - t.position;
			t.position = position;
			if (t.phase != TouchPhase.Began)
				t.phase = TouchPhase.Moved;
			current[i] = t;
		}

		public static void EndTouch(int fingerId)
		{
			int i = Index(fingerId);
			if (i < 0)
				return;
			Touch t = current[i];
			t.phase = TouchPhase.Ended;
			t.deltaPosition = Vector2.zero;
			current[i] = t;
			lastTapTime = Time.realtimeSinceStartup;
			lastTapPosition = t.position;
			lastTapCount = t.tapCount;
		}

		static void Set(Touch t)
		{
			int i = Index(t.fingerId);
			if (i < 0)
				current.Add(t);
			else
				current[i] = t;
		}

		internal static void EndFrame()
		{
			current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < current.Count; i++)
			{
				Touch t = current[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				current[i] = t;
			}
			// A key given by PressKey stays held for that frame only, while a real key stays down
			// in Unity until it is released.
			held.ExceptWith(down);
			down.Clear();
		}
	}
}
