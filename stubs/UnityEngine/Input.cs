// Stand-in for Unity 4's engine, written from what Cognate's scripts call: input, set by the host for the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only these keys, numbered from 0 in this order, unlike Unity's KeyCode, which has far more
	/// members with character-based values such as 32 for Space.
	/// </summary>
	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Space, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		static HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>(), lastAxes = new Dictionary<string, float>(),
			nextAxes = new Dictionary<string, float>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static bool mouseDown, mouseUp, nextMouseDown, nextMouseUp;
		static Vector3 mouse, nextMouse;
		static Touch[] frameTouches = new Touch[0];
		static List<Touch> nextTouches = new List<Touch>();
		static List<KeyValuePair<GameObject, string>> messages = new List<KeyValuePair<GameObject, string>>();
		static GameObject hovered;

		public static bool GetButtonDown(string name)
		{
			return buttons.Contains(name) || (Axis(axes, name) != 0 && Axis(lastAxes, name) == 0);
		}
		public static float GetAxisRaw(string name) { return Axis(axes, name); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool anyKeyDown { get; private set; }
		/// <summary>
		/// Only button 0 is tracked in this stub, whereas Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return frameTouches; } }

		static float Axis(Dictionary<string, float> from, string name)
		{
			float v;
			return from.TryGetValue(name, out v) ? v : 0;
		}

		// The host's side: each takes effect on the next frame.
		public static void PressButton(string name) { nextButtons.Add(name); }
		public static void SetAxis(string name, float value) { nextAxes[name] = value; }
		public static void HoldKey(KeyCode key) { nextKeys.Add(key); }
		public static void MouseDown(Vector3 at) { nextMouseDown = true; nextMouse = at; }
		public static void MouseUp(Vector3 at) { nextMouseUp = true; nextMouse = at; }
		public static void BeginTouch(Vector2 at) { nextTouches.Add(new Touch { phase = TouchPhase.Began, position = at }); }

		/// <summary>The mouse enters the object (leaving the one it was over).</summary>
		public static void Hover(GameObject go)
		{
			if (hovered == go)
				return;
			Leave();
			hovered = go;
			messages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseEnter"));
		}

		public static void Leave()
		{
			if (hovered != null)
				messages.Add(new KeyValuePair<GameObject, string>(hovered, "OnMouseExit"));
			hovered = null;
		}

		/// <summary>The mouse enters, presses and releases over the object.</summary>
		public static void Click(GameObject go)
		{
			Hover(go);
			messages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseDown"));
			messages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseUpAsButton"));
		}

		internal static void BeginFrame()
		{
			buttons = nextButtons;
			nextButtons = new HashSet<string>();
			lastAxes = axes;
			axes = nextAxes;
			nextAxes = new Dictionary<string, float>();
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			mouseDown = nextMouseDown;
			mouseUp = nextMouseUp;
			nextMouseDown = nextMouseUp = false;
			mouse = nextMouse;
			frameTouches = nextTouches.ToArray();
			nextTouches.Clear();
			GUI.BeginFrame();
			anyKeyDown = buttons.Count > 0 || keys.Count > 0 || mouseDown || axes.Keys.Any(GetButtonDown);
		}

		internal static void SendMouseMessages()
		{
			List<KeyValuePair<GameObject, string>> now = messages;
			messages = new List<KeyValuePair<GameObject, string>>();
			foreach (KeyValuePair<GameObject, string> m in now)
				Engine.SendMessage(m.Key, m.Value);
		}

	}

	public class GUISkin : Object { }

	public static class GUI
	{
		static HashSet<string> clicks = new HashSet<string>(), nextClicks = new HashSet<string>();
		public static GUISkin skin;
		public static int depth;
		/// <summary>The texts drawn in boxes this frame.</summary>
		public static readonly List<string> Boxes = new List<string>();

		public static void Box(Rect position, string text) { Boxes.Add(text); }
		/// <summary>
		/// The rect is ignored: this gives true only when the host clicked this exact label for the
		/// frame, while Unity's GUI.Button tests the mouse against position.
		/// </summary>
		public static bool Button(Rect position, string text) { return clicks.Contains(text); }
		/// <summary>For the host: the button with this label is clicked on the next frame.</summary>
		public static void Click(string label) { nextClicks.Add(label); }

		internal static void BeginFrame()
		{
			Boxes.Clear();
			clicks = nextClicks;
			nextClicks = new HashSet<string>();
		}
	}
}
