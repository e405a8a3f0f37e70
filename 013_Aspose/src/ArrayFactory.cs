/*
 * Allocates and reshapes nested arrays: jagged block-by-line arrays whose inner line arrays are
 * left null for callers to fill, square matrices rebuilt from flat arrays, copies of sub-blocks,
 * and writes of one block into a larger one. The methods share no state and can be called in any
 * order.
 */
using System;
using System.Collections;

internal sealed class ArrayFactory
{
    public static short[][][] CreateJagged(int blocksInLine, int linesInColumn)
    {
        var result = new short[blocksInLine][][];
        for (var i = 0; i < blocksInLine; i++)
        {
            result[i] = new short[linesInColumn][];
        }

        return result;
    }
    public static void CreateJaggedWithBits(int blocksInLine, int linesInColumn, out short[][][] dct, out BitArray[] dctEob)
    {
        dct = new short[blocksInLine][][];
        dctEob = new BitArray[blocksInLine];
        for (var i = 0; i < blocksInLine; i++)
        {
            dct[i] = new short[linesInColumn][];
            dctEob[i] = new BitArray(linesInColumn);
        }
    }

    /// <summary>
    /// Size is the truncated square root, so a 10-element input gives size 3 and its last element
    /// is never read. Reading matrix[column * size + row] treats the flat input as column-major:
    /// with size 3, result[0][1] is matrix[3].
    /// </summary>
    public static T[][] ToSquareMatrix<T>(T[] matrix)
    {
        var size = (int)Math.Sqrt(matrix.Length);
        var result = new T[size][];
        for (var row = 0; row < size; row++)
        {
            result[row] = new T[size];
            for (var column = 0; column < size; column++)
            {
                result[row][column] = matrix[column * size + row];
            }
        }

        return result;
    }

    /// <summary>
    /// For each non-null em[j], copies blockLength shorts from each of its first linesCount lines,
    /// starting at offset blockId * 8 (blockId 2 reads from index 16). Null entries stay null in
    /// the result.
    /// </summary>
    public static short[][][] CropBlocks(short[][][] em, int blockId, int blockLength, int linesCount)
    {
        var result = new short[em.Length][][];
        for (var j = 0; j < em.Length; j++)
        {
            if (em[j] != null)
            {
                result[j] = new short[linesCount][];
                for (var t = 0; t < linesCount; t++)
                {
                    result[j][t] = new short[blockLength];
                    Array.Copy(em[j][t], blockId * 8, result[j][t], 0, blockLength);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Writes expandedBlock into fullBlock with its top-left corner at row beginV, column beginH.
    /// Rows of expandedBlock may differ in length, and fullBlock must be large enough for every
    /// write.
    /// </summary>
    public static void CopyBlock<T>(ref T[][] fullBlock, T[][] expandedBlock, int beginV, int beginH)
    {
        for (var i = 0; i < expandedBlock.Length; i++)
        {
            for (var j = 0; j < expandedBlock[i].Length; j++)
            {
                fullBlock[beginV + i][beginH + j] = expandedBlock[i][j];
            }
        }
    }
}
