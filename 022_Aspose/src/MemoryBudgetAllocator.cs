/*
 * Sizes buffers and tiles so that one allocation stays within a byte budget. The budget is the
 * maximum allocation size from ArrayHelper2 when it is positive and below 84000, otherwise 84000.
 * GetCount and Allocate cap an element count to what the budget holds, and IsInRange compares a
 * byte size with it. CreateView and CreateRegion choose the whole area when it fits, else as many
 * full rows as fit, else one partial row.
 */
using System;
using Aspose.PSD;

internal sealed class MemoryBudgetAllocator : IBufferFactory
{
    public MemoryBudgetAllocator()
    {
    }

    public long GetCount<T>(long count)
    {
        int budget = GetBudget();
        int elementSize = TypeSizeCalculator.SizeOf(typeof(T));
        // Integer division rounds down: with a budget of 84000 and a 4-byte element at most 21000
        // elements fit, so a request for 50000 yields 21000.
        return Math.Min((long)(budget / elementSize), count);
    }

    public T[] Allocate<T>(long count)
    {
        long length = this.GetCount<T>(count);
        T[] buffer = new T[length];
        return buffer;
    }

    public Block<T> CreateView<T>(int width, int height)
    {
        long total = (long)width * height;
        long bytes = total * TypeSizeCalculator.SizeOf(typeof(T));
        int budget = GetBudget();
        if (bytes <= budget)
        {
            T[] full = new T[total];
            return new Block<T>(width, height, full);
        }

        int elementCount = budget / TypeSizeCalculator.SizeOf(typeof(T));
        int rows = elementCount / width;
        if (rows > 0)
        {
            T[] partial = new T[elementCount];
            return new Block<T>(width, rows, partial);
        }

        T[] single = new T[elementCount];
        // Rows is zero here, so elementCount is less than width and the remainder equals
        // elementCount itself.
        int columns = elementCount % width;
        return new Block<T>(columns, 1, single);
    }

    public bool IsInRange(ulong size)
    {
        return size <= (ulong)(long)GetBudget();
    }

    public TileIterator CreateRegion<T>(Rectangle area)
    {
        long total = (long)area.Width * area.Height;
        long bytes = total * TypeSizeCalculator.SizeOf(typeof(T));
        int budget = GetBudget();
        if (bytes <= budget)
        {
            return new TileIterator(area, area.Width, area.Height);
        }

        int elementCount = budget / TypeSizeCalculator.SizeOf(typeof(T));
        int rows = elementCount / area.Width;
        if (rows > 0)
        {
            return new TileIterator(area, area.Width, rows);
        }

        int columns = elementCount % area.Width;
        return new TileIterator(area, columns, 1);
    }

    private int GetBudget()
    {
        if (ArrayHelper2.GetMaxAllocationSize() > 0 && ArrayHelper2.GetMaxAllocationSize() < 84000)
        {
            return ArrayHelper2.GetMaxAllocationSize();
        }

        return 84000;
    }
}
