// Part of the plain Unity stand-in: UnityEngine's Input (state the host or a test sets), KeyCode, Touch and Event for OnGUI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha7 = 55, Alpha9 = 57,
		A = 97, L = 108, U = 117, V = 118, UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public float deltaTime;
	}

	public enum EventType { MouseDown = 0, KeyDown = 4, KeyUp = 5, Repaint = 7 }

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
	}

	public static class Input
	{
		static HashSet<int> mouse = new HashSet<int>(), mouseDown = new HashSet<int>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => mouse.Contains(button);
		public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// A button name that is not set up gives false here, where Unity throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetButton(string name) => Button(name, keys, buttons);
		public static bool GetButtonDown(string name) => Button(name, keysDown, buttonsDown);
		public static float GetAxis(string name)
		{
			// Arrow keys give -1, 0 or 1 at once here, without the smoothing Unity applies to
			// keyboard axes.
			if (name == "Horizontal") return Direction(KeyCode.RightArrow, KeyCode.LeftArrow, "_X axis", 1);
			if (name == "Vertical") return Direction(KeyCode.UpArrow, KeyCode.DownArrow, "_Y axis", -1);
			// An unknown axis name gives 0 here, where Unity throws an ArgumentException.
			return axes.TryGetValue(name, out float v) ? v : 0;
		}
		public static string[] GetJoystickNames() => (string[])joysticks.Clone();
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
		public static Touch[] touches => (Touch[])touchList.Clone();

		// setters for the host and tests (not Unity API)
		public static void SetMouseButton(int button, bool down) => Set(mouse, mouseDown, button, down);
		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		public static void SetKey(KeyCode key, bool down) => Set(keys, keysDown, key, down);
		public static void SetButton(string name, bool down) => Set(buttons, buttonsDown, name, down);
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetJoystickNames(params string[] names) => joysticks = names;
		public static void SetTouches(params Touch[] touches) => touchList = touches;

		// Unity's default input settings: Submit is the Submit button, Return or a connected pad's button 0;
		// Horizontal and Vertical are the arrow keys, else a connected pad's first stick (its Y axis inverted, as Unity's is).
		static bool Button(string name, HashSet<KeyCode> k, HashSet<string> b)
		{
			return b.Contains(name) || name == "Submit" && (k.Contains(KeyCode.Return) || Pads().Any(pad => b.Contains("joystick " + pad + " button 0")));
		}

		static float Direction(KeyCode plus, KeyCode minus, string padAxis, float sign)
		{
			if (keys.Contains(plus) || keys.Contains(minus)) return (keys.Contains(plus) ? 1 : 0) - (keys.Contains(minus) ? 1 : 0);
			return sign * Pads().Select(pad => GetAxis(pad + padAxis)).FirstOrDefault(v => v != 0);
		}

		static IEnumerable<int> Pads() => Enumerable.Range(1, joysticks.Length);

		static void Set<T>(HashSet<T> held, HashSet<T> down, T item, bool pressed)
		{
			if (pressed && held.Add(item)) down.Add(item);
			if (!pressed) held.Remove(item);
		}

		internal static Event GuiEvent()
		{
			if (keysDown.Count > 0) return new Event { type = EventType.KeyDown, keyCode = keysDown.First() };
			if (mouseDown.Count > 0) return new Event { type = EventType.MouseDown };
			return new Event { type = EventType.Repaint };
		}

		internal static void EndFrame()
		{
			mouseDown.Clear(); keysDown.Clear(); buttonsDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			mouse.Clear(); keys.Clear(); buttons.Clear(); axes.Clear();
			joysticks = new string[0]; touchList = new Touch[0]; mousePosition = Vector3.zero;
		}
	}
}
