/*
 * Runs Game.Run on scripted command text and checks the printed transcript and static flags. Each
 * test calls Play.Fresh first, then feeds commands through a StringReader and reads what was
 * written to the StringWriter.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TypedSessionShowsTutorialThenMenuThenAnEasyCube()
	{
		string session = "look\nclick nextButton\nclick nextButton\nclick nextButton\nclick nextButton\nclick closeButton\nlook\nclick Play Game\nclick Easy Game\nwait\nwait soon\nshow\nquit\nlook\n";
		StringWriter printed = new StringWriter();
		Play.Fresh();

		int exitCode = Game.Run(new StringReader(session), printed);

		string text = printed.ToString();
		Assert.Equal(0, exitCode);
		Assert.Contains("Window \"Game Tutorial\"", text);
		// Slicing from the close command keeps the tutorial window's text out of the menu checks.
		string menu = text.Substring(text.IndexOf("> click closeButton"));
		foreach (string button in new string[] { "Play Game", "Settings", "Help", "Buy Now", "More Games", "Rate", "About", "Quit" })
		{
			Assert.Contains("Button \"" + button + "\"", menu);
		}
		Assert.Contains("Window \"Real Sudoku3D Lite\"", menu);
		// A non-numeric argument makes wait print its usage line, and the session keeps going.
		Assert.Contains("> wait soon\nwait SECONDS: SECONDS is a number\n", text);
		string cube = text.Substring(text.IndexOf("> show"));
		Assert.Equal(81, Regex.Matches(cube, "^  ", RegexOptions.Multiline).Count);
		// For example, 153 digit matches minus 9 gives the expected 144.
		Assert.Equal(144, Regex.Matches(cube, "[1-9]").Count - 9); // less the face headers
		Assert.DoesNotContain("> look\nScreen", cube); // nothing runs after quit
	}

	[Fact]
	public void MenuQuitEndsTheRun()
	{
		string session = "click nextButton\nclick nextButton\nclick nextButton\nclick nextButton\nclick closeButton\nclick Play Game\nclick Easy Game\nclick Real Sudoku3D Lite\nclick Quit\nlook\n";
		StringWriter printed = new StringWriter();
		Play.Fresh();

		int exitCode = Game.Run(new StringReader(session), printed);

		Assert.Equal(0, exitCode);
		Assert.True(Application.hasQuit);
		// Stripping carriage returns makes the check hold whichever newline style the writer uses.
		Assert.EndsWith("> click Quit\n[quit]\n", printed.ToString().Replace("\r", ""));
		Assert.False(GridClass.doGame);
	}
}
