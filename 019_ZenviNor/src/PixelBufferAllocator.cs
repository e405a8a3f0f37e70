using System;
using ZenviNor;

/// <summary>
/// Defines the <see cref="PixelBufferAllocator" />
/// </summary>
internal static class PixelBufferAllocator
{
    #region Constants and Fields

    /// <summary>
    /// Defines the ClassGuid
    /// </summary>
    public const string ClassGuid = "0e8177d3-a541-4151-bf7e-568473b1cc76";

    /// <summary>
    /// Defines the maxPixelCount
    /// </summary>
    private static int maxPixelCount;

    #endregion

    #region Methods Public

    /// <summary>
    /// Gets the maximum pixel count.
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public static int get_MaxPixelCount()
    {
        return maxPixelCount;
    }

    /// <summary>
    /// Sets the maximum pixel count.
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public static void set_MaxPixelCount(int value)
    {
        maxPixelCount = value;
    }

    /// <summary>
    /// Allocates the pixels for the rectangle, shrinking it while memory is short.
    /// </summary>
    /// <param name="rectangle">The rectangle<see cref="Rectangle"/></param>
    /// <returns>The <see cref="BoundsBuffer"/></returns>
    public static BoundsBuffer AllocatePixels(Rectangle rectangle)
    {
        int[] pixels = null;
        int reduction = 2;
        int width = rectangle.Width;
        int height = rectangle.Height;
        while (pixels == null)
        {
            try
            {
                long numberOfPixels = (long)width * height;
                // A positive maximum pixel count is treated like running out of memory, so the
                // same shrinking applies.
                if (numberOfPixels > int.MaxValue
                    || (get_MaxPixelCount() > 0 && numberOfPixels > get_MaxPixelCount()))
                    throw new OutOfMemoryException();
                pixels = new int[numberOfPixels];
            }
            catch (OutOfMemoryException)
            {
                if (height > 1)
                {
                    // Example: height 100 with reductions 2, 4, 8 becomes 50, 12, 1.
                    height /= reduction;
                    if (height <= 1)
                    {
                        height = 1;
                        // Once height reaches 1 the divisor restarts at 1, so after the shift
                        // width is first halved.
                        reduction = 1;
                    }
                }
                else if (width > 1)
                {
                    width /= reduction;
                    if (width < 1)
                    {
                        width = 1;
                    }
                }
                else
                    throw;
                reduction <<= 1;
            }
        }
        // The returned rectangle keeps the original location but may be smaller than the one
        // requested.
        return new BoundsBuffer(new Rectangle(rectangle.Location, new Size(width, height)), pixels);
    }
    #endregion
}
