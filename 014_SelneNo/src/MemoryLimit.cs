using SelneNo;

/// <summary>Allocates pixel buffers within the configured area limit.</summary>
internal static class MemoryLimit
{
    public const string ClassGuid = "0e8177d3-a541-4151-bf7e-568473b1cc76";

    private static int allocationLimit;

    /// <summary>Returns the maximum area of the bitmap to be created.</summary>
    public static int GetAllocationLimit()
    {
        return allocationLimit;
    }

    /// <summary>Sets the maximum area of the bitmap to be created.</summary>
    /// <param name="value">The maximum area.</param>
    public static void SetAllocationLimit(int value)
    {
        allocationLimit = value;
    }

    /// <summary>Allocates the pixels of a bitmap, reducing its bounds while memory is insufficient.</summary>
    /// <param name="bounds">The bounds of a bitmap to be created.</param>
    public static PixelBlock AllocatePixelBuffer(Rectangle bounds)
    {
        int[] pixels = null;
        int reductionBase = 2;

        int newBoundsWidth = bounds.Width;
        int newBoundsHeight = bounds.Height;

        while (pixels == null)
        {
            try
            {
                long newPixelsAreaSize = (long)newBoundsWidth * newBoundsHeight;

                if (newPixelsAreaSize > int.MaxValue || (GetAllocationLimit() > 0 && newPixelsAreaSize > GetAllocationLimit()))
                {
                    throw new System.OutOfMemoryException();
                }

                pixels = new int[(int)newPixelsAreaSize];
            }
            catch (System.OutOfMemoryException)
            {
                if (newBoundsHeight > 1)
                {
                    newBoundsHeight = newBoundsHeight / reductionBase;

                    if (newBoundsHeight <= 1)
                    {
                        newBoundsHeight = 1;
                        reductionBase = 1;
                    }
                }
                else if (newBoundsWidth > 1)
                {
                    newBoundsWidth = newBoundsWidth / reductionBase;

                    if (newBoundsWidth < 1)
                    {
                        newBoundsWidth = 1;
                    }
                }
                else
                {
                    throw;
                }

                reductionBase = reductionBase << 1;
            }
        }

        return new PixelBlock(new Rectangle(bounds.Location, new Size(newBoundsWidth, newBoundsHeight)), pixels);
    }
}
