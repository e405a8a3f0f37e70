/*
 * Allocates a pixel buffer for a rectangle, shrinking the size until the allocation succeeds. The
 * shared static cap, where positive, limits the pixel count; zero or less means no cap.
 */
using System;

internal sealed class PixelBufferFactory
{
    private static int maxPixelCount;

    public static int GetMaxPixelCount()
    {
        return maxPixelCount;
    }

    public static void SetMaxPixelCount(int value)
    {
        maxPixelCount = value;
    }

    public static ClipRegion5 CreateBuffer(ZenviNor.Rectangle bounds)
    {
        int[] pixels = null;
        int divisor = 2;
        int width = bounds.Width;
        int height = bounds.Height;
        while (pixels == null)
        {
            try
            {
                long pixelCount = (long)width * height;
                // Sizes above int.MaxValue or the cap are treated like a failed allocation, so
                // they take the same shrink path.
                if (pixelCount > int.MaxValue
                    || (GetMaxPixelCount() > 0 && pixelCount > GetMaxPixelCount()))
                {
                    throw new OutOfMemoryException();
                }
                pixels = new int[pixelCount];
            }
            catch (OutOfMemoryException)
            {
                // Height shrinks first by a divisor that doubles after each failure, so 1000
                // becomes 500, then 125, then 15. Once height reaches 1, width shrinks the same
                // way, starting again from a divisor of 2. At 1×1 the error is rethrown.
                if (height > 1)
                {
                    height /= divisor;
                    if (height <= 1)
                    {
                        height = 1;
                        divisor = 1;
                    }
                }
                else if (width > 1)
                {
                    width /= divisor;
                    if (width < 1)
                    {
                        width = 1;
                    }
                }
                else
                {
                    throw;
                }
                divisor <<= 1;
            }
        }
        // The region keeps the original location but may be smaller than the bounds asked for.
        return new ClipRegion5(new ZenviNor.Rectangle(bounds.Location, new ZenviNor.Size(width, height)), pixels);
    }
}
