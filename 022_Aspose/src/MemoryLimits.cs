/*
 * Allocates an int pixel buffer for a rectangle, shrinking the rectangle until the allocation fits
 * under int.MaxValue, the configured maximum and available memory. A maximum of zero means no
 * configured limit.
 */
using Aspose.PSD;
using System;

internal static class MemoryLimits
{
  public const string ClassGuid = "0e8177d3-a541-4151-bf7e-568473b1cc76";
  private static int maxBufferSize = 0;

  public static int GetMaxBufferSize() => MemoryLimits.maxBufferSize;

  public static void SetMaxBufferSize(int size) => MemoryLimits.maxBufferSize = size;

  public static RegionPixels AllocatePixels(Rectangle bounds)
  {
    int[] data = null;
    int divisor = 2;
    int width = bounds.Width;
    int height = bounds.Height;
    while (data == null)
    {
      try
      {
        long length = (long)width * height;
        if (length > int.MaxValue
            || (MemoryLimits.GetMaxBufferSize() > 0 && length > MemoryLimits.GetMaxBufferSize()))
          throw new OutOfMemoryException();
        data = new int[length];
      }
      catch (OutOfMemoryException)
      {
        // Height shrinks first, by growing divisors: 1000 becomes 500, 125, 15 and then 1. Divisor
        // then resets so width is halved, then quartered, and so on. Failing at 1 by 1 rethrows.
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
            width = 1;
        }
        else
          throw;
        divisor <<= 1;
      }
    }
    // The result keeps the requested location but may be smaller, so callers must read its size.
    return new RegionPixels(new Rectangle(bounds.Location, new Size(width, height)), data);
  }
}
