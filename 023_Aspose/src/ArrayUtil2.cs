/*
 * Static helpers that build and reshape jagged arrays. They allocate two-level short arrays whose
 * innermost rows stay null, fold a flat array into a square grid, copy a range of columns out of a
 * three-level array, and paste a small grid into a larger one at an offset. The methods share no
 * state and can be called in any order.
 */
using System;
using System.Collections;

internal sealed class ArrayUtil2
{
    public ArrayUtil2()
    {
    }

    public static short[][][] CreateJaggedShortArray(int length1, int length2)
    {
        // Only the first two levels are allocated, so every array[i][j] is null until the caller
        // fills it.
        short[][][] array = new short[length1][][];
        for (int i = 0; i < length1; i++)
        {
            array[i] = new short[length2][];
        }
        return array;
    }

    public static void CreateJaggedShortArray(int length1, int length2, out short[][][] array, out BitArray[] bitArray)
    {
        array = new short[length1][][];
        bitArray = new BitArray[length1];
        for (int i = 0; i < length1; i++)
        {
            array[i] = new short[length2][];
            // Each BitArray has length2 bits, one per array[i][j] slot, and all start false.
            bitArray[i] = new BitArray(length2);
        }
    }

    public static T[][] Split<T>(T[] tarray)
    {
        // The side is the truncated square root, so elements past size*size are ignored. For
        // example, 10 elements give a 3x3 grid built from the first 9.
        int size = (int)Math.Sqrt(tarray.Length);

        T[][] result = new T[size][];

        for (int rowIndex = 0; rowIndex < size; rowIndex++)
        {
            result[rowIndex] = new T[size];

            for (int columnIndex = 0; columnIndex < size; columnIndex++)
            {
                // The flat array is read column-major, so with size 3, result[0][1] comes from
                // tarray[3].
                result[rowIndex][columnIndex] = tarray[columnIndex * size + rowIndex];
            }
        }
        return result;
    }

    public static short[][][] Slice(short[][][] source, int index, int count1, int count2)
    {
        short[][][] result = new short[source.Length][][];

        for (int i = 0; i < source.Length; i++)
        {
            // Null outer entries in source stay null in result.
            if (source[i] != null)
            {
                result[i] = new short[count2][];
                for (int j = 0; j < count2; j++)
                {
                    result[i][j] = new short[count1];
                    // The copy starts at element index*8 of each source row. For example, index 2
                    // with count1 4 copies elements 16 to 19. Only the first count2 rows are
                    // copied, and Array.Copy throws if a row is too short.
                    Array.Copy(source[i][j], index * 8, result[i][j], 0, count1);
                }
            }
        }

        return result;
    }

    public static void CopyBlock<T>(ref T[][] array, T[][] subArray, int index1, int index2)
    {
        for (int i = 0; i < subArray.Length; i++)
        {
            for (int j = 0; j < subArray[i].Length; j++)
            {
                // subArray may be ragged. Row i lands at row index1+i from column index2, and
                // array must be large enough to hold it.
                array[index1 + i][index2 + j] = subArray[i][j];
            }
        }
    }
}
