/*
 * Builds a filled cube grid by generating it one region at a time, and checks that the numbers in
 * the grid stay unique. The pass driver calls ResetPuzzleCubeRegion and then
 * GeneratePuzzleRegionWithBacktrace for each region. A failed pass re-enables the pass before it,
 * so the next loop iteration backs up one region and tries again. CheckFit tests one value at one
 * cell against its three lines and the three block planes through that cell. CheckIntegrity runs
 * CheckFit over every cell, and the display helpers walk the same 1-based n×n×n GridArray to
 * refresh notes and error marks.
 */
using UnityEngine;

public partial class GridClass : MonoBehaviour {
	//The Grid class is where the puzzle is generated. It also contains the static variables such as n
	
	public virtual bool GeneratePuzzleByExteriorLayers(bool doInteriors) {
		//Generate an empty valid solution by successive passes covering different thirds of the cube until all cube cells are accounted for
		// The two central layers, top, bottom, left, right, front, and back are generate in turn
		//Return true if success, false if fail
		bool done = false;
		// Holds the result of the latest pass. Every pass after the first runs only while it is
		// true, so a single failure skips all later passes in that loop iteration.
		bool returnValue = true;
		
		// Values for generation range of the top, bottom, left, right, front, or back layer
		int faceStart = 0;
		// These six bounds are set per pass and passed unchanged to ResetPuzzleCubeRegion and
		// GeneratePuzzleRegionWithBacktrace; how the six numbers map to cells is decided by those
		// methods.
		int faceEnd = 0;
		int levelStart = 0;
		int levelEnd = 0;
		int sliceStart = 0;
		int sliceEnd = 0;
		
		// One flag per generation pass (12 exterior and 6 interior passes)
		bool[] generatePuzzlePasses;
		// Only a pass whose flag is set does any work. Success clears the pass's own flag and sets
		// the next one. Failure sets both the previous flag and its own flag. Example: pass 5
		// fails, so flags 4 and 5 are set. On the next loop, passes 0 to 3 are skipped with their
		// flags clear, pass 4 regenerates, then pass 5 retries.
		generatePuzzlePasses = new bool[18];
		// Initiate generation pass
		int passIndex = 0;
		// Only pass 0 starts enabled, so the first loop iteration runs the passes in order from
		// the start.
		generatePuzzlePasses[passIndex] = true;
		
		// Repeat the generation strategy until a solution is reached or the maximum number of iterations is reached
		while (!done) {
			
			// Generate front face
			passIndex = 0;
			// Each loop iteration starts as a success, so passes with cleared flags are skipped
			// without marking the iteration as failed.
			returnValue = true;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				// Top row
				faceStart = 1;
				faceEnd = 1;
				levelStart = 1;
				levelEnd = 1;
				sliceStart = 1;
				sliceEnd = n;
				
				// The region is reset before each attempt, so a retry starts from cleared cells
				// rather than values left by an earlier failed attempt.
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				// Insert logic to control the passIndex when generation is partially successful i.e. continue from the failure point
				generatePuzzlePasses[passIndex] = !returnValue;
				// Pass 0 has no earlier pass to back up to. On failure it clears flag 1 and leaves
				// its own flag set, so the next loop runs pass 0 again.
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate front face outline top row after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Bottom row
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 1;
				faceEnd = n;
				levelStart = 1;
				levelEnd = 1;
				sliceStart = n;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				// From here on, each pass writes the previous, current and next flags. A failure
				// therefore re-runs the previous region before this one is retried.
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate front face outline bottom row after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Left column (remaining)
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 1;
				faceEnd = 2;
				levelStart = 1;
				levelEnd = 1;
				sliceStart = n-1;
				sliceEnd = 1;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate front face outline left column (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Right column (remaining)
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 1;
				faceEnd = 2;
				levelStart = n;
				levelEnd = 1;
				sliceStart = n-1;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate front face outline right column (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Back face
			
			// Top row
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = n;
				faceEnd = 1;
				levelStart = 1;
				levelEnd = n;
				sliceStart = 1;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate back face outline top row after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Bottom row
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = n;
				faceEnd = n;
				levelStart = 1;
				levelEnd = n;
				sliceStart = n;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate back face outline bottom row after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Left column (remaining)
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = n;
				faceEnd = 2;
				levelStart = 1;
				levelEnd = n;
				sliceStart = n-1;
				sliceEnd = 1;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate back face outline left column (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Right column (remaining)
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = n;
				faceEnd = 2;
				levelStart = n;
				levelEnd = n;
				sliceStart = n-1;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate back face outline right column (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Top, bottom, left, right slice
			
			// Top row
			passIndex++;
			// Passes 8 to 11 finish the exterior edges after the front and back faces (passes 0 to
			// 7).
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 2;
				faceEnd = 1;
				levelStart = 1;
				levelEnd = n-1;
				sliceStart = 1;
				sliceEnd = 1;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate left slice outline top row (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Bottom row
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 2;
				faceEnd = n;
				levelStart = 1;
				levelEnd = n-1;
				sliceStart = n;
				sliceEnd = 1;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate left slice outline bottom row (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Right slice top row
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 2;
				faceEnd = 1;
				levelStart = n;
				levelEnd = n-1;
				sliceStart = 1;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate right slice outline top row (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Right slice bottom row
			passIndex++;
			if (returnValue && generatePuzzlePasses[passIndex])
			{
				returnValue = false;
				
				faceStart = 2;
				faceEnd = n;
				levelStart = n;
				levelEnd = n-1;
				sliceStart = n;
				sliceEnd = n;
				
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate right slice outline bottom row (remaining) after " + historyLength + " steps, success=" + returnValue);
			}
			
			// Without interiors, success through pass 11 ends the loop. The flag for pass 12 set
			// by pass 11 is then never read.
			if (!doInteriors) {
				// If returnValue is true, exit the while-loop
				if (returnValue)
				{
					done = true;
					Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate exterior edges after "+historyLength+" steps, SUCCESS!");
				}
			}
			
			// Generate internal interconnecting edges
			passIndex++;
			// Passes 12 to 17 cover the interior. A failure at pass 12 sets flag 11, so the
			// backing up can cross from the interior passes into the last exterior pass.
			if (doInteriors) {
				if (returnValue && generatePuzzlePasses[passIndex])
				{
				returnValue = false;
					
				faceStart = 1;
				faceEnd = 2;
				levelStart = 2;
				levelEnd = 1;
				sliceStart = n-1;
				sliceEnd= n-1;
					
				ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
				
				returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
				generatePuzzlePasses[passIndex-1] = !returnValue;
				generatePuzzlePasses[passIndex] = !returnValue;
				generatePuzzlePasses[passIndex+1] = returnValue;
				
				Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate front face interior after " + historyLength + " steps, success=" + returnValue);
				}
				
				passIndex++;
				if (returnValue && generatePuzzlePasses[passIndex])
				{
					returnValue = false;
					
					faceStart = n;
					faceEnd = 2;
					levelStart = 2;
					levelEnd = n;
					sliceStart = n-1;
					sliceEnd= n-1;
					
					ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					generatePuzzlePasses[passIndex-1] = !returnValue;
					generatePuzzlePasses[passIndex] = !returnValue;
					generatePuzzlePasses[passIndex+1] = returnValue;
					
					Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate back face interior after " + historyLength + " steps, success=" + returnValue);
				}
				
				passIndex++;
				if (returnValue && generatePuzzlePasses[passIndex])
				{
					returnValue = false;
					
					faceStart = 2;
					faceEnd = 2;
					levelStart = 1;
					levelEnd = n-1;
					sliceStart = n-1;
					sliceEnd = 1;
					
					ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					generatePuzzlePasses[passIndex-1] = !returnValue;
					generatePuzzlePasses[passIndex] = !returnValue;
					generatePuzzlePasses[passIndex+1] = returnValue;
					
					Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate left slice interior after " + historyLength + " steps, success=" + returnValue);
				}
				
				passIndex++;
				if (returnValue && generatePuzzlePasses[passIndex])
				{
					returnValue = false;
					
					faceStart = 2;
					faceEnd = 2;
					levelStart = n;
					levelEnd = n-1;
					sliceStart = n-1;
					sliceEnd = n;
					
					ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					generatePuzzlePasses[passIndex-1] = !returnValue;
					generatePuzzlePasses[passIndex] = !returnValue;
					generatePuzzlePasses[passIndex+1] = returnValue;
					
					Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate right slice interior after " + historyLength + " steps, success=" + returnValue);
				}
				
				passIndex++;
				if (returnValue && generatePuzzlePasses[passIndex])
				{
					returnValue = false;
					
					faceStart = 2;
					faceEnd = 1;
					levelStart = 2;
					levelEnd = n-1;
					sliceStart = 1;
					sliceEnd = n-1;
					
					ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					generatePuzzlePasses[passIndex-1] = !returnValue;
					generatePuzzlePasses[passIndex] = !returnValue;
					generatePuzzlePasses[passIndex+1] = returnValue;
					
					Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate top level interior after " + historyLength + " steps, success=" + returnValue);
				}
				
				passIndex++;
				if (returnValue && generatePuzzlePasses[passIndex])
				{
					returnValue = false;
					
					faceStart = 2;
					faceEnd = n;
					levelStart = 2;
					levelEnd = n-1;
					sliceStart = n;
					sliceEnd = n-1;
					
					ResetPuzzleCubeRegion(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					returnValue = GeneratePuzzleRegionWithBacktrace(faceStart, faceEnd, levelStart, levelEnd, sliceStart, sliceEnd);
					
					// This is the last of the 18 passes, so it sets no next flag; index 18 would
					// be outside the array.
					generatePuzzlePasses[passIndex-1] = !returnValue;
					generatePuzzlePasses[passIndex] = !returnValue;
					
					Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate bottom level interior after " + historyLength + " steps, success=" + returnValue);
				}
				
				// The loop ends only here or in the exterior-only branch above, and both require
				// returnValue to be true.
				if (doInteriors) {
					// If returnValue is true, exit the while-loop
					if (returnValue)
					{
						done = true;
						Debug.Log ("Grid.GeneratePuzzleExteriorLayers: Generate exterior layers after "+historyLength+" steps, SUCCESS!");
					}
				}
			}
		}

		// done is only set after a success, so the value returned once the loop exits is true.
		return returnValue;
	}

	/// <summary>
	/// Returns false if value t conflicts with any other cell in the same face/level/slice lines or
	/// in the block planes through (face, level, slice). numberType chooses whether Cube.numberKey
	/// or Cube.number is compared. The cell itself is always skipped, so a cell never conflicts
	/// with its own value. A numberType that is neither NUMBER_KEY nor NUMBER matches nothing, so
	/// every check passes.
	/// </summary>
	public virtual bool CheckFit(int t, int face, int level, int slice, bool overwrite, int numberType) {
		bool returnValue = true;
		
		CubeClass Cube;
		
		int i;
		int j;
		
		// Calculate super region block
		int xBlock = (int)Mathf.Ceil(face/nSqrt);
		int yBlock = (int)Mathf.Ceil(level/nSqrt);
		int zBlock = (int)Mathf.Ceil(slice/nSqrt);
		
		// Null values are always accepted
		if (t == 0)
		{
		}
		else
		{
			Cube = GridArray[face, level, slice];
			
			// && binds tighter than ||, so this reads as (key mode and key set) or (number mode
			// and number set). An occupied target rejects t unless overwrite is true.
			if ((numberType == NUMBER_KEY) && (Cube.numberKey > 0) || (numberType == NUMBER) && (Cube.number > 0))
			{
				if (!overwrite)
				{
					Debug.LogWarning ("Grid.CheckFit: " + t + " A value already exists on this slice on this face and level [" + face + ", " + level + ", " + slice + "]");
					return false;
				}
			}
			
			// For each slice, along each gridDirection that results in a finite range bewteen the ends of the cell boundary, check if t already exists.
			// If it does, exit the loop and set the return value to false
			for(j=1;j<=n;j++)
			{
				// Skipping the target cell is what lets CheckIntegrity check a cell holding t
				// without matching it against itself.
				if(j == slice) continue;
				
				Cube = GridArray[face,level,j];
				
				if ((numberType == NUMBER_KEY) && (Cube.numberKey == t) || (numberType == NUMBER) && (Cube.number == t))
				{
					returnValue = false;
					Debug.LogWarning ("Grid.CheckFit: " + t + " Not unique on slice on this face and level [" + face + ", " + level + ", " + j + "]");
					break;
				}
			}
		
			// Each later check runs only if all earlier ones passed. The first conflict found is
			// the only one logged.
			if(returnValue){
				for(j=1;j<=n;j++)
				{
					if(j == level) continue;
					
					Cube = GridArray[face,j,slice];
			
					if ((numberType == NUMBER_KEY) && (Cube.numberKey == t) || (numberType == NUMBER) && (Cube.number == t))
					{
						returnValue = false;
						
						Debug.LogWarning ("Grid.CheckFit: " + t + " Not unique on level on this face and slice [" + face + ", " + j + ", " + slice + "]");
						break;
					}
				}
			}
			
			if(returnValue){
				for(j=1;j<=n;j++)
				{
					if(j == face) continue;
					
					Cube = GridArray[j,level,slice];
			
					if ((numberType == NUMBER_KEY) && (Cube.numberKey == t) || (numberType == NUMBER) && (Cube.number == t))
					{
						returnValue = false;
						
						Debug.LogWarning ("Grid.CheckFit: " + t + " Not unique on face on this level and slice [" + j + ", " + level + ", " + slice + "]");
						break;
					}
				}
			}
			
			if(returnValue){
				// This scans the block rectangle in the cell's face plane. Only the cell itself is
				// excluded, so cells already covered by the line checks are compared again, which
				// is harmless for a yes/no result.
				for(i=minFL[yBlock];i<=maxFL[yBlock];i++)
				{
					for(j=minFS[zBlock];j<=maxFS[zBlock];j++)
					{
						if((i == level) && (j == slice)) continue;
						
						Cube = GridArray[face,i,j];
				
						if ((numberType == NUMBER_KEY) && (Cube.numberKey == t) || (numberType == NUMBER) && (Cube.number == t))
						{
							returnValue = false;
							
							Debug.LogWarning ("Grid.CheckFit: " + t + " Not unique on face facet at [" + face + ", " + i + ", " + j + "]");
							break;
						}
					}
					// The inner break only leaves the inner loop; this break stops the outer loop
					// too.
					if (!returnValue) break;
				}
			}
			
			if(returnValue){
				for(i=minFF[xBlock];i<=maxFF[xBlock];i++)
				{
					for(j=minFS[zBlock];j<=maxFS[zBlock];j++)
					{
						if((i == face) && (j == slice)) continue;
						
						Cube = GridArray[i,level,j];
				
						if ((numberType == NUMBER_KEY) && (Cube.numberKey == t) || (numberType == NUMBER) && (Cube.number == t))
						{
							returnValue = false;
							
							Debug.LogWarning ("Grid.CheckFit: " + t + " Not unique on level facet at [" + i + ", " + level + ", " + j + "]");
							break;
						}
					}
					if (!returnValue) break;
				}
			}
			
			if(returnValue){
				for(i=minFF[xBlock];i<=maxFF[xBlock];i++)
				{
					for(j=minFL[yBlock];j<=maxFL[yBlock];j++)
					{
						if((i == face) && (j == level)) continue;
						
						Cube = GridArray[i,j,slice];
				
						if ((numberType == NUMBER_KEY) && (Cube.numberKey == t) || (numberType == NUMBER) && (Cube.number == t))
						{
							returnValue = false;
							
							Debug.LogWarning ("Grid.CheckFit: " + t + " Not unique on slice facet at [" + i + ", " + j + ", " + slice + "]");
							break;
						}
					}
					if (!returnValue) break;
				}
			}
		}

		// Reaches true only when no line or block plane held t elsewhere.
		return returnValue;
	}
	
	/// <summary>
	/// Fills Cube.neighbours from index 0 with every cell that shares a line or a block plane with
	/// (face, level, slice). The neighbours array must be large enough for all of them. Repeated
	/// calls overwrite the same slots from the start.
	/// </summary>
	public virtual void PopulateNeighbours(int face, int level, int slice) {
		
		int i;
		int j;
		
		CubeClass Cube;
		CubeClass NeighbourCube;
		
		// Write cursor into Cube.neighbours. The three line loops add n-1 cells each. If every
		// block spans b indices, each plane loop adds (b-1)^2 more. Example: n=9 and b=3 gives
		// 24+12=36 entries.
		int neighbour = 0;
		
		// Calculate super region block
		int xBlock = (int)Mathf.Ceil(face/nSqrt);
		int yBlock = (int)Mathf.Ceil(level/nSqrt);
		int zBlock = (int)Mathf.Ceil(slice/nSqrt);
		
		Cube = GridArray[face, level, slice];
		
		// Populate the neighbours
		// Add the column and row neighbours, excluding 'self'
		for(j=1;j<=n;j++)
		{
			if(j == slice) continue;
			
			NeighbourCube = GridArray[face,level,j];
			Cube.neighbours[neighbour++] = NeighbourCube;
		}
		
		for(j=1;j<=n;j++)
		{
			if(j == level) continue;
			
			NeighbourCube = GridArray[face,j,slice];
			Cube.neighbours[neighbour++] = NeighbourCube;
		}
		
		for(j=1;j<=n;j++)
		{
			if(j == face) continue;
			
			NeighbourCube = GridArray[j,level,slice];
			Cube.neighbours[neighbour++] = NeighbourCube;
		}
		
		// Add the square neighbours not already on a shared row or column
		for(i=minFL[yBlock];i<=maxFL[yBlock];i++)
		{
			for(j=minFS[zBlock];j<=maxFS[zBlock];j++)
			{
				// Unlike CheckFit, this uses || to skip any cell on the target's row or column in
				// this plane. Those cells were already added by the line loops, and the three
				// planes exclude each other's cells, so no cell is listed twice.
				if((i == level) || (j == slice)) continue;
				
				NeighbourCube = GridArray[face,i,j];
				Cube.neighbours[neighbour++] = NeighbourCube;
			}
		}
		
		for(i=minFF[xBlock];i<=maxFF[xBlock];i++)
		{
			for(j=minFS[zBlock];j<=maxFS[zBlock];j++)
			{
				if((i == face) || (j == slice)) continue;
				
				NeighbourCube = GridArray[i,level,j];
				
				Cube.neighbours[neighbour++] = NeighbourCube;
			}
		}
		
		for(i=minFF[xBlock];i<=maxFF[xBlock];i++)
		{
			for(j=minFL[yBlock];j<=maxFL[yBlock];j++)
			{
				if((i == face) || (j == level)) continue;
				
				NeighbourCube = GridArray[i,j,slice];
				
				Cube.neighbours[neighbour++] = NeighbourCube;
			}
		}

		// Marks the list as filled for code that reads the neighbours later.
		Cube.areNeighboursPopulated = true;
	}
	
	/// <summary>
	/// Returns false at the first cell whose value clashes with another cell, and logs its
	/// position. Empty cells always pass. Since both cells of a clashing pair fail, the first one
	/// in face, level, slice order is the one reported.
	/// </summary>
	public virtual bool CheckIntegrity(int numberType) {
		// Check the integrity of the entire grid by checking every cross section for uniqueness
		int i;
		int j;
		int k;
		int v = 0;
		
		CubeClass Cube;
		
		// Main slice integrity check
		for(i=1; i<=n;i++)
		{
			// Check horizontal slice integrity
			for(j=1;j<=n;j++)
			{
				// Check vertical slice integrity
				for(k=1;k<=n;k++)
				{
					Cube = GridArray[i,j,k];
					
					if (numberType == NUMBER_KEY)
						v = Cube.numberKey;
					else if (numberType == NUMBER)
						v = Cube.number;
					
					// overwrite is true because every filled cell is already occupied by the value
					// being tested. Without it, the occupancy check would reject every filled
					// cell.
					if(!CheckFit(v, i, j, k, true, numberType))
					{
						Debug.LogError("Grid.CheckIntegrity: ERROR: Integrity check failed at [" + i + "," + j + "," + k + "]!");
						return false;
					}
				}
			}
		}
		
		Debug.Log ("Grid.CheckIntegrity: Integrity check succeeded!");
		return true;
	}

	/// <summary>
	/// Returns false and changes nothing until gridGenerated is set. Otherwise it fills neighbour
	/// lists for all cells and returns true.
	/// </summary>
	public virtual bool SetAllAutoNotes(bool show) {
		//Show or hide automatic notes on all empty cells
		int i;
		int j;
		int k;
		int v;
		
		CubeClass Cube;
		
		if(!gridGenerated)
		{
			return false;
		}
		
		for(i=1; i<=n;i++)
		{
			for(j=1;j<=n;j++)
			{
				for(k=1;k<=n;k++)
				{
					Cube = GridArray[i,j,k];
					v = Cube.number;
					// Neighbours are filled for every cell, filled or empty, before any notes are
					// set. An empty cell's neighbour list is therefore ready before SetAutoNotes
					// runs on it.
					PopulateNeighbours(i,j,k);
					// Only cells with no entered number (0) have their notes shown or reset;
					// filled cells keep theirs.
					if(v == 0)
					{
						if(show)
							Cube.SetAutoNotes();
						else
							Cube.ResetNotes();
					}
						
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// Returns false and does nothing until gridGenerated is set. Otherwise it passes show to
	/// DisplayError on each cell in error and returns true.
	/// </summary>
	public virtual bool SetAllErrors(bool show) {
		//Show or hide errors on all populated cells
		int i;
		int j;
		int k;
		
		CubeClass Cube;
		bool errorState;
		
		if(!gridGenerated)
		{
			return false;
		}
		
		for(i=1; i<=n;i++)
		{
			for(j=1;j<=n;j++)
			{
				for(k=1;k<=n;k++)
				{
					Cube = GridArray[i,j,k];
					// A cell is in error when it holds an entered number that differs from its
					// key. Example: number 5 with numberKey 7 is an error; number 0 or number 7 is
					// not.
					if ((Cube.number > 0) && (Cube.number != Cube.numberKey))
						errorState = true;
					else
						errorState = false;
					
					// Cells that are empty or match their key get no DisplayError call, whether
					// show is true or false.
					if(errorState){
						Cube.DisplayError(show);
					}
				}
			}
		}
		
		return true;
	}
}
