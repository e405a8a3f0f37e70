/*
 * Tracks the lowest and rightmost pixels that differ from eqb, adding one region at a time.
 * IncludeRegion reads the area's pixels through eqa.v and scans the rows from the bottom up to
 * find the lowest differing row. It then scans the columns to the right of that first hit to find
 * the rightmost differing column. Both results are merged into maxBottom and maxRight as absolute
 * coordinates. The -1 sentinel in both fields means nothing has been found yet; ResetBounds
 * restores it and HasBounds tests it.
 */
using System;

internal sealed class BoundsTracker : d2
{
    /// <summary>
    /// Absolute row index of the lowest differing pixel seen so far, or -1 when none has been
    /// found.
    /// </summary>
    private int maxBottom = -1;

    /// <summary>
    /// Absolute column index of the rightmost differing pixel seen so far, or -1 when none has been
    /// found.
    /// </summary>
    private int maxRight = -1;

    internal BoundsTracker(ColorSpace3 source, int value)
        : base(source, value)
    {
    }

    internal override bool HasBounds()
    {
        return this.maxBottom != -1 && this.maxRight != -1;
    }

    internal int GetMaxX()
    {
        return this.maxBottom;
    }

    internal int GetMaxY()
    {
        return this.maxRight;
    }

    public override void IncludeRegion(IntRect area)
    {
        // An area lying entirely above and to the left of the known extent cannot extend it, so
        // its pixels are never fetched.
        if (this.HasBounds() && area.Right() <= this.maxRight && area.Bottom() <= this.maxBottom)
        {
            return;
        }
        int topLeft, topRight;
        int bottomLeft;
        // Pixels are read row-major, so the pixel at column c, row r of the area sits at c + r *
        // width.
        int[] pixels = eqa.v(area);
        int pixelIndexHelper = area.GetWidth() - 1;
        int extraTop = 0;
        bottomLeft = -1;
        topLeft = -1;
        int pixelIndexHelper2 = area.GetHeight() - 1;
        int areaCachedWidth = area.GetWidth();
        if (!this.HasBounds()
            || area.Bottom() > this.maxBottom || area.Right() > this.maxRight)
        {
            // Rows above the current bottom cannot raise it, so the scan stops at that row unless
            // the area reaches right of the current right edge.
            if (this.HasBounds() && area.Right() <= this.maxRight && area.Top() < this.maxBottom)
            {
                int topAdd = this.maxBottom - area.Top();
                extraTop += topAdd;
            }
            // Rows are scanned bottom-up and each row right-to-left, so the first hit gives the
            // lowest differing row; topLeft is then only that row's rightmost hit, and the column
            // search below widens it.
            for (; pixelIndexHelper2 >= extraTop; pixelIndexHelper2--)
            {
                for (int i = pixelIndexHelper; i >= 0; i--)
                {
                    if (pixels[i + pixelIndexHelper2 * areaCachedWidth] != eqb)
                    {
                        bottomLeft = pixelIndexHelper2;
                        topLeft = i;
                        break;
                    }
                }

                if (bottomLeft != -1 || topLeft != -1)
                {
                    break;
                }
            }
        }

        // Both indices are set together, so exactly one of them being -1 means an inconsistent
        // scan, and it throws.
        if (topLeft == -1 || bottomLeft == -1)
        {
            if (bottomLeft != topLeft)
            {
                throw new ArithmeticException(ResourceCache.Lookup(596834379));
            }
        }

        // Rows below bottomLeft were already found to hold only eqb, so the column search only
        // needs rows 0 through bottomLeft.
        if (topLeft != -1 && bottomLeft > 0)
        {
            if (!this.HasBounds()
                || area.Right() > this.maxRight)
            {
                topRight = topLeft + area.GetLeft();
                // Columns left of the current right edge cannot raise it, so topLeft is moved to
                // that edge (relative to the area) and the loop scans only the columns beyond it.
                if (this.HasBounds() && topRight < this.maxRight)
                {
                    topLeft += this.maxRight - topRight;
                }

                bool eventFired = false;
                for (int i = pixelIndexHelper; i > topLeft; i--)
                {
                    pixelIndexHelper2 = bottomLeft;
                    for (; pixelIndexHelper2 >= 0; pixelIndexHelper2--)
                    {
                        if (pixels[i + pixelIndexHelper2 * areaCachedWidth] != eqb)
                        {
                            topLeft = i;
                            eventFired = true;
                            break;
                        }
                    }

                    if (eventFired)
                    {
                        break;
                    }
                }
            }
        }

        if (topLeft >= 0 && bottomLeft >= 0)
        {
            // Area-relative indices become absolute by adding the area's origin. For an area at
            // left 10, top 5 with a hit at column 1, row 2, the candidates are bottom 7 and right
            // 11, and each is kept only if it is larger than the stored value.
            int newTop = bottomLeft + area.GetTop();
            if (this.maxBottom == -1
                || this.maxBottom < newTop)
            {
                this.maxBottom = newTop;
            }
            int newRight = topLeft + area.GetLeft();
            if (this.maxRight == -1
                || this.maxRight < newRight)
            {
                this.maxRight = newRight;
            }
        }
    }

    internal override void ResetBounds()
    {
        this.maxBottom = -1;
        this.maxRight = -1;
    }
}
