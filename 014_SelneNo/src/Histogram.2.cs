/*
 * A grid of integer bins, one row per tick with maxY entries, combined with the ValueCache lookup.
 * SetBin stores scaled values, while GetMaxValue and GetTotal scan every bin. Lookup reads one bin
 * per tick. GetCachedValue puts a 5000-entry array, tied to a single y, in front of GetOrCreate.
 */
using System;

internal sealed class Histogram : ValueCache
{
    private readonly int maxY;
    private readonly int height;
    private double[] cachedValues;
    private int[][] bins;
    private int levels;

    public Histogram(int numTicks, int maxY, int height)
    {
        this.SetBins(new int[numTicks][]);
        for (var i = 0; i < numTicks; i++)
        {
            this.GetBins()[i] = new int[maxY];
        }

        this.SetLevels(numTicks);
        this.maxY = maxY;
        this.height = height;
    }

    public int[][] GetBins()
    {
        return this.bins;
    }

    private void SetBins(int[][] value)
    {
        this.bins = value;
    }

    public int GetMaxValue()
    {
        var output = 0;
        for (var i = 0; i < this.GetBins().GetLength(0); i++)
        {
            // Every row was allocated with maxY entries, so row 0's length serves for all rows.
            // With zero ticks the outer loop never runs, so row 0 is never touched and the result
            // is 0.
            for (var j = 0; j < this.GetBins()[0].Length; j++)
            {
                var value = this.GetBins()[i][j];
                if (value > output)
                {
                    output = value;
                }
            }
        }

        return output;
    }

    public int GetTotal()
    {
        var output = 0;
        for (var i = 0; i < this.GetBins().GetLength(0); i++)
        {
            for (var j = 0; j < this.GetBins()[0].Length; j++)
            {
                output += this.GetBins()[i][j];
            }
        }

        return output;
    }

    public int GetLevels()
    {
        return this.levels;
    }

    private void SetLevels(int value)
    {
        this.levels = value;
    }

    public void SetBin(int tick, int y, double value)
    {
        if (tick > this.GetLevels())
        {
            throw new IndexOutOfRangeException(StringTable.GetString(1522709368));
        }

        if (y > this.maxY)
        {
            throw new IndexOutOfRangeException(StringTable.GetString(1522709318));
        }

        // Stores value/64 times height, truncated by the int cast; for example, value 32 with
        // height 100 stores 50.
        this.GetBins()[tick][ArrayStatistics.RoundAsInt(y)] = (int)((value / 64) * this.height);
    }

    /// <summary>
    /// The array is created on the first call, and slot 0 records that call's y. Later calls use
    /// slot tick+1 only when their y matches and tick+1 is below 5000; otherwise every call goes to
    /// GetOrCreate. A stored 0 counts as empty, so a zero result is looked up again.
    /// </summary>
    public double GetCachedValue(int tick, int y)
    {
        if (this.cachedValues == null)
        {
            this.cachedValues = new double[5000];
            this.cachedValues[0] = y;
        }

        var key = new EntropyTerm(tick, y);
        double result = 0;
        var arrayCached = this.cachedValues.Length > tick + 1 && ((int)this.cachedValues[0]) == y;
        if (arrayCached)
        {
            result = this.cachedValues[tick + 1];
        }

        if (result == 0)
        {
            result = (double)this.GetOrCreate(key);
            if (arrayCached)
            {
                this.cachedValues[tick + 1] = result;
            }
        }

        return result;
    }

    public int[] Lookup(int[] y)
    {
        var output = new int[y.Length];
        for (var i = 0; i < y.Length; i++)
        {
            var yPx = ArrayStatistics.RoundAsInt(y[i]);
            // Indexes at or past the level count, and rows at or past maxY, leave 0 in the output.
            if (i < this.GetLevels() && yPx < this.maxY)
            {
                output[i] = this.GetBins()[i][yPx];
            }
        }

        return output;
    }
}
