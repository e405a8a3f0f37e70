/*
 * Builds and copies jagged arrays. The create methods allocate only the outer levels and leave
 * every innermost row null for the caller to fill.
 */
using System;
using System.Collections;

internal sealed class JaggedArrays
{
    public static short[][][] CreateJaggedShorts(int outer, int inner)
    {
        short[][][] result = new short[outer][][];
        for (int i = 0; i < outer; i++)
        {
            result[i] = new short[inner][];
        }

        return result;
    }

    public static void CreateJaggedWithBits(int outer, int inner, out short[][][] arrays, out BitArray[] bits)
    {
        arrays = new short[outer][][];
        // Each BitArray holds inner bits, all false, one for each row slot of the matching array.
        bits = new BitArray[outer];
        for (int i = 0; i < outer; i++)
        {
            arrays[i] = new short[inner][];
            bits[i] = new BitArray(inner);
        }
    }

    public static T[][] ToSquareMatrix<T>(T[] source)
    {
        // The side length is the floor of the square root, so 5 items give a 2 × 2 matrix and the
        // extra item is ignored. Reading source[j * size + i] transposes, so [a, b, c, d] becomes
        // rows [a, c] and [b, d].
        int size = (int)Math.Sqrt(source.Length);
        T[][] result = new T[size][];
        for (int i = 0; i < size; i++)
        {
            result[i] = new T[size];
            for (int j = 0; j < size; j++)
            {
                result[i][j] = source[j * size + i];
            }
        }

        return result;
    }

    public static short[][][] CopySubArrays(short[][][] source, int blockOffset, int length, int rows)
    {
        short[][][] result = new short[source.Length][][];
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] != null)
            {
                result[i] = new short[rows][];
                for (int row = 0; row < rows; row++)
                {
                    result[i][row] = new short[length];
                    // Copies length shorts from each row, starting at element blockOffset * 8
                    // (offset 2 starts at element 16); null components stay null.
                    Array.Copy(source[i][row], blockOffset * 8, result[i][row], 0, length);
                }
            }
        }

        return result;
    }

    public static void CopyBlock<T>(ref T[][] target, T[][] block, int row, int column)
    {
        for (int i = 0; i < block.Length; i++)
        {
            for (int j = 0; j < block[i].Length; j++)
            {
                // The target must already have room for the whole block at row, column, or the
                // indexing throws.
                target[row + i][column + j] = block[i][j];
            }
        }
    }
}
