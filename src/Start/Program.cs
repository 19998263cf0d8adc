// The start: what the Unity player does for this game. It registers the scenes, loads the first one (the splash,
// Intro), runs frames and reads typed commands, one a line, until `quit`, the end of input or Application.Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	// a pad's buttons as Input reports them on Android, by joystick button number
	static string[] padButtons = { "a", "b", "", "x", "y", "", "l1", "r1", "", "", "", "start" };

	public static int Main(string[] args)
	{
		string folder = System.Environment.GetEnvironmentVariable("SURF_DATA") ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "surf-game");
		Directory.CreateDirectory(folder);
		Start(Path.Combine(folder, "playerprefs.txt"));
		Run(Console.In, Console.Out);
		return 0;
	}

	/// <summary>A fresh player: its prefs file, the scenes registered, the first scene loaded and its first frame run.</summary>
	public static void Start(string prefsFile)
	{
		EngineLoop.Reset();
		PlayerPrefs.Path = prefsFile;
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		EngineLoop.Frame();
	}

	/// <summary>Reads the commands and runs them; returns at `quit`, the end of input or when the game quit.</summary>
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!Application.hasQuit && (line = input.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			switch (w[0])
			{
				case "quit":
					return;
				case "wait":
					Frames(Mathf.Max(1, Mathf.RoundToInt(Number(w[1]) / Time.FrameStep)));
					break;
				case "tap":
					Input.BeginTouch(0, new Vector2(Number(w[1]), Number(w[2])));
					Frames(1);
					Input.EndTouch(0);
					Frames(1);
					break;
				case "down":
					Input.BeginTouch(int.Parse(w[1]), new Vector2(Number(w[2]), Number(w[3])));
					Frames(1);
					break;
				case "move":
					Input.MoveTouch(int.Parse(w[1]), new Vector2(Number(w[2]), Number(w[3])));
					Frames(1);
					break;
				case "up":
					Input.EndTouch(int.Parse(w[1]));
					Frames(1);
					break;
				case "type":
					if (!TouchScreenKeyboard.Type(line.Trim().Substring(4).Trim()))
						output.WriteLine("no keyboard open");
					Frames(1);
					break;
				case "tilt":
					Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
					break;
				case "pad":
					Input.SetJoystickNames(line.Trim().Substring(3).Trim());
					Frames(1);
					break;
				case "button":
					int button = Array.IndexOf(padButtons, w[1].ToLowerInvariant());
					if (button < 0)
						output.WriteLine("unknown button: " + w[1]);
					else
						Input.PressKey(KeyCode.JoystickButton0 + button);
					Frames(1);
					break;
				case "stick":
					string[] axes = w[1] == "left" ? new string[] { "Horizontal", "Vertical", "Joy1 Axis 1", "Joy1 Axis 2" } : new string[] { "Horizontal2", "Vertical2", "Joy1 Axis 3", "Joy1 Axis 4" };
					Input.SetAxis(axes[0], Number(w[2]));
					Input.SetAxis(axes[1], Number(w[3]));
					Input.SetAxis(axes[2], Number(w[2]));
					Input.SetAxis(axes[3], -Number(w[3]));
					break;
				case "key":
					Input.PressKey(KeyNames.Parse(line.Trim().Substring(4).Trim()));
					Frames(1);
					break;
				case "screen":
					PrintScreen(output);
					break;
				default:
					output.WriteLine("unknown command: " + w[0]);
					break;
			}
		}
	}

	/// <summary>Runs frames, stopping when the game quits.</summary>
	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Application.hasQuit; i++)
			EngineLoop.Frame();
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Whether an element shows something on the screen: a text or a picture, inside the screen (shadows
	/// are left out).</summary>
	static bool Shows(GUIElement e, Rect r)
	{
		if (e.name.EndsWith("drop") || e.name == "Shadow")
			return false;
		if (e is GUIText ? string.IsNullOrEmpty(((GUIText)e).text) : ((GUITexture)e).texture == null || r.width <= 0f || r.height <= 0f)
			return false;
		return r.xMax > 0f && r.yMax > 0f && r.x < Screen.width && r.y < Screen.height;
	}

	/// <summary>Prints each visible text, picture, sprite and GuiController element with its name and screen rectangle.</summary>
	public static void PrintScreen(TextWriter output)
	{
		output.WriteLine("screen " + Application.loadedLevelName + ":");
		foreach (GUIElement e in UnityEngine.Object.FindObjectsOfType(typeof(GUIElement)))
		{
			Rect r = e.GetScreenRect();
			if (!e.enabled || !Shows(e, r) || (e is GUITexture && ((GUITexture)e).texture == null) || InGui(e.gameObject))
				continue;
			string box = Box(r);
			if (e is GUIText)
				output.WriteLine("  text    " + e.name + " \"" + ((GUIText)e).text.Replace("\n", "\\n") + "\" " + box);
			else
				output.WriteLine("  picture " + e.name + " " + box);
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (t.text != "" && (t.renderer == null || t.renderer.enabled))
				output.WriteLine("  text    " + t.name + " \"" + t.text.Replace("\n", "\\n") + "\" " + Box(Seen(t.transform, t.text.Length * 8f, 16f)));
		foreach (SpriteManager m in UnityEngine.Object.FindObjectsOfType(typeof(SpriteManager)))
			foreach (Sprite s in m.sprites)
				if (!s.hidden && Shown(s.client) && !InGui(s.client))
					output.WriteLine("  sprite  " + s.client.name + " " + Box(Seen(s.client.transform, s.width, s.height)));
		foreach (GuiController c in UnityEngine.Object.FindObjectsOfType(typeof(GuiController)))
			foreach (KeyValuePair<string, GuiObject> e in (Dictionary<string, GuiObject>)registered.GetValue(c))
				PrintElement(output, e.Key, e.Value, c.camera);
	}

	static FieldInfo registered = typeof(GuiController).GetField("Registered", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>Whether a text, picture or sprite is part of a GuiController's element (printed by its element's name).</summary>
	static bool InGui(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent(typeof(GuiObject)) != null)
				return true;
		return false;
	}

	/// <summary>A GuiController's element, by the name its controller knows it by: its text, where it shows, and its
	/// picture's box (seen through the controller's camera), where that shows.</summary>
	static void PrintElement(TextWriter output, string name, GuiObject e, Camera camera)
	{
		Rect text = e.Text.GetScreenRect();
		bool hasText = e.Text.enabled && Shows(e.Text, text);
		Vector2 size = e.Image.GetPixelWH();
		Vector3 scale = e.Image.transform.localScale;
		Rect picture = Seen(e.Image.transform, Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), camera);
		bool hasPicture = e.Image.IsActive && picture.xMax > 0f && picture.yMax > 0f && picture.x < Screen.width && picture.y < Screen.height;
		if (hasText || hasPicture)
			output.WriteLine("  gui     " + name + (hasText ? " \"" + e.Text.text.Replace("\n", "\\n") + "\"" : "") + " " + Box(hasPicture ? picture : text));
	}

	static string Box(Rect r)
	{
		return string.Format(CultureInfo.InvariantCulture, "[{0:0},{1:0} {2:0}x{3:0}]", r.x, r.y, r.width, r.height);
	}

	static bool Shown(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (!t.gameObject.active)
				return false;
		return true;
	}

	/// <summary>A 3D text's or sprite's box on the screen, through the camera given, else the camera above it (the HUD's),
	/// else the main camera.</summary>
	static Rect Seen(Transform t, float width, float height, Camera camera = null)
	{
		for (Transform p = t; p != null && camera == null; p = p.parent)
			camera = p.camera;
		Vector3 at = (camera ?? Camera.main).WorldToScreenPoint(t.position);
		return new Rect(at.x - width * 0.5f, at.y - height * 0.5f, width, height);
	}
}
