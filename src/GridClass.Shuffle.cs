/*
 * Builds, scrambles and auto-fills the number keys of a cube grid stored in GridArray, indexed
 * 1..n by face, level and slice and divided into bands of nSqrt. GeneratePuzzleDeterministically
 * fills one nSqrt-by-nSqrt block of face 1 with distinct random numbers. It derives every other
 * block from an earlier one by copying lines through TransformLine, each shifted one position with
 * wrap-around, and rotating lines in place through RotateLine. SetShuffle hashes a seed string and
 * decodes the digest, three characters per step, into ShuffleStep entries in the shuffle array;
 * ShuffleGrid later replays shuffle[1..times], so SetShuffle must have produced at least that many
 * steps first. Each step swaps two numbers, two slices, levels or faces, or two bands of them, and
 * the clue status moves with each key through SetNumberKey, SetNumberClue and UnsetNumberClue.
 */
using System;

using UnityEngine;

public partial class GridClass : MonoBehaviour
{
    // Make sure all visible cubes have the correct number highlighted
    public virtual void SetAutoFill ()
    {
        // Turns each visible, still-empty cube that has exactly one note into a placed number,
        // then flags it when error detection is on and the placed number differs from its key. A
        // note counts as set when notes[l] equals l, so the scan stops at the first such index.
        // Example with n = 9: if notes[6] == 6 and no lower index matches, l stops at 6 and the
        // cube gets SetNumber(6).
        int  i = 0;
        int  j = 0;
        int  k = 0;
        int  l = 0;

        // Only run if Grid has been generated
        if(! gridGenerated)
        {
            return ;
        }

        CubeClass  tmpCube = null;
        bool  isError = false;

        // Indices run 1..n on all three axes, so slot 0 of each GridArray dimension is never
        // visited here.
        for(i = 1; i <= n; i++)
        {
            for(j = 1; j <= n; j++)
            {
                for(k = 1; k <= n; k++)
                {
                    tmpCube = GridArray[i, j, k];
                    // Candidacy is decided by noteCount, not by counting the notes array; a cube
                    // with a number already placed is skipped even if it has one note.
                    if(tmpCube.isVisible && ((0 == tmpCube.number) && (1 == tmpCube.noteCount)))
                    {
                        // Scan notes for remaining candidate note
                        for(l = 1; l <= n; l++)
                        {
                            // Stops at the first index whose note holds its own value; that index
                            // is the single remaining candidate.
                            if(tmpCube.notes[l] == l)
                            {
                                break ;
                            }
                        }

                        // When the scan finds no set note, the loop ends with l = n + 1, this
                        // range test fails, and the cube stays empty.
                        if((1 <= l) && (l <= n) )
                        {
                            tmpCube.SetNumber(tmpCube.notes[l]);
                        }

                        // isError is recomputed for every candidate cube, so a cube that is still
                        // 0 or matches its key never inherits the previous cube's error.
                        if((tmpCube.number > 0) && (tmpCube.number != tmpCube.numberKey))
                        {
                            isError = true;
                        }
                        else
                        {
                            isError = false;
                        }

                        if(doErrorDetection)
                        {
                            if(isError)
                            {
                                // DisplayError is reached only for a wrong number and only while
                                // doErrorDetection is true, which is also the value it is passed.
                                tmpCube.DisplayError (doErrorDetection);
                            }
                        }
                    }
                }
            }
        }
    }

    // Fill in grid with legal numbers
    // NOTE: currently hard-coded to 9x9x9

    public virtual void GeneratePuzzleDeterministically ()
    {
        // Builds a full key grid by seeding one block and copying it around with cyclic shifts.
        // The four loops walk face groups (tmpk), faces within a group (tmpj), level bands (tmpi)
        // and slice bands (tmpl), each 1..nSqrt, and the newStart values give the first cell of
        // the current block. With nSqrt 3, tmpk 2, tmpj 3, tmpi 2, tmpl 3 gives face 6, level 4,
        // slice 7. Because tmpl runs innermost, the source block of each copy (left of it, above
        // it, or on an earlier face) has already been filled.
        int  startFace = 0;
        int  startLevel = 0;
        int  startSlice = 0;
        int  newStartFace = 0;
        int  newStartLevel = 0;
        int  newStartSlice = 0;
        int  tmpi = 0;
        int  tmpj = 0;
        int  tmpk = 0;
        int  tmpl = 0;
        int  tmpIteration = 0;

        bool  noErrors = false;
        bool  isSuccessful = false;
        int  dirn = NONE;
        bool[ ]  usedNumbers = null;

        // Index 0 starts true, so the while loop below, which begins at val = 0, always draws at
        // least once; entries 1..n are cleared just after.
        usedNumbers = new bool[n + 1];
        usedNumbers[0] = true; // Block this index from random selection
        CubeClass  cube = null; // Pointer to working cube
        int  val = 0;
        int  fromFaceStart = 0;
        int  fromLevelStart = 0;
        int  fromSliceStart = 0;
        int  fromFaceEnd = 0;
        int  fromLevelEnd = 0;
        int  fromSliceEnd = 0;
        int  toFaceStart = 0;
        int  toLevelStart = 0;
        int  toSliceStart = 0;
        int  toFaceEnd = 0;
        int  toLevelEnd = 0;
        int  toSliceEnd = 0;
        bool  checkFit = false;

        for(tmpi = 1; tmpi <= n; tmpi++)
        {
            usedNumbers[tmpi] = false;
        }

        for(tmpk = 1; tmpk <= nSqrt; tmpk++)
        {
            for(tmpj = 1; tmpj <= nSqrt; tmpj++)
            {
                for(tmpi = 1; tmpi <= nSqrt; tmpi++)
                {
                    for(tmpl = 1; tmpl <= nSqrt; tmpl++)
                    {
                        // Face combines the face group and the face within it, so faces run 1..n
                        // in loop order; levels and slices step by nSqrt, giving 1, 4 and 7 when
                        // nSqrt is 3.
                        newStartFace = (int) (((tmpk - 1) * nSqrt) + tmpj);
                        newStartLevel = (int) (((tmpi - 1) * nSqrt) + 1);
                        newStartSlice = (int) (((tmpl - 1) * nSqrt) + 1);

                        if((tmpk == 1) && (tmpj == 1) && (tmpi == 1) && (tmpl == 1))
                        {
                            // Generate a solution for the first face
                            startFace = 1;
                            // The seed block has nSqrt * nSqrt cells and usedNumbers is never
                            // reset, so when n equals nSqrt squared, as in the 9x9x9 case, the
                            // block receives each number 1..n exactly once.
                            for(startLevel = 1; startLevel <= nSqrt; startLevel++)
                            {
                                for(startSlice = 1; startSlice <= nSqrt; startSlice++)
                                {
                                    val = 0;
                                    // Redraws until an unused number comes up; Random.Range with
                                    // int arguments excludes its upper bound, so draws are 1..n.
                                    // The loop would not end if every number were used, which the
                                    // cell count above prevents for this block.
                                    while(usedNumbers[val])
                                    {
                                        val = UnityEngine.Random.Range (1, n + 1);
                                    }
                                    usedNumbers[val] = true;
                                    cube = GridArray[startFace, startLevel, startSlice];
                                    // CheckFit is given the value and its position; a false result
                                    // only logs, and that cell's key is left unchanged.
                                    noErrors = CheckFit (val, startFace, startLevel, startSlice, isSuccessful, NUMBER_KEY);
                                    if(noErrors)
                                    {
                                        cube.numberKey = val;
                                        cube.SetNumber (val);
                                    }
                                    else
                                    {
                                        Debug.LogError ("GeneratePuzzleDeterministically: ERROR: Failed to find fit on first facet of first face!");
                                    }
                                }
                            }
                        }

                        // Copy the previous slice group, shifted by one level
                        if(tmpl > 1)
                        {
                            // Each target row of the block takes the next level's row from the
                            // block one slice band to the left, and the last row takes that
                            // block's first row. With nSqrt 3 and the block at level 1, slice 4:
                            // level 1 gets level 2 of slices 1..3, level 2 gets level 3, level 3
                            // gets level 1.
                            for(tmpIteration = 1; tmpIteration <= nSqrt; tmpIteration++)
                            {
                                toFaceStart = newStartFace;
                                toFaceEnd = newStartFace;
                                toLevelStart = newStartLevel + tmpIteration - 1;
                                toLevelEnd = toLevelStart;
                                toSliceStart = newStartSlice;
                                toSliceEnd = (int) (toSliceStart + nSqrt - 1);
                                fromFaceStart = newStartFace;
                                fromFaceEnd = fromFaceStart;
                                fromLevelStart = newStartLevel + tmpIteration;
                                if(tmpIteration == nSqrt)
                                {
                                    fromLevelStart = newStartLevel; // Shuffle to original position
                                }
                                fromLevelEnd = fromLevelStart;
                                // The source block sits one slice band to the left: for
                                // newStartSlice 7 and nSqrt 3 it spans slices 4..6.
                                fromSliceStart = (int) (newStartSlice - nSqrt);
                                fromSliceEnd = (int) (fromSliceStart + nSqrt - 1);
                                checkFit = true;

                                TransformLine (fromFaceStart, fromLevelStart, fromSliceStart, fromFaceEnd, fromLevelEnd, fromSliceEnd, toFaceStart, toLevelStart, toSliceStart, toFaceEnd, toLevelEnd, toSliceEnd, checkFit);
                            }
                        }

                        // Copy the previous level group, shifted by one slice
                        if((tmpi > 1) && (tmpl == 1))
                        {
                            // The same shift turned to columns: each target column (levels
                            // newStartLevel..newStartLevel + nSqrt - 1) takes the next slice's
                            // column from the block one level band up, with the last wrapping to
                            // the first. Block at level 4, slice 1 with nSqrt 3: slice 1 gets
                            // slice 2 of levels 1..3, slice 2 gets slice 3, slice 3 gets slice 1.
                            // Only the first block of a level band is built here; the tmpl > 1
                            // branch fills the rest of that band.
                            for(tmpIteration = 1; tmpIteration <= nSqrt; tmpIteration++)
                            {
                                toFaceStart = newStartFace;
                                toFaceEnd = newStartFace;
                                toSliceStart = newStartSlice + tmpIteration - 1;
                                toSliceEnd = toSliceStart;
                                toLevelStart = newStartLevel;
                                toLevelEnd = (int) (toLevelStart + nSqrt - 1);
                                fromFaceStart = newStartFace;
                                fromFaceEnd = fromFaceStart;
                                fromSliceStart = newStartSlice + tmpIteration;
                                if(tmpIteration == nSqrt)
                                {
                                    fromSliceStart = newStartSlice; // Shuffle to original position
                                }
                                fromSliceEnd = fromSliceStart;
                                // The source block is one level band up: newStartLevel 7 reads
                                // levels 4..6.
                                fromLevelStart = (int) (newStartLevel - nSqrt);
                                fromLevelEnd = (int) (fromLevelStart + nSqrt - 1);
                                checkFit = true;

                                TransformLine (fromFaceStart, fromLevelStart, fromSliceStart, fromFaceEnd, fromLevelEnd, fromSliceEnd, toFaceStart, toLevelStart, toSliceStart, toFaceEnd, toLevelEnd, toSliceEnd, checkFit);
                            }
                        }

                        // Copy the previous face shifted by one level, then rotate the level
                        if((tmpj > 1) && (tmpi == 1) && (tmpl == 1))
                        {
                            // For a later face inside a face group, only its first block is built
                            // here: rows come from the previous face with the same next-level
                            // wrap, and each copied row is then rotated.
                            for(tmpIteration = 1; tmpIteration <= nSqrt; tmpIteration++)
                            {
                                toFaceStart = newStartFace;
                                toFaceEnd = newStartFace;
                                toLevelStart = newStartLevel + tmpIteration - 1;
                                toLevelEnd = toLevelStart;
                                toSliceStart = newStartSlice;
                                toSliceEnd = (int) (toSliceStart + nSqrt - 1);
                                // The source is the previous face at the same block position.
                                fromFaceStart = newStartFace - 1;
                                fromFaceEnd = fromFaceStart;
                                fromLevelStart = newStartLevel + tmpIteration;
                                if(tmpIteration == nSqrt)
                                {
                                    fromLevelStart = newStartLevel; // Shuffle to original position
                                }
                                fromLevelEnd = fromLevelStart;
                                fromSliceStart = newStartSlice;
                                fromSliceEnd = (int) (fromSliceStart + nSqrt - 1);
                                // The unrotated copy is written without a fit check; the check is
                                // applied only once the row has been rotated below.
                                checkFit = false;

                                TransformLine (fromFaceStart, fromLevelStart, fromSliceStart, fromFaceEnd, fromLevelEnd, fromSliceEnd, toFaceStart, toLevelStart, toSliceStart, toFaceEnd, toLevelEnd, toSliceEnd, checkFit);

                                // NOTE: This line is rotated along a level axis
                                dirn = NEGATIVE;
                                // NEGATIVE moves every key one cell toward the row's start, with
                                // the first key wrapping to the end, so [a, b, c] becomes [b, c,
                                // a].
                                checkFit = true;

                                RotateLine (toFaceStart, toLevelStart, toSliceStart, toFaceEnd, toLevelEnd, toSliceEnd, dirn, checkFit);
                            }
                        }

                        // Copy the face one face group back, shifted by one level
                        if((tmpk > 1) && (tmpj == 1) && (tmpi == 1) && (tmpl == 1))
                        {
                            // The first face of a new face group takes the matching block of the
                            // face nSqrt back, shifted by one level with wrap but not rotated;
                            // with nSqrt 3, face 4 copies from face 1 and face 7 from face 4.
                            for(tmpIteration = 1; tmpIteration <= nSqrt; tmpIteration++)
                            {
                                toFaceStart = newStartFace;
                                toFaceEnd = newStartFace;
                                toLevelStart = newStartLevel + tmpIteration - 1;
                                toLevelEnd = toLevelStart;
                                toSliceStart = newStartSlice;
                                toSliceEnd = (int) (toSliceStart + nSqrt - 1);
                                fromFaceStart = (int) (newStartFace - nSqrt);
                                fromFaceEnd = fromFaceStart;
                                fromLevelStart = newStartLevel + tmpIteration;
                                if(tmpIteration == nSqrt)
                                {
                                    fromLevelStart = newStartLevel; // Shuffle to original position
                                }
                                fromLevelEnd = fromLevelStart;
                                fromSliceStart = newStartSlice;
                                fromSliceEnd = (int) (fromSliceStart + nSqrt - 1);
                                checkFit = true;

                                TransformLine (fromFaceStart, fromLevelStart, fromSliceStart, fromFaceEnd, fromLevelEnd, fromSliceEnd, toFaceStart, toLevelStart, toSliceStart, toFaceEnd, toLevelEnd, toSliceEnd, checkFit);
                            }
                        }
                    }
                }
            }
        }
    }

    // Transform a 1 axis line into another 1 axis line

    public virtual void TransformLine (int fromFaceStart, int fromLevelStart, int fromSliceStart, int fromFaceEnd, int fromLevelEnd, int fromSliceEnd, int toFaceStart, int toLevelStart, int toSliceStart, int toFaceEnd, int toLevelEnd, int toSliceEnd, bool checkFit)
    {
        // Copies keys cell by cell from one straight line of the grid to another. The from-line's
        // axis and direction decide which index advances and whether it counts up or down, and its
        // length alone sets how many cells are copied; the to-line supplies only its axis and
        // direction, so the walk runs past the end of a shorter to-line. The two lines may lie on
        // different axes and run opposite ways. Example: from (1, 2, 1..3) to (1, 1, 4..6) copies
        // (1,2,1) to (1,1,4), (1,2,2) to (1,1,5) and (1,2,3) to (1,1,6).
        int  i = 0;
        int  fromFaceIndex = 0;
        int  fromLevelIndex = 0;
        int  fromSliceIndex = 0;
        int  toFaceIndex = 0;
        int  toLevelIndex = 0;
        int  toSliceIndex = 0;
        int  fromDirection = NONE;
        int  toDirection = NONE;
        int  fromDirection2 = NONE;
        int  toDirection2 = NONE;
        int  scalarFrom = NONE;
        int  scalarTo = NONE;
        int  incrementer = 0;
        CubeClass  fromCube = null;
        CubeClass  toCube = null;
        bool  checkFit2 = false;
        int  scalarIncrementerFrom = 0;
        int  scalarIncrementerTo = 0;

        // Only the first axis whose start and end differ is used, tested face, then level, then
        // slice, so a line is taken to vary along a single axis. A line whose start equals its end
        // on every axis leaves incrementer at 0 and copies nothing.
        if(fromFaceStart != fromFaceEnd)
        {
            // Face twist
            fromDirection = FILE;
            if(fromFaceStart < fromFaceEnd)
            {
                fromDirection2 = IN;
                scalarFrom = POSITIVE;
                incrementer = 1 + fromFaceEnd - fromFaceStart;
            }
            else
            {
                fromDirection2 = OUT;
                scalarFrom = NEGATIVE;
                incrementer = 1 + fromFaceStart - fromFaceEnd;
            }
        }
        else if(fromLevelStart != fromLevelEnd)
        {
            // Level twist
            fromDirection = COLUMN;
            if(fromLevelStart < fromLevelEnd)
            {
                fromDirection2 = DOWN;
                scalarFrom = POSITIVE;
                incrementer = 1 + fromLevelEnd - fromLevelStart;
            }
            else
            {
                fromDirection2 = UP;
                scalarFrom = NEGATIVE;
                incrementer = 1 + fromLevelStart - fromLevelEnd;
            }
        }
        else if(fromSliceStart != fromSliceEnd)
        {
            // Slice twist
            fromDirection = ROW;
            if(fromSliceStart < fromSliceEnd)
            {
                fromDirection2 = RIGHT;
                scalarFrom = POSITIVE;
                incrementer = 1 + fromSliceEnd - fromSliceStart;
            }
            else
            {
                fromDirection2 = LEFT;
                scalarFrom = NEGATIVE;
                incrementer = 1 + fromSliceStart - fromSliceEnd;
            }
        }

        // The destination's axis and direction are found the same way, but its length is never
        // measured.
        if(toFaceStart != toFaceEnd)
        {
            // Face twist
            toDirection = FILE;
            if(toFaceStart < toFaceEnd)
            {
                toDirection2 = IN;
                scalarTo = POSITIVE;
            }
            else
            {
                toDirection2 = OUT;
                scalarTo = NEGATIVE;
            }
        }
        else if(toLevelStart != toLevelEnd)
        {
            // Level twist
            toDirection = COLUMN;
            if(toLevelStart < toLevelEnd)
            {
                toDirection2 = DOWN;
                scalarTo = POSITIVE;
            }
            else
            {
                toDirection2 = UP;
                scalarTo = NEGATIVE;
            }
        }
        else if(toSliceStart != toSliceEnd)
        {
            // Slice twist
            toDirection = ROW;
            if(toSliceStart < toSliceEnd)
            {
                toDirection2 = RIGHT;
                scalarTo = POSITIVE;
            }
            else
            {
                toDirection2 = LEFT;
                scalarTo = NEGATIVE;
            }
        }

        // Indices on the two axes that are not walked stay at these start values for the whole
        // copy.
        fromFaceIndex = fromFaceStart;
        fromLevelIndex = fromLevelStart;
        fromSliceIndex = fromSliceStart;
        toFaceIndex = toFaceStart;
        toLevelIndex = toLevelStart;
        toSliceIndex = toSliceStart;

        // i counts from 0, so the first pass copies the two start cells; the sign taken from
        // scalarFrom or scalarTo makes a line given end-before-start walk downward.
        for(i = 0; i < incrementer; i++)
        {
            if(scalarFrom == POSITIVE)
            {
                scalarIncrementerFrom = i;
            }
            else
            {
                scalarIncrementerFrom = -i;
            }

            if(scalarTo == POSITIVE)
            {
                scalarIncrementerTo = i;
            }
            else
            {
                scalarIncrementerTo = -i;
            }

            if(fromDirection == ROW)
            {
                fromSliceIndex = fromSliceStart + scalarIncrementerFrom;
            }

            if(fromDirection == COLUMN)
            {
                fromLevelIndex = fromLevelStart + scalarIncrementerFrom;
            }

            if(fromDirection == FILE)
            {
                fromFaceIndex = fromFaceStart + scalarIncrementerFrom;
            }

            if(toDirection == ROW)
            {
                toSliceIndex = toSliceStart + scalarIncrementerTo;
            }

            if(toDirection == COLUMN)
            {
                toLevelIndex = toLevelStart + scalarIncrementerTo;
            }

            if(toDirection == FILE)
            {
                toFaceIndex = toFaceStart + scalarIncrementerTo;
            }

            fromCube = GridArray[fromFaceIndex, fromLevelIndex, fromSliceIndex];
            toCube = GridArray[toFaceIndex, toLevelIndex, toSliceIndex];

            // With checkFit false the key is copied unconditionally; otherwise CheckFit decides
            // (always passed checkFit2 as false), and a rejected key is logged and skipped,
            // leaving that destination cell unchanged while the rest of the line is still copied.
            if(!checkFit || ( CheckFit (fromCube.numberKey, toFaceIndex, toLevelIndex, toSliceIndex, checkFit2, NUMBER_KEY)))
            {
                toCube.numberKey = fromCube.numberKey;
                toCube.SetNumber (fromCube.numberKey);
            }
            else
            {
                Debug.LogError ("Grid.TransformLine: ERROR: Proposed number does not fit with previously existing values!");
            }
        }
    }

    // Rotate cubes either left or right

    public virtual void RotateLine (int faceStart, int levelStart, int sliceStart, int faceEnd, int levelEnd, int sliceEnd, int direction, bool checkFit)
    {
        // Cyclically shifts the keys along one straight line by one cell. Keys are first read into
        // transferCubeNum[1..num_iterations] and every cell on the line is cleared, then each cell
        // is written with its neighbour's saved key. NEGATIVE reads from the next cell (scalar 1)
        // and POSITIVE from the previous one (scalar -1), wrapping at both ends: [a, b, c] becomes
        // [b, c, a] or [c, a, b]. The start must not exceed the end, since the length is end -
        // start + 1; any other direction leaves scalar 0 and writes each key back in place.
        int  i = 0;
        int  num_iterations = 0;
        int  faceIndex = 0;
        int  levelIndex = 0;
        int  sliceIndex = 0;
        int  scalar = 0;
        CubeClass  toCube = null;
        int[ ]  transferCubeNum = null;
        bool  checkFit2 = false;

        // The line type goes into the shared LINETYPE field rather than a local; if start equals
        // end on every axis, num_iterations stays 0, nothing moves, and LINETYPE keeps its
        // previous value.
        if(faceStart != faceEnd)
        {
            LINETYPE = FILE;
            num_iterations = 1 + faceEnd - faceStart;
        }
        else if(levelStart != levelEnd)
        {
            LINETYPE = COLUMN;
            num_iterations = 1 + levelEnd - levelStart;
        }
        else if(sliceStart != sliceEnd)
        {
            LINETYPE = ROW;
            num_iterations = 1 + sliceEnd - sliceStart;
        }

        // Save previous numbers into array
        transferCubeNum = new int[num_iterations + 1];

        faceIndex = faceStart;
        levelIndex = levelStart;
        sliceIndex = sliceStart;

        for(i = 0; i < num_iterations; i++)
        {
            if(LINETYPE == ROW)
            {
                sliceIndex = sliceStart + i;
            }

            if(LINETYPE == COLUMN)
            {
                levelIndex = levelStart + i;
            }

            if(LINETYPE == FILE)
            {
                faceIndex = faceStart + i;
            }

            CubeClass  tmpCube = GridArray[faceIndex, levelIndex, sliceIndex];
            transferCubeNum[i + 1] = tmpCube.numberKey;
            // Clearing every cell before any write means no cell on the line still holds its old
            // key when the shifted keys are written and checked.
            tmpCube.numberKey = 0;
            tmpCube.SetNumber (0);
        }

        if(direction == POSITIVE)
        {
            scalar = -1;
        }
        else if(direction == NEGATIVE)
        {
            scalar = 1;
        }

        for(i = 0; i < num_iterations; i++)
        {
            if(LINETYPE == ROW)
            {
                sliceIndex = sliceStart + i;
            }

            if(LINETYPE == COLUMN)
            {
                levelIndex = levelStart + i;
            }

            if(LINETYPE == FILE)
            {
                faceIndex = faceStart + i;
            }

            toCube = GridArray[faceIndex, levelIndex, sliceIndex];
            // iN is the 1-based slot of this cell and iN + scalar picks the source slot. The two
            // wrap cases move iN so that iN + scalar lands on slot 1 or on the last slot: with 3
            // cells and scalar 1, the last cell gets iN 0 and reads slot 1; with scalar -1, the
            // first cell gets iN 4 and reads slot 3.
            int  iN = i + 1;
            if((iN + scalar) > num_iterations)
            {
                iN = 0; // Avoid error when cycling 'up' from final array index
            }
            else if((iN + scalar) < 1)
            {
                iN = num_iterations + 1; // Avoid error when cycling 'down' from first index and wrapping around to LAST
            }

            // A key rejected by CheckFit is logged and not written, so that cell stays cleared at
            // 0.
            if(!checkFit || ( CheckFit (transferCubeNum[iN + scalar], faceIndex, levelIndex, sliceIndex, checkFit2, NUMBER_KEY)))
            {
                toCube.numberKey = transferCubeNum[iN + scalar];
                toCube.SetNumber (toCube.numberKey);
            }
            else
            {
                Debug.LogError ("Grid.RotateLine: ERROR: Proposed number does not fit with previously existing values!");
            }
        }
    }

    /// <summary>
    /// Step m decodes the three characters of fullhash from index 3m - 3 and is stored at
    /// shuffle[m], so the steps fill shuffle[1..times] and the shuffle array needs more than times
    /// slots. SHUFFLERESUME, and any unrecognized type, keeps the hashSeed already stored in the
    /// field; that is how a resumed game regenerates the same steps.
    /// </summary>
    public virtual void SetShuffle (int times, int shuffleType)
    {
        /* This method deterministically computes N many pseudorandom shuffle steps          */
        /* stored in an array. The steps are transpositions, described in the ShuffleStep    */
        /* class. This method only generates the steps and stores them in an array, the      */
        /* ShuffleGrid() method actually applies them.                                       */

        /* shuffleType determines the method for randomly generating the initial seed for the step generation.  */
        /* shuffleType == SHUFFLERANDOM produces a seed based upon the DateTime.String so every grid has a different seed.  */
        /* shuffleType == SHUFFLESTATIC produces a seed based upon the "StaticShuffle" String, so that every grid has the same seed. */
        /* shuffleType == SHUFFLEDATE  produces a seed based upon the current date, so every grid from the same day shares a seed. */
        /* shuffleType == SHUFFLERESUME is used when reloading a game, to continue the same shuffle.   */

        int  i = 0;
        // Character codes subtracted to turn a hex digit into its value: '0'..'9' become 0..9, and
        // 'a'..'f' minus 'a' plus 10 become 10..15. Any other character, such as an uppercase hex
        // letter, keeps its raw character code, which the modulo steps below still bring into
        // range.
        int  INTTOCHAR = '0';
        int  HEXTOINT = 'a';
        int  hashSteps = 0;
        char  typeChar = '\0';
        char  sourceChar = '\0';
        char  targetChar = '\0';
        int  stepType = 0;
        int  source = 0;
        int  target = 0;
        int  implemented = 0;
        string  tmpString = null;
        string  fullhash = null;
        ShuffleStep  newElement = null;

        // NOTE: each step needs 1.5 bytes of hash characters- must be a multiple of 3
        hashSteps = (int) (Mathf.Floor ((times * 3) / 40) + 1);

        if(shuffleType == SHUFFLEDATE)
        {
            hashSeed = DateTime.Now.ToShortDateString ();
        }
        else if(shuffleType == SHUFFLESTATIC)
        {
            hashSeed = "StaticShuffle";
        }
        else if(shuffleType == SHUFFLERANDOM)
        {
            // DateTime.Now.ToString resolves only to whole seconds, so two random shuffles started
            // within the same second get the same seed; both date and time text also follow the
            // current culture's format.
            hashSeed = DateTime.Now.ToString ();
        }
        else if(shuffleType != SHUFFLERESUME)
        {
            Debug.LogError ("Grid.SetShuffle: Unrecognized shuffleType: " + shuffleType);
        }

        // Generate the needed amount of hashes
        for(i = 1; i <= hashSteps; i++)
        {
            // Appending the counter makes each hash input distinct: seed "StaticShuffle" hashes
            // "StaticShuffle1", "StaticShuffle2" and so on. fullhash starts null, and C#
            // concatenation treats null as empty, so the first pass yields just the first digest.
            tmpString = hashSeed + i;
            fullhash = fullhash + SHA1Sum (tmpString);
        }

        // SPLIT fullhash into chunks and assign to array shuffle
        // SEED - each step uses three hex characters:
        // 1) Value range 1-7 to choose type of shuffle
        // 2) Value range 1-9 (types 1-4) or 1-3 (types 5-7) to pick the source
        // 3) Value range 1-9 (types 1-4) or 1-3 (types 5-7) to pick the target
        implemented = 7;

        // i steps 1, 4, 7 and so on; each pass reads characters i - 1, i and i + 1 as type, source
        // and target.
        for(i = 1; i < ((times * 3) + 1); i += 3)
        {
            typeChar = fullhash[i - 1];
            // Casting a char gives its character code, so '7' becomes 55 and subtracting '0'
            // leaves 7.
            stepType = (int) (typeChar);
            if(('0' <= typeChar) && (typeChar <= '9'))
            {
                stepType -= INTTOCHAR;
            }
            else if(('a' <= typeChar) && (typeChar <= 'f'))
            {
                stepType -= HEXTOINT;
                stepType += 10;
            }
            // Values 0..15 taken modulo 7 plus one give types 1..7; for example 'c' is 12, 12 % 7
            // = 5, so the type is 6.
            stepType = stepType % implemented;
            stepType++;

            sourceChar = fullhash[i + 0];
            source = (int) (sourceChar);
            if(('0' <= sourceChar) && (sourceChar <= '9'))
            {
                source -= INTTOCHAR;
            }
            else if(('a' <= sourceChar) && (sourceChar <= 'f'))
            {
                source -= HEXTOINT;
                source += 10;
            }
            // Types 1 to 4 choose among nine numbers or single lines and types 5 to 7 among three
            // bands; reducing 0..15 modulo 9 or 3 and adding one gives 1..9 or 1..3.
            if(stepType <= 4)
            {
                source = source % 9;
            }
            else
            {
                source = source % 3;
            }
            source++;
            targetChar = fullhash[i + 1];
            target = (int) (targetChar);
            if(('0' <= targetChar) && (targetChar <= '9'))
            {
                target -= INTTOCHAR;
            }
            else if(('a' <= targetChar) && (targetChar <= 'f'))
            {
                target -= HEXTOINT;
                target += 10;
            }
            if(stepType <= 4)
            {
                target = target % 9;
            }
            else
            {
                target = target % 3;
            }
            target++;
            // Each case adjusts source and target so that the two differ and name items of the
            // kind that ShuffleGrid will swap for this type.
            switch (stepType)
            {
                case 1:
                    // Type 1 swaps two numbers, so a target equal to the source or above n becomes
                    // the next number, wrapping from n to 1: source 4 gives 5, source 9 with n 9
                    // gives 1.
                    if(target == source || target > n) // not adjacent and not out of range
                    {
                        target = source % n + 1;
                    }
                    break;
                case 2:
                    int tmpLowerBound, tmpUpperBound;
                    // The bounds mark the nSqrt-wide band holding source, and the target must lie
                    // in the same band. For source 8 with nSqrt 3, (8 - 1) / 3 floors to 2, so the
                    // band is 7..9.
                    if(source <= nSqrt)
                    {
                        tmpLowerBound = 1;
                        tmpUpperBound = (int) nSqrt;
                    }
                    else
                    {
                        tmpLowerBound = (int) (Mathf.FloorToInt ((source - 1) / nSqrt) * nSqrt + 1);
                        tmpUpperBound = (int) (tmpLowerBound + nSqrt - 1);
                    }
                    // An equal or out-of-band target is replaced by another member of the band:
                    // the first or second member takes its next neighbour, the last takes the
                    // band's first. Source 8 with target 2 gives 9, and source 9 gives 7; with
                    // nSqrt 3 the result is always a different member of the same band.
                    if(target == source || tmpLowerBound > target || target > tmpUpperBound) // is target is in range?
                    {
                        if(source == tmpLowerBound || source == tmpLowerBound + 1) // are we at the edge of range?
                        {
                            target = source + 1;
                        }
                        else
                        {
                            target = tmpLowerBound;
                        }
                    }
                    break;
                case 3:
                    // In terms of which slice is shuffled with which
                    if(source <= nSqrt)
                    {
                        // Same band rule as type 2; ShuffleGrid applies type 3 steps to levels.
                        tmpLowerBound = 1;
                        tmpUpperBound = (int) nSqrt;
                    }
                    else
                    {
                        tmpLowerBound = (int) (Mathf.FloorToInt ((source - 1) / nSqrt) * nSqrt + 1);
                        tmpUpperBound = (int) (tmpLowerBound + nSqrt - 1);
                    }
                    if(target == source || tmpLowerBound > target || target > tmpUpperBound) // is target is in range?
                    {
                        if(source == tmpLowerBound || source == tmpLowerBound + 1) // are we at the edge of range?
                        {
                            target = source + 1;
                        }
                        else
                        {
                            target = tmpLowerBound;
                        }
                    }
                    break;
                case 4:
                    // In terms of which slice is shuffled with which
                    if(source <= nSqrt)
                    {
                        // Same band rule again; ShuffleGrid applies type 4 steps to faces.
                        tmpLowerBound = 1;
                        tmpUpperBound = (int) nSqrt;
                    }
                    else
                    {
                        tmpLowerBound = (int) (Mathf.FloorToInt ((source - 1) / nSqrt) * nSqrt + 1);
                        tmpUpperBound = (int) (tmpLowerBound + nSqrt - 1);
                    }
                    if(target == source || tmpLowerBound > target || target > tmpUpperBound) // is target is in range?
                    {
                        if(source == tmpLowerBound || source == tmpLowerBound + 1) // are we at the edge of range?
                        {
                            target = source + 1;
                        }
                        else
                        {
                            target = tmpLowerBound;
                        }
                    }
                    break;
                case 5:
                    // NOTE: Assumes SOURCE and TARGET WILL INTERACT AT THE SAME FACE/LEVEL/SLICE LOCATION
                    int beg = (int) (nSqrt * (source - 1) + 1);
                    int targetStart = (int) (nSqrt * (target - 1) + 1);
                    // A target equal to the source moves to the next band start, wrapping from the
                    // last to the first; with nSqrt 3 this maps 1 to 4, 4 to 7 and 7 to 1.
                    if(target == source) // is target is in range?
                    {
                        if(beg == 1 || beg == 4)
                        {
                            targetStart = (int) (beg + nSqrt);
                        }
                        else
                        {
                            targetStart = 1;
                        }
                    }
                    source = beg;
                    target = targetStart;
                    break;
                case 6:
                    // Same band-start mapping and collision rule as type 5; ShuffleGrid applies
                    // type 6 to level bands.
                    beg = (int) (nSqrt * (source - 1) + 1);
                    targetStart = (int) (nSqrt * (target - 1) + 1);
                    if(target == source) // is target is in range?
                    {
                        if(beg == 1 || beg == 4)
                        {
                            targetStart = (int) (beg + nSqrt);
                        }
                        else
                        {
                            targetStart = 1;
                        }
                    }
                    source = beg;
                    target = targetStart;
                    break;
                case 7:
                    // Same mapping again; ShuffleGrid applies type 7 to face bands.
                    beg = (int) (nSqrt * (source - 1) + 1);
                    targetStart = (int) (nSqrt * (target - 1) + 1);
                    if(target == source) // is target is in range?
                    {
                        if(beg == 1 || beg == 4)
                        {
                            targetStart = (int) (beg + nSqrt);
                        }
                        else
                        {
                            targetStart = 1;
                        }
                    }
                    source = beg;
                    target = targetStart;
                    break;
                default:
                    break;
            }

            newElement = new ShuffleStep (stepType, source, target);

            // (i + 2) / 3 turns i = 1, 4, 7 into 1, 2, 3, matching ShuffleGrid's loop from 1 to
            // times; slot 0 is never written here.
            shuffle[(i + 2) / 3] = newElement;
        }
    }

    // Shuffle all cube faces and their numbers.

    public virtual void ShuffleGrid (int times)
    {
        /* Remix the numbers */
        int  type = 0;
        // Replays shuffle[1..times] in order, and each step's type 1..7 selects one swap method
        // fed with valA and valB; an unknown type does nothing. isShuffling, a shared field, is
        // true while the steps run and is set back to false after the last one.
        int  numA = 0;
        int  numB = 0;
        ShuffleStep  s = null;

        if(debugShuffleGrid)
            Debug.Log ("Grid.ShuffleGrid: BEGIN shuffling " + times + " times");

        isShuffling = true;

        for(int tmpIter = 1; tmpIter <= times; tmpIter ++)
        {
            s = shuffle[tmpIter];
            type = s.shuffleType;

            if(debugShuffleGrid)
                Debug.Log ("Grid.ShuffleGrid: Shuffle step " + tmpIter + " type " + type);
            // Each step has its own try, so an exception inside one swap is logged and the
            // remaining steps still run; cells changed before the exception keep their new keys.
            try
            {
                switch (type)
                {
                    case 1:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridNumbers (numA, numB);

                        break;
                    case 2:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridSlices (numA, numB);

                        break;
                    case 3:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridLevels (numA, numB);

                        break;
                    case 4:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridFaces (numA, numB);

                        break;
                    case 5:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridSliceGroups (numA, numB);

                        break;
                    case 6:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridLevelGroups (numA, numB);

                        break;
                    case 7:
                        numA = s.valA;
                        numB = s.valB;
                        ShuffleGridFaceGroups (numA, numB);

                        break;
                    default:
                        break;
                }
            }
            catch(Exception e)
            {
                Debug.LogError ("Grid.ShuffleGrid: Caught Exception: " + e.ToString ());
            }
        }

        // Only hilight inconsistency if we (the user) messed things up.
        isShuffling = false;

        if(debugShuffleGrid)
            Debug.Log ("Grid.ShuffleGrid: END");
    }

    /// <summary>
    /// Exchanges two numbers across the whole grid by key: every cell keyed numA gets numB and
    /// every cell keyed numB gets numA, which keeps a grid free of repeats in any line if it was
    /// before. The else-if stops a cell just changed from numA to numB from being changed back in
    /// the same pass. Clue cells go through SetNumberClue so their shown number changes too; other
    /// cells only get a new key. With numA equal to numB every matching cell is rewritten with its
    /// own value.
    /// </summary>
    public virtual void ShuffleGridNumbers (int numA, int numB)
    {
        int  i = 0;
        int  j = 0;
        int  k = 0;
        CubeClass  tmpCube = null;

        // Shuffle 'pairs of numbers' within a cube (No Flipping)
        //	(1 is 9, 7 is 3, etc... anything goes)

        for(i = 1; i <= n; i ++)
        {
            for(j = 1; j <= n; j ++)
            {
                for(k = 1; k <= n; k ++)
                {
                    tmpCube = GridArray[i, j, k];
                    if(tmpCube.numberKey == numA)
                    {
                        if(tmpCube.isClue)
                        {
                            SetNumberClue (i, j, k, numB);
                        }
                        else
                        {
                            SetNumberKey (i, j, k, numB);
                        }
                    }
                    else if(tmpCube.numberKey == numB)
                    {
                        if(tmpCube.isClue)
                        {
                            SetNumberClue (i, j, k, numA);
                        }
                        else
                        {
                            SetNumberKey (i, j, k, numA);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps the keys of slice sliceA and slice sliceB at every (face, level) pair, and the clue
    /// flag moves with each key. If sliceA equals sliceB, each cell ends with its own key and clue
    /// state.
    /// </summary>
    public virtual void ShuffleGridSlices (int sliceA, int sliceB)
    {
        int  i = 0;
        int  j = 0;
        CubeClass  tmpCubeA = null;
        CubeClass  tmpCubeB = null;
        int  tmpNumKeyA = 0;
        int  tmpNumKeyB = 0;
        bool  tempCubeAHadClue = false;
        bool  tempCubeBHadClue = false;

        // Shuffle 'pairs of slices' within a grid (No Flipping)

        for(i = 1; i <= n; i += 1)
        {
            for(j = 1; j <= n; j += 1)
            {
                tmpCubeA = GridArray[i, j, sliceA]; // NOTE: Compare to ShuffleGridFaces, which only differes in GridArray indices
                tmpCubeB = GridArray[i, j, sliceB];

                // Both keys and clue flags are captured before any write, since the writes below
                // overwrite them.
                tmpNumKeyB = tmpCubeB.numberKey;
                tmpNumKeyA = tmpCubeA.numberKey;
                tempCubeAHadClue = tmpCubeA.isClue;
                tempCubeBHadClue = tmpCubeB.isClue;

                // Un-fix the GREEN insides (otherwise not updating)
                if(tempCubeAHadClue)
                {
                    // Both former clues are unset before either cell is written, so their keys are
                    // zeroed and their number symbols removed first.
                    UnsetNumberClue (i, j, sliceA);
                }

                if(tempCubeBHadClue)
                {
                    UnsetNumberClue (i, j, sliceB);
                }

                // A clue coming from B makes the A cell a clue with B's key; otherwise A gets B's
                // key as a plain key. The B cell is handled the same way with A's values.
                if(tempCubeBHadClue)
                {
                    SetNumberClue (i, j, sliceA, tmpNumKeyB);
                }
                else
                {
                    SetNumberKey (i, j, sliceA, tmpNumKeyB);
                }

                if(tempCubeAHadClue)
                {
                    SetNumberClue (i, j, sliceB, tmpNumKeyA);
                }
                else
                {
                    SetNumberKey (i, j, sliceB, tmpNumKeyA);
                }
            }
        }
    }

    /// <summary>
    /// Level counterpart of ShuffleGridSlices: for each face i and slice j it exchanges the cells
    /// at levelA and levelB, reading both before writing and carrying the clue flag with the key.
    /// Type 3 steps reach it with two levels from the same nSqrt band, such as 7 and 9.
    /// </summary>
    public virtual void ShuffleGridLevels (int levelA, int levelB)
    {
        int  i = 0;
        int  j = 0;
        CubeClass  tmpCubeA = null;
        CubeClass  tmpCubeB = null;
        int  tmpNumKeyA = 0;
        int  tmpNumKeyB = 0;
        bool  tempCubeAHadClue = false;
        bool  tempCubeBHadClue = false;

        // Shuffle 'pairs of levels' within a grid (No Flipping)

        for(i = 1; i <= n; i += 1)
        {
            for(j = 1; j <= n; j += 1)
            {
                tmpCubeA = GridArray[i, levelA, j]; // NOTE: Compare to ShuffleGridFaces, which only differes in GridArray indices
                tmpCubeB = GridArray[i, levelB, j];

                tmpNumKeyB = tmpCubeB.numberKey;
                tmpNumKeyA = tmpCubeA.numberKey;
                tempCubeAHadClue = tmpCubeA.isClue;
                tempCubeBHadClue = tmpCubeB.isClue;

                // Un-fix the GREEN insides (otherwise not updating)
                if(tempCubeAHadClue)
                {
                    UnsetNumberClue (i, levelA, j);
                }

                if(tempCubeBHadClue)
                {
                    UnsetNumberClue (i, levelB, j);
                }

                if(tempCubeBHadClue)
                {
                    SetNumberClue (i, levelA, j, tmpNumKeyB);
                }
                else
                {
                    SetNumberKey (i, levelA, j, tmpNumKeyB);
                }

                if(tempCubeAHadClue)
                {
                    SetNumberClue (i, levelB, j, tmpNumKeyA);
                }
                else
                {
                    SetNumberKey (i, levelB, j, tmpNumKeyA);
                }
            }
        }
    }

    /// <summary>
    /// Face counterpart: every (level, slice) cell of faceA trades key and clue state with the same
    /// cell of faceB. Type 4 steps call it with two faces from one band, so with nSqrt 3 faces 2
    /// and 3 can swap but 3 and 4 cannot.
    /// </summary>
    public virtual void ShuffleGridFaces (int faceA, int faceB)
    {
        int  i = 0;
        int  j = 0;
        CubeClass  tmpCubeA = null;
        CubeClass  tmpCubeB = null;
        int  tmpNumKeyA = 0;
        int  tmpNumKeyB = 0;
        bool  tempCubeAHadClue = false;
        bool  tempCubeBHadClue = false;

        // Shuffle 'pairs of faces' within a grid (No Flipping)

        for(i = 1; i <= n; i += 1)
        {
            for(j = 1; j <= n; j += 1)
            {
                tmpCubeA = GridArray[faceA, i, j]; // NOTE: Compare to ShuffleGridSlices, which only differes in GridArray indices
                tmpCubeB = GridArray[faceB, i, j];

                tmpNumKeyB = tmpCubeB.numberKey;
                tmpNumKeyA = tmpCubeA.numberKey;
                tempCubeAHadClue = tmpCubeA.isClue;
                tempCubeBHadClue = tmpCubeB.isClue;

                // Un-fix the GREEN insides (otherwise not updating)
                if(tempCubeAHadClue)
                {
                    UnsetNumberClue (faceA, i, j);
                }

                if(tempCubeBHadClue)
                {
                    UnsetNumberClue (faceB, i, j);
                }

                if(tempCubeBHadClue)
                {
                    SetNumberClue (faceA, i, j, tmpNumKeyB);
                }
                else
                {
                    SetNumberKey (faceA, i, j, tmpNumKeyB);
                }

                if(tempCubeAHadClue)
                {
                    SetNumberClue (faceB, i, j, tmpNumKeyA);
                }
                else
                {
                    SetNumberKey (faceB, i, j, tmpNumKeyA);
                }
            }
        }
    }

    /// <summary>
    /// Swaps whole bands of nSqrt slices: offset 0..nSqrt-1 pairs sliceA + offset with sliceB +
    /// offset, and each pair is swapped exactly as in ShuffleGridSlices. sliceA and sliceB are band
    /// starts; with nSqrt 3 and starts 1 and 7, slices 1, 2, 3 trade with 7, 8, 9. Type 5 steps
    /// give two different starts from 1, 4 and 7, so the two bands do not overlap.
    /// </summary>
    public virtual void ShuffleGridSliceGroups (int sliceA, int sliceB)
    {
        int  i = 0;
        int  j = 0;
        int  offset = 0;
        CubeClass  tmpCubeA = null;
        CubeClass  tmpCubeB = null;
        int  tmpNumKeyA = 0;
        int  tmpNumKeyB = 0;
        bool  tempCubeAHadClue = false;
        bool  tempCubeBHadClue = false;

        // Shuffle 'groups of slices' within a grid (No Flipping)

        for(offset = 0; offset < nSqrt; offset++)
        {
            for(i = 1; i <= n; i += 1)
            {
                for(j = 1; j <= n; j += 1)
                {
                    // NOTE: Compare to ShuffleGridFaces, which only differes in GridArray indices
                    tmpCubeA = GridArray[i, j, sliceA + offset];
                    tmpCubeB = GridArray[i, j, sliceB + offset];

                    tmpNumKeyA = tmpCubeA.numberKey;
                    tmpNumKeyB = tmpCubeB.numberKey;
                    tempCubeAHadClue = tmpCubeA.isClue;
                    tempCubeBHadClue = tmpCubeB.isClue;

                    // Un-fix the GREEN insides (otherwise not updating)
                    if(tempCubeAHadClue)
                    {
                        UnsetNumberClue (i, j, (sliceA + offset));
                    }

                    if(tempCubeBHadClue)
                    {
                        UnsetNumberClue (i, j, (sliceB + offset));
                    }

                    if(tempCubeBHadClue)
                    {
                        SetNumberClue (i, j, (sliceA + offset), tmpNumKeyB);
                    }
                    else
                    {
                        SetNumberKey (i, j, (sliceA + offset), tmpNumKeyB);
                    }

                    if(tempCubeAHadClue)
                    {
                        SetNumberClue (i, j, (sliceB + offset), tmpNumKeyA);
                    }
                    else
                    {
                        SetNumberKey (i, j, (sliceB + offset), tmpNumKeyA);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Level-band version: levels levelA + offset and levelB + offset are exchanged for each offset
    /// below nSqrt, across every face and slice, with clue flags moving along. Type 6 steps supply
    /// the band starts, so starts 1 and 4 swap levels 1..3 with 4..6.
    /// </summary>
    public virtual void ShuffleGridLevelGroups (int levelA, int levelB)
    {
        int  i = 0;
        int  j = 0;
        int  offset = 0;
        CubeClass  tmpCubeA = null;
        CubeClass  tmpCubeB = null;
        int  tmpNumKeyA = 0;
        int  tmpNumKeyB = 0;
        bool  tempCubeAHadClue = false;
        bool  tempCubeBHadClue = false;

        // Shuffle 'groups of levels' within a grid (No Flipping)

        for(offset = 0; offset < nSqrt; offset++)
        {
            for(i = 1; i <= n; i += 1)
            {
                for(j = 1; j <= n; j += 1)
                {
                    // NOTE: Compare to ShuffleGridFaces, which only differes in GridArray indices
                    tmpCubeA = GridArray[i, (levelA + offset), j];
                    tmpCubeB = GridArray[i, (levelB + offset), j];

                    tmpNumKeyA = tmpCubeA.numberKey;
                    tmpNumKeyB = tmpCubeB.numberKey;
                    tempCubeAHadClue = tmpCubeA.isClue;
                    tempCubeBHadClue = tmpCubeB.isClue;

                    // Un-fix the GREEN insides (otherwise not updating)
                    if(tempCubeAHadClue)
                    {
                        UnsetNumberClue (i, (levelA + offset), j);
                    }

                    if(tempCubeBHadClue)
                    {
                        UnsetNumberClue (i, (levelB + offset), j);
                    }

                    if(tempCubeBHadClue)
                    {
                        SetNumberClue (i, (levelA + offset), j, tmpNumKeyB);
                    }
                    else
                    {
                        SetNumberKey (i, (levelA + offset), j, tmpNumKeyB);
                    }

                    if(tempCubeAHadClue)
                    {
                        SetNumberClue (i, (levelB + offset), j, tmpNumKeyA);
                    }
                    else
                    {
                        SetNumberKey (i, (levelB + offset), j, tmpNumKeyA);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Face-band version: face faceA + offset trades every cell with face faceB + offset for offset
    /// 0..nSqrt-1, clue flags included. Type 7 steps supply distinct starts from 1, 4 and 7.
    /// </summary>
    public virtual void ShuffleGridFaceGroups (int faceA, int faceB)
    {
        int  i = 0;
        int  j = 0;
        int  offset = 0;
        CubeClass  tmpCubeA = null;
        CubeClass  tmpCubeB = null;
        int  tmpNumKeyA = 0;
        int  tmpNumKeyB = 0;
        bool  tempCubeAHadClue = false;
        bool  tempCubeBHadClue = false;

        // Shuffle 'groups of faces' within a grid (No Flipping)

        for(offset = 0; offset < nSqrt; offset++)
        {
            for(i = 1; i <= n; i += 1)
            {
                for(j = 1; j <= n; j += 1)
                {
                    // NOTE: Compare to ShuffleGridSlices, which only differes in GridArray indices
                    tmpCubeA = GridArray[(faceA + offset), i, j];
                    tmpCubeB = GridArray[(faceB + offset), i, j];

                    tmpNumKeyA = tmpCubeA.numberKey;
                    tmpNumKeyB = tmpCubeB.numberKey;
                    tempCubeAHadClue = tmpCubeA.isClue;
                    tempCubeBHadClue = tmpCubeB.isClue;

                    // Un-fix the GREEN insides (otherwise not updating)
                    if(tempCubeAHadClue)
                    {
                        UnsetNumberClue ((faceA + offset), i, j);
                    }

                    if(tempCubeBHadClue)
                    {
                        UnsetNumberClue ((faceB + offset), i, j);
                    }

                    if(tempCubeBHadClue)
                    {
                        SetNumberClue ((faceA + offset), i, j, tmpNumKeyB);
                    }
                    else
                    {
                        SetNumberKey ((faceA + offset), i, j, tmpNumKeyB);
                    }

                    if(tempCubeAHadClue)
                    {
                        SetNumberClue ((faceB + offset), i, j, tmpNumKeyA);
                    }
                    else
                    {
                        SetNumberKey ((faceB + offset), i, j, tmpNumKeyA);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives a cell a plain key. A former clue is unset first, which zeroes its shown number and
    /// destroys its number symbol; a cell that was not a clue keeps whatever number it currently
    /// shows, because only numberKey and isClue are written here.
    /// </summary>
    public virtual void SetNumberKey (int face, int level, int slice, int num)
    {
        CubeClass  cube = GridArray[face, level, slice];
        if(cube.isClue)
        {
            UnsetNumberClue (face, level, slice);
        }

        cube.numberKey = num;
        cube.isClue = false;
    }

    /// <summary>
    /// Makes a cell a clue whose key and shown number are both num, with the number coloured black.
    /// The shared isClueSetting flag is raised only while SetNumber and ColorNumber run, and isClue
    /// is written after both calls.
    /// </summary>
    public virtual void SetNumberClue (int face, int level, int slice, int num)
    {
        CubeClass  cube = GridArray[face, level, slice];

        // Necessary for shuffling to make sure boundary condition is met
        isClueSetting = true;
        cube.numberKey = num;
        cube.SetNumber (num);
        cube.ColorNumber (Color.black);
        cube.isClue = true;
        isClueSetting = false;
    }

    /// <summary>
    /// Returns a cell to an empty non-clue state: its key and shown number become 0 and its number
    /// symbol, if present, is destroyed.
    /// </summary>
    public virtual void UnsetNumberClue (int face, int level, int slice)
    {
        CubeClass  cube = GridArray[face, level, slice];

        cube.numberKey = 0;
        cube.SetNumber (0);

        GameObject  oldNumberSymbol = cube.numberSymbol;
        // Unity's implicit bool test on a GameObject is false both for null and for an object that
        // has already been destroyed, so Destroy is only called on a live symbol.
        if(oldNumberSymbol)
        {
            Destroy (oldNumberSymbol);
            oldNumberSymbol = null;
        }

        cube.isClue = false;
    }
}
