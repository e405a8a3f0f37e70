/*
 * Tracks the lowest row and rightmost column, in absolute coordinates, that hold a pixel differing
 * from bimg, across successive rectangles. Both bounds start at -1 (unknown) and only grow. Commit
 * resets them for a new pass.
 */
using SelneNo;

internal sealed class RasterBoundsTracker : ImageOperation
{
    /// <summary>
    /// _maxMargin holds the largest content row and is returned by GetBottomBound. _minMargin holds
    /// the largest content column and is returned by GetRightBound.
    /// </summary>
    private int _maxMargin = -1;
    private int _minMargin = -1;

    internal RasterBoundsTracker(RasterImage src, int threshold) : base(src, threshold)
    {
    }

    internal override bool CanApply()
    {
        return this._maxMargin != -1 && this._minMargin != -1;
    }

    internal int GetBottomBound()
    {
        return this._maxMargin;
    }

    internal int GetRightBound()
    {
        return this._minMargin;
    }

    /// <summary>
    /// Scans rows from the bottom up and each row from right to left, stopping at the first
    /// differing pixel. It then looks in columns further right, above that row, to widen the right
    /// bound. A rectangle that lies entirely within both known bounds is skipped.
    /// </summary>
    public override void __ncde202f9ef21f9d6f31775b1(Rectangle srcRect)
    {
        if (CanApply() && srcRect.Right <= this._minMargin && srcRect.Bottom <= this._maxMargin)
            return;

        int u, v, w, right, upLeftWasFound;
        int[] rPixels = bimf.LoadArgb32Pixels(srcRect);
        // This is the last column index of a row. Pixels are row-major with stride Width, so
        // (right, w) is at right + w * Width.
        int maxYPosition = srcRect.Width - 1;
        upLeftWasFound = 0;
        v = -1;
        u = -1;
        w = srcRect.Height - 1;
        int xOffset = srcRect.Width;

        // Handle existing top margin
        if (!CanApply() || srcRect.Bottom > this._maxMargin || srcRect.Right > this._minMargin)
        {
            // Rows above the known bottom bound cannot raise it and are not scanned, unless the
            // rectangle reaches past the known right bound.
            if (CanApply() && srcRect.Right <= this._minMargin && srcRect.Top < this._maxMargin)
            {
                // The skip count is relative to the rectangle: with Top 100 and a bottom bound of
                // 150, rows 0 to 49 are skipped and row 50 (y = 150) is still scanned.
                int area = this._maxMargin - srcRect.Top;
                upLeftWasFound += area;
            }

            while (w >= upLeftWasFound)
            {
                // Scan from right to left in the given horizontal line
                for (right = maxYPosition; right >= 0; right--)
                {
                    if (rPixels[right + w * xOffset] != bimg)
                    {
                        u = w;
                        v = right;
                        break;
                    }
                }

                if (v != -1 || u != -1)
                {
                    break;
                }

                w--;
            }
        }

        // u and v are set together, so exactly one of them being -1 is treated as an error.
        if (v == -1 || u == -1)
        {
            if (u != v)
            {
                throw new System.ArithmeticException(StringDecoder.DecodeString(312990461));
            }
        }

        // Update max position
        if (v != -1 && u > 0)
        {
            if (!CanApply() || srcRect.Right > this._minMargin)
            {
                int newMax = v + srcRect.X;
                // Columns up to the known right bound cannot raise it, so v moves there. With X 0,
                // a right bound of 80 and v 30, the scan covers columns Width - 1 down to 81.
                if (CanApply() && newMax < this._minMargin)
                {
                    v += this._minMargin - newMax;
                }

                bool maxWasUpdated = false;
                for (right = maxYPosition; right > v; right--)
                {
                    for (w = u; w >= 0; w--)
                    {
                        if (rPixels[right + w * xOffset] != bimg)
                        {
                            v = right;
                            maxWasUpdated = true;
                            break;
                        }
                    }

                    if (maxWasUpdated)
                    {
                        break;
                    }
                }
            }
        }

        // If found
        if (v >= 0 && u >= 0)
        {
            // Find the final page bounds
            int top = u + srcRect.Y;
            // Each bound only grows, so a rectangle with content higher up or further left never
            // shrinks it.
            if (this._maxMargin == -1 || this._maxMargin < top)
            {
                this._maxMargin = top;
            }

            int left1 = v + srcRect.X;
            if (this._minMargin == -1 || this._minMargin < left1)
            {
                this._minMargin = left1;
            }
        }
    }

    internal override void Commit()
    {
        // Returning to -1 makes CanApply false, so the next rectangle is scanned in full.
        this._maxMargin = -1;
        this._minMargin = -1;
    }
}
