/*
 * Holds a jagged grid of doubles, width rows of height columns, with helpers for the maximum, the
 * sum, indexed writes and reads, and conversion to an integer grid. Width and height are fixed at
 * construction. SetValue and GetValuesAt check their bounds against these fields, not against the
 * array lengths.
 */
using ZenviNor.CadExceptions;

internal sealed class DoubleGrid
{
    private readonly int width;
    private readonly int height;
    private double[][] cells;
    /// <summary>
    /// Every cell starts at 0. A negative size makes the array allocation throw OverflowException.
    /// </summary>
    public DoubleGrid(int widht, int height)
    {
        SetCells(new double[widht][]);
        for (int i = 0; i < widht; i++)
            GetCells()[i] = new double[height];

        width = widht;
        this.height = height;
    }

    public double[][] GetCells() { return cells; }
    private void SetCells(double[][] value) { this.cells = value; }

    /// <summary>
    /// Gets the max value in matrix
    /// </summary>
    public double MaxValue()
    {
        // Rows are sized from row 0, so a zero width throws.
        double result = width > 0 && height > 0 ? GetCells()[0][0] : 0;
        for (int x = 0; x < GetCells().GetLength(0); x++)
            for (int y = 0; y < GetCells()[0].Length; y++)
                if (GetCells()[x][y] > result)
                    result = GetCells()[x][y];

        return result;
    }

    /// <summary>
    /// Calculate sum of all elements
    /// </summary>
    public double Sum()
    {
        double result = 0;
        for (int x = 0; x < GetCells().GetLength(0); x++)
            for (int y = 0; y < GetCells()[0].Length; y++)
                result += GetCells()[x][y];

        return result;
    }

    public void SetValue(int xCoord, int yCoord, double val, int position)
    {
        if (xCoord > width)
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-923679077));

        if (yCoord > height)
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-923679163));

        // yCoord goes through MathUtils.DecrementOrZero, the same mapping GetValuesAt uses, and
        // the value is divided by position. For example, val 10 with position 4 stores 2.5. A
        // position of 0 stores infinity, or NaN when val is 0.
        GetCells()[xCoord][MathUtils.DecrementOrZero(yCoord)] = val / position;
    }


    /// <summary>
    /// Computes i = y / (2n) by integer division and returns a·(x − n·i)². For example, x 7.0, y 9,
    /// a 2, n 2 gives i = 9/4 = 2, then 7 − 4 = 3, then 2·9 = 18. An n of 0 throws
    /// DivideByZeroException.
    /// </summary>
    public double ComputeQuadraticWeight(double x, int y, int a, int n)
    {
        var i = y / (n << 1);

        var patrn = (x - (n * i));
        return a * patrn * patrn;
    }

    /// <summary>
    /// Entry i reads row i at the column DecrementOrZero(xCoords[i]). An entry whose row is at or
    /// past width, or whose column is at or past height, stays 0.
    /// </summary>
    public double[] GetValuesAt(int[] xCoords)
    {
        var result = new double[xCoords.Length];

        for (int i = 0; i < xCoords.Length; i++)
        {
            var yCoord = MathUtils.DecrementOrZero(xCoords[i]);
            if (i < width)
            {
                if (yCoord < height)
                    result[i] = GetCells()[i][yCoord];
            }
        }
        return result;
    }

    public int[][] ScaleToFit()
    {
        var matrix = new int[width][];
        for (int i = 0; i < width; i++)
            matrix[i] = new int[height];

        // Tries multipliers 5000, 4000, 3000, 2000 and 1000, then 0, which TryScale treats as 1.
        // The first multiplier under which no cell truncates to a negative int wins. For example,
        // a cell of −0.0003 gives −1 at 5000 and at 4000, but 0 at 3000, so 3000 is used.
        for (var step = 5000; step >= 0; step -= 1000)
        {
            // A failed try leaves the matrix partly written, but a successful try rewrites every
            // cell.
            if (TryScale(ref matrix, step))
                return matrix;
        }

        // Reached only when even a multiplier of 1 leaves some cell negative.
        throw new DataMissmatchError(ResourceStrings2.GetString(-923679183));
    }

    private bool TryScale(ref int[][] matrix, int coef)
    {
        // A coefficient of 0 is treated as 1, so the last attempt truncates the raw values instead
        // of zeroing them.
        if (coef == 0)
            coef++;

        for (var i = 0; i < width; i++)
        {
            for (var j = 0; j < height; j++)
            {
                var imval = (int)(GetCells()[i][j] * coef);
                if (imval < 0) return false;
                matrix[i][j] = imval;
            }
        }
        return true;
    }

}
