/*
 * Allocates arrays and two-dimensional grids, retrying at a smaller size when an allocation fails.
 * Both methods treat exceeding a configured limit, from IntArrayChunker or MemoryLimits when that
 * limit is positive, the same as a real OutOfMemoryException. The returned array or grid may
 * therefore be smaller than requested, and callers must use its actual length or dimensions.
 */
using System;

/// <summary>
/// Allocates arrays, shrinking the requested size when memory runs out.
/// </summary>
internal sealed class SafeAllocator : IDataSource
{
    public T[] ReadArray<T>(long length)
    {
        // Only byte arrays reject non-positive lengths here.
        if (typeof(T) == typeof(byte) && length <= 0L)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405842350), ResourceStrings.GetString(-1405628769));
        }

        long size = length;
        T[] result = null;
        int divisor = 2;
        while (result == null)
        {
            try
            {
                if (IntArrayChunker.GetMaxLength() > 0 && size > IntArrayChunker.GetMaxLength())
                {
                    throw new OutOfMemoryException();
                }
                result = new T[size];
            }
            catch (OutOfMemoryException)
            {
                // The divisor doubles after each failure, so sizes shrink faster each time: 1000
                // becomes 500, 125, 15, then 1, and the next failure rethrows.
                long reduced = size / divisor;
                if (size > 1L && reduced == 0L)
                {
                    reduced = 1L;
                }
                size = reduced;
                divisor <<= 1;
                if (size == 0L)
                {
                    throw;
                }
            }
        }
        return result;
    }

    public Grid<T> CreateView<T>(int width, int height)
    {
        T[] data = null;
        int divisor = 2;
        int columns = width;
        int rows = height;
        while (data == null)
        {
            try
            {
                long total = (long)columns * rows;
                if (total > int.MaxValue
                    || (MemoryLimits.GetMaxElements() > 0 && total > MemoryLimits.GetMaxElements()))
                {
                    throw new OutOfMemoryException();
                }
                data = new T[total];
            }
            catch (OutOfMemoryException)
            {
                // Rows shrink first. Once they reach 1, the divisor resets so that columns then
                // halve by 2, 4, 8; for 100 rows, the tries are 50, 12, then 1.
                if (rows > 1)
                {
                    rows /= divisor;
                    if (rows <= 1)
                    {
                        rows = 1;
                        divisor = 1;
                    }
                }
                else if (columns > 1)
                {
                    columns /= divisor;
                    if (columns < 1)
                    {
                        columns = 1;
                    }
                }
                else
                {
                    throw;
                }
                divisor <<= 1;
            }
        }
        return new Grid<T>(columns, rows, data);
    }

    public bool TestFlags(ulong size)
    {
        return size < 1.61061273525e+09;
    }
}
