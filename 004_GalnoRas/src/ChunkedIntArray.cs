/*
 * Stores a fixed number of ints in rows of 1024 so that no single array must hold them all. The
 * constructor sizes every row once, and the indexer splits each index into a row and an offset.
 */
using System;

internal sealed class ChunkedIntArray
{
    private int[][] chunks;
    private int length;

    internal ChunkedIntArray(int size)
    {
        if (size <= 0)
        {
            throw new ArgumentOutOfRangeException("Size must be greater than zero.");
        }

        // This is the row count rounded up. For example, a size of 2500 gives 2 rows, and because
        // 2048 is less than 2500 it becomes 3.
        int rows = size / 1024;
        if (rows * 1024 < size)
        {
            rows++;
        }

        length = size;

        chunks = new int[rows][];
        int i;
        for (i = 0; i < rows - 1; i++)
        {
            chunks[i] = new int[1024];
        }

        // The last row holds only the remainder, so 2500 gives 452 ints. An exact multiple such as
        // 2048 gives a full 1024.
        int rowvalue = size % 1024 > 0 ? size % 1024 : 1024;
        rowvalue = rowvalue > 0 ? rowvalue : 1024;
        chunks[rows - 1] = new int[rowvalue];
    }

    internal int GetSize() => length;

    internal int this[int index]
    {
        get
        {
            // The top bits pick the row and the low 10 bits the offset. For example, index 2049 is
            // row 2, element 1.
            int intIndex = index >> 10;
            int element = index & 1023;
            return chunks[intIndex][element];
        }
        set
        {
            int intIndex = index >> 10;
            int element = index & 1023;
            chunks[intIndex][element] = value;
        }
    }
}
