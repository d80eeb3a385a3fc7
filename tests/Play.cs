using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh run of the game: the scripts' static fields as a new process has them, the scene the start builds.
public abstract class Play
{
	protected StringWriter output = new StringWriter();
	protected GridClass grid;
	protected GUIClass gui;

	protected Play()
	{
		Fresh();
		Game.Begin(output);
		grid = (GridClass)GameObject.Find("Grid").GetComponent(typeof(GridClass));
		gui = (GUIClass)GameObject.Find("GUI").GetComponent(typeof(GUIClass));
	}

	/// <summary>
	/// Taken once per process, on the first call to Fresh, and shared by every test after it.
	/// </summary>
	static Dictionary<FieldInfo, object> initial;

	// The scripts' static fields as the type initializers left them, before any run changed them.
	public static void Fresh()
	{
		// The first call must come before any run, or a run's changes would be kept as the
		// starting state.
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in new Type[] { typeof(GridClass), typeof(GUIClass), typeof(CubeClass) })
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					initial[f] = f.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial)
		{
			field.Key.SetValue(null, field.Value);
		}
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Game.Do(command, output);
		}
	}

	protected string Said()
	{
		string said = output.ToString();
		// Clearing the buffer makes the next call return only what was printed after this one.
		output.GetStringBuilder().Clear();
		return said;
	}

	protected void PastTutorial()
	{
		Do("click nextButton", "click nextButton", "click nextButton", "click nextButton", "click closeButton");
	}

	protected void NewGame(string level)
	{
		PastTutorial();
		Do("click Play Game", "click " + level + " Game");
	}

	protected bool Shows(string text)
	{
		// Labels are left out, so a clock or a caption with the same text does not count.
		return GUI.drawn.Exists(c => c.text == text && c.kind != "Label");
	}

	protected bool ShowsWindow(string title)
	{
		return GUI.drawn.Exists(c => c.kind == "Window" && c.text == title);
	}

	protected CubeClass Cube(int f, int l, int s)
	{
		return grid.GridArray[f, l, s];
	}

	// The first cube without a clue, optionally one whose right number is not that.
	protected CubeClass EmptyCube(int notNumber = 0)
	{
		foreach (CubeClass c in grid.GridArray)
		{
			if (c != null && !c.isClue && c.number == 0 && c.numberKey != notNumber)
			{
				return c;
			}
		}
		return null;
	}

	protected void Select(CubeClass c)
	{
		Do("cube " + c.face + " " + c.level + " " + c.slice);
	}

	// The cell of cube (f, l, s) as "show" prints it: its character, then its mark.
	protected string Cell(CubeClass c)
	{
		Do("show");
		string[] lines = Said().Split('\n');
		int face = Array.IndexOf(lines, "Face " + c.face);
		// Each cell is two characters after a two-character indent, with one more character after
		// every group of three. Slice 1 is at 2, slice 4 at 2+6+1=9, and slice 9 at 2+16+2=20.
		int at = 2 + (c.slice - 1) * 2 + (c.slice - 1) / 3;
		// Level l is the l-th line after the "Face f" header.
		return lines[face + c.level].Substring(at, 2);
	}

	protected string Clock()
	{
		return GUI.drawn.Find(c => c.kind == "Label" && c.text.Contains(":")).text;
	}

	protected string ClueMap()
	{
		string map = "";
		foreach (CubeClass c in grid.GridArray)
		{
			// One character per slot of the grid, in the array's own order: a clue's number, or 0
			// for a gap or a non-clue cube.
			map += c != null && c.isClue ? c.numberKey : 0;
		}
		return map;
	}

	protected int Count(Predicate<CubeClass> which)
	{
		int count = 0;
		foreach (CubeClass c in grid.GridArray)
		{
			count += c != null && which(c) ? 1 : 0;
		}
		return count;
	}
}
