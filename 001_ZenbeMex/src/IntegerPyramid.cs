using System;

internal sealed class IntegerPyramid
{
    /// <summary>
    /// width of domain rect
    /// </summary>
    protected internal int width;

    /// <summary>
    /// height of domain rect
    /// </summary>
    protected internal int height;

    /// <summary>
    /// number of tables
    /// </summary>
    protected internal int LevelCount;

    /// <summary>
    /// tables of codes
    /// </summary>
    protected internal int[][] codes;

    /// <summary>
    /// tables of distances
    /// </summary>
    protected internal int[][] distances;

    /// <summary>
    /// Creates a pyramid.
    /// </summary>
    /// <param name="height">the height of the 2D domain rect</param>
    /// <param name="width">the width of the 2D domain rect</param>
    public IntegerPyramid(int height, int width)
    {
        // A zero width or height is allowed and gives a pyramid with no levels.
        if (width < 0 || height < 0)
        {
            throw new ArgumentException();
        }
        this.width = width;
        this.height = height;
        if (width == 0 || height == 0)
        {
            LevelCount = 0;
        }
        else
        {
            LevelCount = 1;
            // Each level halves both sides, rounding up, until the grid is 1 by 1: 5 by 3 goes 3
            // by 2, 2 by 1, 1 by 1, so four levels.
            while (height != 1 || width != 1)
            {
                width = (width + 1) >> 1;
                height = (height + 1) >> 1;
                LevelCount++;
            }
        }
        codes = new int[LevelCount][];
        distances = new int[LevelCount][];
        // Restores the sizes that the level count loop consumed.
        width = this.width;
        height = this.height;
        for (int level = 0; level < LevelCount; level++)
        {
            codes[level] = new int[height * width];
            // Codes start at int.MaxValue, which sits above any distance, so the first update can
            // set a code.
            ArrayFiller.cgfh(codes[level], int.MaxValue);
            distances[level] = new int[height * width];
            width = (width + 1) >> 1;
            height = (height + 1) >> 1;
        }
    }

    /// <summary>
    /// Obtain the width of the 2D domain rectangle.
    /// </summary>
    public int Width()
    {
        return width;
    }

    /// <summary>
    /// Obtain the height of the 2D domain rectangle.
    /// </summary>
    public int Height()
    {
        return height;
    }

    /// <summary>
    /// Updates the code at the given position and propagates the minimum down the levels.
    /// </summary>
    /// <param name="row">the row</param>
    /// <param name="column">the column</param>
    /// <param name="limit">the distance limit</param>
    /// <param name="bits">a source of random bits</param>
    /// <returns>the code</returns>
    public int PropagateMinimum(int row, int column, int limit, IBitSource bits)
    {
        // Negative row or column values are not rejected here. On an empty pyramid, the level
        // index below is -1 and the array access throws.
        if (row >= height || column >= width || limit < 0)
        {
            throw new ArgumentException();
        }
        int level = LevelCount - 1;
        int distance;
        int code;
        int index;
        // The distance at the single top cell is the starting floor for the descent.
        int floor = distances[level][0];
        // The row width at a level is the full width divided by 2^level, rounded up: width 5 at
        // level 2 gives (5+3)>>2 = 2 cells.
        index = ((row >> level) * (((width + (1 << level)) - 1) >> level)) + (column >> level);
        while (true)
        {
            distance = distances[level][index];
            code = codes[level][index];
            // A cell never keeps a distance below the floor passed down from the level above.
            if (distance < floor)
            {
                distance = floor;
            }
            while (limit > distance)
            {
                // While the code is still at or above the distance, each step moves the distance
                // up one, and a nonzero random bit also sets the code to the old distance. Once
                // the code is below the distance, the distance jumps straight to the limit.
                if (code >= distance)
                {
                    if (bits.ehzw() == 0)
                    {
                        distance++;
                    }
                    else
                    {
                        code = distance++;
                    }
                }
                else
                {
                    distance = limit;
                    break;
                }
            }
            distances[level][index] = distance;
            codes[level][index] = code;
            if (level <= 0)
            {
                break;
            }
            // The smaller of this cell's distance and code becomes the floor for the finer level
            // below.
            floor = distance < code ? distance : code;
            level--;
            index = ((row >> level) * (((width + (1 << level)) - 1) >> level)) + (column >> level);
        }
        return code;
    }

    /// <summary>
    /// Obtains the code at the given position.
    /// </summary>
    /// <param name="row">the row</param>
    /// <param name="column">the column</param>
    /// <returns>the code</returns>
    public int ValueAt(int row, int column)
    {
        if (row >= height || column >= width)
        {
            throw new ArgumentException();
        }
        // Level 0 has full resolution, so the row-major index uses the plain width.
        return codes[0][(row * width) + column];
    }
}
