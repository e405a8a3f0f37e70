/*
 * Immutable pair of integer points with a derived reversed flag, an optional marked flag and a
 * Manhattan length.
 */
using System;

internal sealed class Extent
{
    private readonly int startX;

    private readonly int endX;

    private readonly int startY;

    private readonly int endY;

    private readonly bool reversed;

    private readonly bool marked;

    internal Extent(int startX, int startY, int endX, int endY)
    {
        // Reversed when the end exceeds the start on either axis: (5,5) to (3,9) is reversed
        // because 9 > 5, while a zero-length extent is not.
        this.reversed = endX > startX || endY > startY;
        this.startX = startX;
        this.startY = startY;
        this.endX = endX;
        this.endY = endY;
    }

    internal Extent(int startX, int startY, int endX, int endY, bool marked)
        : this(startX, startY, endX, endY)
    {
        // The four-argument constructor leaves marked false.
        this.marked = marked;
    }

    internal int GetStartX()
    {
        return this.startX;
    }

    internal int GetEndX()
    {
        return this.endX;
    }

    internal int GetStartY()
    {
        return this.startY;
    }

    internal int GetEndY()
    {
        return this.endY;
    }

    /// <summary>
    /// Sum of the absolute axis differences, e.g. (0,0) to (3,-4) gives 3 + 4 = 7.
    /// </summary>
    internal int GetManhattanLength()
    {
        return this.GetWidth() + this.GetHeight();
    }

    internal bool IsReversed()
    {
        return this.reversed;
    }

    internal bool IsMarked()
    {
        return this.marked;
    }

    private int GetWidth()
    {
        return Math.Abs(this.GetEndX() - this.GetStartX());
    }

    private int GetHeight()
    {
        return Math.Abs(this.GetEndY() - this.GetStartY());
    }
}
