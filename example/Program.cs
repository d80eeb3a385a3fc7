// The start of Real Sudoku3D: it does the engine's part with the game's own classes. It builds the scene the
// scripts look up by name (blank placeholders for the art), runs the stand-in's player loop, and takes typed
// commands, one a line, each running a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Game seconds per frame for the single-step commands; Player.Frame scales this by
	/// Time.timeScale when it advances Time.time.
	/// </summary>
	const float FrameTime = 0.02f;

	public static int Main()
	{
		return Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Reads commands until a script has quit the application, the input ends, or a line reads
	/// quit. hasQuit is tested before each read, so a quit during a frame stops the loop without
	/// reading further. The result is always 0.
	/// </summary>
	public static int Run(TextReader input, TextWriter output)
	{
		Begin(output);
		string line;
		while (!Application.hasQuit && (line = input.ReadLine()) != null && line.Trim() != "quit")
		{
			Do(line, output);
		}
		return 0;
	}

	// Builds the scene, wakes it and runs the first frame.
	public static void Begin(TextWriter output)
	{
		// Reset empties any previous scene, timers and GUI state, so Begin can build a fresh game
		// more than once in one process.
		Player.Reset();
		Application.output = output;
		new GameObject("Grid").AddComponent(typeof(GridClass));
		GameObject gui = new GameObject("GUI");
		gui.AddComponent(typeof(GUIText));
		GUIClass guiClass = (GUIClass)gui.AddComponent(typeof(GUIClass));
		// Every public Texture2D field of GUIClass gets a placeholder named after the field.
		// GUI.Button with a texture records the texture's name as its text, so a picture button
		// can be clicked with click and the field name. This runs before Load, so the textures are
		// in place when GUIClass gets Awake.
		foreach (FieldInfo f in typeof(GUIClass).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType == typeof(Texture2D))
			{
				f.SetValue(guiClass, Placeholder(f.Name));
			}
		}
		GameObject helper = new GameObject("Helper");
		helper.AddComponent(typeof(ClipboardClass));
		helper.AddComponent(typeof(Popup));
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.name = "Cube";
		cube.AddComponent(typeof(CubeClass));
		new GameObject("CubeSelector");
		new GameObject("NumberTarget");
		new GameObject("GridLight");
		new GameObject("Main Camera").AddComponent(typeof(Camera));
		// Nine number symbols, EN1 to EN9, each with Cap 1 and Cap 2 children. Show reads a number
		// from the third character of its symbol's name and a note from its Cap 1 layer, so these
		// names must keep this form.
		for (int i = 1; i <= 9; i++)
		{
			GameObject symbol = GameObject.CreatePrimitive(PrimitiveType.Cube);
			symbol.name = "EN" + i;
			foreach (string cap in new string[] { "Cap 1", "Cap 2" })
			{
				GameObject c = GameObject.CreatePrimitive(PrimitiveType.Cube);
				c.name = cap;
				c.transform.parent = symbol.transform;
			}
		}
		// Load sends Awake to every behaviour added above, after all the objects exist, so lookups
		// by name succeed. The first Frame then sends Start and draws the GUI once, so look and
		// click have a drawn list to work on.
		Player.Load();
		Player.Frame(FrameTime);
	}

	// A blank texture named after its field: the big images as GUIClass sizes them, buttons small.
	static Texture2D Placeholder(string field)
	{
		// For a field such as backgroundImage, the text before the first "Image" names the static
		// fields backgroundImageWidth and backgroundImageHeight, read with a null target. A field
		// that starts with Image, lacks it, or has no matching width field gets 100 by 40.
		int imageAt = field.IndexOf("Image");
		FieldInfo width = imageAt > 0 ? typeof(GUIClass).GetField(field.Substring(0, imageAt) + "ImageWidth") : null;
		FieldInfo height = imageAt > 0 ? typeof(GUIClass).GetField(field.Substring(0, imageAt) + "ImageHeight") : null;
		Texture2D texture = width != null ? new Texture2D((int)width.GetValue(null), (int)height.GetValue(null)) : new Texture2D(100, 40);
		texture.name = field;
		return texture;
	}

	public static void Do(string line, TextWriter output)
	{
		// Words are split on spaces with empty entries removed, so a blank line is ignored without
		// echo and runs no frame.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int number;
		if (words.Length == 0)
		{
			return;
		}
		output.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "look":
				Player.Frame(FrameTime);
				Look(output);
				break;
			case "click":
				// Two integers form a screen point unless a control currently shows the first one
				// as text, so a button labelled with a number can still be clicked by name.
				// Otherwise a trailing integer is the count: click OK 2 clicks the second control
				// showing OK, and click OK clicks the first.
				if (words.Length == 3 && int.TryParse(words[1], out number) && int.TryParse(words[2], out number) && !Shows(words[1]))
				{
					GUI.Click(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
				}
				else if (words.Length > 2 && int.TryParse(words[words.Length - 1], out number))
				{
					Click(string.Join(" ", words, 1, words.Length - 2), number, output);
				}
				else
				{
					Click(string.Join(" ", words, 1, words.Length - 1), 1, output);
				}
				// The click is only queued; this frame's extra event pass delivers it, so its
				// effects appear in the drawn list the frame leaves behind.
				Player.Frame(FrameTime);
				break;
			case "cube":
				// The words are joined the way makeCubeName builds names, so cube 1 2 3 looks for
				// Cube(1,2,3). The mouse handlers are called directly because Physics.Raycast here
				// never hits anything.
				GameObject cube = GameObject.Find("Cube(" + string.Join(",", words, 1, words.Length - 1) + ")");
				if (cube)
				{
					CubeClass cubeClass = (CubeClass)cube.GetComponent(typeof(CubeClass));
					cubeClass.OnMouseDown();
					cubeClass.OnMouseUp();
				}
				else
				{
					output.WriteLine("no such cube");
				}
				Player.Frame(FrameTime);
				break;
			case "key":
				// The key and its character last one frame, because the GUI pass that ends the
				// frame releases them. With no name an empty key is held, and the character is the
				// first letter of the third word.
				Input.Hold(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2][0] : '\0');
				Player.Frame(FrameTime);
				break;
			case "wait":
				float seconds;
				if (words.Length < 2 || !float.TryParse(words[1], out seconds))
				{
					output.WriteLine("wait SECONDS: SECONDS is a number");
					break;
				}
				// Runs frames of at most one second: wait 2.5 runs frames of 1, 1 and 0.5 seconds,
				// and zero or a negative number runs none.
				for (float left = seconds; left > 0; left -= 1)
				{
					Player.Frame(Math.Min(left, 1));
				}
				break;
			case "show":
				Player.Frame(FrameTime);
				Show(output);
				break;
			default:
				output.WriteLine("commands: look, click TEXT [N], click X Y, cube F L S, key NAME [CHAR], wait SECONDS, show, quit");
				break;
		}
	}

	static bool Shows(string text)
	{
		// Looks only at the controls the previous frame drew.
		return GUI.drawn.Exists(c => c.text == text);
	}

	static void Click(string text, int count, TextWriter output)
	{
		// A click with no matching control is still queued; it is then dropped at the end of the
		// next pass.
		if (!Shows(text))
		{
			output.WriteLine("nothing shows " + text);
		}
		GUI.Click(text, count);
	}

	static void Look(TextWriter output)
	{
		List<string> windows = new List<string>();
		// null stands for controls drawn outside any window, printed first as Screen. Each window
		// then lists the controls drawn inside it, with newlines escaped so each control stays on
		// one line.
		windows.Add(null);
		foreach (GUIControl c in GUI.drawn)
		{
			if (c.kind == "Window")
			{
				windows.Add(c.text);
			}
		}
		foreach (string window in windows)
		{
			output.WriteLine(window == null ? "Screen" : "Window \"" + window + "\"");
			foreach (GUIControl c in GUI.drawn)
			{
				if (c.window == window)
				{
					output.WriteLine("  " + c.kind + " \"" + c.text.Replace("\n", "\\n") + "\" " + c.rect + (c.enabled ? "" : " disabled"));
				}
			}
		}
	}

	// For each face, its levels as rows of slices: a shown number's digit ('!' after it in the error colour),
	// '.' for a shown cube without one, blank for a hidden cube; '*' marks the selected cube.
	static void Show(TextWriter output)
	{
		GridClass grid = (GridClass)GameObject.Find("Grid").GetComponent(typeof(GridClass));
		if (!grid.gridGenerated)
		{
			output.WriteLine("no game yet");
			return;
		}
		for (int f = 1; f <= GridClass.n; f++)
		{
			output.WriteLine("Face " + f);
			for (int l = 1; l <= GridClass.n; l++)
			{
				StringBuilder row = new StringBuilder("  ");
				for (int s = 1; s <= GridClass.n; s++)
				{
					CubeClass cube = grid.GridArray[f, l, s];
					bool shown = cube.gameObject.layer != GridClass.UNITY_LAYER_INVISIBLE;
					// A number counts only on a shown cube whose symbol exists and is not on the
					// invisible layer. Its digit is index 2 of the name, as in EN5 or a copy named
					// EN5(Clone).
					bool hasNumber = shown && cube.numberSymbol && cube.numberSymbol.layer != GridClass.UNITY_LAYER_INVISIBLE;
					bool error = hasNumber && cube.numberSymbol.renderer.material.color == grid.errorColor;
					// Each cube takes two characters, plus a space after every third slice. A
					// shown 5 in the error colour prints 5!, and a selected shown cube without a
					// number prints .*; the error mark wins over the selection mark.
					row.Append(hasNumber ? cube.numberSymbol.name[2] : shown ? '.' : ' ');
					row.Append(error ? '!' : cube.cubeSelected ? '*' : ' ');
					row.Append(s % 3 == 0 ? " " : "");
				}
				output.WriteLine(row);
			}
		}
		if (GridClass.selectedCube)
		{
			CubeClass selected = (CubeClass)GridClass.selectedCube.GetComponent(typeof(CubeClass));
			StringBuilder notes = new StringBuilder("selected " + GridClass.selectedCube.name + ", notes:");
			for (int i = 1; i <= GridClass.n; i++)
			{
				// noteSymbols is read at indexes 1 to n, and a note counts as set when its Cap 1
				// child is on the default layer.
				if (selected.noteSymbols[i] && selected.noteSymbols[i].transform.Find("Cap 1").gameObject.layer == GridClass.UNITY_LAYER_DEFAULT)
				{
					notes.Append(" " + i);
				}
			}
			output.WriteLine(notes);
		}
	}
}
