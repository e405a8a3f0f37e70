/*
 * Tracks the smallest row and column, in absolute coordinates, of pixels whose value differs from
 * slotIndex, across all regions given to SetBounds. Each call reads the region's pixels and finds
 * the first row holding such a pixel. It then searches the columns left of that hit, from that row
 * down, and lowers top and left separately. Flush resets both to -1, which means unset.
 */
using System;
using ZenviNor;

internal sealed class BoundsTracker2 : TileWriterBase
{
    private int top = -1;

    private int left = -1;

    internal BoundsTracker2(RasterCanvas image, int fillingColorValue)
        : base(image, fillingColorValue)
    {
    }

    internal override bool CanFinish()
    {
        if (top != -1)
        {
            return left != -1;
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

    public override void SetBounds(Rectangle originalBoundaries)
    {
        // Once both are set, a region starting at or right of left and at or below top cannot
        // lower either value, so it is skipped.
        if (CanFinish() && originalBoundaries.X >= left && originalBoundaries.Y >= top)
        {
            return;
        }
        int[] array = context.ReadPixels(originalBoundaries);
        int width = originalBoundaries.Width;
        int num3 = originalBoundaries.Height;
        int num4 = -1;
        int num5 = -1;
        int num6 = 0;
        if (!CanFinish() || originalBoundaries.Y < top || originalBoundaries.X < left)
        {
            // Only rows above top are scanned. With top 5 and a region at or right of left with Y
            // 0 and height 8, the row count becomes 8 - 3 = 5, so rows 0 to 4 are checked.
            if (CanFinish() && originalBoundaries.X >= left && originalBoundaries.Bottom > top)
            {
                num3 -= originalBoundaries.Bottom - top;
            }
            while (num6 < num3)
            {
                for (int i = 0; i < width; i++)
                {
                    if (array[i + num6 * width] != slotIndex)
                    {
                        num4 = num6;
                        num5 = i;
                        break;
                    }
                }
                if (num4 != -1 || num5 != -1)
                {
                    break;
                }
                num6++;
            }
        }
        // num4 and num5 are set together, so exactly one of them being -1 is treated as an error.
        if (num5 == -1 || num4 == -1)
        {
            if (num4 != num5)
            {
                throw new ArithmeticException(ResourceStrings2.GetString(-923677776));
            }
        }
        num3 = originalBoundaries.Height;
        if (num5 != -1 && num4 < num3 - 1 && (!CanFinish() || originalBoundaries.X < left))
        {
            int num7 = num5 + originalBoundaries.X;
            // Keeps the column search left of the known left: num5 becomes left - X.
            if (CanFinish() && num7 > left)
            {
                num5 -= num7 - left;
            }
            bool flag = false;
            for (int j = 0; j < num5; j++)
            {
                num6 = num4;
                while (num6 < num3)
                {
                    if (array[j + num6 * width] != slotIndex)
                    {
                        num5 = j;
                        flag = true;
                        break;
                    }
                    num6++;
                }
                if (flag)
                {
                    break;
                }
            }
        }
        if (num5 >= 0 && num4 >= 0)
        {
            int num8 = num4 + originalBoundaries.Y;
            if (top == -1 || top > num8)
            {
                top = num8;
            }
            int num9 = num5 + originalBoundaries.X;
            if (left == -1 || left > num9)
            {
                left = num9;
            }
        }
    }

    internal override void Flush()
    {
        top = -1;
        left = -1;
    }
}
