using System.Collections.Generic;
using UnityEngine;

public partial class GridClass
{
	/// <summary>
	/// Picks a random value for one cell that no other cell shares on its three lines, its three
	/// facet planes and, with juggling on, the pattern cells on earlier faces. Returns false once
	/// every value 1..n has been tried here; the cell is then reset and shows 0 so the caller can
	/// step back.
	/// </summary>
	public virtual bool GeneratePuzzleCube(int face, int level, int slice)
	{ // generate the puzzle cube numbers
		int f = 0; // loop variable: face
		int l = 0; // loop variable: level
		int s = 0; // loop variable: slice
		CubeClass cubeClassFace;
		CubeClass cubeClassLevel;
		CubeClass cubeClassSlice;
		CubeClass cubeClass;
		bool success = false; // track the success of our backtracking attempt
		bool backtrack = false; // true when we're going to backtrack
		bool number = false; // true when we have a number to check
		int i = 0; // loop variable
		
		// direct reference to cube(face, level, slice)
		// iterate counters here to stay inbounds on slope patterns
		int fn = Mathf.CeilToInt(face / nSqrt);
		int ln = Mathf.CeilToInt(level / nSqrt);
		int sn = Mathf.CeilToInt(slice / nSqrt);

		int fgn = 0;
		
		int lfgn = 0;
		int lfsn = 0;
		int fln = 0;
		int fsn = 0;
		int ffsn = 0;
		int p = 0; // pattern locations
		int const_ln = 0;
		int const_sn = 0;
		int[] pattern = null;
		int randNumber = 0;

		
		// cube at position face, level, slice
		cubeClass = GridArray[face, level, slice];
		
		UnityEngine.Debug.Log(
			"Grid.GeneratePuzzleCube(" + 
			face + ", " + 
			level + ", " + 
			slice + ")"
			);
		
		// try up to n numbers until something works
		while (!success && !backtrack)
		{
			
			// try until we get one number to stick
			while (!backtrack && !number)
			{
				// Random.Range with int arguments excludes the upper bound, so this yields 1..n;
				// tried[] must hold at least n + 1 entries, index 0 being kept for the last
				// accepted value.
				randNumber = Random.Range(1, n + 1); // generate random value
				
				if (cubeClass.tried[randNumber] == 0)
				{
					// The value is marked here before any check, so a rejected value is never
					// drawn again for this cell and the later marks only repeat it.
					cubeClass.tried[randNumber] = randNumber; // mark this number tried
					number = true; // get out no matter what, we got at least one number to play with
					// Provisional; any failed check below clears it and the outer loop draws
					// again.
					success = true;
					UnityEngine.Debug.Log(
						"Grid.GeneratePuzzleCube(" + 
						face + ", " + level + ", " + slice + ") try: " + randNumber
					);
				}
				else
				{
					randNumber = 0;
					// Assume the values are used up until the scan finds an untried one; with all
					// n marked, both loops end with success false.
					backtrack = true;
					for (i = 1; i <= n; i++) if (cubeClass.tried[i] == 0) 
					{
						backtrack = false;
						break; // still some numbers left to try
					}
				}
			}
			
			if (!backtrack)
			{
				// we got a number, check it
				// check uniqueness across all axes for duplicates
				
				if (number)
				{
					// Each check runs only if the ones before it passed; the line scans include
					// this cell itself.
					for (s = 1; s <= n; s++)
					{
						cubeClassSlice = GridArray[face, level, s];
						if (cubeClassSlice.numberKey == randNumber)
						{
							cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
							number = false;
							success = false; // get out and try another number
							UnityEngine.Debug.Log(
								"Grid.GeneratePuzzleCube: Not unique on slice " + s
							);
							break;
						}
					}
					
					if (success)
					{
						
						for (l = 1; l <= n; l++) // check level
						{
							cubeClassLevel = GridArray[face, l, slice];
							
							if (cubeClassLevel.numberKey == randNumber)
							{
								cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
								number = false;
								success = false; // get out and try another number
								UnityEngine.Debug.Log(
									"Grid.GeneratePuzzleCube: Not unique on level " + l
								);
								break;
							}
						}
					}
					
					if (success)
					{
						
						for (f = 1; f <= n; f++) // check face
						{
							cubeClassFace = GridArray[f, level, slice];
							
							if (cubeClassFace.numberKey == randNumber)
							{
								cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
								number = false;
								success = false; // get out and try another number
								UnityEngine.Debug.Log(
									"Grid.GeneratePuzzleCube: Not unique on face " + f
								);
								break;
							}
						}
					}
					
					// check the facets
					// check level and slice facets across entire face
					if (success)
					{
						for (l = minFL[ln]; l <= maxFL[ln]; l++)
						{
							for (s = minFS[sn]; s <= maxFS[sn]; s++)
							{
								cubeClassFace = GridArray[face, l, s];
								
								if (cubeClassFace.numberKey == randNumber)
								{
									cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
									number = false;
									success = false; // get out and try another number
									UnityEngine.Debug.Log(
										"Grid.GeneratePuzzleCube: Not unique on face facet at " + l + ", " + s
									);
									break;
								}
							}
							
							if (!success) break; // no sense in continuing our facet check
						}
					}
					
					// check face and slice facets across entire level
					if (success)
					{
						for (f = minFF[fn]; f <= maxFF[fn]; f++)
						{
							for (s = minFS[sn]; s <= maxFS[sn]; s++) 
							{
								cubeClassLevel = GridArray[f, level, s];
								
								if (cubeClassLevel.numberKey == randNumber)
								{
									cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
									number = false;
									success = false; // get out and try another number
									UnityEngine.Debug.Log(
										"Grid.GeneratePuzzleCube: Not unique on level facet at " + f + ", " + s
									);
									break;
								}
							}

							if (!success) break; // no sense in continuing our facet check
						}
					}
					
					// check face and level facets across entire slice
					if (success)
					{
						for (f = minFF[fn]; f <= maxFF[fn]; f++)
						{
							for (l = minFL[ln]; l <= maxFL[ln]; l++) 
							{
								cubeClassSlice = GridArray[f, l, slice];
								
								if (cubeClassSlice.numberKey == randNumber)
								{
									cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
									number = false;
									success = false; // get out and try another number
									UnityEngine.Debug.Log(
										"Grid.GeneratePuzzleCube: Not unique on slice facet at " + f + ", " + l
									);
									break;
								}
							}
							
							if (!success) break; // no sense in continuing our facet check
						}
					}

					// if these slopes are completely random then we're going to get a lot of
					// impossible patterns, and end up backtracking a lot
					// we add juggling to the facet groups while simultaneosly forcing a slope solve
					// it pushes the uniqueness of each puzzle substantially

					// check the facet group on opposite faces after juggling
					// to prevent some combinations of random numbers from backtracking
					// this is effectively two more dimensions looking for uniqueness
					// also, we match the rotation patterns presented to the user (that is, each face group has a sequence)
					// note that face minus 3 lets us check only non-face faces for a pattern match
					if (success && juggleFacetGroupPatterns)
					if (face == 4 || face == 7)
					{
						// here's the corresponding 'bundle' of 3 facet groups given a level and slice
						// so they're not run in a specific order, we can shufffle up the pattern based locations by
						// overriding the actual level and slice orientation
						// in order to achieve level and slice orientations separately we're going to have to 
						// throw their row and column indices in together to get a specific facet group pattern
						// to limit run time we do it all up here, although the other way would be to have
						// massive arrays
						lfgn = (int)(Mathf.Floor((level + 2) / 3)); // which level facet group we're on
						// Groups are three wide: levels 1-3 give 1, 4-6 give 2. For level 5, slice
						// 7: lfgn 2, lfsn 3, fgn 6, fln 2, fsn 1, ffsn 4.
						lfsn = (int)(Mathf.Floor((slice + 2) / 3)); // which slice facet group we're on
						fgn = (lfgn - 1) * 3 + lfsn; // which face facet we're on
						fln = level % 3; // starting point: which level within the level facet group we're on
						if (fln == 0) fln = 3;
						fsn = slice % 3; // starting point: which slice within the slice facet group we're on
						if (fsn == 0) fsn = 3;
						ffsn = (fln - 1) * 3 + fsn; // which face facet we're on within a facet group
						
						// this is the choice at the head of the pattern bundle
						if (facetSlope[fgn] == DOWN)
						{
							// Each switch splits the nine positions 1..9 of a group into three
							// sets of three, one pattern per set.
							switch(ffsn)
							{
							case 1:
							case 5:
							case 9:
								pattern = slopeDownFacetGroup1;
								break;
							case 2:
							case 6:
							case 7:
								pattern = slopeDownFacetGroup2;
								break;
							case 3:
							case 4:
							case 8:
								pattern = slopeDownFacetGroup3;
								break;
							}
						}
						else if (facetSlope[fgn] == UP)
						{
							switch(ffsn)
							{
							case 1:
							case 6:
							case 8:
								pattern = slopeUpFacetGroup1;
								break;
							case 2:
							case 4:
							case 9:
								pattern = slopeUpFacetGroup2;
								break;
							case 3:
							case 5:
							case 7:
								pattern = slopeUpFacetGroup3;
								break;
							}
						}
						
						// for each non-face face
						for (f = 1; f <= (face - 3); f += 3)
						{
							// The enclosing loop steps f by three from 1: face 4 checks face 1
							// only, face 7 checks faces 1 and 4. Only pattern[1..3] are read, each
							// a group position 1..9.
							for (i = 1; i <= 3; i++)
							{
								p = pattern[i];
								const_sn = p % 3;
								if (const_sn == 0) const_sn = 3;
								// Position p maps row by row into the 3x3 group: p 6 gives
								// const_ln 2 and const_sn 3, so with lfgn 2 and lfsn 3 the cell
								// checked is level 5, slice 9.
								const_ln = (int)(Mathf.Floor((p - 1) / 3)) + 1;
								l = (lfgn - 1) * 3 + const_ln;
								s = (lfsn - 1) * 3 + const_sn;
								cubeClassFace = GridArray[f, l, s];
								if (cubeClassFace.numberKey == randNumber)
								{
									cubeClass.tried[randNumber] = randNumber; // mark that we've tried this number here
									number = false;
									success = false; // got out and try another number
									UnityEngine.Debug.Log("Grid.GeneratePuzzleCube: Not unique on face " + f + " facet group at " + l + ", " + s);
									break;
								}
							} // for (i = 1; i <= 3; i++)
						} // for (f = 1; f <= (face - 3); f += 3)
					} // if juggling is turned on and we're on the first or last faces
					
					// record last random number to discriminate against
					if (success) cubeClass.tried[0] = randNumber;
				}
			}
		}
		
		if (success)
		{ // still have a number to try
			cubeClass.numberKey = randNumber;
			cubeClass.isDetermined = true;
			// On success prob becomes 1 for the chosen value and 0 for the rest.
			for (i = 1; i <= n; i++)
			{
				if (i == randNumber)
				{
					cubeClass.prob[i] = 1;
				}
				else 
				{
					cubeClass.prob[i] = 0;
				}
			}

			UnityEngine.Debug.Log(
				"Grid.GeneratePuzzleCube(" + 
				face + ", " + level + ", " + slice + ") try: " + randNumber + " SUCCEEDED"
			);
			cubeClass.SetNumber(randNumber);
		}
		else
		{ // backtrack here
				ResetPuzzleCube(face, level, slice);
			UnityEngine.Debug.Log(
				"Grid.GeneratePuzzleCube(" + 
				face + ", " + level + ", " + slice + ") try: " + randNumber + " FAILED"
			);
			cubeClass.SetNumber(0); // this is critical, we're backtracking
		}
		
		return success;
	}
	
	/// <summary>
	/// Fills the whole grid in slice, then level, then face order, stepping back one cell whenever
	/// a cell runs out of values. Returns false only when cell (1,1,1) itself runs out.
	/// </summary>
	public virtual bool GeneratePuzzleByFaceLevelSlice()
	{ // generate the puzzle, faces numbered left to right, levels numbered right to left,
		// slices numbered top to bottom, faces first, then levels, then slices
		int f = 1;
		int l = 1;
		int s = 1;
		bool done = false;
		bool success = false;
		List<int> history = new List<int>();
		int historyLength = -1;
		int maxHistory = 0;
		int maxHistoryIndex = 0;
		
		// we use a history to track puzzle generation
		// with the last added number being at the highest index
		// i.e. history = 1, 2, 3, 4, 5 means 1 was the first to be added, 5 the last
		// when backtracking we drop the last item from the history
		// we can then scan the history to find the position where we hit
		// our maximum valid entry into the history table
		// we'll use that position to start our backtracking
		// everything up to that point can be skipped
		
		UnityEngine.Debug.Log("Grid.GeneratePuzzle()");
		// The three unbraced whiles share one body; the indices are reset rather than run past n,
		// so only done ends the loop.
		while (!done && f <= n)
		while (!done && l <= n)
		while (!done && s <= n)
		{
			if (!GeneratePuzzleCube(f, l, s))
			{ // puzzle couldn't generate cube: backtrack
				// add something to our history so we can rewind it later
				history.Add(
					f * 1000 +
					l * 100 +
					s * 10
					);
				// Nothing here clears the earlier cell's tried marks, so its next attempt draws a
				// value not yet used there.
				if (s > 1) s--;
				else if (l > 1)
				{
					l--;
					s = n;
				}
				else if (f > 1)
				{
					f--;
					s = n;
					l = n;
				}
				else
				{ // done, puzzle was too difficult to solve
					done = true;
					success = false;
				}
			}
			else
			{ // cube was increased: move up one slice and start again with level and face
				history.Add(
					f * 1000 +
					l * 100 +
					s * 10 + 1
					);
				if (s < n) s++;
				else if (l < n)
				{
					l++;
					s = 1;
				}
				else if (f < n)
				{
					f++;
					l = 1;
					s = 1;
				}
				else
				{ // done
					done = true;
					success = true;
				}
			}
			
			// Each entry codes f*1000 + l*100 + s*10, plus 1 on success: cell (2,3,4) succeeding
			// gives 2341. Codes stay distinct only while l and s are below 10. historyLength
			// starts at -1, so after this increment it indexes the entry just added.
			historyLength++;
			if (history[historyLength] > maxHistory)
			{
				maxHistory = history[historyLength];
				maxHistoryIndex = historyLength;
			}
		}
		
		UnityEngine.Debug.Log("Grid.GeneratePuzzle: success=" + success);
		
		return success;
	}
	
	/// <summary>
	/// Looks up each cube object by name and caches its CubeClass at GridArray[f, l, s]; GridArray
	/// must have room for indices 1..n in each dimension. GameObject.Find returns only active
	/// objects, so every cube must exist and be active or the GetComponent call throws.
	/// </summary>
	public virtual CubeClass[,,] CreateGridArray()
	{
		int f = 0;
		int l = 0;
		int s = 0;
		string cubeName;
		GameObject cube = null;
		CubeClass cubeClass = null;
		
		for (f = 1; f <= n; f++)
		{
			for (l = 1; l <= n; l++)
			{
				for (s = 1; s <= n; s++)
				{
					cubeName = makeCubeName(f, l, s);
					cube = GameObject.Find(cubeName);
					cubeClass = (CubeClass)cube.GetComponent(typeof(CubeClass));
					GridArray[f, l, s] = cubeClass; // give class script reference

				}
			}
		}
		
		// CENTER is the piece in the center of the grid
		center = ((n + 1) / 2);
		// Integer division: n 9 gives center 5, n 4 gives 2.
		centerCubeClass = GridArray[center, center, center];
		centerCube = centerCubeClass.gameObject;
		
		// The marker is parented to the grid first so it then follows the grid's transform; its
		// world position is set afterwards to the center cube.
		visibleCenterMarker.transform.parent = this.gameObject.transform; // bake in rotation and position
		visibleCenterPosition = centerCube.transform.position; // current visible center
		visibleCenterMarker.transform.position = visibleCenterPosition;
		
		return GridArray;
	}
	
	public virtual void DestroyGridArray()
	{
	}

	/// <summary>
	/// Same walk as GeneratePuzzleByFaceLevelSlice, limited to the box fs..fe, ls..le, ss..se and
	/// stepping back only within it.
	/// </summary>
	public virtual bool GeneratePuzzleRegionWithBacktrace(
		int fs, // starting face
		int ls, // starting level
		int ss, // starting slice
		int fe, // ending face
		int le, // ending level
		int se // ending slice
		)
	{
		int f = fs;
		int l = ls;
		int s = ss;
		bool done = false;
		bool success = false;
		
		// we use a history to track puzzle generation
		// with the last added number being at the highest index
		// i.e. history = 1, 2, 3, 4, 5 means 1 was the first to be added, 5 the last
		// when backtracking we drop the last item from the history
		// we can then scan the history to find the position where we hit
		// our maximum valid entry into the history table
		// we'll use that position to start our backtracking
		// everything up to that point can be skipped
		
		UnityEngine.Debug.Log("Grid.GeneratePuzzleRegionWithBacktrace(" + fs + ", " + ls + ", " + ss + ", " + fe + ", " + le + ", " + se + ") Start");
		// history, historyLength, historyMax and historyMaxI are fields kept across calls;
		// historyLength must equal history.Count - 1 on entry so history[historyLength] reads the
		// entry added in this pass.
		while (!done && f <= fe)
		while (!done && l <= le)
		while (!done && s <= se)
		{
			if (!GeneratePuzzleCube(f, l, s))
			{ // puzzle couldn't generate cube: backtrack
				// add something to our history so we can rewind it later
				history.Add(
					f * 1000 +
					l * 100 +
					s * 10
					);
				if (s > ss) s--;
				else if (l > ls)
				{
					l--;
					s = se;
				}
				else if (f > fs)
				{
					f--;
					s = se;
					l = le;
				}
				else
				{ // done, puzzle was too difficult to solve
					done = true;
					success = false;
				}
			}
			else
			{ // cube was increased: move up one slice and start again with level and face
				history.Add(
					f * 1000 +
					l * 100 +
					s * 10 + 1
					);
				if (s < se) s++;
				else if (l < le)
				{
					l++;
					s = ss;
				}
				else if (f < fe)
				{
					f++;
					l = ls;
					s = ss;
				}
				else
				{ // done
					done = true;
					success = true;
				}
			}
			
			historyLength++;
			if (history[historyLength] > historyMax)
			{
				historyMax = history[historyLength];
				historyMaxI = historyLength;
			}
		}
		
		UnityEngine.Debug.Log("Grid.GeneratePuzzleRegionWithBacktrace(" + fs + ", " + ls + ", " + ss + ", " + fe + ", " + le + ", " + se + ") End success=" + success);
		
		return success;
	}

	/// <summary>
	/// Narrows prob[] for one cell from its neighbours. Returns true when some value reaches
	/// probability 1, which is then written to numberKey; otherwise numberKey goes back to 0.
	/// </summary>
	public virtual bool GeneratePuzzleCubeProbabilities(int face, int level, int slice)
	{
		int f = 0; // loop variable: face
		int l = 0; // loop variable: level
		int s = 0; // loop variable: slice
		CubeClass cubeClass;
		CubeClass cubeClassUpdate;
		bool isDetermined = true;
		int i = 0; // loop variable
		int number = 0;
		int [] numberSetBin = new int[n + 1];
		bool isSolvable = false;
		float probability = 0;

		// direct reference to cube(face, level, slice)
		// iterate counters here to stay inbounds on slope patterns
		int fn = Mathf.CeilToInt(face / nSqrt);
		int ln = Mathf.CeilToInt(level / nSqrt);
		int sn = Mathf.CeilToInt(slice / nSqrt);
		
		// cube at position face, level, slice
		cubeClass = GridArray[face, level, slice];
		if (!cubeClass.initialized)
			cubeClass.Init();
		
		// The local isDetermined is the inverse of the cube's flag: true means the cell is still
		// open. A cube already determined skips the whole pass and keeps its flag when it is
		// mapped back at the end.
		if (cubeClass.isDetermined) isDetermined = false;
		else isDetermined = true;
		
		for (i = 1; i <= n; i++) // clear the number bins for probability collection
		{
			numberSetBin[i] = 0;
		}
		
		UnityEngine.Debug.Log(
			"Grid.GeneratePuzzleCubeProbabilities(" + 
			face + ", " + level + ", " + slice + ")"
		);
		if (isDetermined)
		{
			// A neighbour holding value i with probability 1 rules i out here. prob[i] is
			// otherwise only raised, never lowered, and once it is 0 the raising branch is
			// skipped, so it stays 0 for the rest of this pass.
			for (i = 1; i <= n; i++)
			{
				if (cubeClass.prob[i] == 0)
				{ // no possibility of being this number
					continue;
				}

				// check uniqueness across all axes for duplicates
				for (s = 1; s <= n; s++)
				{
					if (s == slice) continue;
					cubeClassUpdate = GridArray[face, level, s];
					
					if (cubeClassUpdate.prob[i] == 1)
					{ // someone else is determinately already here
						cubeClass.prob[i] = 0;
					}
					else if (cubeClassUpdate.prob[i] > 0) numberSetBin[i]++;
					
					if (cubeClass.prob[i] > 0) // still could be
					{
						if (numberSetBin[i] > 0) probability = (1/(float)numberSetBin[i]);
						else probability = 0;
						if (probability > cubeClass.prob[i]) cubeClass.prob[i] = probability;
						if (cubeClass.prob[i] == 1) isDetermined = false;
					}
				}
				// The bin is cleared between groups so each line or plane is counted on its own.
				numberSetBin[i] = 0;
				
				// Once any value reaches 1, isDetermined is false and the remaining groups are
				// skipped; the slice line above is not guarded and still runs for later values.
				if (isDetermined)
				{
					for (l = 1; l <= n; l++)
					{
						if (l == level) continue; // skip level (this faceview cube, they're unique in the grid)
						cubeClassUpdate = GridArray[face, l, slice];
						
						if (cubeClassUpdate.prob[i] == 1)
						{ // someone else is determinately already here
							cubeClass.prob[i] = 0;
						}
						else if (cubeClassUpdate.prob[i] > 0) numberSetBin[i]++;
						
						if (cubeClass.prob[i] > 0) // still could be
						{
							if (numberSetBin[i] > 0) probability = (1/(float)numberSetBin[i]);
							else probability = 0;
							if (probability > cubeClass.prob[i]) cubeClass.prob[i] = probability;
							if (cubeClass.prob[i] == 1) isDetermined = false;
						}
					}
				}
				numberSetBin[i] = 0;
				
				if (isDetermined)
				{
					for (f = 1; f <= n; f++)
					{
						if (f == face) continue; // skip face (this faceview cube, they're unique in the grid)
						cubeClassUpdate = GridArray[f, level, slice];
						
						if (cubeClassUpdate.prob[i] == 1)
						{ // someone else is determinately already here
							cubeClass.prob[i] = 0;
						}
						else if (cubeClassUpdate.prob[i] > 0) numberSetBin[i]++;
						
						if (cubeClass.prob[i] > 0) // still could be
						{
							if (numberSetBin[i] > 0) probability = (1/(float)numberSetBin[i]);
							else probability = 0;
							if (probability > cubeClass.prob[i]) cubeClass.prob[i] = probability;
							if (cubeClass.prob[i] == 1) isDetermined = false;
						}
					}
				}
				numberSetBin[i] = 0;
				
				if (isDetermined)
				{
					for (l = minFL[ln]; l <= maxFL[ln]; l++)
					{
						for (s = minFS[sn]; s <= maxFS[sn]; s++)
						{ // check level facets against slice facets across entire face
							cubeClassUpdate = GridArray[face, l, s];
							
							// The facet planes include this cell itself, so it is excluded by
							// reference rather than by index as on the lines.
							if (cubeClassUpdate.prob[i] == 1 && cubeClassUpdate != cubeClass)
							{ // someone else is determinately already here
								cubeClass.prob[i] = 0;
							}
							else if (cubeClassUpdate.prob[i] > 0) numberSetBin[i]++;
							
							if (cubeClass.prob[i] > 0) // still could be
							{
								if (numberSetBin[i] > 0) probability = (1/(float)numberSetBin[i]);
								else probability = 0;
								if (probability > cubeClass.prob[i]) cubeClass.prob[i] = probability;
								if (cubeClass.prob[i] == 1) isDetermined = false;
							}
						}
					}
				}
				numberSetBin[i] = 0;
				
				if (isDetermined)
				{
					for (f = minFF[fn]; f <= maxFF[fn]; f++)
					{
						for (s = minFS[sn]; s <= maxFS[sn]; s++) 
						{ // check face facets against slice facets across entire level
							cubeClassUpdate = GridArray[f, level, s];
							
							if (cubeClassUpdate.prob[i] == 1 && cubeClassUpdate != cubeClass)
							{ // someone else is determinately already here
								cubeClass.prob[i] = 0;
							}
							else if (cubeClassUpdate.prob[i] > 0) numberSetBin[i]++;
							
							if (cubeClass.prob[i] > 0) // still could be
							{
								if (numberSetBin[i] > 0) probability = (1/(float)numberSetBin[i]);
								else probability = 0;
								if (probability > cubeClass.prob[i]) cubeClass.prob[i] = probability;
								if (cubeClass.prob[i] == 1) isDetermined = false;
							}
						}
					}
				}
				numberSetBin[i] = 0;
				
				if (isDetermined)
				{
					for (f = minFF[fn]; f <= maxFF[fn]; f++)
					{
						for (l = minFL[ln]; l <= maxFL[ln]; l++) 
						{ // check face facets against level facets across entire slice
							cubeClassUpdate = GridArray[f, l, slice];
							
							if (cubeClassUpdate.prob[i] == 1 && cubeClassUpdate != cubeClass)
							{ // someone else is determinately already here
								cubeClass.prob[i] = 0;
							}
							else if (cubeClassUpdate.prob[i] > 0) numberSetBin[i]++;
							
							if (cubeClass.prob[i] > 0) // still could be
							{
								if (numberSetBin[i] > 0) probability = (1/(float)numberSetBin[i]);
								else probability = 0;
								if (probability > cubeClass.prob[i]) cubeClass.prob[i] = probability;
								if (cubeClass.prob[i] == 1) isDetermined = false;
							}
						}
					}
				}
			}

			number = 0;
			probability = 0;
			// If several values reach 1, the highest one is kept.
			for (i = 1; i <= n; i++)
			{ // write slice facet numbers
				if (cubeClass.prob[i] == 1)
				{
					probability = cubeClass.prob[i];
					number = i;
					cubeClass.numberKey = number;
					isSolvable = true;
				}
			}
			
			if (isSolvable) UnityEngine.Debug.Log(
				"Grid.GeneratePuzzleCubeProbabilities(" + 
				face + ", " + level + ", " + slice + ") try: " + number +
				" with probability: " + probability + " SUCCESS"
			);
			else
			{ // if not solvable, set back to unknown
				cubeClass.numberKey = 0;
				UnityEngine.Debug.Log(
					"Grid.GeneratePuzzleCubeProbabilities(" + 
					face + ", " + level + ", " + slice + ") try: " + number +
					" with probability: " + probability + " FAILURE"
				);
			}
			cubeClass.SetNumber(cubeClass.numberKey);
		} // if (isDetermined)
		
		if (isDetermined) cubeClass.isDetermined = false;
		else cubeClass.isDetermined = true;
		
		return isSolvable;
	}

	public virtual bool GeneratePuzzleRegionWithProbability(
		int fs, // starting face
		int ls, // starting level
		int ss, // starting slice
		int fe, // ending face
		int le, // ending level
		int se  // ending slice
		)
	{
		int f = 0;
		int l = 0;
		int s = 0;
		bool isSolvable = true;
		bool allSolvable = true;
		
		for (f = fs; f <= fe; f++)
		{
			for (l = ls; l <= le; l++)
			{
				for (s = ss; s <= se; s++)
				{
					// Every cell is visited even after a failure; the result is false if any cell
					// was left unsolved.
					isSolvable = GeneratePuzzleCubeProbabilities(f, l, s);
					if (isSolvable == false) allSolvable = false;
				}
			}
		}
		
		return allSolvable;
	}
}
