using UnityEngine;
using System;

public partial class GridClass : MonoBehaviour
{
	public virtual void InitFeatures()
	{
		// Add to this list all available build types.
		buildTypeCount = 1;
		// Ids start at 1, and each id depends on its position in this list, so inserting an entry
		// renumbers everything after it. After this list, buildTypeCount is 11.
		BUILDWEBPLAYER = buildTypeCount++;
		BUILDFLASH = buildTypeCount++;
		BUILDMACSHAREWARE = buildTypeCount++;
		BUILDWINSHAREWARE = buildTypeCount++;
		BUILDMACAPPSTOREPRO = buildTypeCount++;
		BUILDMACAPPSTORELITE = buildTypeCount++;
		BUILDIOSAPPSTOREPRO = buildTypeCount++;
		BUILDIOSAPPSTORELITE = buildTypeCount++;
		BUILDANDROIDPRO = buildTypeCount++;
		BUILDANDROIDLITE = buildTypeCount++;
		// Add to this list all available features
		featureCount = 1;
		// Feature ids also start at 1 and index the features array. featureCount ends one past the
		// last id (36), and the order fixes each id.
		FEATUREBUILDPRO = featureCount++;
		FEATUREBUILDLITE = featureCount++;
		FEATUREBUILDDESKTOP = featureCount++;
		FEATUREBUILDMOBILE = featureCount++;
		FEATUREBUILDWEB = featureCount++;
		FEATUREPLAY = featureCount++;
		FEATUREPUZZLESRANDOMEASY = featureCount++;
		FEATUREPUZZLESRANDOMMEDIUM = featureCount++;
		FEATUREPUZZLESRANDOMEXPERT = featureCount++;
		FEATUREPUZZLESRANDOMALL = featureCount++;
		FEATUREPUZZLESSTATICEASY = featureCount++;
		FEATUREPUZZLESSTATICMEDIUM = featureCount++;
		FEATUREPUZZLESSTATICEXPERT = featureCount++;
		FEATUREPUZZLESSTATICALL = featureCount++;
		FEATUREPUZZLESDAILYEASY = featureCount++;
		FEATUREPUZZLESDAILYMEDIUM = featureCount++;
		FEATUREPUZZLESDAILYEXPERT = featureCount++;
		FEATUREPUZZLESDAILYALL = featureCount++;
		FEATURESETTINGS = featureCount++;
		FEATURETIMER = featureCount++;
		FEATUREAUTONOTES = featureCount++;
		FEATUREERRORS = featureCount++;
		FEATURETILT = featureCount++;
		FEATUREHELP = featureCount++;
		FEATUREREGISTER = featureCount++;
		FEATUREVERIFYLICENSE = featureCount++;
		FEATUREBUYNOW = featureCount++;
		FEATUREMORE = featureCount++;
		FEATURERATE = featureCount++;
		FEATUREABOUT = featureCount++;
		FEATUREQUIT = featureCount++;
		FEATUREPAUSE = featureCount++;
		FEATUREFULLSCREEN = featureCount++;
		FEATUREFPS = featureCount++;
		FEATURENOTES = featureCount++;
		// Define feature sets for each build type.
		if (BUILDTYPE == BUILDWEBPLAYER) {
			// Runs after the ids above are assigned, because features is indexed by them. A
			// BUILDTYPE that matches no branch leaves features untouched.
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDWEB] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESDAILYEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDFLASH) {
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDWEB] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESDAILYEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATURENOTES] = true;
		}		
		else if (BUILDTYPE == BUILDMACSHAREWARE) { // Mac standalone
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDLITE] = true;
			features [FEATUREBUILDDESKTOP] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREREGISTER] = true;
			features [FEATUREVERIFYLICENSE] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFULLSCREEN] = true;
			// The FPS flag follows featureFPS on the desktop and iOS builds; the Android branches
			// never set it.
			features [FEATUREFPS] = featureFPS;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDWINSHAREWARE) { // PC standalone
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDLITE] = true;
			features [FEATUREBUILDDESKTOP] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREREGISTER] = true;
			features [FEATUREVERIFYLICENSE] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFULLSCREEN] = true;
			features [FEATUREFPS] = featureFPS;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDMACAPPSTOREPRO) { // Mac Appstore Pro
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDPRO] = true;
			features [FEATUREBUILDDESKTOP] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMALL] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFULLSCREEN] = true;
			features [FEATUREFPS] = featureFPS;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDMACAPPSTORELITE) { // Mac Appstore Lite
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDLITE] = true;
			features [FEATUREBUILDDESKTOP] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFULLSCREEN] = true;
			features [FEATUREFPS] = featureFPS;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDIOSAPPSTOREPRO) { // iOS Appstore Pro
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDPRO] = true;
			features [FEATUREBUILDMOBILE] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMALL] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFPS] = featureFPS;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDIOSAPPSTORELITE) { // iOS Appstore Lite
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDLITE] = true;
			features [FEATUREBUILDMOBILE] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFPS] = featureFPS;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDANDROIDPRO) { // Android Pro
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDPRO] = true;
			features [FEATUREBUILDMOBILE] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMALL] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFULLSCREEN] = true;
			features [FEATURENOTES] = true;
		}
		else if (BUILDTYPE == BUILDANDROIDLITE) { // Android Lite
			InitFeatureMode(FEATUREMODENONE);
			features [FEATUREBUILDLITE] = true;
			features [FEATUREBUILDMOBILE] = true;
			features [FEATUREPLAY] = true;
			features [FEATUREPUZZLESRANDOMEASY] = true;
			features [FEATURESETTINGS] = true;
			features [FEATURETIMER] = true;
			features [FEATUREAUTONOTES] = true;
			features [FEATUREERRORS] = true;
			features [FEATURETILT] = true;
			features [FEATUREHELP] = true;
			features [FEATUREBUYNOW] = true;
			features [FEATUREMORE] = true;
			features [FEATURERATE] = true;
			features [FEATUREABOUT] = true;
			features [FEATUREQUIT] = true;
			features [FEATUREPAUSE] = true;
			features [FEATUREFULLSCREEN] = true;
			features [FEATURENOTES] = true;
		}
	}
	
	public virtual void Awake(){
		// Set some defaults.
		n		= 9;								// 9x9x9
        // Grid spacing in GenerateGrid needs nSqrt to be a whole number, which it is for n = 9
        // (3).
        nSqrt	= Mathf.Sqrt(n);

		InitFeatures ();
		doAutoNotes = false;
		doErrorDetection = false;
		// Main runs only after n, the feature ids and the toggles above are set.
		Main();
	}
	
	public virtual void GenerateGrid( int n ){ // generate the 9x9x9 grid
		int	N = n; //Size: N Across, N Up, N Deep
		int L = n;
		int S = n;
		int f = 0, l = 0, s = 0;
		GameObject childCube;
		CubeClass childCubeClass;
		bool blocksSpacedApart = false;
		float blockSpacing = 0;
		
		// Check whether n is a perfect square, so the blocks get spaced apart
		if( (nSqrt*nSqrt) == n ){
			blocksSpacedApart = true;
			blockSpacing = 0.5f;		
		}
		
		float blockFaceTotal = 0;
		float blockLevelTotal = 0;
		float blockSliceTotal = 0;
		int lastSpacedLevel;
		int lastSpacedSlice;
		string childTitle;
		
		gridGenerated = false;	

		// This object is basically where the 3D coordinate system origin is
		if( cube != null && grid != null ){
			for( f = 1; f <= S; f++ ){ // Grid.Deep
				// Adds a gap before the first face of each new block. For n = 9 (nSqrt = 3), faces
				// 4 and 7 qualify, so blockFaceTotal is 0, 0.5 and 1.0 across the three blocks.
				if( blocksSpacedApart && f > nSqrt && (((f-1) % nSqrt) == 0) ){
					blockFaceTotal += blockSpacing;
				}
				lastSpacedLevel = 0;
				// Level and slice offsets restart for every face and level, while the face offset
				// keeps growing across the whole outer loop.
				blockLevelTotal = 0;
				for(l = 1; l <= L; l++ ){ // Grid.Up
					if( blocksSpacedApart && l > lastSpacedLevel && l > nSqrt && (((l-1) % nSqrt) == 0) ){
						lastSpacedLevel = l;
						blockLevelTotal += blockSpacing;						
					}
					lastSpacedSlice = 0;
					blockSliceTotal = 0;
					for(s = 1; s <= N; s++ ){ // Grid.Across
						if( blocksSpacedApart && s > lastSpacedSlice && s > nSqrt && (((s-1) % nSqrt) == 0) ){
							lastSpacedSlice = s;
							blockSliceTotal += blockSpacing;
						}		
							
						childTitle = "Cube(" + f + "," + l + "," + s + ")";
						// Cubes are looked up by name first, so regenerating reuses existing
						// objects instead of duplicating them.
						childCube = GameObject.Find( childTitle );
						if( childCube == null ){							
							childCube = (GameObject)GameObject.Instantiate(cube,cube.transform.position, cube.transform.rotation);
							childCube.name = childTitle;	
						}						
						
						childCubeClass = (CubeClass)childCube.GetComponent( typeof(CubeClass) );
						if( childCubeClass != null ){
							// The static size is set before Init so each cube initializes against
							// the current n. Clearing initialized makes Init run again on reused
							// cubes.
							CubeClass.n = n;
							childCubeClass.face = f;
							childCubeClass.level = l;
							childCubeClass.slice = s;
							childCubeClass.initialized = false;
							childCubeClass.Init();
						}else{
							Debug.LogError("Grid.GenerateGrid: cubeClass not found for " + childCube.name);
						}
						
						// Translate defaults to the object's local space, so the offset follows
						// the rotation copied from the template cube. Example with f = 4, l = 1, s
						// = 1: the x offset is -4 * cubeScaler - 0.5.
						childCube.transform.position = new Vector3( 0, 0, 0 );
						childCube.transform.Translate(
							(-f * cubeScaler) - blockFaceTotal,
							(-l * cubeScaler) - blockLevelTotal,
							( s * cubeScaler ) + blockSliceTotal
						);							
						// Assigning parent keeps the world position just set.
						childCube.transform.parent = grid.transform;

						childCubeClass.SetCubeVisible();
				}
			}
			} //end for loops
			
			Init();

		}else{
			if( cube == null ){
				Debug.LogError("ERROR: Grid.GenerateGrid: Cube object not found!");
			}
			else if( grid == null ){
				Debug.LogError("ERROR: Grid.GenerateGrid: Grid object not found!");
			}
		}
	
		// This runs even when cube or grid is missing, and gridGenerated stays false until the
		// array is rebuilt.
		GridArray = CreateGridArray();
		gridGenerated = true;
	}
	
	/// <summary>
	/// Applies the color to the symbol and to its Cap 1 and Cap 2 children.
	/// </summary>
	public virtual void ColorNumber( Color color, GameObject ns ) {
		GameObject cap1 = null;
		GameObject cap2 = null;
		if( ns != null ){
			ns.transform.renderer.material.color = color;
			cap1 = ns.transform.Find("Cap 1").gameObject;
			if(cap1 != null)
				cap1.transform.renderer.material.color = color;
			cap2 = ns.transform.Find("Cap 2").gameObject;
			if(cap2 != null)
				cap2.transform.renderer.material.color = color;
		}
	}
	
	public virtual void SetAllNumberColors(Color color) {
		ColorNumber( color, numSym1 );
		ColorNumber( color, numSym2 );
		ColorNumber( color, numSym3 );
		ColorNumber( color, numSym4 );
		ColorNumber( color, numSym5 );
		ColorNumber( color, numSym6 );
		ColorNumber( color, numSym7 );
		ColorNumber( color, numSym8 );
		ColorNumber( color, numSym9 );
	}

	public virtual void Init() {
		Init(false);
	}
	
	public virtual void Init(bool preserveGameWon) {
		grid.transform.position = new Vector3(0,0,0);		
		grid.transform.LookAt(new Vector3(0, 0, 1)); //makes the little red arrow face the camera
			
		// Get all the Number cube objects
		if (numSym1 == null) numSym1 = GameObject.Find ("EN1");
		if (numSym2 == null) numSym2 = GameObject.Find ("EN2");
		if (numSym3 == null) numSym3 = GameObject.Find ("EN3");
		if (numSym4 == null) numSym4 = GameObject.Find ("EN4");
		if (numSym5 == null) numSym5 = GameObject.Find ("EN5");
		if (numSym6 == null) numSym6 = GameObject.Find ("EN6");
		if (numSym7 == null) numSym7 = GameObject.Find ("EN7");
		if (numSym8 == null) numSym8 = GameObject.Find ("EN8");
		if (numSym9 == null) numSym9 = GameObject.Find ("EN9");		
		
		SetAllNumberColors( numberColor );
		
		// Cell count, for example 9^3 = 729.
		numberTotal = (int)(Mathf.Pow(n, 3));

		// Passing true keeps the won, paused and timer state across a re-init.
		if(!preserveGameWon){
			gameWon = false;
			gamePaused = false;
			GUIClass.timerPause = false;
			GUIClass.timerPauseText = "Pause";
		}

		// The min values start above n and the max values start at 0, an empty range, so the first
		// cell compared at any index 1..n replaces both.
		minF = n+1; minL = n+1; minS = n+1;
		maxF = 0; maxL = 0; maxS = 0;
		
		// Initialize the visible center marker
		if( visibleCenterMarker == null ){
			visibleCenterMarker = new GameObject();
			visibleCenterMarker.name = "Visible Center Marker";
			visibleCenterMarker.layer = UNITY_LAYER_DEFAULT;
		}
		
		// Create the grid array. It holds the cubes and it's how we store all our grid information for the game
		if( !initialized )
			GridArray = new CubeClass[n+1, n+1, n+1];
		
		initialized = true;
	}

	public virtual void Deinit()
	{
		int f = 0, l = 0, s = 0;
		CubeClass cubeClass = null;
		GameObject child = null;
	
		grid.transform.position = new Vector3(0,0,0);		
		grid.transform.LookAt(new Vector3(0, 0, 1)); //makes the little red arrow face the camera		
		numSym1 = null;
		numSym2 = null;
		numSym3 = null;
		numSym4 = null;
		numSym5 = null;
		numSym6 = null;
		numSym7 = null;
		numSym8 = null;
		numSym9 = null;
		numberTotal = 0;
		gameWon = false;
		minF = 0; minL = 0; minS = 0;
		// These are the reverse of Init's bounds and span every index from 0 to n+1.
		maxF = n+1; maxL = n+1; maxS = n+1;
		if( visibleCenterMarker != null )
			GameObject.Destroy( visibleCenterMarker );
		
		for( f = 1; f <= n; f++ ){ // f
			for( l = 1; l <= n; l++ ){ // l
				for( s = 1; s <= n; s++ ){ // s
					// Every GridArray entry from 1 to n on each axis must hold a cube here.
					cubeClass = GridArray[f, l, s];
					child = cubeClass.gameObject;
					GameObject.Destroy( child );
				}
			}
		}
	}
	
	// This is the puzzle generator for randomized puzzles. There are additional variables that must be initialized before entering this function properly.
	// (1) The grid must be generated. This step sets-up the topology of the grid with a structure that supports easy traversal.
	// (2) The blocks must be initialized. This step gives the blocks references to adjacent and next blocks so the puzzle generator can check whether 
	//	   a candidate number is already present in the given axis and whether adjacent blocks are already determined.
	public virtual bool GeneratePuzzleRecursive( int face, int level, int slice ) {
		int f = 0, l = 0, s = 0, i;
		CubeClass childActual = null;
		CubeClass childActualBlock = null;
		bool foundNumberKey = false;
		bool foundNumberCell = false;
		bool triedNumber = false;
		int num = 0;
		int[] tried = null;
		tried = new int[n+1];
		for(i = 0; i <= n; i++)
			tried[i] = 0;
		
		if( seed != 0 )
			UnityEngine.Random.seed = seed;
		
		Debug.Log("Grid.GeneratePuzzleRecursive(" + face + ", " + level + ", " + slice + ")");
		while( !foundNumberKey ){ // Find a number
			while( !foundNumberCell ){ // Find a cell that doesn't contain it
				while( !triedNumber ){ // Find a random number that this cell hasn't tried yet
					childActual = GridArray[face, level, slice];
					// Array.IndexOf starts at index 1, so the unused slot 0 never counts as
					// untried. The search fails only once every number 1..n is marked, and
					// returning false makes the caller pick a different number for its own cell.
					if( Array.IndexOf(tried, 0, 1) < 0 ) // Every number was tried in this cell; back up so the previous cell tries another.
						return(false);
					// Random.Range with int arguments excludes the maximum, so this yields 1..n.
					// Draws can repeat numbers already tried; the loop keeps drawing until it hits
					// an untried one.
					num = UnityEngine.Random.Range(1, n+1);
					if( tried[num] == 0 ){
						triedNumber = true;
						foundNumberCell = true;
						Debug.Log("Grid.GeneratePuzzleRecursive(" + face + ", " + level + ", " + slice + ") try: " + num);
					}
				} // Get the next random number that hasn't been tried yet.
				
				// Now check whether any previous blocks already have the number
				if( foundNumberCell && slice > 1 ){ // Across/Interior cells will each have all unique numbers/colors in the same face. We only have to check against the face for all previous blocks.
					// Only earlier cells are checked because cells are filled with slice varying
					// fastest, then level, then face. Later cells may still hold numbers from an
					// abandoned attempt, but they are never read here and get reassigned when
					// reached again.
					for( s = 1; s < slice; s++ ){ // In-order
						childActualBlock = GridArray[face, level, s];
						if( childActualBlock.numberKey == num ){
							tried[num] = num;
							triedNumber = false;
							foundNumberCell = false;
						}
					}
				}
				
				if( foundNumberCell && level > 1 ){ // Up/Face cells will each have all unique numbers/colors in the same faces. We only have to check against the faces for all previous levels.		
					for( l = 1; l < level; l++ ){ // In-order
						childActualBlock = GridArray[face, l, slice];
						if( childActualBlock.numberKey == num ){
							tried[num] = num;
							triedNumber = false;
							foundNumberCell = false;
						}
					}
				}
				
				// Matches the cell at the same level and slice on every earlier face. Together
				// with the two checks above, no number repeats along any of the three axes through
				// a cell.
				if( foundNumberCell && face > 1 ){ // Deep/Next Faces will have mixed numbers across a connected face. We have to check against all faces in a cube.
					for( f = 1; f < face; f++ ){ // In-order
						childActualBlock = GridArray[f, level, slice];
						if( childActualBlock.numberKey == num ){
							tried[num] = num;
							triedNumber = false;
							foundNumberCell = false;
						}
					}
				}

				if( foundNumberCell ){
					tried[num] = num; //overall we don't want it to be able to retry this number
					// Slot 0 of the cell's own tried array holds the number it was given.
					childActual.tried[0] = num; //we also don't want it to be overwritten in a reset function
					childActual.numberKey = num;
					Debug.Log("Grid.GeneratePuzzleRecursive(" + face + ", " + level + ", " + slice + ") try: " + num + " SUCCEEDED");
				}	
				
			} // Find a cell in the grid to put the number
			
			// Advances in fill order. After the last slice it moves to the next level at slice 1;
			// after the last level it moves to the next face at level 1, slice 1. For n = 9 the
			// call chain can reach 729 frames deep.
			f = face; l = level; s = 1;
			if(slice < n)
				s = slice+1;
			else if( level < n )
				l = level+1;
			else if( face < n ){
				f = face+1;
				l = 1;
			}
			else return(true); // No next cell; the grid is complete.
			
			if( GeneratePuzzleRecursive(f, l, s) ){
				foundNumberKey = true;
				Debug.Log("Recursive Grid.GeneratePuzzleRecursive(" + f + ", " + l + ", " + s + ") SUCCEEDED");
			}
			else{
				foundNumberKey = false;
				// The number that just failed stays marked in tried, so the next draw for this
				// cell must differ.
				triedNumber = false; // try another number in this cell
				foundNumberCell = false;
				Debug.Log("Recursive Grid.GeneratePuzzleRecursive(" + f + ", " + l + ", " + s + ") FAILED");
			}

		} // Find a number that satisfies our sequence heuristics
		
		return(foundNumberKey);
	}

	public virtual void ResetPuzzleCube(int face, int level, int slice){
		CubeClass childActual = null;
		
		childActual = GridArray[face, level, slice];		
		
		if( isResetting ){
			childActual.initialized = false;
			childActual.Init();
		}
		childActual.numberKey = 0;
		childActual.isDetermined = false;
		// The number is cleared after the optional re-init, so the cube always ends at 0 and
		// undetermined.
		childActual.SetNumber( 0 );
	}
	
	public virtual void ResetPuzzleCubeRegion( int fs, int ls, int ss, int fe, int le, int se ){
		int f = 0, l = 0, s = 0;
		// Bounds are inclusive on every axis. A start greater than its end resets nothing, and
		// indices must lie within 1..n.
		for (f = fs; f <= fe; f++) { 
			for (l = ls; l <= le; l++) { 
				for (s = ss; s <= se; s++) { 
					ResetPuzzleCube(f, l, s);
				} 
			} 
		}
	}
}
