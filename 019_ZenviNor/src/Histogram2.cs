/*
 * Stores a rows-by-columns grid of scaled integers and answers maximum, sum and per-row lookups
 * over it. Writes and reads pass the column through MathUtils.DecrementOrZero before indexing.
 * Separately, it keeps a lazily created 5000-slot array that memoizes results of GetOrCreateValue
 * for a single key.
 */
using System;
using System.Text;
using ZenviNor;

internal sealed class Histogram2 : ValueCache
{
    private readonly int columnCount;
    private readonly int scale;
    private double[] cache;
    private int[][] cells;
    private int rowCount;
    public Histogram2(int rows, int columns, int scaleValue)
    {
        // Every row gets the same column count, which lets GetMaxValue and GetTotal use the first
        // row's length for all rows.
        set_Cells(new int[rows][]);
        for (int row = 0; row < rows; row++)
        {
            get_Cells()[row] = new int[columns];
        }
        set_RowCount(rows);
        columnCount = columns;
        scale = scaleValue;
    }
    public int[][] get_Cells()
    {
        return cells;
    }
    private void set_Cells(int[][] value)
    {
        cells = value;
    }
    public int GetMaxValue()
    {
        // Starts from zero, so a grid holding only negative numbers, or no rows at all, reports 0.
        int max = 0;
        for (int row = 0; row < get_Cells().GetLength(0); row++)
        {
            for (int column = 0; column < get_Cells()[0].Length; column++)
            {
                if (get_Cells()[row][column] > max)
                {
                    max = get_Cells()[row][column];
                }
            }
        }
        return max;
    }
    public int GetTotal()
    {
        int total = 0;
        for (int row = 0; row < get_Cells().GetLength(0); row++)
        {
            for (int column = 0; column < get_Cells()[0].Length; column++)
            {
                total += get_Cells()[row][column];
            }
        }
        return total;
    }
    public int get_RowCount()
    {
        return rowCount;
    }
    private void set_RowCount(int value)
    {
        rowCount = value;
    }
    public void SetValue(int row, int column, double value)
    {
        if (row > get_RowCount())
        {
            throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923679077));
        }
        if (column > columnCount)
        {
            throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923679163));
        }
        // The value is divided by 64, multiplied by the scale, then truncated. For example, 128
        // with scale 10 gives 20, and 100 with scale 1 gives 1.
        get_Cells()[row][MathUtils.DecrementOrZero(column)] = (int)(value / 0x40 * scale);
    }
    public double GetCachedValue(int index, int key)
    {
        // Slot 0 holds the key and slot index+1 holds the value for that index. The key is
        // recorded only when the array is first created, so only that first key is ever cached.
        if (cache == null)
        {
            cache = new double[5000];
            cache[0] = key;
        }
        ScaledRatio ratio = new ScaledRatio(index, key);
        double value = 0;
        // Caching applies only when index+1 is below 5000 and the key matches slot 0. Otherwise
        // the value is computed on every call.
        bool cacheable = cache.Length > index + 1 && (int)cache[0] == key;
        if (cacheable)
        {
            value = cache[index + 1];
        }
        // A stored zero looks the same as an empty slot, so zero results are recomputed every
        // time.
        if (value == 0)
        {
            value = (double)GetOrCreateValue(ratio);
            if (cacheable)
            {
                cache[index + 1] = value;
            }
        }
        return value;
    }
    public int[] ReadValues(int[] columns)
    {
        int[] values = new int[columns.Length];
        // Element i of the input is the column for row i. Rows beyond the grid or out-of-range
        // columns leave 0 in the result.
        for (int row = 0; row < columns.Length; row++)
        {
            int column = MathUtils.DecrementOrZero(columns[row]);
            if (row < get_RowCount())
            {
                if (column < columnCount)
                {
                    values[row] = get_Cells()[row][column];
                }
            }
        }
        return values;
    }
}
