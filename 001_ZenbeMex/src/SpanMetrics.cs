/*
 * Immutable box with four integer edges, an overflow flag computed when it is built, and an
 * optional flag that only the five-argument constructor sets and is otherwise false. GetSpan adds
 * the absolute horizontal and vertical extents.
 */
using ZenbeMex.Drawing;
using System;

internal sealed class SpanMetrics
{
    private readonly int left;
    private readonly int right;
    private readonly int top;
    private readonly int bottom;
    private readonly bool overflowing;
    private readonly bool flagged;

    internal SpanMetrics(int left, int top, int right, int bottom)
    {
        // Overflowing when right exceeds left or bottom exceeds top: (0,0,0,0) gives false, while
        // (0,0,5,0) gives true.
        this.overflowing = right > left || bottom > top;

        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    internal SpanMetrics(int left, int top, int right, int bottom, bool isFlipped)
        : this(left, top, right, bottom)
    {
        this.flagged = isFlipped;
    }

    internal int GetLeft()
    {
        return this.left;
    }

    internal int GetRight()
    {
        return this.right;
    }

    internal int GetTop()
    {
        return this.top;
    }

    internal int GetBottom()
    {
        return this.bottom;
    }

    /// <summary>
    /// For left 10, right 4, top 2 and bottom 7 the span is 6 + 5 = 11; edge order does not matter
    /// because each extent is absolute.
    /// </summary>
    internal int GetSpan()
    {
        return this.GetHorizontalSpan() + this.GetVerticalSpan();
    }

    internal bool IsOverflowing()
    {
        return this.overflowing;
    }

    internal bool IsFlagged()
    {
        return this.flagged;
    }

    private int GetHorizontalSpan()
    {
        return Math.Abs(this.GetRight() - this.GetLeft());
    }

    private int GetVerticalSpan()
    {
        return Math.Abs(this.GetBottom() - this.GetTop());
    }
}
