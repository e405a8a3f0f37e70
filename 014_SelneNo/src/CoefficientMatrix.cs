/*
 * Keeps a rectangular grid of doubles as one array per row and offers whole-grid reductions,
 * single-cell writes, a squared-distance helper and a conversion to integers. The constructor
 * fills every row with a zeroed array of the given column count, and the other methods read cells
 * through GetCells. ScaleToIntegers retries its conversion with smaller multipliers until no cell
 * turns negative.
 */
using System;

/// <summary>
/// Represents matrix of double numbers
/// </summary>
internal sealed class CoefficientMatrix
{
    private readonly int rows;

    private readonly int columns;

    /// <summary>
    /// Jagged array with one array per row, each of length columns; GetCells hands out this same
    /// array, so callers can change cells directly.
    /// </summary>
    private double[][] cells;

    public CoefficientMatrix(int rows, int columns)
    {
        this.SetCells(new double[rows][]);
        for (var i = 0; i < rows; i++)
        {
            this.GetCells()[i] = new double[columns];
        }

        this.rows = rows;
        this.columns = columns;
    }

    /// <summary>
    /// Gets the cells.
    /// </summary>
    /// <returns>The cells.</returns>
    public double[][] GetCells()
    {
        return this.cells;
    }

    private void SetCells(double[][] value)
    {
        this.cells = value;
    }

    public double GetMax()
    {
        // An empty matrix reports 0; otherwise the scan starts from the first cell, so a matrix of
        // all negative values still returns its true maximum.
        double maxvalue = this.rows > 0 && this.columns > 0 ? this.GetCells()[0][0] : 0;
        for (int i = 0; i < this.GetCells().GetLength(0); i++)
        {
            // The row length is taken from row 0, which matches every row because the constructor
            // gives all rows the same column count.
            for (int j = 0; j < this.GetCells()[0].Length; j++)
            {
                if (this.GetCells()[i][j] > maxvalue)
                {
                    maxvalue = this.GetCells()[i][j];
                }
            }
        }

        return maxvalue;
    }

    public double GetSum()
    {
        double sum = 0;
        for (int i = 0; i < this.GetCells().GetLength(0); i++)
        {
            for (int j = 0; j < this.GetCells()[0].Length; j++)
            {
                sum += this.GetCells()[i][j];
            }
        }

        return sum;
    }

    /// <summary>
    /// Overwrites the cell with value / normalizationFactor rather than adding to it, e.g. value 6
    /// and factor 3 store 2.
    /// </summary>
    public void AddWeighted(int rowIndex, int columnIndex, double value, int normalizationFactor)
    {
        if (rowIndex > this.rows)
        {
            throw new IndexOutOfRangeException(@"rowIndex");
        }
        if (columnIndex > this.columns)
        {
            throw new IndexOutOfRangeException(@"columnIndex");
        }

        this.GetCells()[rowIndex][ArrayStatistics.ToUint(columnIndex)] = value / normalizationFactor;
    }

    public double ComputeDistortion(double x, int maxX, int limitLowBound, int normalizationFactor)
    {
        // This is integer division: maxX 100 and factor 5 give halfWx 10, so the center is 5 * 10
        // = 50; x 53 then has distance 3, and limitLowBound 2 returns 2 * 3 * 3 = 18.
        int halfWx = maxX / (normalizationFactor << 1);
        double distance = x - normalizationFactor * halfWx;

        return (limitLowBound * distance) * distance;
    }

    /// <summary>
    /// Picks one value per row: result[i] is cell (i, columnIndexes[i]), and entries whose row or
    /// column is out of range stay 0.
    /// </summary>
    public double[] SelectValues(int[] columnIndexes)
    {
        double[] result = new double[columnIndexes.Length];
        for (int i = 0; i < columnIndexes.Length; i++)
        {
            int j = ArrayStatistics.ToUint(columnIndexes[i]);
            if (i < this.rows && j < this.columns)
            {
                result[i] = this.GetCells()[i][j];
            }
        }

        return result;
    }

    public int[][] ScaleToIntegers()
    {
        int[][] result = new int[this.rows][];
        for (int i = 0; i < this.rows; i++)
        {
            result[i] = new int[this.columns];
        }

        // Multipliers 5000, 4000, 3000, 2000, 1000 and 0 (treated as 1) are tried in turn, and the
        // first attempt that produces no negative integer wins.
        for (int maxValue = 5000; maxValue >= 0; maxValue -= 1000)
        {
            if (this.ToIntArrayInternal(ref result, maxValue))
            {
                return result;
            }
        }

        throw new SelneNo.CoreExceptions.DataMissmatchError("Curve length can't be smaller than zero");
    }

    private bool ToIntArrayInternal(ref int[][] result, int maxvalue)
    {
        if (maxvalue == 0)
        {
            maxvalue++;
        }

        for (int i = 0; i < this.rows; i++)
        {
            for (int j = 0; j < this.columns; j++)
            {
                // The cast truncates toward zero, so a small negative cell can pass at a lower
                // multiplier: -0.0003 times 5000 or 4000 gives -1, but times 3000 gives -0.9,
                // which becomes 0.
                int v = (int)(this.GetCells()[i][j] * maxvalue);
                if (v < 0)
                {
                    // A failed attempt leaves earlier cells written, but a later success rewrites
                    // every cell.
                    return false;
                }

                result[i][j] = v;
            }
        }

        return true;
    }
}
