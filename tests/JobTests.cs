/*
 * Plays the game through its text commands (clicks, key presses, waits) as a player would, then
 * checks what the GUI drew, what the run printed and the state of the grid and its cubes. Each
 * test starts from the fresh run that the Play base builds in its constructor, so most tests first
 * step past the tutorial with PastTutorial or NewGame. Drawn buttons and windows are read from
 * GUI.drawn, and printed text from Said. Said also empties the output, so tests call it before a
 * check to drop what earlier commands printed.
 */
using UnityEngine;
using Xunit;

// Each job of the game, played from the start as a player would.
public class JobTests : Play
{
	/// <summary>
	/// Click command for the menu button; each use toggles the main menu window, closing it when
	/// open and opening it when closed.
	/// </summary>
	const string Menu = "click Real Sudoku3D Lite";

	[Fact]
	public void TutorialShowsOnceStepsThroughItsFramesAndReopensFromHelp()
	{
		// The tutorial is already open in a fresh run, before any command.
		Assert.True(Shows("tutorialImage1Lite"));
		// Next, next, previous goes from frame 1 to 2 to 3 and back to 2.
		Do("click nextButton", "click nextButton", "click previousButton");
		Assert.True(Shows("tutorialImage2Lite"));
		Do("click nextButton", "click nextButton", "click nextButton");
		// Three more steps from frame 2 reach frame 5, where no next button is drawn, so frame 5
		// is the last.
		Assert.True(Shows("tutorialImage5Lite"));
		Assert.False(Shows("nextButton"));

		Do("click closeButton");
		Assert.False(ShowsWindow("Game Tutorial"));
		Assert.True(ShowsWindow("Real Sudoku3D Lite"));
		// Once the tutorial is closed, the point (500, 300) is no longer inside any GUI area.
		Assert.False(GUIClass.Contains(new Vector2(500, 300)));

		Do("click Help", "click Tutorial");
		// Reopened from Help, the tutorial starts again at frame 1.
		Assert.True(Shows("tutorialImage1Lite"));
	}

	[Fact]
	public void MenuButtonOpensAndClosesTheMenuWhoseWindowsReplaceOneAnother()
	{
		PastTutorial();
		// Opening Help while Settings is open replaces Settings rather than stacking on it.
		Do("click Settings", "click Help");
		Assert.True(ShowsWindow("Help"));
		Assert.False(ShowsWindow("Settings"));
		// Clicking Help again closes its window, and its area stops counting for
		// GUIClass.Contains.
		Do("click Help");
		Assert.False(GUIClass.Contains(new Vector2(200, 180)));
		// Help is left open so the menu toggle below can show that reopening the menu does not
		// bring it back.
		Do("click Settings", "click Help");

		Do(Menu);
		Assert.False(ShowsWindow("Real Sudoku3D Lite"));
		Do(Menu);
		Assert.True(ShowsWindow("Real Sudoku3D Lite"));
		Assert.False(ShowsWindow("Help"));

		// A window closed with the menu no longer takes the touches on its place.
		foreach (string button in new string[] { "Play Game", "Settings", "Help", "More Games", "Rate", "About" })
		{
			Do("click " + button);
			// The last window drawn after the click is the one that button opened; one pixel in
			// from its corner is a point inside it.
			Rect window = GUI.drawn.FindLast(c => c.kind == "Window").rect;
			Do(Menu);
			// The button name is the failure message, so a failing case names the window that kept
			// its area.
			Assert.False(GUIClass.Contains(new Vector2(window.x + 1, window.y + 1)), button);
			Do(Menu);
		}
	}

	[Fact]
	public void EasyGameStartsAPuzzleWithItsPanelsAndTimer()
	{
		NewGame("Easy");

		// Right after the start, the numbered cubes are exactly the 144 Easy clues.
		Assert.Equal(144, Count(c => c.number > 0));
		Assert.True(Shows("9") && Shows("Hide Notes") && Shows("+") && ShowsWindow("Shortcuts"));
		Assert.Equal("00:00:00", Clock());
		Assert.False(ShowsWindow("Real Sudoku3D Lite"));
	}

	[Fact]
	public void EasyGameDuringAGameStartsAFreshlyShuffledOne()
	{
		NewGame("Easy");
		CubeClass cube = EmptyCube();
		Select(cube);
		Do("click " + cube.numberKey);
		// The seed is overwritten so that a different seed afterwards shows the puzzle was
		// shuffled again rather than reused.
		grid.hashSeed = "stale";

		Do(Menu, "click Play Game", "click Easy Game");

		Assert.NotEqual("stale", grid.hashSeed);
		// The player's number is gone: every numbered cube is a clue again and nothing stays
		// selected.
		Assert.Equal(144, Count(c => c.number > 0));
		Assert.Equal(144, Count(c => c.isClue));
		Assert.Null(GridClass.selectedCube);
	}

	[Fact]
	public void RestartIsDisabledBeforeAGameAndRestartsTheClock()
	{
		PastTutorial();
		Do("click Play Game", "click Restart Game");
		// Before any game, Restart is drawn disabled and clicking it starts nothing.
		Assert.False(GUI.drawn.Find(c => c.text == "Restart Game").enabled);
		Assert.False(GridClass.doGame);

		// After 30 seconds of play, Restart sets the clock back to zero.
		Do("click Easy Game", "wait 30", Menu, "click Play Game", "click Restart Game");
		Assert.Equal("00:00:00", Clock());
	}

	[Fact]
	public void MediumAndHardAskTheUnregisteredToGetPro()
	{
		PastTutorial();
		Do("click Play Game", "click Medium Game");
		// An unregistered copy opens the upsell window instead of a Medium game.
		Assert.True(ShowsWindow("Get Real Sudoku3D Pro!"));
		Assert.False(GridClass.doGame);

		// The upsell button opens the download page; dismiss closes the window without starting a
		// game.
		Do("click upSellButton", "click upSellDismissButton");
		Assert.Contains("[open http://www.puzzlecube.example/download.html]", Said());
		Assert.False(ShowsWindow("Get Real Sudoku3D Pro!"));

		Do("click Hard Game");
		Assert.True(ShowsWindow("Get Real Sudoku3D Pro!"));
	}

	[Fact]
	public void ANumberGoesOnTheSelectedCubeAndTheSameNumberTakesItOff()
	{
		NewGame("Easy");
		CubeClass cube = EmptyCube();
		Select(cube);

		Do("click 5");
		Assert.Equal("5*", Cell(cube));
		Do("click 5");
		Assert.Equal(".*", Cell(cube));
	}

	[Fact]
	public void CluesNeverChangeAndNumbersNeedASelectedCube()
	{
		NewGame("Easy");
		// The loop keeps the last clue in GridArray order; Cube(1, 1, 1) is only the starting
		// value.
		CubeClass clue = Cube(1, 1, 1);
		foreach (CubeClass c in grid.GridArray)
		{
			clue = c != null && c.isClue ? c : clue;
		}
		int key = clue.numberKey;

		Select(clue);
		// key % 9 + 1 is always a different digit from 1 to 9, for example 9 gives 1 and 4 gives
		// 5.
		Do("click " + (key % 9 + 1));
		Assert.Equal(key, clue.number);
		Select(clue);
		// After the second Select, neither the clue nor any other cube is selected, so the next
		// click 5 has no target and the count stays at 144.
		Assert.False(clue.cubeSelected);
		Assert.Null(GridClass.selectedCube);
		Do("click 5");
		Assert.Equal(144, Count(c => c.number > 0));
	}

	[Fact]
	public void FillingEveryCubeWinsAndTheWinWindowSharesTheResult()
	{
		NewGame("Easy");
		foreach (CubeClass c in grid.GridArray)
		{
			if (c != null && c.number == 0)
			{
				Select(c);
				Do("click " + c.numberKey);
			}
		}
		// The wait gives the game a frame to detect the win, and Said drops what the filling
		// printed.
		Do("wait 1");
		Said();

		Assert.True(GridClass.gameWon);
		Assert.True(Shows("Game Won"));
		Assert.True(ShowsWindow("You Win!"));
		string result = GUI.drawn.Find(c => c.window == "You Win!" && c.kind == "Label").text;
		// The win text carries the current clock and the game's settings.
		Assert.Contains("with a time of: " + Clock() + "\nat Game Level: Easy, with Auto Notes: Off and Error Detection: Off.", result);

		// Full screen is turned on first to show that sharing leaves it; each share copies a
		// message and opens a page.
		Do("click Fullscreen", "click winFacebookButton", "wait 2", "click winTwitterButton");
		string said = Said();
		Assert.False(Screen.fullScreen);
		Assert.Contains("[clipboard I just completed Real Sudoku3D Lite with a time of " + Clock() + " at Game Level: Easy", said);
		Assert.Contains("[open http://www.facebook.com/]", said);
		Assert.Contains("[clipboard I won the Easy level @PuzzleCube in " + Clock(), said);
		Assert.Contains("[open http://twitter.com/]", said);

		// The first dismiss closes the win window; the upsell window then takes its place and the
		// second dismiss closes it.
		Do("click dismissButton", "click dismissButton");
		Assert.False(ShowsWindow("You Win!"));
		Assert.True(ShowsWindow("Get Real Sudoku3D Pro!"));
		// Output is cleared so the exact comparison below sees only these three commands, each
		// echoed after "> ".
		Said();
		Do("click rateButton", "click marketingButton", "click dismissButton");
		Assert.Equal("> click rateButton\n[open http://www.puzzlecube.example/download.html]\n> click marketingButton\n[open http://www.puzzlecube.example/download.html]\n> click dismissButton\n", Said());
		Assert.False(ShowsWindow("Get Real Sudoku3D Pro!"));

		Do(Menu, "click Play Game", "click Easy Game");
		// After a win, a new game accepts a selection again.
		Select(EmptyCube());
		Assert.NotNull(GridClass.selectedCube);
	}

	[Fact]
	public void NoteButtonsAddAndRemoveNotesAndHideNotesHidesThem()
	{
		NewGame("Easy");
		CubeClass cube = EmptyCube();
		Select(cube);

		// Note 2 is added and then removed again by its second click, so only note 7 remains.
		Do("click 2 2", "click 7 2", "click 2 2", "show");
		Assert.EndsWith(", notes: 7\n", Said());
		Do("click Hide Notes", "show");
		// Hide Notes drops the notes from the printout, and Show Notes brings them back unchanged.
		Assert.EndsWith(", notes:\n", Said());
		Do("click Show Notes", "show");
		Assert.EndsWith(", notes: 7\n", Said());
	}

	[Fact]
	public void AutoNotesFollowTheCandidatesKeepHandRemovalsAndStarFillsSingles()
	{
		NewGame("Easy");
		// The star button is drawn only while auto notes are on.
		Assert.False(Shows("*"));
		Do(Menu, "click Settings", "click Show Auto Notes");
		Assert.True(Shows("*"));
		CubeClass cube = EmptyCube();
		for (int v = 1; v <= 9; v++)
		{
			// A note holds its own number at its index, or 0 when absent, and is present exactly
			// when CheckFit accepts that number for the cube.
			Assert.Equal(grid.CheckFit(v, cube.face, cube.level, cube.slice, true, GridClass.NUMBER), cube.notes[v] == v);
		}

		CubeClass neighbour = null;
		foreach (CubeClass c in cube.neighbours)
		{
			// Picks the first empty neighbour that has the cube's right number as a note.
			neighbour = neighbour == null && c.number == 0 && c.notes[cube.numberKey] > 0 ? c : neighbour;
		}
		Select(cube);
		Do("click " + cube.numberKey);
		// Placing the number clears that note in the neighbour, and removing the number restores
		// it.
		Assert.Equal(0, neighbour.notes[cube.numberKey]);
		Do("click " + cube.numberKey);
		Assert.Equal(cube.numberKey, neighbour.notes[cube.numberKey]);

		Select(neighbour);
		// A note removed by hand stays removed after the number is placed and taken off again.
		Do("click " + cube.numberKey + " 2");
		Select(cube);
		Do("click " + cube.numberKey, "click " + cube.numberKey);
		Assert.Equal(0, neighbour.notes[cube.numberKey]);

		// Cubes with exactly one note are collected before the star is clicked.
		System.Collections.Generic.List<CubeClass> singles = new System.Collections.Generic.List<CubeClass>();
		foreach (CubeClass c in grid.GridArray)
		{
			if (c != null && c.number == 0 && c.noteCount == 1)
			{
				singles.Add(c);
			}
		}
		Do("click *");
		Assert.NotEmpty(singles);
		// The star fills each single with its right number.
		Assert.All(singles, c => Assert.Equal(c.numberKey, c.number));
	}

	[Fact]
	public void EntryErrorsColourWrongNumbersOnlyWhileOn()
	{
		NewGame("Easy");
		CubeClass first = EmptyCube();
		// A different digit from the cube's right number, by the same wrap as above.
		int wrong = first.numberKey % 9 + 1;
		Select(first);
		Do("click " + wrong);
		Assert.Equal(wrong + "*", Cell(first));

		Do(Menu, "click Settings", "click Show Entry Errors");
		// Turning on entry errors marks the earlier wrong entry with '!'.
		Assert.Equal(wrong + "!", Cell(first));
		// The second cube's right number differs from wrong, so that number is also wrong there.
		CubeClass second = EmptyCube(wrong);
		Select(second);
		Do("click " + wrong);
		Assert.Equal(wrong + "!", Cell(second));
		Assert.Equal(grid.numberColor, GameObject.Find("EN" + wrong).renderer.material.color);

		Do(Menu, "click Settings", "click Hide Entry Errors");
		// With errors hidden, the wrong entry is no longer marked.
		Assert.Equal(wrong + " ", Cell(first));
	}

	[Fact]
	public void TimerCountsGameTimeAndPauseStopsItAndRefusesPlay()
	{
		NewGame("Easy");
		Do("wait 65");
		// 65 seconds of play shows as one minute and five seconds.
		Assert.Equal("00:01:05", Clock());

		Do("click Pause", "wait 30");
		Assert.True(ShowsWindow("Game Paused"));
		Assert.Equal("00:01:05", Clock());
		CubeClass cube = EmptyCube();
		Select(cube);
		Do("click " + cube.numberKey);
		// While paused, a click neither places a number nor keeps the cube selected.
		Assert.Equal(0, cube.number);
		Assert.False(cube.cubeSelected);

		Do("click pauseButton", "wait 5");
		Assert.False(ShowsWindow("Game Paused"));
		Assert.False(GUIClass.Contains(new Vector2(500, 300)));
		// 65 + 5 = 70 seconds of play; the 30 paused seconds are not counted.
		Assert.Equal("00:01:10", Clock());
	}

	[Fact]
	public void HideTimerAndShowTimer()
	{
		NewGame("Easy");
		Do(Menu, "click Settings", "click Hide Timer");
		// The Pause button is drawn only while the timer is shown.
		Assert.False(Shows("Pause"));
		Do(Menu, "click Settings", "click Show Timer");
		Assert.True(Shows("Pause"));
	}

	[Fact]
	public void LayerTogglesButtonsAndKeysHideAndShowCubes()
	{
		NewGame("Easy");
		Do("click 53 508", "click 83 538", "click 113 568", "look"); // slice 1, level 2, face 3
		// One slice, one level and one face are switched off, and a cube shows only when all three
		// of its layers are on. That leaves 8 × 8 × 8 = 512 visible, so 729 − 512 = 217 are
		// hidden.
		Assert.Equal(729 - 8 * 8 * 8, Count(c => !c.isVisible));
		Do("click +", "look");
		Assert.Equal(0, Count(c => !c.isVisible));
		Do("click S", "click L", "look");
		// With every slice and level off, all 729 cubes are hidden even though face 1 is still on.
		Assert.Equal(729, Count(c => !c.isVisible));
		Assert.True(GridClass.Face[1]);
		Do("click S", "click L", "look");
		Assert.Equal(0, Count(c => !c.isVisible));

		Do("key v 4", "look");
		// One layer of 9 × 9 = 81 cubes is hidden by key v 4.
		Assert.Equal(81, Count(c => !c.isVisible));
		Assert.False(GUIClass.tfOn[4]);
		Do("key x 0", "look");
		Assert.Equal(729, Count(c => !c.isVisible));
		Do("key escape", "look");
		// Escape brings every cube back.
		Assert.Equal(0, Count(c => !c.isVisible));
	}

	[Fact]
	public void TiltLocksAndFreesFromShortcutsAndSettings()
	{
		NewGame("Easy");
		Do("click Lock Tilt");
		Assert.True(GridClass.doLeveller);
		Do(Menu, "click Settings", "click Free Tilt");
		Assert.False(GridClass.doLeveller);
		// Freeing tilt from the settings makes the shortcuts offer Lock Tilt again.
		Assert.True(Shows("Lock Tilt"));
	}

	[Fact]
	public void FullScreenPagesOpenAfterLeavingFullScreen()
	{
		NewGame("Easy");
		Do("click Fullscreen");
		Assert.True(Screen.fullScreen);
		Assert.True(Shows("Window Mode"));

		Do(Menu, "click Buy Now", "wait 1");
		Assert.False(Screen.fullScreen);
		// In full screen, Buy Now first leaves full screen, and the page opens only after a later
		// wait.
		Assert.DoesNotContain("[open", Said());
		Do("wait 1");
		Assert.Contains("[open http://www.puzzlecube.example/download.html]", Said());

		Do("click Fullscreen", "click Rate", "click rateButton", "wait 2");
		Assert.Contains("[open http://www.puzzlecube.example/download.html]", Said());
		Do("click Fullscreen", "click More Games", "click moreButton", "wait 2");
		Assert.Contains("[open http://www.bigfishgames.com/download-games/top-100-game-downloads.html", Said());
	}

	[Fact]
	public void OnlineHelpAndBuyNowOpenTheirPages()
	{
		PastTutorial();
		// Online Help works on each opening of the Help window.
		Do("click Help", "click Online Help", "click Help", "click Online Help", "click Buy Now");
		Assert.Contains("[open http://www.puzzlecube.example/help.html]\n> click Help\n> click Online Help\n[open http://www.puzzlecube.example/help.html]\n> click Buy Now\n[open http://www.puzzlecube.example/download.html]", Said());
	}

	[Fact]
	public void MoreGamesAndRateWindowsOpenTheirPagesAndDismiss()
	{
		PastTutorial();
		Do("click More Games", "click dismissButton");
		// Dismiss closes the window without opening any page.
		Assert.False(ShowsWindow("More Games"));
		Do("click More Games", "click moreButton");
		Assert.Contains("[open http://www.bigfishgames.com/download-games/top-100-game-downloads.html", Said());

		Do("click Rate", "click dismissButton");
		Assert.False(ShowsWindow("Rate Game"));
		Do("click Rate", "click rateButton");
		Assert.Contains("[open http://www.puzzlecube.example/download.html]", Said());
	}

	[Fact]
	public void AboutShowsVersionBuildLicenceAndCopyright()
	{
		PastTutorial();
		Do("click About");

		Assert.Contains(GUI.drawn, c => c.text == "logoLiteAbout");
		string about = GUI.drawn.Find(c => c.window == "About Real Sudoku3D Lite" && c.kind == "Box").text;
		Assert.Contains("v1.0.5.3\n", about);
		Assert.Contains("Build 2012-06-18 12:45\n", about);
		Assert.Contains("Lite Version - Limited Puzzles\n", about);
		Assert.Contains("Copyright 2012\n        PuzzleCube\n        www.puzzlecube.example\n        All Rights Reserved\n", about);
	}

	[Fact]
	public void FrameRateShowsWhenTheBuildHasIt()
	{
		// No frame-rate label is drawn while the feature is off.
		Assert.False(GUI.drawn.Exists(c => c.text.StartsWith("FPS")));
		grid.featureFPS = true;
		// InitFeatures is called after the flag is set, and the label shows after a two-second
		// wait.
		grid.InitFeatures();

		Do("wait 2");

		Assert.Contains(GUI.drawn, c => c.text == "FPS: 1.00");
	}
}
