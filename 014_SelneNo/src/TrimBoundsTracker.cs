/*
 * Finds the smallest absolute top row and left column that hold a pixel differing from
 * backgroundColor, across any number of regions passed to ProcessRegion. The top and left fields
 * start at -1, meaning nothing has been found, and CanApply is true only once both are set. Each
 * region is scanned row by row for its first foreground pixel, then column by column to move the
 * left edge further out. The results are merged in as running minimums, and Commit resets both
 * fields to -1 for the next pass.
 */
using System;

internal sealed class TrimBoundsTracker : ImageOperation
{
    private int top = -1;   /// <summary>The top</summary>
    private int left = -1;   /// <summary>The X</summary>
    internal TrimBoundsTracker(SelneNo.RasterImage image, int argbColor) : base(image, argbColor)
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool CanApply()
    {
        if (!(top == -1))
        {
            return !(left == -1);
        }

        return false;
    }

    internal int GetTop()
    {
        return top;
    }

    internal int GetLeft()
    {
        return left;
    }

    public override void ProcessRegion(SelneNo.Rectangle rectangle)
    {
        // With both bounds known, a region starting at or right of left and at or below top cannot
        // lower either minimum, so its pixels are never loaded.
        if (CanApply() && rectangle.X >= left && rectangle.Y >= top)
        {
            return;
        }

        int foundLeft;
        int row;
        int foundTop;
        int height;
        int column;
        int leftColumn;
        int width;
        int[] pixels = PixelLoader.LoadArgb32Pixels(rectangle);
        width = rectangle.Width;
        height = rectangle.Height;
        foundTop = -1;
        foundLeft = -1;
        row = 0;
        /// <summary>Find top border.</summary>
        if (CanApply() && rectangle.X >= left && rectangle.Bottom > top)
        {
            // Stops the row scan before the known top row. For example, with Y=10, Height=100 and
            // top=40, height becomes 100-(110-40)=30, so absolute rows 10 to 39 are scanned.
            height -= rectangle.Bottom - top;
        }

        // The first foreground pixel in row order sets foundTop and foundLeft together, and that
        // foundLeft is only the leftmost foreground column of that row.
        for (; row < height; row++)
        {
            for (column = 0; column < width; column++)
            {
                if (pixels[column + row * width] != backgroundColor)
                {
                    foundTop = row;
                    foundLeft = column;
                    break;
                }
            }

            if (foundTop != -1 || foundLeft != -1)
            {
                break;
            }
        }

        if (foundLeft == -1 || foundTop == -1)
        {
            if (foundTop != foundLeft)
            {
                throw new System.ArithmeticException(StringDecoder.DecodeString(312990461));
            }
        }

        height = rectangle.Height;
        // Skipped when nothing was found or when the hit is on the last row, where the row scan
        // already gave the leftmost column.
        if (foundLeft != -1 && foundTop < height - 1)
        {
            if (!CanApply() || rectangle.X < left)
            {
                int absoluteX = foundLeft + rectangle.X;
                if (CanApply() && absoluteX > left)
                {
                    // Caps the search at the known left. For example, with X=0, foundLeft=30 and
                    // left=20, foundLeft becomes 20, so only columns 0 to 19 are checked.
                    foundLeft -= absoluteX - left;
                }

                bool found = false;
                // Columns are checked left to right from foundTop downward, and the first
                // foreground pixel gives the new leftmost column.
                for (leftColumn = 0; leftColumn < foundLeft; leftColumn++)
                {
                    for (row = foundTop; row < height; row++)
                    {
                        if (pixels[leftColumn + row * width] != backgroundColor)
                        {
                            foundLeft = leftColumn;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }
            }
        }

        // Both values are converted to absolute coordinates and kept as running minimums.
        if (foundLeft >= 0 && foundTop >= 0)
        {
            int absoluteTop = foundTop + rectangle.Y;
            if (top == -1 || top > absoluteTop)
            {
                top = absoluteTop;
            }

            int absoluteLeft = foundLeft + rectangle.X;
            if (left == -1 || left > absoluteLeft)
            {
                left = absoluteLeft;
            }
        }
    }

    internal override void Commit()
    {
        top = -1;
        left = -1;
    }
}
