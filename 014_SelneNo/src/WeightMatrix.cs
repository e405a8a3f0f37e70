/*
 * Holds a width-by-height grid of doubles as jagged columns indexed [x][y]. It can set cells, read
 * them in bulk, and give their maximum or sum. Quantize turns the grid into integers by trying
 * ratios 5000 down to 0 in steps of 1000 and returns the first result with no negative value.
 */
using System;
using SelneNo.CoreExceptions;

internal sealed class WeightMatrix
{
    private readonly int width;

    private readonly int height;

    private double[][] cells;

    public WeightMatrix(int width, int height)
    {
        SetCells(new double[width][]);
        for (int i = 0; i < width; i++)
        {
            GetCells()[i] = new double[height];
        }

        this.width = width;
        this.height = height;
    }

    public double[][] GetCells()
    {
        return cells;
    }

    private void SetCells(double[][] value)
    {
        cells = value;
    }

    /// <summary>
    /// Returns 0 for an empty grid. Starting from the first cell lets an all-negative grid report
    /// its true maximum.
    /// </summary>
    public double GetMaxValue()
    {
        // The inner bound uses row 0 because every row has the same height.
        double maxV = width > 0 && height > 0 ? GetCells()[0][0] : 0;
        for (int i = 0; i < GetCells().GetLength(0); ++i)
        {
            for (int j = 0; j < GetCells()[0].Length; ++j)
            {
                if (GetCells()[i][j] > maxV)
                {
                    maxV = GetCells()[i][j];
                }
            }
        }

        return maxV;
    }

    public double GetSum()
    {
        double total = 0;
        for (int i = 0; i < GetCells().GetLength(0); ++i)
        {
            for (int j = 0; j < GetCells()[0].Length; ++j)
            {
                total += GetCells()[i][j];
            }
        }

        return total;
    }

    /// <summary>
    /// Overwrites, without adding, the cell at column x and row y − 1 when y is positive; y of 0
    /// also maps to row 0. Accumulate(2, 3, 10.0, 4) stores 2.5 at [2][2].
    /// </summary>
    public void Accumulate(int x, int y, double v, int scale)
    {
        if (x > width)
        {
            throw new IndexOutOfRangeException(StringDecoder.DecodeString(312993493));
        }
        if (y > height)
        {
            throw new IndexOutOfRangeException(StringDecoder.DecodeString(312993423));
        }
        GetCells()[x][MathUtil2.DecrementIfPositive(y)] = v / scale;
    }

    public double ComputeSquaredError(double x, int ls, int l, int scale)
    {
        // Integer division: ls 10 and scale 3 give v1 = 1, so with x 5 and l 2 the result is 2 ×
        // (5 − 3)² = 8.
        var v1 = ls / (scale << 1);
        var dt = x - scale * v1;
        return l * dt * dt;
    }

    public double[] GetValues(int[] input)
    {
        double[] output = new double[input.Length];
        for (int i = 0; i < input.Length; ++i)
        {
            // Like Accumulate, each input is a row counted from 1 for column i. Entries past the
            // width or height leave 0 in the output.
            int offset = MathUtil2.DecrementIfPositive(input[i]);
            if (i >= width)
            {
                continue;
            }

            if (offset >= height)
            {
                continue;
            }

            output[i] = GetCells()[i][offset];
        }

        return output;
    }

    public int[][] Quantize()
    {
        int[][] ints = new int[width][];
        for (int i = 0; i < width; ++i)
        {
            ints[i] = new int[height];
        }

        for (int ratio = 5000; ratio >= 0; ratio -= 1000)
        {
            if (TryQuantize(ref ints, ratio))
            {
                return ints;
            }
        }

        throw new DataMissmatchError(StringDecoder.DecodeString(312993467));
    }

    private bool TryQuantize(ref int[][] output, int ratio)
    {
        if (ratio == 0)
        {
            // Ratio 0 is treated as 1, so the last attempt keeps the truncated whole parts.
            ratio++;
        }

        for (int i = 0; i < width; ++i)
        {
            for (int j = 0; j < height; ++j)
            {
                int val = (int)(GetCells()[i][j] * ratio);
                if (val < 0)
                {
                    return false;
                }

                output[i][j] = val;
            }
        }

        return true;
    }
}
