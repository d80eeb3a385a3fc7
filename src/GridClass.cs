/*
 * Holds the shared state of the 3D Sudoku grid in public fields, many of them static, that other
 * scripts read and set, and runs a game from start to stop. StartGame builds the grid and the
 * per-layer visibility flags only on first use. It then calls Init, loads the static puzzle tables
 * chosen by GUIClass.GAMETYPE, picks a shuffle type from the build's features, shuffles, and
 * applies auto notes and error marks before setting doGame. Other code changes Face, Level and
 * Slice and raises isLayerVisibilityEvent, and Update then applies those flags to every cube once
 * per raised event. InitFeatureMode must build features before StartGame reads them, and
 * RefreshLicenseInfo derives the version strings and fullVersion from the build type and
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public partial class GridClass : MonoBehaviour
{
	// Grid size: n x n x n cubes in blocks of nSqrt (Awake sets them)
	public static int n;
	public static float nSqrt;
	/// <summary>
	/// Cubes by face, level and slice; every loop in this class indexes it from 1 to n, so index 0
	/// of each dimension is never read here.
	/// </summary>
	public CubeClass[,,] GridArray;
	public bool initialized = false;
	/// <summary>
	/// StartGame generates the grid and allocates the visibility arrays only while this is false,
	/// so later games reuse the same cubes; Program's show command refuses to draw until it is
	/// true.
	/// </summary>
	public bool gridGenerated = false;

	// Build types and features (InitFeatures assigns the numbers)
	public int BUILDTYPE = 4; // BUILDWINSHAREWARE: the Windows shareware build
	public int buildTypeCount;
	public int BUILDWEBPLAYER;
	public int BUILDFLASH;
	public int BUILDMACSHAREWARE;
	public int BUILDWINSHAREWARE;
	public int BUILDMACAPPSTOREPRO;
	public int BUILDMACAPPSTORELITE;
	public int BUILDIOSAPPSTOREPRO;
	public int BUILDIOSAPPSTORELITE;
	public int BUILDANDROIDPRO;
	public int BUILDANDROIDLITE;
	/// <summary>
	/// InitFeatureMode compares its mode with this value, and only this value gives an all-off
	/// feature set.
	/// </summary>
	public int FEATUREMODENONE = 0;
	/// <summary>
	/// One flag per feature id, sized featureCount. StartGame indexes it with the puzzle feature
	/// ids, so InitFeatureMode must have built it first or StartGame fails on a null array.
	/// </summary>
	public bool[] features;
	public int featureCount;
	public int FEATUREBUILDPRO;
	public int FEATUREBUILDLITE;
	public int FEATUREBUILDDESKTOP;
	public int FEATUREBUILDMOBILE;
	public int FEATUREBUILDWEB;
	public int FEATUREPLAY;
	public int FEATUREPUZZLESRANDOMEASY;
	public int FEATUREPUZZLESRANDOMMEDIUM;
	public int FEATUREPUZZLESRANDOMEXPERT;
	public int FEATUREPUZZLESRANDOMALL;
	public int FEATUREPUZZLESSTATICEASY;
	public int FEATUREPUZZLESSTATICMEDIUM;
	public int FEATUREPUZZLESSTATICEXPERT;
	public int FEATUREPUZZLESSTATICALL;
	public int FEATUREPUZZLESDAILYEASY;
	public int FEATUREPUZZLESDAILYMEDIUM;
	public int FEATUREPUZZLESDAILYEXPERT;
	public int FEATUREPUZZLESDAILYALL;
	public int FEATURESETTINGS;
	public int FEATURETIMER;
	public int FEATUREAUTONOTES;
	public int FEATUREERRORS;
	public int FEATURETILT;
	public int FEATUREHELP;
	public int FEATUREREGISTER;
	public int FEATUREVERIFYLICENSE;
	public int FEATUREBUYNOW;
	public int FEATUREMORE;
	public int FEATURERATE;
	public int FEATUREABOUT;
	public int FEATUREQUIT;
	public int FEATUREPAUSE;
	public int FEATUREFULLSCREEN;
	public int FEATUREFPS;
	public int FEATURENOTES;
	public bool featureFPS = false; // Debug: frame rate readout

	// Licence and product information
	public bool doVerifyLicense = true;
	public static bool isRegistered = false;
	/// <summary>
	/// Derived in RefreshLicenseInfo by comparing versionType with "Pro Version", so it only
	/// changes when that method runs.
	/// </summary>
	public static bool fullVersion = false;
	public static string userEmail = "";
	public static string product;
	public static string productSuffix;
	public static string productSuffixPro;
	public static string productSuffixLite;
	public static string version;
	public static string versionType;
	public static string versionRights;
	public static string buildDate;
	public static string buildTime;
	public static string copyrightYear = "Copyright 2012";
	public static string copyrightHolder = "PuzzleCube";
	public static string website = "www.puzzlecube.example";
	public static string usage = "All Rights Reserved";

	// Number types, directions and orientations
	public static int NUMBER_KEY = 1;
	public static int NUMBER = 2;
	public static int NONE = 0;
	public static int POSITIVE = 1;
	public static int NEGATIVE = -1;
	public static int FILE = 1;
	public static int COLUMN = 2;
	public static int ROW = 3;
	public static int IN = 0;
	public static int OUT = 1;
	public static int UP = 0;
	public static int DOWN = 1;
	public static int LEFT = 0;
	public static int RIGHT = 1;
	public int LINETYPE;

	// Shuffle types and game launches
	public static int SHUFFLERANDOM = 1;
	public static int SHUFFLESTATIC = 2;
	public static int SHUFFLEDATE = 3;
	public static int SHUFFLERESUME = 4;
	/// <summary>
	/// Of the launch kinds, only GAMERESTART is compared in this file: it keeps the resume shuffle
	/// type.
	/// </summary>
	public static int GAMESTART = 1;
	public static int GAMERESTART = 2;
	public static int GAMEANOTHER = 3;
	public static int GAMERESUME = 4;
	public int shuffleTimes = 50; // length of the shuffle
	public ShuffleStep[] shuffle;
	public string hashSeed;
	public bool debugShuffleGrid = false;

	// Unity layers
	public static int UNITY_LAYER_DEFAULT = 0;
	public static int UNITY_LAYER_IGNORE_RAYCAST = 2;
	public static int UNITY_LAYER_INVISIBLE = 8;

	// Scene objects
	public GameObject grid;
	public GameObject cube;
	public GameObject gridLight;
	public GameObject gui;
	public GUIClass guiClass;
	public static GameObject numSym1;
	public static GameObject numSym2;
	public static GameObject numSym3;
	public static GameObject numSym4;
	public static GameObject numSym5;
	public static GameObject numSym6;
	public static GameObject numSym7;
	public static GameObject numSym8;
	public static GameObject numSym9;
	public float cubeScaler = 1.1f;
	public Color numberColor = Color.white;
	public Color errorColor = Color.red;
	public GameObject visibleCenterMarker;
	public Vector3 visibleCenterPosition;
	public int center;
	public GameObject centerCube;
	public CubeClass centerCubeClass;
	public int minF;
	public int minL;
	public int minS;
	public int maxF;
	public int maxL;
	public int maxS;
	public int[] minFF;
	public int[] maxFF;
	public int[] minFL;
	public int[] maxFL;
	public int[] minFS;
	public int[] maxFS;

	// Game state
	public static bool doGame = false;
	public static bool gameWon = false;
	public static bool gamePaused = false;
	public static int numberCorrectCount = 0;
	public static int numberTotal = 0;
	public static bool doAutoNotes = false;
	public static bool doErrorDetection = false;
	public static bool usedAutoNotes = false;
	public static bool usedErrorDetection = false;
	public static bool doLeveller = false;
	public static bool isShuffling = false;
	public static bool isClueSetting = false;
	public static bool isResetting = false;

	// Layer visibility, one flag per layer 1..n (GUIClass sets them, Update applies them)
	public static bool[] Slice;
	public static bool[] Level;
	public static bool[] Face;
	/// <summary>
	/// The visibility flags as last applied: Update copies Slice, Level and Face here after it has
	/// shown or hidden the cubes.
	/// </summary>
	public static bool[] SlicePrevious;
	public static bool[] LevelPrevious;
	public static bool[] FacePrevious;
	/// <summary>
	/// Raised by other code after changing the flags. Update clears it, together with
	/// doToggleAllLayers, only once it has applied them to a generated grid, so an event raised
	/// before the grid exists stays pending.
	/// </summary>
	public static bool isLayerVisibilityEvent = false;
	public static bool doToggleAllLayers = false;

	// Mouse and touch
	public static GameObject selectedCube;
	public static GameObject selectionProcessingCube;
	public static GameObject touchedCube;
	public static bool mouseClicked = false;
	public static bool mouseDragged = false;
	public static float mouseDownTime;
	public static float mouseUpTime;
	public static float mouseClickedTime;
	public static float mouseClickTime = 0.5f; // longest click, in seconds
	public int touchCount;
	public static int MOTIONTYPE;
	public static int motionTypeCount = 0;
	public static int MOTIONTAP;
	public static int MOTIONPAN;
	public static int MOTIONZOOM;
	public static int MOTIONROTATE;
	public static int MOTIONTURN;
	public static string[] MOTIONNAMES;
	public Vector2[] previousTouchPositions;
	public float[] touchAngles;
	public float[] touchSqrMags;
	public bool enableRotate;
	public bool enablePan;
	public bool enableTouch;

	// Puzzle tables (Main fills them)
	public string[] solution;
	public string[] solution1;
	public string[] solution2;
	public string[] solution3;
	public string[] solution4;
	public string[] puzzle1;
	public string[] puzzle2;
	public string[] puzzle3;
	public string[] puzzle4;

	// Puzzle generation
	public int seed = 0;
	public List<int> history = new List<int>();
	public int historyLength = -1;
	public int historyMax = 0;
	public int historyMaxI = 0;
	public bool juggleFacetGroupPatterns = false;
	public int[] facetSlope;
	public int[] slopeUpFacetGroup1;
	public int[] slopeUpFacetGroup2;
	public int[] slopeUpFacetGroup3;
	public int[] slopeDownFacetGroup1;
	public int[] slopeDownFacetGroup2;
	public int[] slopeDownFacetGroup3;
	public bool shareFacePattern1_4;
	public bool shareFacePattern1_7;
	public bool shareFacePattern4_7;
	public bool shareFace1FacetRowPattern1_2;
	public bool shareFace1FacetRowPattern1_3;
	public bool shareFace1FacetRowPattern2_3;
	public bool shareFace4FacetRowPattern1_2;
	public bool shareFace4FacetRowPattern1_3;
	public bool shareFace4FacetRowPattern2_3;
	public bool shareFace7FacetRowPattern1_2;
	public bool shareFace7FacetRowPattern1_3;
	public bool shareFace7FacetRowPattern2_3;
	public int facetSlopesSharedCount;
	public bool facetSlopesSharedRow1_2;
	public bool facetSlopesSharedRow1_3;
	public bool facetSlopesSharedRow2_3;
	public int face1Row1Vertical;
	public int face1Row1Horizontal1;
	public int face1Row1Horizontal2;
	public int face1Row1Horizontal3;
	public int face1Row2Vertical;
	public int face1Row2Horizontal1;
	public int face1Row2Horizontal2;
	public int face1Row2Horizontal3;
	public int face1Row3Vertical;
	public int face1Row3Horizontal1;
	public int face1Row3Horizontal2;
	public int face1Row3Horizontal3;
	public int face4Row1Vertical;
	public int face4Row1Horizontal1;
	public int face4Row1Horizontal2;
	public int face4Row1Horizontal3;
	public int face4Row2Vertical;
	public int face4Row2Horizontal1;
	public int face4Row2Horizontal2;
	public int face4Row2Horizontal3;
	public int face4Row3Vertical;
	public int face4Row3Horizontal1;
	public int face4Row3Horizontal2;
	public int face4Row3Horizontal3;
	public int face7Row1Vertical;
	public int face7Row1Horizontal1;
	public int face7Row1Horizontal2;
	public int face7Row1Horizontal3;
	public int face7Row2Vertical;
	public int face7Row2Horizontal1;
	public int face7Row2Horizontal2;
	public int face7Row2Horizontal3;
	public int face7Row3Vertical;
	public int face7Row3Horizontal1;
	public int face7Row3Horizontal2;
	public int face7Row3Horizontal3;

	/// <summary>
	/// A null part counts as empty in C# string concatenation, so an unset productSuffix yields
	/// just the product.
	/// </summary>
	public static string ProductName()
	{
		return product + productSuffix;
	}

	/// <summary>
	/// Replaces features with a new array of featureCount flags, so featureCount must be set first.
	/// Any mode other than FEATUREMODENONE, such as 1, turns every feature on.
	/// </summary>
	public virtual void InitFeatureMode(int mode)
	{
		// A fresh feature set: FEATUREMODENONE turns every feature off
		features = new bool[featureCount];
		for (int i = 0; i < featureCount; i++)
			features[i] = (mode != FEATUREMODENONE);
	}

	/// <summary>
	/// With f = 2, l = 3 and s = 4 this gives "Cube(2,3,4)", the same form Program's cube command
	/// builds from its three numbers to find a cube by name.
	/// </summary>
	public virtual string makeCubeName(int f, int l, int s)
	{
		return "Cube(" + f + "," + l + "," + s + ")";
	}

	/// <summary>
	/// Hashes the UTF-8 bytes of the text, so a given string gives the same digest everywhere; the
	/// 20-byte SHA-1 digest is then written as hex.
	/// </summary>
	public virtual string SHA1Sum(string text)
	{
		// 40 lowercase hex digits
		return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// There are three outcomes: an App Store Lite build is always Lite; any other build is Pro
	/// when doVerifyLicense is false or isRegistered is true, and Lite otherwise. For example, a
	/// registered user on the iOS App Store Lite build still gets "Lite Version", "Limited Puzzles"
	/// and fullVersion false.
	/// </summary>
	public virtual void RefreshLicenseInfo()
	{
		// if Grid.doVerifyLicense is true set Grid.versionType and Grid.versionRights strings based on Grid.isRegistered.
		if((BUILDTYPE != BUILDMACAPPSTORELITE) && (BUILDTYPE != BUILDIOSAPPSTORELITE)) { // App Store is Lite by default!
			// non-App Store Lite versions
			if(!doVerifyLicense || (doVerifyLicense && isRegistered)) {
				versionType = "Pro Version";
				versionRights = "Unlimited Puzzles";
			} else { 
				versionType = "Lite Version";
				versionRights = "Limited Puzzles";   	
			}
		} else { // App Store Lite versions
			versionType = "Lite Version";
			versionRights = "Limited Puzzles";
		}
		fullVersion = (versionType == "Pro Version");
	}

	/// <summary>
	/// Forwards the choice to every cube of the n x n x n grid, so GridArray must already hold all
	/// of its cubes.
	/// </summary>
	public virtual void SetNotesVisibility(bool show)
	{
		for (int f = 1; f <= n; f++)
			for (int l = 1; l <= n; l++)
				for (int s = 1; s <= n; s++)
					GridArray[f, l, s].SetNotesVisibility(show);
	}

	/// <summary>
	/// Turning the leveller on puts the grid at the origin, facing +z with world up, which is the
	/// identity rotation. Turning it off only clears the flag and leaves the grid where it is.
	/// </summary>
	public virtual void SetLeveller(bool level)
	{
		doLeveller = level;
		if (doLeveller) {
			grid.transform.position = new Vector3(0,0,0);
			grid.transform.LookAt(new Vector3(0, 0, 1)); // straighten the grid as Init() does
		}
	}

	public virtual void StartGame(int gameLaunch)
	{
		// Stays SHUFFLERESUME for a restart, or when no puzzle feature is on.
		int shuffleType = SHUFFLERESUME;

		// On the first game only, the flag arrays get n + 1 slots so layers are numbered 1 to n.
		// All layers start visible, with matching previous values, so no visibility change is
		// pending.
		if (!gridGenerated) {
			GenerateGrid(n);
			Slice = new bool[n+1];
			Level = new bool[n+1];
			Face = new bool[n+1];
			SlicePrevious = new bool[n+1];
			LevelPrevious = new bool[n+1];
			FacePrevious = new bool[n+1];
			for (int i = 1; i <= n; i++) {
				Slice[i] = Level[i] = Face[i] = true;
				SlicePrevious[i] = LevelPrevious[i] = FacePrevious[i] = true;
			}
		}
		// Init and the counter reset run for every launch, restart included, while the generation
		// above runs only once.
		Init();
		numberCorrectCount = 0;

		// GAMETYPE picks the static tables: EASY uses solution1 and puzzle1, MEDIUM the 2s, and
		// HARD the 3s. Any other value loads no tables here.
		if (GUIClass.GAMETYPE == GUIClass.EASY) {
			GeneratePuzzleStatically(solution1, puzzle1);
		} else if (GUIClass.GAMETYPE == GUIClass.MEDIUM) {
			GeneratePuzzleStatically(solution2, puzzle2);
		} else if (GUIClass.GAMETYPE == GUIClass.HARD) {
			GeneratePuzzleStatically(solution3, puzzle3);
		}

		// Restart replays the same shuffle; otherwise the build's puzzle feature chooses the seed
		if (gameLaunch != GAMERESTART) {
			// If several puzzle features are on, random wins over static, and static wins over
			// daily.
			if (features[FEATUREPUZZLESRANDOMEASY] || features[FEATUREPUZZLESRANDOMMEDIUM] || features[FEATUREPUZZLESRANDOMEXPERT] || features[FEATUREPUZZLESRANDOMALL]) {
				shuffleType = SHUFFLERANDOM;
			} else if (features[FEATUREPUZZLESSTATICEASY] || features[FEATUREPUZZLESSTATICMEDIUM] || features[FEATUREPUZZLESSTATICEXPERT] || features[FEATUREPUZZLESSTATICALL]) {
				shuffleType = SHUFFLESTATIC;
			} else if (features[FEATUREPUZZLESDAILYEASY] || features[FEATUREPUZZLESDAILYMEDIUM] || features[FEATUREPUZZLESDAILYEXPERT] || features[FEATUREPUZZLESDAILYALL]) {
				shuffleType = SHUFFLEDATE;
			}
		}
		// The type chosen above reaches only SetShuffle; ShuffleGrid is then called with the same
		// shuffleTimes count.
		SetShuffle(shuffleTimes, shuffleType);
		ShuffleGrid(shuffleTimes);

		SetAllAutoNotes(doAutoNotes); // also populates every cube's neighbours
		SetAllErrors(doErrorDetection);
		// doGame is set only after the puzzle has been laid out, shuffled and marked.
		doGame = true;
	}

	public virtual void StopGame()
	{
		// Resets the whole grid, from cube (1,1,1) to (n,n,n), before the selection is dropped.
		ResetPuzzleCubeRegion(1, 1, 1, n, n, n);
		if (selectedCube) {
			((CubeClass)selectedCube.GetComponent(typeof(CubeClass))).DeselectCube(selectedCube);
		}
		doGame = false;
	}

	/// <summary>
	/// Runs every frame, but does work only when a visibility event is pending and the grid exists.
	/// </summary>
	public virtual void Update()
	{
		int f = 0, l = 0, s = 0;

		// Apply the layer toggles: a cube shows when its face, level and slice are all on
		if (isLayerVisibilityEvent && gridGenerated) {
			for (f = 1; f <= n; f++) {
				for (l = 1; l <= n; l++) {
					for (s = 1; s <= n; s++) {
						// With n = 9, turning Face[2] off hides all 81 cubes (2, l, s), whatever
						// their level and slice.
						if (Face[f] && Level[l] && Slice[s])
							GridArray[f, l, s].SetCubeVisible();
						else
							GridArray[f, l, s].SetCubeInvisible();
					}
				}
			}
			for (int i = 1; i <= n; i++) {
				SlicePrevious[i] = Slice[i];
				LevelPrevious[i] = Level[i];
				FacePrevious[i] = Face[i];
			}
			isLayerVisibilityEvent = false;
			doToggleAllLayers = false;
		}
	}
}
