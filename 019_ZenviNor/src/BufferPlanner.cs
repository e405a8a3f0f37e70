/*
 * Sizes arrays, 2D buffers and tile iterators so one block stays within a byte cap from
 * GetMaxBytes, using TypeSizer's element size. A request that fits is used whole; otherwise it is
 * cut to whole rows of the requested width, or failing that to one partial row.
 */
using ZenviNor;
using System;

internal sealed class BufferPlanner : IGenericFactory
{
    public long Measure<T>(long maxCount)
    {
        int num1 = this.GetMaxBytes();
        int num2 = TypeSizer.GetTypeSize(typeof (T));
        // Integer division rounds down: a cap of 84000 and a 4-byte type allow 21000 elements, so
        // maxCount 50000 gives 21000 and maxCount 100 gives 100.
        return Math.Min((long) (num1 / num2), maxCount);
    }

    public T[] CreateArray<T>(long maxCount)
    {
        return new T[this.Measure<T>(maxCount)];
    }

    public Buffer2<T> CreateBuffer<T>(int width, int height)
    {
        long numElements = (long) width * (long) height;
        long num1 = numElements * (long) TypeSizer.GetTypeSize(typeof (T));
        int num2 = this.GetMaxBytes();
        if (num1 <= (long) num2)
        {
            T[] data = new T[numElements];
            return new Buffer2<T>(width, height, data);
        }
        // With 84000 bytes, 4-byte elements and width 1600, 21000 elements fit, giving 13 rows;
        // the array keeps all 21000 slots, 200 more than the 13 rows use.
        int num3 = num2 / TypeSizer.GetTypeSize(typeof (T));
        int num4 = num3 / width;
        if (num4 > 0)
        {
            T[] data = new T[num3];
            return new Buffer2<T>(width, num4, data);
        }
        int width1 = num3 % width;
        T[] data1 = new T[num3];
        return new Buffer2<T>(width1, 1, data1);
    }

    public bool IsAligned(ulong numElements)
    {
        return numElements <= (ulong) this.GetMaxBytes();
    }

    public RectangleTileIterator Clip<T>(Rectangle range)
    {
        long num2 = (long) range.Width * (long) range.Height * (long) TypeSizer.GetTypeSize(typeof (T));
        int num3 = this.GetMaxBytes();
        if (num2 <= (long) num3)
            return new RectangleTileIterator(range, range.Width, range.Height);
        int number = num3 / TypeSizer.GetTypeSize(typeof (T));
        int num4 = number / range.Width;
        if (num4 > 0)
            return new RectangleTileIterator(range, range.Width, num4);
        int width = number % range.Width;
        return new RectangleTileIterator(range, width, 1);
    }

    private int GetMaxBytes()
    {
        // A positive limit below 84000 replaces the default; a zero, negative or larger limit
        // gives 84000.
        if (MemoryUtility.GetMemoryLimit() > 0 && MemoryUtility.GetMemoryLimit() < 84000)
            return MemoryUtility.GetMemoryLimit();
        return 84000;
    }
}
