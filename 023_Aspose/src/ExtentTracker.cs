using System;

internal sealed class ExtentTracker : qx
{
    private int maxRow = -1;
    private int maxCol = -1;
    internal ExtentTracker(ImageSource2 source, int index) : base(source, index) { }
    /// <summary>
    /// Gets a value indicating whether the extent has been set and is therefore valid.
    /// </summary>
    internal override bool HasExtent { get { return maxRow != -1 && maxCol != -1; } }
    /// <summary>
    /// Gets the maximum row of the extent.
    /// </summary>
    internal int GetMaxRow() { return maxRow; }
    /// <summary>
    /// Gets the maximum column of the extent.
    /// </summary>
    internal int GetMaxCol() { return maxCol; }
    /// <summary>
    /// Scans the pixels of a region to extend the extent.
    /// </summary>
    /// <param name="source">The region whose pixels are analyzed.</param>
    public override void ExpandExtent(ImageRegion source)
    {
        // Nothing to scan when the region lies entirely within the extent already recorded.
        if (HasExtent && source.b() <= maxCol && source.m() <= maxRow)
            return;

        int[] indices = gkp.v(source);
        int lastCol = source.c() - 1;
        int minRow = 0;
        int foundRow = -1;
        int foundCol = -1;
        int row = source.t() - 1;
        int width = source.c();
        if (!HasExtent || source.m() > maxRow || source.b() > maxCol)
        {
            // Rows at or below the recorded maximum cannot raise it, so the bottom-up scan stops
            // early unless the region reaches right of the recorded maximum column.
            if (HasExtent && source.b() <= maxCol && source.B() < maxRow)
                minRow += maxRow - source.B();

            for (; row >= minRow; row--)
            {
                for (int col = lastCol; col >= 0; col--)
                {
                    if (indices[col + row * width] != gkq)
                    {
                        foundRow = row;
                        foundCol = col;
                        break;
                    }
                }
                if (foundRow != -1 || foundCol != -1)
                    break;
            }
        }

        // Row and column are set together, so exactly one of them being -1 means the scan state is
        // inconsistent.
        if (foundCol == -1 || foundRow == -1)
        {
            if (foundRow != foundCol)
                throw new ArithmeticException(ResourceStrings.GetString(-1405875489));
        }

        if (foundCol != -1 && foundRow > 0)
        {
            // Second pass looks right of the found column in the rows above it, since the last
            // non-empty row need not hold the rightmost pixel.
            if (!HasExtent || source.b() > maxCol)
            {
                int rightEdge = foundCol + source.GetLeft();
                if (HasExtent && rightEdge < maxCol)
                    foundCol += maxCol - rightEdge;
                bool found = false;
                for (int col = lastCol; col > foundCol; col--)
                {
                    for (int r = foundRow; r >= 0; r--)
                    {
                        if (indices[col + r * width] != gkq)
                        {
                            foundCol = col;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        break;
                }
            }
        }

        if (foundCol >= 0 && foundRow >= 0)
        {
            // Local positions are shifted by the region offsets into the tracker's coordinates;
            // the extent only ever grows until Reset.
            int endRow = foundRow + source.GetTop();
            if (maxRow == -1 || maxRow < endRow)
                maxRow = endRow;

            int endCol = foundCol + source.GetLeft();
            if (maxCol == -1 || maxCol < endCol)
                maxCol = endCol;
        }
    }
    /// <summary>
    /// Resets the extent.
    /// </summary>
    internal override void Reset() { maxRow = maxCol = -1; }
}
