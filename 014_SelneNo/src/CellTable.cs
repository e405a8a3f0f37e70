/*
 * Keeps a table of integers with one row per dimension and maxSize columns. SetCell fills it from
 * scaled doubles, MapValues reads back one value per row, and GetMaxValue and GetTotal summarise
 * the whole table. GetCachedValue is separate: it memoises results of the base class's
 * ResolveValue in one array indexed by component, and that array serves only the i value it was
 * first created for.
 */
using System;

internal sealed class CellTable : ValueTypeCache
{
    #region Properties and indexers

    private readonly int maxSize;
    private readonly int step;
    /// <summary>
    /// Created lazily by GetCachedValue. Slot 0 holds the i value the array serves and slot
    /// component + 1 holds that component's value, so components 0 to 4998 fit.
    /// </summary>
    private double[] cache;
    private int[][] cells;
    private int rowCount;

    public int[][] GetCells()
    {
        return this.cells;
    }

    private void SetCells(int[][] value)
    {
        this.cells = value;
    }

    public int GetRowCount()
    {
        return this.rowCount;
    }

    private void SetRowCount(int value)
    {
        this.rowCount = value;
    }

    #endregion Properties and indexers

    #region Life cycle

    public CellTable(int dimCount, int maxSize, int step)
    {
   this.SetCells(new int[dimCount][]);
        for (int idx = 0; idx < dimCount; ++idx)
        {
            this.GetCells()[idx] = new int[maxSize];
        }

        this.SetRowCount(dimCount);
        this.maxSize = maxSize;
        this.step = step;
    }

    #endregion Life cycle

    #region Methods

    public int GetMaxValue()
    {
        int maxdist = 0;

 for (int i = 0; i < this.GetCells().GetLength(0); i++)
        {
            for (int j = 0; j < this.GetCells()[0].Length; j++)
            {
                if (this.GetCells()[i][j] > maxdist)
                {
                    maxdist = this.GetCells()[i][j];
                }
            }
        }
        return maxdist;
    }

    public int GetTotal()
    {
        int sum = 0;

     for (int i = 0; i < this.GetCells().GetLength(0); i++)
        {
       for (int j = 0; j < this.GetCells()[0].Length; j++)
                sum += this.GetCells()[i][j];
        }
        return sum;
    }

    public void SetCell(int component, int tileIndex, double val)
    {
        if (component > GetRowCount())
            throw new IndexOutOfRangeException(StringDecoder.DecodeString(312993493));

        if (tileIndex > maxSize)
            throw new IndexOutOfRangeException(StringDecoder.DecodeString(312993423));

     // The value is scaled by step / 64 and truncated to int: val 128 with step 3 gives 128 / 64 *
     // 3 = 6, and val 20 with step 3 gives 0.9375, stored as 0.
     GetCells()[component][MathUtil2.DecrementIfPositive(tileIndex)] = (int)(val / 64 * this.step);
    }

    public double GetCachedValue(int component, int i)
    {
        if (cache == null)
        {
            cache = new double[5000];
            cache[0] = i;
        }

        var hashKey = new EntropyValue(component, i);
        double coefdist = 0;

        // If there exists a cache for such 'i' value
        bool isExists = cache.Length > component + 1 && cache[0] == i;

        if (isExists)
        {
            coefdist = cache[component + 1];
        }

        // A cached 0 cannot be told from an empty slot, so a value that resolves to 0 is resolved
        // again on every call.
        if (coefdist == 0)
        {
            coefdist = (double)ResolveValue(hashKey);

            // update the cache
            if (isExists)
                cache[component + 1] = coefdist;
        }

        return coefdist;
    }

    public int[] MapValues(int[] tileIndex)
    {
        int[] compdist = new int[tileIndex.Length];

        for (int c = 0; c < tileIndex.Length; c++)
        {
            int idw = MathUtil2.DecrementIfPositive(tileIndex[c]);

            if (c < GetRowCount())
            {
                // Entries with no row, or with an adjusted index at or past maxSize, stay 0, so
                // the result still has one entry per input index.
                if (idw < maxSize)
                    compdist[c] = GetCells()[c][idw];
            }
        }

        return compdist;
    }

    #endregion Methods
}
