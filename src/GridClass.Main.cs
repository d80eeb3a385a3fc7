/*
 * Main fills GridClass's shared data before any game objects are created. It sets the product and
 * version strings, sizes the shuffle buffer and looks up the Grid, Cube, GridLight and GUI scene
 * objects by name. It then builds the per-fraction min/max index tables, numbers the motion types,
 * allocates the slope arrays and loads the 81-character solution and puzzle tables. Last, it
 * allocates the touch buffers and sets the starting enable flags. Most later GridClass code
 * depends on these fields, so Main has to run before them.
 */
using UnityEngine;

public partial class GridClass : MonoBehaviour {
	  
	/// <summary>
	/// Virtual, so a subclass can replace or extend this setup. An override that skips the base
	/// call leaves every field below unassigned.
	/// </summary>
	public virtual void Main() {  
		// Grid.Main() setup for static data and anything else that must happen before gameobjects are instantiated.
		
		product = "Real Sudoku3D";
		productSuffix = string.Empty;
		productSuffixPro = " Pro";
		productSuffixLite = " Lite";
		version = "1.0.5.3";

		// Runs after the product name and suffix strings have been assigned.
		RefreshLicenseInfo();
		buildDate = "2012-06-18";
		buildTime = "12:45";

   
		// Holds shuffleTimes + 1 slots, one more than the number of shuffles; for example,
		// shuffleTimes = 20 gives 21 slots, indexed 0 to 20.
		shuffle = new ShuffleStep[shuffleTimes+1]; // keep an extra copy of the shuffle steps for the shuffle step playback function

  		// A lookup happens only when no reference is already set, so a reference assigned in the
  		// editor is kept. Unity's bool test on objects also treats a destroyed object as missing,
  		// and GameObject.Find returns null when no active object has the name. Unlike Cube and
  		// GridLight, a failed Grid lookup logs nothing.
  		if(!grid) { 
			grid = GameObject.Find("Grid");
		}

		// save a reference to the Cube template gameObject
		if(!cube) { 
			cube = GameObject.Find("Cube");
		}
		
		// A missing Cube only logs an error; Main goes on and cube stays null.
		if(!cube) {
			Debug.LogError("Grid: Cube not found!");
		}
		
		if(!gridLight) { 
			gridLight = GameObject.Find("GridLight");
		}
		if(!gridLight) {
			Debug.LogError("Grid: GridLight not found!");
		}
		
		// get the GUI
		gui = GameObject.Find("GUI");
		// Unlike the lookups above, this one is neither guarded nor checked, so the scene needs an
		// active object named GUI. If that object has no GUIClass component, guiClass is set to
		// null.
		guiClass = (GUIClass)gui.GetComponent ( typeof(GUIClass) );

		// create the fractional ranges
		// on each fraction increment the number of allowed values
		minFF = new int[(int)(nSqrt+1)];
		// The six arrays have nSqrt + 1 slots. Slot 0 stays zero and the loop fills slots 1 to
		// nSqrt, so fraction i is looked up directly at index i.
		maxFF = new int[(int)(nSqrt+1)];
		minFL = new int[(int)(nSqrt+1)];
		maxFL = new int[(int)(nSqrt+1)];
		minFS = new int[(int)(nSqrt+1)];
		maxFS = new int[(int)(nSqrt+1)];
		// the index of all the min and maxF.. arrays should correspond to nSqrt
		for(int i = 1; i <= nSqrt; i++) {
			maxFF[i] = (int)(nSqrt*i);
			minFF[i] = (int)(maxFF[i]-(nSqrt-1));

			maxFL[i] = (int)(nSqrt*i); 
			minFL[i] = (int)(maxFL[i]-(nSqrt-1));

			maxFS[i] = (int)((nSqrt*i)); 
			minFS[i] = (int)(maxFS[i]-(nSqrt-1));
		}
		// create the instance constants used to define touch types
		MOTIONTAP = ++motionTypeCount;
		MOTIONPAN = ++motionTypeCount;
		MOTIONZOOM = ++motionTypeCount;
		MOTIONROTATE = ++motionTypeCount;
		MOTIONTURN = ++motionTypeCount;
		// Sized motionTypeCount + 1 so each constant indexes its own name directly. Any slot not
		// named below stays null.
		MOTIONNAMES = new string[motionTypeCount+1];
		MOTIONNAMES[MOTIONTAP] = "MOTIONTAP";
		MOTIONNAMES[MOTIONPAN] = "MOTIONPAN";
		MOTIONNAMES[MOTIONZOOM] = "MOTIONZOOM";
		MOTIONNAMES[MOTIONROTATE] = "MOTIONROTATE";
		MOTIONNAMES[MOTIONTURN] = "MOTIONTURN";

		// defines slope table, adjust slope indexes as desired
		// each face has a slope associated with it used to create different useful tilts
		facetSlope = new int[n+1];
		slopeUpFacetGroup1 = new int[(int)(nSqrt+1)]; 
		slopeUpFacetGroup2 = new int[(int)(nSqrt+1)]; 
		slopeUpFacetGroup3 = new int[(int)(nSqrt+1)]; 
		slopeDownFacetGroup1 = new int[(int)(nSqrt+1)];
		slopeDownFacetGroup2 = new int[(int)(nSqrt+1)];
		slopeDownFacetGroup3 = new int[(int)(nSqrt+1)];
		
		// create solution and puzzle grids
		// only setup the slots of interest for the current size grid, otherise string length errors will result
		solution = new string[10]; // allows for up to 10 images
		solution[0] = string.Empty;
		solution[1] = "111111111" + "111111111" + "111111111" + "111111111" + "111111111" + "111111111" + "111111111" + "111111111" + "111111111";
		solution[2] = "222222222" + "222222222" + "222222222" + "222222222" + "222222222" + "222222222" + "222222222" + "222222222" + "222222222";
		solution[3] = "333333333" + "333333333" + "333333333" + "333333333" + "333333333" + "333333333" + "333333333" + "333333333" + "333333333";
		solution[4] = "444444444" + "444444444" + "444444444" + "444444444" + "444444444" + "444444444" + "444444444" + "444444444" + "444444444";
		solution[5] = "555555555" + "555555555" + "555555555" + "555555555" + "555555555" + "555555555" + "555555555" + "555555555" + "555555555";
		solution[6] = "666666666" + "666666666" + "666666666" + "666666666" + "666666666" + "666666666" + "666666666" + "666666666" + "666666666";
		solution[7] = "777777777" + "777777777" + "777777777" + "777777777" + "777777777" + "777777777" + "777777777" + "777777777" + "777777777";
		solution[8] = "888888888" + "888888888" + "888888888" + "888888888" + "888888888" + "888888888" + "888888888" + "888888888" + "888888888";
		solution[9] = "999999999" + "999999999" + "999999999" + "999999999" + "999999999" + "999999999" + "999999999" + "999999999" + "999999999";
				 
		solution1 = new string[10];
		solution1[0] = string.Empty;
		// Each filled entry is an 81-digit string read in rows of nine. Index 0 of this table and
		// of every later table is empty.
		solution1[1] = "214537896586149327937628154368754219149862735752913648621485973473296581895371462";
		solution1[2] = "865491273379286541142375968491628357527139486683547192958713624216854739734962815";
		solution1[3] = "793862415421753689658914732275391864836475921914286573347629158589137246162548397";
		solution1[4] = "952178634847362195361549827529836741674921358138754269413297586795683412286415973";
		solution1[5] = "478623951613495278529781346746219583381547692295368417862154739134972865957836124";
		solution1[6] = "136954782295817463784236519813475926952683174467192835579368241628541397341729658";
		solution1[7] = "549716328138924756276853491987142635465398217321675984794531862852469173613287549";
		solution1[8] = "381249567762538914495167283654983172213756849879421356136872495947315628528694731";
		solution1[9] = "627385149954671832813492675132567498798214563546839721285946317361728954479153286";
		
		puzzle1 = new string[10];
		puzzle1[0] = string.Empty;
		// A space marks a cell with no given digit. The given digits sit at the same positions as
		// in solution1 at the same index: the '1' at position 1 and the '6' at position 8 here
		// match solution1[1].
		puzzle1[1] = " 1      6       279   2      8    1    8    57  9 3  8  1    7     9    8  3     ";   
		puzzle1[2] = "8         7    5  1  37   8    2      7 3        4   2      6   16    3 73   2   "; 
		puzzle1[3] = "     2 1  217      5          3     8    59 1    8   3 4    1     137  6   5     ";
		puzzle1[4] = "9 2     48 7        1 4 8        7                            6 956    2  6 1 9  ";
		puzzle1[5] = "                  5     3    6 1 5 3      6    5      8     7      7 8        1  ";
		puzzle1[6] = "           5   4    42     8        95  8   4            3   4 62     9    729   ";
		puzzle1[7] = "  9      1      5            7    35       1  2 6         3   28         1 2    9";
		puzzle1[8] = "       6           9  6      4   1   1           21  61         473       8    31";
		puzzle1[9] = "          5                                 3  6     1       1 3   28            ";
		
		solution2 = new string[10];
		solution2[0] = string.Empty;
		// The second set of solutions, laid out like solution1, with puzzle2 holding the matching
		// givens.
		solution2[1] = "712395648365748219894612357241936875538271964679854123456189732187523496923467581";
		solution2[2] = "536487192489126573271953486853712649967548231124369758718235964392674815645891327";
		solution2[3] = "948261735127539864653874921796485312412693587385127496239746158564918273871352649";
		solution2[4] = "695123874814697352327485619539248167281756493746931285973812546458369721162574938";
		solution2[5] = "481976523732854196569231748128567934674319852953482671845693217216745389397128465";
		solution2[6] = "273548961956312487148769235467193528395824716812675349621457893739281654584936172";
		solution2[7] = "364819257298475631715326894972651483846932175531748962187564329623197548459283716";
		solution2[8] = "829754316571263948436198572684329751153487629297516834362971485945832167718645293";
		solution2[9] = "157632489643981725982547163315874296729165348468293517594328671871456932236719854";
		
		puzzle2 = new string[10];
		puzzle2[0] = string.Empty;
		puzzle2[1] = "    9   8    4 2   9      7 4  3                         18    1   23   9        ";
		puzzle2[2] = " 3       4  12   3                   6             7       5                     ";
		puzzle2[3] = "  8             6                3     6               3  4    5       3        9";
		puzzle2[4] = "     3  4     7 5       6      4    2        7  9 1                     16     38";
		puzzle2[5] = "    7      2  41 6                3  7     529      7  45          4  8     2  6 ";
		puzzle2[6] = " 7     6    3 2       6  3           95  4   8  6    9  1       3   1        6   ";
		puzzle2[7] = "  4 1 2            1    89      14   4                 8         3  7            ";
		puzzle2[8] = "8     3    1                   29 5  534       7 1      2  1              8    93";
		puzzle2[9] = "                  9        3 5               4        5 4                        ";
		
		
		// The third set of solutions, laid out like solution1, with puzzle3 holding the matching
		// givens.
		solution3 = new string[10];
		solution3[0] = string.Empty;
		solution3[1] = "913578462548692317627134985376915824891243756452786139164827593239451678785369241";
		solution3[2] = "854269731762413598391857246245678913637591482189324675923145867578936124416782359";
		solution3[3] = "276341859139785624485926173918432567524867391763159248857693412641278935392514786";
		solution3[4] = "738124695615879432942365718861247359453986127297513864579431286386792541124658973";
		solution3[5] = "429653187387241956156798324534869271972135648618472593241586739795314862863927415";
		solution3[6] = "561987243294536871873412569729351486186724935345698712638279154412865397957143628";
		solution3[7] = "642795318973168245518243697497586132365412879821937456786354921154629783239871564";
		solution3[8] = "185432976426957183739681452653124798218379564974865321392718645867543219541296837";
		solution3[9] = "397816524851324769264579831182793645749658213536241987415962378923187456678435192";
		
		puzzle3 = new string[10];
		puzzle3[0] = string.Empty;
		puzzle3[1] = " 1   8                     3 6     4         4     1 9                     3   4 ";
		puzzle3[2] = "  4             9                   6       2                   7             3  ";
		puzzle3[3] = "        9   7856     9    3   43                 59   8    3     1278   3        ";
		puzzle3[4] = "                              2 7       8       5 3                              ";
		puzzle3[5] = "                           5       1         6       3                           ";
		puzzle3[6] = "                              3 1       2       6 8                              ";
		puzzle3[7] = "6          3168   5    3       86               93       3    1   6297          4";
		puzzle3[8] = "      9   2                         2       4                         1   1      ";
		puzzle3[9] = "   8   2                   1     6 5         5 6     7                   7   5   ";
	
		// All ten slots of solution4 and puzzle4 are allocated but left as empty strings, so
		// indexing by 0 to 9 is valid but returns zero-length strings.
		solution4 = new string[10];
		solution4[0] = string.Empty;
		solution4[1] = string.Empty;
		solution4[2] = string.Empty;
		solution4[3] = string.Empty;
		solution4[4] = string.Empty;
		solution4[5] = string.Empty;
		solution4[6] = string.Empty;
		solution4[7] = string.Empty;
		solution4[8] = string.Empty;
		solution4[9] = string.Empty;
		
		puzzle4 = new string[10];
		puzzle4[0] = string.Empty;
		puzzle4[1] = string.Empty;
		puzzle4[2] = string.Empty;
		puzzle4[3] = string.Empty;
		puzzle4[4] = string.Empty;
		puzzle4[5] = string.Empty;
		puzzle4[6] = string.Empty;
		puzzle4[7] = string.Empty;
		puzzle4[8] = string.Empty;
		puzzle4[9] = string.Empty;
		
		// create touch arrays that can be used on all supported platforms even if not all arrays are being used on the current device.
		// without this it is possible to have errors when accessing the arrays!
		previousTouchPositions = new Vector2[5]; // only use what is needed, default to 5 touches maximum
		// touchAngles and touchSqrMags are the same length as previousTouchPositions, so touch
		// indexes 0 to 4 are valid in all three arrays.
		touchAngles = new float[5];
		touchSqrMags = new float[5];
		// Starting state: rotate and pan are enabled and touch is disabled.
		enableRotate = true;
		enablePan = true;
		enableTouch = false;
	}
}
