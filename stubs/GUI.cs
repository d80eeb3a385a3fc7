// Stands in for the Unity engine: immediate-mode GUI, input, time, screen and application.
// Each frame keeps what was drawn, so the start can show it; a click the start queues makes a control answer true in the next frame,
// in an event pass of OnGUI before the repaint pass, as in the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
	}

	public static class Application
	{
		// Where the stand-in says what would open, and that the game quit.
		public static TextWriter output = Console.Out;
		public static bool hasQuit;

		public static bool isWebPlayer { get { return false; } }

		public static void OpenURL(string url) { output.WriteLine("[open " + url + "]"); }

		public static void ExternalEval(string script) { output.WriteLine("[eval " + script + "]"); }

		public static void Quit()
		{
			hasQuit = true;
			output.WriteLine("[quit]");
		}
	}

	public static class GUIUtility
	{
		static string copyBuffer = "";

		public static string systemCopyBuffer
		{
			get { return copyBuffer; }
			set
			{
				if (value != copyBuffer)
				{
					Application.output.WriteLine("[clipboard " + value + "]");
				}
				copyBuffer = value;
			}
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public class Event
	{
		public bool isKey;
		public char character;

		public static Event current = new Event();
	}

	// A key that the start holds for one frame, typing a character with it.
	public static class Input
	{
		static string heldKey;

		public static void Hold(string key, char character)
		{
			heldKey = key;
			Event.current.isKey = true;
			Event.current.character = character;
		}

		internal static void Release()
		{
			heldKey = null;
			Event.current.isKey = false;
			Event.current.character = '\0';
		}

		public static bool GetKey(string name) { return name == heldKey; }

		public static bool GetKey(KeyCode key) { return key.ToString().ToLowerInvariant() == heldKey; }

		public static float GetAxis(string axisName) { return 0; }

		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { return new Touch(); }
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
	}

	// What one control showed in a frame: its window, kind, text or texture name, place on the screen, and whether it took clicks.
	public class GUIControl
	{
		public string window;
		public string kind;
		public string text;
		public Rect rect;
		public bool enabled;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled = true;
		public static List<GUIControl> drawn = new List<GUIControl>();
		static List<GUIControl> drawing = new List<GUIControl>();
		static Vector2 origin;
		static string window;
		static string clickText;
		static int clickCount;
		static Vector2 clickPoint;
		static bool clickPending;

		// Click the count-th control that shows this text or texture name.
		public static void Click(string text, int count)
		{
			clickPending = true;
			clickText = text;
			clickCount = count;
		}

		// Click the first control drawn at this screen point.
		public static void Click(Vector2 point)
		{
			clickPending = true;
			clickText = null;
			clickPoint = point;
		}

		internal static void Reset()
		{
			drawn = new List<GUIControl>();
			clickPending = false;
			Input.Release();
		}

		internal static bool eventPending { get { return clickPending || Event.current.isKey; } }

		internal static void BeginPass()
		{
			drawing = new List<GUIControl>();
			enabled = true;
			origin = new Vector2(0, 0);
			window = null;
		}

		internal static void EndPass()
		{
			drawn = drawing;
			clickPending = false;
			Input.Release();
		}

		static bool Draw(string kind, Rect r, string text)
		{
			GUIControl c = new GUIControl();
			c.window = window;
			c.kind = kind;
			c.text = text;
			c.rect = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			c.enabled = enabled;
			drawing.Add(c);
			bool hit = clickPending && (kind == "Button" || kind.StartsWith("Toggle")) && (clickText == null ? c.rect.Contains(clickPoint) : text == clickText && --clickCount == 0);
			clickPending = clickPending && !hit;
			return hit && enabled;
		}

		static string NameOf(Texture image) { return image ? image.name : ""; }

		// Runs the window's function at the window's place on the screen, also when it is opened from inside another window.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Vector2 outerOrigin = origin;
			string outerWindow = window;
			origin = new Vector2(0, 0);
			Draw("Window", clientRect, text);
			origin = new Vector2(clientRect.x, clientRect.y);
			window = text;
			func(id);
			origin = outerOrigin;
			window = outerWindow;
			return clientRect;
		}

		public static bool Button(Rect position, string text) { return Draw("Button", position, text); }

		public static bool Button(Rect position, Texture image) { return Draw("Button", position, NameOf(image)); }

		public static bool Toggle(Rect position, bool value, string text) { return Draw(value ? "Toggle on" : "Toggle off", position, text) ? !value : value; }

		public static void Label(Rect position, string text) { Draw("Label", position, text); }

		public static void Label(Rect position, Texture image) { Draw("Label", position, NameOf(image)); }

		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text); }

		public static void Box(Rect position, Texture image) { Draw("Box", position, NameOf(image)); }

		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text); }
	}
}
