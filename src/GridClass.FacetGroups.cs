/*
 * Fills a GridClass puzzle's keys and clues, either from fixed data or from solution and puzzle
 * strings, and builds the random facet-group layout that a generated puzzle follows.
 * GeneratePuzzleByFacetGroups runs that layout in a fixed order. It loads six constant slope
 * templates. GenerateFacetGroupPatterns then draws per-facet slopes, decides which faces and rows
 * copy each other, and writes the results into shared fields (facetSlope, the share flags and the
 * face*Row* direction fields). Only then does GeneratePuzzleRegionWithBacktrace fill faces 1, 4
 * and 7. The static loaders skip that path and write values directly through SetNumberKey and
 * SetNumberClue.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

public partial class GridClass : MonoBehaviour
{
	/// <summary>
	/// Loads one fixed puzzle by calling SetNumberClue with face, row within the face, position
	/// within the row, and digit, each from 1 to 9. Unlike the string overload it never calls
	/// SetNumberKey, so only clues are written. Positions that are not listed are not touched by
	/// this method.
	/// </summary>
	public virtual void GeneratePuzzleStatically()
	{
		SetNumberClue(1, 1, 5, 3);
		SetNumberClue(1, 2, 2, 9);
		SetNumberClue(1, 2, 5, 4);
		SetNumberClue(1, 2, 8, 8);
		SetNumberClue(1, 5, 1, 7);
		SetNumberClue(1, 5, 2, 3);
		SetNumberClue(1, 5, 5, 1);
		SetNumberClue(1, 5, 8, 5);
		SetNumberClue(1, 5, 9, 4);
		SetNumberClue(1, 8, 2, 2);
		SetNumberClue(1, 8, 5, 7);
		SetNumberClue(1, 8, 8, 6);
		SetNumberClue(1, 9, 5, 5);
		SetNumberClue(2, 1, 1, 3);
		SetNumberClue(2, 1, 5, 9);
		SetNumberClue(2, 1, 9, 2);
		SetNumberClue(2, 2, 5, 7);
		SetNumberClue(2, 3, 3, 9);
		SetNumberClue(2, 3, 4, 2);
		SetNumberClue(2, 3, 6, 4);
		SetNumberClue(2, 3, 7, 7);
		SetNumberClue(2, 4, 3, 4);
		SetNumberClue(2, 4, 4, 7);
		SetNumberClue(2, 4, 6, 8);
		SetNumberClue(2, 4, 7, 6);
		SetNumberClue(2, 5, 1, 1);
		SetNumberClue(2, 5, 2, 9);
		SetNumberClue(2, 5, 8, 8);
		SetNumberClue(2, 5, 9, 7);
		SetNumberClue(2, 6, 3, 3);
		SetNumberClue(2, 6, 4, 9);
		SetNumberClue(2, 6, 6, 1);
		SetNumberClue(2, 6, 7, 4);
		SetNumberClue(2, 7, 3, 1);
		SetNumberClue(2, 7, 4, 4);
		SetNumberClue(2, 7, 6, 5);
		SetNumberClue(2, 7, 7, 8);
		SetNumberClue(2, 8, 5, 1);
		SetNumberClue(2, 9, 1, 5);
		SetNumberClue(2, 9, 5, 8);
		SetNumberClue(2, 9, 9, 6);
		SetNumberClue(3, 1, 4, 4);
		SetNumberClue(3, 1, 6, 5);
		SetNumberClue(3, 2, 2, 3);
		SetNumberClue(3, 2, 4, 6);
		SetNumberClue(3, 2, 6, 9);
		SetNumberClue(3, 2, 8, 5);
		SetNumberClue(3, 4, 1, 3);
		SetNumberClue(3, 4, 2, 8);
		SetNumberClue(3, 4, 8, 4);
		SetNumberClue(3, 4, 9, 2);
		SetNumberClue(3, 5, 5, 7);
		SetNumberClue(3, 6, 1, 6);
		SetNumberClue(3, 6, 2, 1);
		SetNumberClue(3, 6, 8, 3);
		SetNumberClue(3, 6, 9, 8);
		SetNumberClue(3, 8, 2, 9);
		SetNumberClue(3, 8, 4, 5);
		SetNumberClue(3, 8, 6, 2);
		SetNumberClue(3, 8, 8, 8);
		SetNumberClue(3, 9, 4, 9);
		SetNumberClue(3, 9, 6, 1);
		SetNumberClue(4, 1, 3, 6);
		SetNumberClue(4, 1, 7, 3);
		SetNumberClue(4, 3, 1, 2);
		SetNumberClue(4, 3, 3, 4);
		SetNumberClue(4, 3, 7, 6);
		SetNumberClue(4, 3, 9, 9);
		SetNumberClue(4, 7, 1, 4);
		SetNumberClue(4, 7, 3, 5);
		SetNumberClue(4, 7, 7, 9);
		SetNumberClue(4, 7, 9, 1);
		SetNumberClue(4, 9, 3, 7);
		SetNumberClue(4, 9, 7, 5);
		SetNumberClue(5, 1, 1, 4);
		SetNumberClue(5, 1, 2, 2);
		SetNumberClue(5, 1, 5, 7);
		SetNumberClue(5, 1, 8, 6);
		SetNumberClue(5, 1, 9, 1);
		SetNumberClue(5, 2, 1, 6);
		SetNumberClue(5, 2, 2, 1);
		SetNumberClue(5, 2, 8, 3);
		SetNumberClue(5, 2, 9, 8);
		SetNumberClue(5, 3, 5, 9);
		SetNumberClue(5, 5, 1, 8);
		SetNumberClue(5, 5, 3, 3);
		SetNumberClue(5, 5, 5, 6);
		SetNumberClue(5, 5, 7, 4);
		SetNumberClue(5, 5, 9, 5);
		SetNumberClue(5, 7, 5, 1);
		SetNumberClue(5, 8, 1, 5);
		SetNumberClue(5, 8, 2, 4);
		SetNumberClue(5, 8, 8, 9);
		SetNumberClue(5, 8, 9, 6);
		SetNumberClue(5, 9, 1, 9);
		SetNumberClue(5, 9, 2, 6);
		SetNumberClue(5, 9, 5, 2);
		SetNumberClue(5, 9, 8, 7);
		SetNumberClue(5, 9, 9, 3);
		SetNumberClue(6, 1, 3, 8);
		SetNumberClue(6, 1, 7, 2);
		SetNumberClue(6, 3, 1, 9);
		SetNumberClue(6, 3, 3, 1);
		SetNumberClue(6, 3, 7, 8);
		SetNumberClue(6, 3, 9, 3);
		SetNumberClue(6, 7, 1, 1);
		SetNumberClue(6, 7, 3, 6);
		SetNumberClue(6, 7, 7, 3);
		SetNumberClue(6, 7, 9, 7);
		SetNumberClue(6, 9, 3, 4);
		SetNumberClue(6, 9, 7, 6);
		SetNumberClue(7, 1, 4, 9);
		SetNumberClue(7, 1, 6, 1);
		SetNumberClue(7, 2, 2, 5);
		SetNumberClue(7, 2, 4, 7);
		SetNumberClue(7, 2, 6, 8);
		SetNumberClue(7, 2, 8, 1);
		SetNumberClue(7, 4, 1, 5);
		SetNumberClue(7, 4, 2, 4);
		SetNumberClue(7, 4, 8, 9);
		SetNumberClue(7, 4, 9, 6);
		SetNumberClue(7, 5, 5, 2);
		SetNumberClue(7, 6, 1, 7);
		SetNumberClue(7, 6, 2, 3);
		SetNumberClue(7, 6, 8, 5);
		SetNumberClue(7, 6, 9, 4);
		SetNumberClue(7, 8, 2, 8);
		SetNumberClue(7, 8, 4, 1);
		SetNumberClue(7, 8, 6, 6);
		SetNumberClue(7, 8, 8, 4);
		SetNumberClue(7, 9, 4, 8);
		SetNumberClue(7, 9, 6, 3);
		SetNumberClue(8, 1, 1, 6);
		SetNumberClue(8, 1, 5, 5);
		SetNumberClue(8, 1, 9, 8);
		SetNumberClue(8, 2, 5, 9);
		SetNumberClue(8, 3, 3, 5);
		SetNumberClue(8, 3, 4, 8);
		SetNumberClue(8, 3, 6, 3);
		SetNumberClue(8, 3, 7, 9);
		SetNumberClue(8, 4, 3, 3);
		SetNumberClue(8, 4, 4, 9);
		SetNumberClue(8, 4, 6, 1);
		SetNumberClue(8, 4, 7, 4);
		SetNumberClue(8, 5, 1, 2);
		SetNumberClue(8, 5, 2, 5);
		SetNumberClue(8, 5, 8, 1);
		SetNumberClue(8, 5, 9, 9);
		SetNumberClue(8, 6, 3, 6);
		SetNumberClue(8, 6, 4, 5);
		SetNumberClue(8, 6, 6, 2);
		SetNumberClue(8, 6, 7, 3);
		SetNumberClue(8, 7, 3, 2);
		SetNumberClue(8, 7, 4, 3);
		SetNumberClue(8, 7, 6, 7);
		SetNumberClue(8, 7, 7, 1);
		SetNumberClue(8, 8, 5, 2);
		SetNumberClue(8, 9, 1, 7);
		SetNumberClue(8, 9, 5, 1);
		SetNumberClue(8, 9, 9, 4);
		SetNumberClue(9, 1, 5, 8);
		SetNumberClue(9, 2, 2, 6);
		SetNumberClue(9, 2, 5, 2);
		SetNumberClue(9, 2, 8, 7);
		SetNumberClue(9, 5, 1, 3);
		SetNumberClue(9, 5, 2, 8);
		SetNumberClue(9, 5, 5, 9);
		SetNumberClue(9, 5, 8, 4);
		SetNumberClue(9, 5, 9, 2);
		SetNumberClue(9, 8, 2, 5);
		SetNumberClue(9, 8, 5, 3);
		SetNumberClue(9, 8, 8, 1);
		SetNumberClue(9, 9, 5, 4);
	}

	/// <summary>
	/// Reads one solution string and one puzzle string per face, each cut by SplitFace into n rows
	/// of n characters; for example, n = 9 needs 81 characters and gives 9 rows of 9. Every
	/// solution character becomes a key through SetNumberKey. Every puzzle character other than a
	/// space becomes a clue through SetNumberClue.
	/// </summary>
	public virtual void GeneratePuzzleStatically(string[] solution, string[] puzzle)
	{
		int currentFace;
		int i;
		int currentValue;
		int currentValueInt;
		string faceStr;
		string[] faceStrSplit;
		string currentValueStr;
		string[] currentValueStrSplit;
		string currentValueChar;

		// Faces run from 1 to n and index the arrays directly, so element 0 of both arrays is
		// never read and each array needs at least n + 1 entries.
		for(currentFace = 1; currentFace <= n; currentFace ++)
		{
			faceStr = solution[currentFace];
			faceStrSplit = SplitFace(faceStr, n);

			currentValueStr = puzzle[currentFace];
			currentValueStrSplit = SplitFace(currentValueStr, n);
			// Both strings must hold at least n*n characters, because SplitFace returns length / n
			// rows and this loop reads n of them from each split.
			for(i = 0; i < n; i ++)
			{
				
				// currentValueStr is reused: first for the face's whole puzzle string, now for one
				// solution row, and below for one puzzle row.
				currentValueStr = faceStrSplit[i];
				for(currentValue = 0; currentValue < n; currentValue ++)
				{	
					// Each character is wrapped in a one-character string so parseInt can read it;
					// no character is skipped here, unlike the puzzle loop below, so every
					// solution position gets a key.
					currentValueChar = string.Empty + currentValueStr[currentValue];
					currentValueInt = UnityBuiltins.parseInt(currentValueChar);
					// Loop indices start at 0, while the face, row and position passed on start at
					// 1, hence the +1 on both.
					SetNumberKey(currentFace, i+1, currentValue+1, currentValueInt);
				}

				currentValueStr = currentValueStrSplit[i];
				for(currentValue = 0; currentValue < n; currentValue ++)
				{	
					currentValueChar = string.Empty + currentValueStr[currentValue];
					// A space marks a cell with no clue, and this method writes nothing for it.
					if (currentValueChar != " ")
					{
						currentValueInt = UnityBuiltins.parseInt(currentValueChar);
						SetNumberClue(currentFace, i+1, currentValue+1, currentValueInt);
					}
				}


			}
		}
	}
	/// <summary>
	/// Cuts text into consecutive pieces of charCount characters. The piece count uses integer
	/// division, so a trailing remainder is dropped: 83 characters with charCount 9 give 9 pieces,
	/// and the last 2 characters are lost. A null text throws on .Length, and charCount 0 throws
	/// DivideByZeroException for a non-empty text.
	/// </summary>
	public virtual string[] SplitFace(string text, int charCount)
	{
		// Empty input returns an empty array before the division is reached, so charCount 0 causes
		// no error in this case.
		if (text.Length == 0)
		{
			return new string[0];
		}
		else
		{
			int substringCount = text.Length / charCount;
			string[] substrings = new string[substringCount];	
			
			for (int i = 0; i < substringCount; i++)
				substrings[i] = text.Substring(i * charCount, charCount);
			
			return substrings;
		}
	}


	/// <summary>
	/// Builds a puzzle along the facet-group layout. Templates and patterns are filled first, so
	/// the shared slope, sharing and direction fields hold this run's values before any face is
	/// generated.
	/// </summary>
	public virtual void GeneratePuzzleByFacetGroups()
	{
		// Sets juggleFacetGroupPatterns before the patterns are drawn; this method sets it but
		// never clears it.
		juggleFacetGroupPatterns = true;

		// First get how the patterns will merge together on each face. This depends on the relationship between each face.
		GenerateFacetGroupPatternTemplates();
		GenerateFacetGroupPatterns();

		// Only faces 1, 4 and 7 are passed to the region generator, each with the face number in
		// first and fourth place and n in the last two. These are the three faces whose patterns
		// GenerateFacetGroupPatterns links through the shareFacePattern flags.
		GeneratePuzzleRegionWithBacktrace(1, 1, 1, 1, n, n);
		GeneratePuzzleRegionWithBacktrace(4, 1, 1, 4, n, n);
		GeneratePuzzleRegionWithBacktrace(7, 1, 1, 7, n, n);
	}
	


	/// <summary>
	/// Fills six constant groups at indices 1 to 3 (index 0 is unused) with positions on the 3x3
	/// diagram 1 2 3 / 4 5 6 / 7 8 9. Each group takes one position from every row and every
	/// column. The three down groups together cover 1 to 9 exactly once, and so do the three up
	/// groups.
	/// </summary>
	public virtual void GenerateFacetGroupPatternTemplates()
	{
		// The idea here is that technically there are 6 distinct slopes down diagonal lines. But repeated lines in each region are distinguishable by values
		// filling them
		// So we need to ensure that there are a fair distribution of slopes amongst the two faces.
		slopeDownFacetGroup1[1] = 1;
		// Down group 1 is the main diagonal 1, 5, 9. Groups 2 and 3 (2, 6, 7 and 3, 4, 8) are that
		// diagonal shifted right by one and by two columns, wrapping round to column 1.
		slopeDownFacetGroup1[2] = 5;
		slopeDownFacetGroup1[3] = 9;

		slopeDownFacetGroup2[1] = 2;
		slopeDownFacetGroup2[2] = 6;
		slopeDownFacetGroup2[3] = 7;

		slopeDownFacetGroup3[1] = 3;
		slopeDownFacetGroup3[2] = 4;
		slopeDownFacetGroup3[3] = 8;

		// Up group 3 is the anti-diagonal 3, 5, 7. Groups 1 and 2 (1, 6, 8 and 2, 4, 9) are that
		// anti-diagonal shifted right by one and by two columns with the same wrap-around.
		slopeUpFacetGroup1[1] = 1;
		slopeUpFacetGroup1[2] = 6;
		slopeUpFacetGroup1[3] = 8;

		slopeUpFacetGroup2[1] = 2;
		slopeUpFacetGroup2[2] = 4;
		slopeUpFacetGroup2[3] = 9;

		slopeUpFacetGroup3[1] = 3;
		slopeUpFacetGroup3[2] = 5;
		slopeUpFacetGroup3[3] = 7;		
	}

	/// <summary>
	/// Decides, in this order, which of faces 1, 4 and 7 copy one another, the slope of each of the
	/// nine facets in facetSlope, and which facet rows of each face copy each other. Last, it draws
	/// the vertical and per-facet horizontal directions of every row of faces 1, 4 and 7. Each step
	/// reads flags set by an earlier one, so the blocks cannot be reordered.
	/// </summary>
	public virtual void GenerateFacetGroupPatterns()
	{
		bool finished = false;
		bool finished2 = false;
		bool finished3 = false;

		int testRandom;
		int face;


		finished = false;
		// A new pattern shares nothing until it is decided below.
		shareFacePattern1_4 = shareFacePattern1_7 = shareFacePattern4_7 = false;
		shareFace1FacetRowPattern1_2 = shareFace1FacetRowPattern1_3 = shareFace1FacetRowPattern2_3 = false;
		shareFace4FacetRowPattern1_2 = shareFace4FacetRowPattern1_3 = shareFace4FacetRowPattern2_3 = false;
		shareFace7FacetRowPattern1_2 = shareFace7FacetRowPattern1_3 = shareFace7FacetRowPattern2_3 = false;
		// Face patterns for multiple faces should be the same, if not then determine here.
		while (!finished)
		{

			// Unity's integer Random.Range excludes its upper bound, so Range(0, 2) is a coin toss
			// returning 0 or 1, and Range(UP, DOWN+1) elsewhere can return DOWN.
			testRandom = UnityEngine.Random.Range(0, 2);
			if (testRandom > 0)
			{
				shareFacePattern1_4 = true;
				finished = true;
			}

			testRandom = UnityEngine.Random.Range(0, 2);
			if (testRandom > 0)
			{
				shareFacePattern1_7 = true;
				finished = true;
			}
						
			testRandom = UnityEngine.Random.Range(0, 2);
			// Faces 4 and 7 are forced to share when both share with face 1; otherwise their own
			// toss decides. The loop repeats only while all three flags are still false, so on
			// exit at least one pair of faces shares a pattern.
			if (shareFacePattern1_4 && shareFacePattern1_7 || testRandom > 0)
			{
				shareFacePattern4_7 = true;
				finished = true;
			}

		}

		// The slope or each Facet Row should be in the range upper to lower, use an array called facetSlope which holds 9 values starting at 1, the values 1 to 9 are used for clarity, they are actually the location on a diagram of a 3x3 kube (Cube of size 3):
		// 1 2 3
		// 4 5 6
		// 7 8 9
		for (face = 1; face <= nSqrt; face ++)
			facetSlope[face]= UnityEngine.Random.Range(UP, DOWN+1);
		
		// Row 1 of facetSlope (indices 1 to nSqrt) is drawn once above and never redrawn. Each
		// pass of this loop redraws only rows 2 and 3, which start at the fixed indices 4 and 7;
		// these line up with the diagram when nSqrt is 3.
		finished = false;
		while (!finished)
		{
			// Check again if row2 should be the same as row1.
			testRandom = UnityEngine.Random.Range(0, 2);
			
			// should clone?
			if (testRandom > 0)
			{
				shareFace1FacetRowPattern1_2 = true;
				finished = true;
				// Copies facet slopes 1 to 3 into 4 to 6, so row 2 repeats row 1 exactly.
				for (face = 4 ; face <= nSqrt+nSqrt; face ++)
					facetSlope[face]= facetSlope[(int)(face-nSqrt)];
			}
			else
			{
				// Row 2 is redrawn on every pass that does not clone it, so a repeated pass never
				// keeps an old random row 2.
				for (face = 4 ; face <= nSqrt+nSqrt; face ++)
					facetSlope[face]= UnityEngine.Random.Range(UP, DOWN+1);				
			}

			// Check again if row3 should be the same as row1.
			testRandom = UnityEngine.Random.Range(0, 2);
			// should clone?
			if (testRandom > 0)
			{
				shareFace1FacetRowPattern1_3 = true;
				finished = true;
				// Row 3 takes each slope from two rows up (index minus 2*nSqrt); for example,
				// facet 8 copies facet 2.
				for (face = 7 ; face <= nSqrt+nSqrt+nSqrt; face ++)
					facetSlope[face]= facetSlope[(int)(face-2*nSqrt)];
			}


			// Check again if row3 should be the same as row2.
			// If row1 equals row2 and row1 equals row3, then we know that rows 2 and rows 3 should also be the same, otherwise decide by coin-toss.
			// A row3 cloned from row1 alone stays as it is.
			testRandom = UnityEngine.Random.Range(0, 2);
			// should clone?
			if (shareFace1FacetRowPattern1_2 && shareFace1FacetRowPattern1_3 || !shareFace1FacetRowPattern1_3 && testRandom > 0)
			{
				// Copies row 2 into row 3 using index minus nSqrt, so facet 9 takes facet 6's
				// slope. When rows 1-2 and 1-3 are both linked, this keeps the three flags
				// consistent.
				shareFace1FacetRowPattern2_3 = true;
				finished = true;
				for (face = 7 ; face <= nSqrt+nSqrt+nSqrt; face ++)
					facetSlope[face]= facetSlope[(int)(face-nSqrt)];
			}
			else if (!shareFace1FacetRowPattern1_3)
			{
				// Row 3 is redrawn only when nothing linked it. A pass that sets no flag repeats,
				// so face 1 always leaves this loop with at least one pair of rows linked.
				for (face = 7 ; face <= nSqrt+nSqrt+nSqrt; face ++)
					facetSlope[face] = UnityEngine.Random.Range(UP, DOWN+1);				
			}
		}
		
		int row1;
		int row2;
		int row3;
		// Packs each row's three slopes into one number, with the first facet as hundreds, so one
		// comparison tests a whole row; slopes of 1, 2 and 1 would give 121. Different rows give
		// different keys as long as each slope is a single decimal digit.
		row1 = facetSlope[3] + 10*facetSlope[2] + 100*facetSlope[1];
		row2 = facetSlope[6] + 10*facetSlope[5] + 100*facetSlope[4];
		row3 = facetSlope[9] + 10*facetSlope[8] + 100*facetSlope[7];
		
		// See if there are any slopes that match this.
		facetSlopesSharedCount = 0;
		// Compares the actual slopes rather than face 1's flags, so two independently drawn rows
		// that happen to match also count. Because equality is transitive, the count ends as 0, 1
		// or 3, never 2.
		facetSlopesSharedRow1_2 = facetSlopesSharedRow1_3 = facetSlopesSharedRow2_3 = false;
		if (row1 == row2)
		{
			facetSlopesSharedRow1_2 = true;
			facetSlopesSharedCount ++;
		}
		if (row1 == row3)
		{
			facetSlopesSharedRow1_3 = true;
			facetSlopesSharedCount ++;
		}
		if (row2 == row3)
		{
			facetSlopesSharedRow2_3 = true;
			facetSlopesSharedCount ++;
		}
			
		// Face 4 may only link rows whose slopes match. Linked rows copy their directions
		// wholesale, and a copied horizontal agrees with what the slope rule below would give only
		// when both rows have the same slopes.
		if (shareFacePattern1_4)
		{

			finished2 = true;
			
			// Face 4 has the same Facet Group pattern as Face 1, so it takes over the row sharing of Face 1.
			shareFace4FacetRowPattern1_2 = shareFace1FacetRowPattern1_2;
			shareFace4FacetRowPattern1_3 = shareFace1FacetRowPattern1_3;
			shareFace4FacetRowPattern2_3 = shareFace1FacetRowPattern2_3;
		}
		else
		{
			finished2 = (facetSlopesSharedCount == 0); // no two rows share their slopes, so there is no row pattern to share
			
			// With exactly one matching pair, that pair is linked on the first pass without a
			// toss. With all three matching, tosses repeat until at least one link is made, and
			// rows 2 and 3 are linked whenever rows 1-2 and 1-3 both are.
			while (!finished2)
			{
				testRandom = UnityEngine.Random.Range(0, 2);
				// should clone?
				if (facetSlopesSharedRow1_2)
					if (facetSlopesSharedCount == 1 || testRandom > 0)
					{
						shareFace4FacetRowPattern1_2 = true;
						finished2 = true;
					}
				
				testRandom = UnityEngine.Random.Range(0, 2);
				if (facetSlopesSharedRow1_3)
					if (facetSlopesSharedCount == 1 || testRandom > 0)
					{
						shareFace4FacetRowPattern1_3 = true;
						finished2 = true;
					}		
				
				testRandom = UnityEngine.Random.Range(0, 2);
				if (shareFace4FacetRowPattern1_2 && shareFace4FacetRowPattern1_3 || facetSlopesSharedRow2_3 && (facetSlopesSharedCount == 1 || testRandom > 0))
				{
					shareFace4FacetRowPattern2_3 = true;
					finished2 = true;
				}
				
			}
			
		}
		
		
		// Face 7 checks face 1 before face 4, so face 1 wins when both shareFacePattern1_7 and
		// shareFacePattern4_7 are set. The face 4 branch reads face 4's row flags, which is why
		// this block must follow the face 4 block.
		if (shareFacePattern1_7)
		{

			finished3 = true;
			
			// Face 7 has the same Facet Group pattern as Face 1, so it takes over the row sharing of Face 1.
			shareFace7FacetRowPattern1_2 = shareFace1FacetRowPattern1_2;
			shareFace7FacetRowPattern1_3 = shareFace1FacetRowPattern1_3;
			shareFace7FacetRowPattern2_3 = shareFace1FacetRowPattern2_3;
		}
		// It's important to decide if Face 7 has the same pattern as Face 4 as well, otherwise will assume it does not and could cause facets to not align.		
		else if (shareFacePattern4_7)
		{

			finished3 = true;
			
			// Face 7 has the same Facet Group pattern as Face 4, so it takes over the row sharing of Face 4.
			shareFace7FacetRowPattern1_2 = shareFace4FacetRowPattern1_2;
			shareFace7FacetRowPattern1_3 = shareFace4FacetRowPattern1_3;
			shareFace7FacetRowPattern2_3 = shareFace4FacetRowPattern2_3;
		}
		else
		{
			finished3 = (facetSlopesSharedCount == 0); // no two rows share their slopes, so there is no row pattern to share
			// Same decision as for face 4 but with independent tosses, so faces 4 and 7 can end up
			// linking different pairs of rows.
			while (!finished3)
			{
				
				testRandom = UnityEngine.Random.Range(0, 2);
				// should clone? 
				if (facetSlopesSharedRow1_2)
					if (facetSlopesSharedCount == 1 || testRandom > 0)
					{
						shareFace7FacetRowPattern1_2 = true;
						finished3 = true;
					}

				testRandom = UnityEngine.Random.Range(0, 2);
				if (facetSlopesSharedRow1_3)
					if (facetSlopesSharedCount == 1 || testRandom > 0)
					{
						shareFace7FacetRowPattern1_3 = true;
						finished3 = true;
					}		
				
				testRandom = UnityEngine.Random.Range(0, 2);
				if (shareFace7FacetRowPattern1_2 && shareFace7FacetRowPattern1_3 || facetSlopesSharedRow2_3 && (facetSlopesSharedCount == 1 || testRandom > 0))
				{
					shareFace7FacetRowPattern2_3 = true;
					finished3 = true;
				}
			}
		}
		
		// Each row gets one vertical draw, and each facet's horizontal then follows from that
		// vertical and the facet's slope.
		face1Row1Vertical = UnityEngine.Random.Range(UP, DOWN+1);		
		// Gives LEFT exactly when the vertical and the slope are UP with DOWN or DOWN with UP; any
		// other combination, including equal values, gives RIGHT. For example, vertical UP with
		// slope DOWN gives LEFT, and vertical UP with slope UP gives RIGHT.
		if (face1Row1Vertical == UP && facetSlope[1] == DOWN || face1Row1Vertical == DOWN && facetSlope[1] == UP)
			face1Row1Horizontal1 = LEFT;
		else
			face1Row1Horizontal1 = RIGHT;
		if (face1Row1Vertical == UP && facetSlope[2] == DOWN || face1Row1Vertical == DOWN && facetSlope[2] == UP)
			face1Row1Horizontal2 = LEFT;
		else
			face1Row1Horizontal2 = RIGHT;
		if (face1Row1Vertical == UP && facetSlope[3] == DOWN || face1Row1Vertical == DOWN && facetSlope[3] == UP)
			face1Row1Horizontal3 = LEFT;
		else
			face1Row1Horizontal3 = RIGHT;
		
		
		// A linked row 2 copies row 1's directions. This matches the slope rule because linking
		// face 1's rows also copied their slopes in facetSlope.
		if (shareFace1FacetRowPattern1_2)
		{
			face1Row2Vertical = face1Row1Vertical;
			face1Row2Horizontal1 = face1Row1Horizontal1;
			face1Row2Horizontal2 = face1Row1Horizontal2;
			face1Row2Horizontal3 = face1Row1Horizontal3;
		}
		else
		{
			face1Row2Vertical = UnityEngine.Random.Range(UP, DOWN+1);
			if (face1Row2Vertical == UP && facetSlope[4] == DOWN || face1Row2Vertical == DOWN && facetSlope[4] == UP)
				face1Row2Horizontal1 = LEFT;
			else
				face1Row2Horizontal1 = RIGHT;
			if (face1Row2Vertical == UP && facetSlope[5] == DOWN || face1Row2Vertical == DOWN && facetSlope[5] == UP)
				face1Row2Horizontal2 = LEFT;
			else
				face1Row2Horizontal2 = RIGHT;
			if (face1Row2Vertical == UP && facetSlope[6] == DOWN || face1Row2Vertical == DOWN && facetSlope[6] == UP)
				face1Row2Horizontal3 = LEFT;
			else
				face1Row2Horizontal3 = RIGHT;
		}
		// Row 3 checks a link with row 1 before a link with row 2. When both are set the result is
		// the same, since the 2-3 link is forced whenever 1-2 and 1-3 hold.
		if (shareFace1FacetRowPattern1_3)
		{
			face1Row3Vertical = face1Row1Vertical;
			face1Row3Horizontal1 = face1Row1Horizontal1;
			face1Row3Horizontal2 = face1Row1Horizontal2;
			face1Row3Horizontal3 = face1Row1Horizontal3;		
		}
		else if (shareFace1FacetRowPattern2_3)
		{
			face1Row3Vertical = face1Row2Vertical;
			face1Row3Horizontal1 = face1Row2Horizontal1;
			face1Row3Horizontal2 = face1Row2Horizontal2;
			face1Row3Horizontal3 = face1Row2Horizontal3;	
		}
		else
		{
			face1Row3Vertical = UnityEngine.Random.Range(UP, DOWN+1);
			face1Row3Horizontal1 = UnityEngine.Random.Range(LEFT, RIGHT+1);
			face1Row3Horizontal2 = UnityEngine.Random.Range(LEFT, RIGHT+1);
			face1Row3Horizontal3 = UnityEngine.Random.Range(LEFT, RIGHT+1);
			if (face1Row3Vertical == UP && facetSlope[7] == DOWN || face1Row3Vertical == DOWN && facetSlope[7] == UP)
				face1Row3Horizontal1 = LEFT;
			else
				face1Row3Horizontal1 = RIGHT;
			if (face1Row3Vertical == UP && facetSlope[8] == DOWN || face1Row3Vertical == DOWN && facetSlope[8] == UP)
				face1Row3Horizontal2 = LEFT;
			else
				face1Row3Horizontal2 = RIGHT;
			if (face1Row3Vertical == UP && facetSlope[9] == DOWN || face1Row3Vertical == DOWN && facetSlope[9] == UP)
				face1Row3Horizontal3 = LEFT;
			else
				face1Row3Horizontal3 = RIGHT;
		}
		
		
		// When faces 1 and 4 share a pattern, face 4 reuses all twelve of face 1's direction
		// fields, and its own row flags are not consulted here.
		if (shareFacePattern1_4)
		{
			// If share from 1 then don't bother with these.
			face4Row1Vertical = face1Row1Vertical;
			face4Row1Horizontal1 = face1Row1Horizontal1;
			face4Row1Horizontal2 = face1Row1Horizontal2;
			face4Row1Horizontal3 = face1Row1Horizontal3;
			face4Row2Vertical = face1Row2Vertical;
			face4Row2Horizontal1 = face1Row2Horizontal1;
			face4Row2Horizontal2 = face1Row2Horizontal2;
			face4Row2Horizontal3 = face1Row2Horizontal3;
			face4Row3Vertical = face1Row3Vertical;
			face4Row3Horizontal1 = face1Row3Horizontal1;
			face4Row3Horizontal2 = face1Row3Horizontal2;
			face4Row3Horizontal3 = face1Row3Horizontal3;	
		}
		else
		{
			// Otherwise face 4 draws its own vertical per row but uses the same facetSlope values
			// as face 1, because facetSlope holds a single set of nine slopes for all faces.
			face4Row1Vertical = UnityEngine.Random.Range(UP, DOWN+1);
			if (face4Row1Vertical == UP && facetSlope[1] == DOWN || face4Row1Vertical == DOWN && facetSlope[1] == UP)
				face4Row1Horizontal1 = LEFT;
			else
				face4Row1Horizontal1 = RIGHT;
			if (face4Row1Vertical == UP && facetSlope[2] == DOWN || face4Row1Vertical == DOWN && facetSlope[2] == UP)
				face4Row1Horizontal2 = LEFT;
			else
				face4Row1Horizontal2 = RIGHT;
			if (face4Row1Vertical == UP && facetSlope[3] == DOWN || face4Row1Vertical == DOWN && facetSlope[3] == UP)
				face4Row1Horizontal3 = LEFT;
			else
				face4Row1Horizontal3 = RIGHT;
			
			// Row 2 copies row 1 only when face 4's own flag links them, and that flag could be
			// set only for rows with matching slopes.
			if (shareFace4FacetRowPattern1_2)
			{
				face4Row2Vertical = face4Row1Vertical;
				face4Row2Horizontal1 = face4Row1Horizontal1;
				face4Row2Horizontal2 = face4Row1Horizontal2;
				face4Row2Horizontal3 = face4Row1Horizontal3;
			}
			else
			{
				face4Row2Vertical = UnityEngine.Random.Range(UP, DOWN+1);
				face4Row2Horizontal1 = UnityEngine.Random.Range(LEFT, RIGHT+1);
				face4Row2Horizontal2 = UnityEngine.Random.Range(LEFT, RIGHT+1);
				face4Row2Horizontal3 = UnityEngine.Random.Range(LEFT, RIGHT+1);
				if (face4Row2Vertical == UP && facetSlope[4] == DOWN || face4Row2Vertical == DOWN && facetSlope[4] == UP)
					face4Row2Horizontal1 = LEFT;
				else
					face4Row2Horizontal1 = RIGHT;
				if (face4Row2Vertical == UP && facetSlope[5] == DOWN || face4Row2Vertical == DOWN && facetSlope[5] == UP)
					face4Row2Horizontal2 = LEFT;
				else
					face4Row2Horizontal2 = RIGHT;
				if (face4Row2Vertical == UP && facetSlope[6] == DOWN || face4Row2Vertical == DOWN && facetSlope[6] == UP)
					face4Row2Horizontal3 = LEFT;
				else
					face4Row2Horizontal3 = RIGHT;
			}
			// Row 3 uses the same precedence as on face 1: a link with row 1 is checked first,
			// then a link with row 2.
			if (shareFace4FacetRowPattern1_3)
			{
				face4Row3Vertical = face4Row1Vertical;
				face4Row3Horizontal1 = face4Row1Horizontal1;
				face4Row3Horizontal2 = face4Row1Horizontal2;
				face4Row3Horizontal3 = face4Row1Horizontal3;		
			}
			else if (shareFace4FacetRowPattern2_3)
			{
				face4Row3Vertical = face4Row2Vertical;
				face4Row3Horizontal1 = face4Row2Horizontal1;
				face4Row3Horizontal2 = face4Row2Horizontal2;
				face4Row3Horizontal3 = face4Row2Horizontal3;	
			}
			else
			{
				face4Row3Vertical = UnityEngine.Random.Range(UP, DOWN+1);
				face4Row3Horizontal1 = UnityEngine.Random.Range(LEFT, RIGHT+1);
				face4Row3Horizontal2 = UnityEngine.Random.Range(LEFT, RIGHT+1);
				face4Row3Horizontal3 = UnityEngine.Random.Range(LEFT, RIGHT+1);
				if (face4Row3Vertical == UP && facetSlope[7] == DOWN || face4Row3Vertical == DOWN && facetSlope[7] == UP)
					face4Row3Horizontal1 = LEFT;
				else
					face4Row3Horizontal1 = RIGHT;
				if (face4Row3Vertical == UP && facetSlope[8] == DOWN || face4Row3Vertical == DOWN && facetSlope[8] == UP)
					face4Row3Horizontal2 = LEFT;
				else
					face4Row3Horizontal2 = RIGHT;
				if (face4Row3Vertical == UP && facetSlope[9] == DOWN || face4Row3Vertical == DOWN && facetSlope[9] == UP)
					face4Row3Horizontal3 = LEFT;
				else
					face4Row3Horizontal3 = RIGHT;
			}
		}
		
		
		// Follows the same precedence as the flag step: face 1 first, then face 4, and only when
		// neither is shared does face 7 draw its own directions.
		if (shareFacePattern1_7)
		{
			face7Row1Vertical = face1Row1Vertical;
			face7Row1Horizontal1 = face1Row1Horizontal1;
			face7Row1Horizontal2 = face1Row1Horizontal2;
			face7Row1Horizontal3 = face1Row1Horizontal3;
			face7Row2Vertical = face1Row2Vertical;
			face7Row2Horizontal1 = face1Row2Horizontal1;
			face7Row2Horizontal2 = face1Row2Horizontal2;
			face7Row2Horizontal3 = face1Row2Horizontal3;
			face7Row3Vertical = face1Row3Vertical;
			face7Row3Horizontal1 = face1Row3Horizontal1;
			face7Row3Horizontal2 = face1Row3Horizontal2;
			face7Row3Horizontal3 = face1Row3Horizontal3;	
		}
		else if (shareFacePattern4_7)
		{
			face7Row1Vertical = face4Row1Vertical;
			face7Row1Horizontal1 = face4Row1Horizontal1;
			face7Row1Horizontal2 = face4Row1Horizontal2;
			face7Row1Horizontal3 = face4Row1Horizontal3;
			face7Row2Vertical = face4Row2Vertical;
			face7Row2Horizontal1 = face4Row2Horizontal1;
			face7Row2Horizontal2 = face4Row2Horizontal2;
			face7Row2Horizontal3 = face4Row2Horizontal3;
			face7Row3Vertical = face4Row3Vertical;
			face7Row3Horizontal1 = face4Row3Horizontal1;
			face7Row3Horizontal2 = face4Row3Horizontal2;
			face7Row3Horizontal3 = face4Row3Horizontal3;				
		}
		else
		{
			face7Row1Vertical = UnityEngine.Random.Range(UP, DOWN+1);
			if (face7Row1Vertical == UP && facetSlope[1] == DOWN || face7Row1Vertical == DOWN && facetSlope[1] == UP)
				face7Row1Horizontal1 = LEFT;
			else
				face7Row1Horizontal1 = RIGHT;
			if (face7Row1Vertical == UP && facetSlope[2] == DOWN || face7Row1Vertical == DOWN && facetSlope[2] == UP)
				face7Row1Horizontal2 = LEFT;
			else
				face7Row1Horizontal2 = RIGHT;
			if (face7Row1Vertical == UP && facetSlope[3] == DOWN || face7Row1Vertical == DOWN && facetSlope[3] == UP)
				face7Row1Horizontal3 = LEFT;
			else
				face7Row1Horizontal3 = RIGHT;
			
			// In this branch face 7's row flags came from its own tosses above, not from face 1 or
			// face 4.
			if (shareFace7FacetRowPattern1_2)
			{
				face7Row2Vertical = face7Row1Vertical;
				face7Row2Horizontal1 = face7Row1Horizontal1;
				face7Row2Horizontal2 = face7Row1Horizontal2;
				face7Row2Horizontal3 = face7Row1Horizontal3;
			}
			else
			{
				face7Row2Vertical = UnityEngine.Random.Range(UP, DOWN+1);
				if (face7Row2Vertical == UP && facetSlope[4] == DOWN || face7Row2Vertical == DOWN && facetSlope[4] == UP)
					face7Row2Horizontal1 = LEFT;
				else
					face7Row2Horizontal1 = RIGHT;
				if (face7Row2Vertical == UP && facetSlope[5] == DOWN || face7Row2Vertical == DOWN && facetSlope[5] == UP)
					face7Row2Horizontal2 = LEFT;
				else
					face7Row2Horizontal2 = RIGHT;
				if (face7Row2Vertical == UP && facetSlope[6] == DOWN || face7Row2Vertical == DOWN && facetSlope[6] == UP)
					face7Row2Horizontal3 = LEFT;
				else
					face7Row2Horizontal3 = RIGHT;
			}
			// As on faces 1 and 4, a row 3 linked to row 1 takes precedence over a link to row 2.
			if (shareFace7FacetRowPattern1_3)
			{
				face7Row3Vertical = face7Row1Vertical;
				face7Row3Horizontal1 = face7Row1Horizontal1;
				face7Row3Horizontal2 = face7Row1Horizontal2;
				face7Row3Horizontal3 = face7Row1Horizontal3;		
			}
			else if (shareFace7FacetRowPattern2_3)
			{
				face7Row3Vertical = face7Row2Vertical;
				face7Row3Horizontal1 = face7Row2Horizontal1;
				face7Row3Horizontal2 = face7Row2Horizontal2;
				face7Row3Horizontal3 = face7Row2Horizontal3;	
			}
			else
			{
				face7Row3Vertical = UnityEngine.Random.Range(UP, DOWN+1);
				if (face7Row3Vertical == UP && facetSlope[7] == DOWN || face7Row3Vertical == DOWN && facetSlope[7] == UP)
					face7Row3Horizontal1 = LEFT;
				else
					face7Row3Horizontal1 = RIGHT;
				if (face7Row3Vertical == UP && facetSlope[8] == DOWN || face7Row3Vertical == DOWN && facetSlope[8] == UP)
					face7Row3Horizontal2 = LEFT;
				else
					face7Row3Horizontal2 = RIGHT;
				if (face7Row3Vertical == UP && facetSlope[9] == DOWN || face7Row3Vertical == DOWN && facetSlope[9] == UP)
					face7Row3Horizontal3 = LEFT;
				else
					face7Row3Horizontal3 = RIGHT;
			}
		}
	}

	

}
