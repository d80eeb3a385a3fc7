using UnityEngine;
using Xunit;

// The rules the game's own missing parts carry.
public class RuleTests : Play
{
	[Theory]
	[InlineData("Easy", 144)]
	[InlineData("Medium", 112)]
	[InlineData("Hard", 82)]
	public void NewGameHoldsItsCluesAndAValidShuffledSolution(string level, int clues)
	{
		GridClass.isRegistered = true;

		NewGame(level);

		Assert.True(GridClass.doGame);
		// The levels give 144, 112 and 82 clues.
		Assert.Equal(clues, Count(c => c.isClue));
		Assert.True(grid.CheckIntegrity(GridClass.NUMBER_KEY));
		// At the start only the clues count as correct.
		Assert.Equal(clues, GridClass.numberCorrectCount);
	}

	[Fact]
	public void RestartGivesBackTheSameCluesWithoutThePlayersNumbers()
	{
		NewGame("Easy");
		string clues = ClueMap();
		CubeClass cube = EmptyCube();
		Select(cube);
		// These are the player's own entries, which a restart has to clear.
		Do("click " + cube.numberKey, "click 3 2");

		// Clicking the title window goes back to the menu, which offers the restart.
		Do("click Real Sudoku3D Lite", "click Play Game", "click Restart Game");

		Assert.Equal(clues, ClueMap());
		Assert.Equal(0, cube.number);
		Assert.Equal(0, cube.noteCount);
		// This is Easy's clue count again, without the cube the player filled.
		Assert.Equal(144, GridClass.numberCorrectCount);
		Assert.True(grid.CheckIntegrity(GridClass.NUMBER_KEY));
	}

	[Fact]
	public void ACubeShowsOnlyWhenItsFaceLevelAndSliceAreAllOn()
	{
		NewGame("Easy");

		// The assertions below show that "key x 2" hides slice 2 and "key c 5" hides level 5.
		// "look" lets the game apply the change.
		Do("key x 2", "key c 5", "look");

		for (int f = 1; f <= 9; f++)
		{
			for (int l = 1; l <= 9; l++)
			{
				for (int s = 1; s <= 9; s++)
				{
					Assert.Equal(l != 5 && s != 2, Cube(f, l, s).isVisible);
				}
			}
		}
		// The visibility event has been handled, and the Previous arrays, indexed by number, keep
		// the applied state.
		Assert.False(GridClass.isLayerVisibilityEvent);
		Assert.False(GridClass.SlicePrevious[2]);
		Assert.True(GridClass.LevelPrevious[4]);
	}

	[Fact]
	public void TheDefaultBuildIsTheLiteWindowsSharewareThatVerifiesItsLicence()
	{
		// Nothing is set here, so these are the values the build starts with.
		Assert.Equal(grid.BUILDWINSHAREWARE, grid.BUILDTYPE);
		Assert.True(grid.features[grid.FEATUREBUILDLITE]);
		Assert.False(grid.features[grid.FEATUREBUILDPRO]);
		Assert.True(grid.features[grid.FEATUREPUZZLESRANDOMEASY]);
		Assert.True(grid.features[grid.FEATUREBUYNOW]);
		Assert.True(grid.features[grid.FEATUREVERIFYLICENSE]);
		Assert.False(grid.features[grid.FEATUREFPS]);
		Assert.Equal("Real Sudoku3D Lite", GridClass.ProductName());
		Assert.Equal("Lite Version", GridClass.versionType);
		Assert.False(GridClass.fullVersion);
	}

	[Fact]
	public void AProBuildHasAllPuzzlesAndNoPurchase()
	{
		grid.BUILDTYPE = grid.BUILDMACAPPSTOREPRO;

		// The features are only worked out again when this is called after BUILDTYPE changes.
		grid.InitFeatures();

		Assert.True(grid.features[grid.FEATUREBUILDPRO]);
		Assert.False(grid.features[grid.FEATUREBUILDLITE]);
		Assert.True(grid.features[grid.FEATUREPUZZLESRANDOMALL]);
		Assert.False(grid.features[grid.FEATUREBUYNOW]);
		Assert.False(grid.features[grid.FEATUREREGISTER]);
	}

	[Fact]
	public void TheShuffleFollowsItsSeed()
	{
		NewGame("Easy");
		string first = ClueMap();
		string seed = grid.hashSeed;

		grid.hashSeed = "another seed";
		Do("click Real Sudoku3D Lite", "click Play Game", "click Restart Game");
		string other = ClueMap();
		// Going back to the first seed must give the first clue map again.
		grid.hashSeed = seed;
		Do("click Real Sudoku3D Lite", "click Play Game", "click Restart Game");

		Assert.NotEqual(first, other);
		Assert.Equal(first, ClueMap());
		// Steps of type 5 and above exchange two values, which must differ. Empty steps are
		// allowed.
		Assert.All(grid.shuffle, step => Assert.True(step == null || step.shuffleType < 5 || step.valA != step.valB));
		// SHA-1 of "abc" as the standard defines it, in lowercase hex.
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", grid.SHA1Sum("abc"));
	}

	[Fact]
	public void ADailyPuzzleBuildSeedsItsShuffleWithTheDate()
	{
		grid.BUILDTYPE = grid.BUILDWEBPLAYER;
		grid.InitFeatures();

		NewGame("Easy");

		Assert.Equal(System.DateTime.Now.ToShortDateString(), grid.hashSeed);
		Assert.True(grid.CheckIntegrity(GridClass.NUMBER_KEY));
	}

	[Fact]
	public void ARegisteredCopyShowsTheProLicenceInAbout()
	{
		PastTutorial();
		GridClass.isRegistered = true;

		// "look" draws the About window, so GUI.drawn holds its controls.
		Do("click About", "look");

		Assert.True(GridClass.fullVersion);
		Assert.Contains(GUI.drawn, c => c.text == "logoProAbout");
		Assert.Contains(GUI.drawn, c => c.text.Contains("Pro Version - Unlimited Puzzles"));
		Assert.True(Shows("Gift Now    ;)"));
	}
}

// The generators that no menu starts yet, run on the grid the game builds.
public class GeneratorTests : Play
{
	// Runs a generator on another thread, so that a hang fails the test instead of stopping the run.
	static bool Ends(System.Action generate)
	{
		return System.Threading.Tasks.Task.Run(generate).Wait(System.TimeSpan.FromSeconds(20));
	}

	// On a 4×4×4 corner of the grid, where this seed backs up twice before the grid is complete.
	[Fact]
	public void TheRecursiveGeneratorFillsTheGridWithNoNumberTwiceOnALine()
	{
		bool generated = false;
		NewGame("Easy");
		// Limits the generator to the 4×4×4 corner.
		GridClass.n = 4;
		// Fixes Unity's random sequence, which makes the two back-ups repeat on every run.
		Random.seed = 7;

		Assert.True(Ends(() => generated = grid.GeneratePuzzleRecursive(1, 1, 1)));

		Assert.True(generated);
		for (int a = 1; a <= 4; a++)
		{
			for (int b = 1; b <= 4; b++)
			{
				// 15 is binary 1111, meaning 1 to 4 each appear. The AND requires it along all
				// three directions.
				Assert.Equal(15, Line(c => Cube(a, b, c)) & Line(c => Cube(a, c, b)) & Line(c => Cube(c, a, b)));
			}
		}
	}

	// Three patterns in a row on one grid: the first seed's draws redraw a row 3 already copied from row 1, the later patterns start from the earlier one's sharing.
	[Fact]
	public void FacetRowsMarkedSharedHoldTheSameSlopes()
	{
		// Slopes are read from index 1 to 9. The Substring offsets below hold only while each
		// slope prints as one character.
		grid.facetSlope = new int[10];
		foreach (int seed in new int[] { 3, 4, 10 })
		{
			Random.seed = seed;
			Assert.True(Ends(grid.GenerateFacetGroupPatterns));

			string slopes = string.Join("", grid.facetSlope);
			string row1 = slopes.Substring(1, 3), row2 = slopes.Substring(4, 3), row3 = slopes.Substring(7, 3);
			Assert.True(!grid.shareFace1FacetRowPattern1_2 || row1 == row2);
			Assert.True(!grid.shareFace1FacetRowPattern1_3 || row1 == row3);
			Assert.True(!grid.shareFace1FacetRowPattern2_3 || row2 == row3);
			Assert.Equal(row1 == row2, grid.facetSlopesSharedRow1_2);
			Assert.Equal(row1 == row3, grid.facetSlopesSharedRow1_3);
			Assert.Equal(row2 == row3, grid.facetSlopesSharedRow2_3);
		}
	}

	// Every other cube of the solved grid is set; the cube at the centre can hold only its own number. It gets it when it
	// alone can (the facet checks count the cube itself), and when another cube of its 3×3×3 block could hold it too.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ProbabilitiesGiveACubeTheOneNumberLeftToIt(bool anotherCubeOfItsBlockIsOpen)
	{
		NewGame("Easy");
		foreach (CubeClass c in grid.GridArray)
		{
			for (int i = 1; c != null && i <= 9; i++)
			{
				// All cubes start determined, each with certainty only for its own number.
				c.prob[i] = i == c.numberKey ? 1 : 0;
				c.isDetermined = true;
			}
		}
		CubeClass cube = Cube(5, 5, 5);
		int number = cube.numberKey;
		foreach (CubeClass open in anotherCubeOfItsBlockIsOpen ? new CubeClass[] { cube, Cube(5, 4, 4) } : new CubeClass[] { cube })
		{
			open.isDetermined = false;
			for (int i = 1; i <= 9; i++)
			{
				// The open cubes get an even 1/9 chance for every number.
				open.prob[i] = 1 / 9f;
			}
		}

		Assert.True(grid.GeneratePuzzleCubeProbabilities(5, 5, 5));

		Assert.Equal(number, cube.numberKey);
		Assert.Equal(number, cube.number);
		Assert.True(cube.isDetermined);
	}

	// The numbers 1 to 4 along one line, as bits.
	static int Line(System.Func<int, CubeClass> cube)
	{
		int bits = 0;
		for (int c = 1; c <= 4; c++)
		{
			// Number k sets bit k-1, so 3 sets 4.
			bits |= 1 << (cube(c).numberKey - 1);
		}
		return bits;
	}
}
