// Stand-in for Unity's engine (UnityEngine): mouse input driven by the host, touches, immediate-mode GUI. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Mouse button 0 (and "Fire1") as set by Engine.SetMouse; Down/Up hold for the frame in which
	// the held state changed.
	public static class Input
	{
		internal static Vector3 position;
		internal static bool hostHeld;
		static bool held, down, up;

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && down; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && up; }
		public static Touch[] touches { get { return new Touch[0]; } }

		internal static void BeginFrame()
		{
			down = hostHeld && !held;
			up = !hostHeld && held;
			held = hostHeld;
		}

		internal static void Reset()
		{
			position = default(Vector3);
			hostHeld = held = down = up = false;
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out var style)) styles[styleName] = style = new GUIStyle();
			return style;
		}
	}

	// Immediate-mode GUI in screen pixels from the top left; OnGUI runs once per frame.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text, GUIStyle style) { }
		// True when the mouse is released inside the rect in this frame.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Input.GetMouseButtonUp(0) && x >= position.x && x < position.x + position.width
				&& y >= position.y && y < position.y + position.height;
		}
	}
}
