/*
 * Builds a chain of ARGB rasters, each half the width and height of the one before, by averaging
 * 2x2 pixel blocks, and picks a level for a drawing scale below 1. The source itself is not
 * stored, so list entry 0 is the first halving.
 */
using System;
using System.Collections.Generic;

internal sealed class MipmapChain
{
  private readonly List<PixelRaster> levels;

  private MipmapChain(List<PixelRaster> levels) => this.levels = levels;

  public static MipmapChain Build(PixelRaster source)
  {
    int width = source.GetWidth();
    int height = source.GetHeight();
    int levelCount = 0;
    // Counts halvings until either side reaches 0; an 8x5 source gives 4x2 and 2x1, so two levels,
    // and a source 1 pixel wide or high yields null.
    while (true)
    {
      width >>= 1;
      height >>= 1;
      if (width == 0 || height == 0)
        break;
      ++levelCount;
    }
    if (levelCount == 0)
      return null;
    width = source.GetWidth();
    height = source.GetHeight();
    PixelRaster previous = source;
    List<PixelRaster> chain = new List<PixelRaster>();
    for (int level = 0; level < levelCount; ++level)
    {
      width >>= 1;
      height >>= 1;
      PixelRaster current = new PixelRaster(width, height, PixelFormat4.Argb32);
      for (int y = 0; y < height; ++y)
      {
        for (int x = 0; x < width; ++x)
          MipmapChain.DownsamplePixel(current, x, y, previous);
      }
      chain.Add(current);
      previous = current;
    }
    return new MipmapChain(chain);
  }

  public bool TryGetLevel(float scale, out PixelRaster level)
  {
    level = null;
    if (scale >= 1f)
      return false;
    // The upper 16 bits of ComputeLevel select the level; 0 means use the source, values past the
    // chain are clamped to the smallest raster, and level n sits at list index n-1.
    int index = MipmapChain.ComputeLevel(scale) >> 16;
    if (index <= 0)
      return false;
    if (index > this.levels.Count)
      index = this.levels.Count;
    level = this.levels[index - 1];
    return true;
  }

  private static int ComputeLevel(float scale)
  {
    int fixedValue = Math.Abs(MathUtil2.ToFixed(1f / scale));
    if (fixedValue < 65536)
      return 0;
    int leadingZeros = MathUtil2.CountLeadingZeros(fixedValue);
    return (int) (MathUtil2.IntToFixed(15 - leadingZeros) + (long) ((uint) (fixedValue << (leadingZeros + 1)) >> 16));
  }

  private static void DownsamplePixel(PixelRaster target, int x, int y, PixelRaster source)
  {
    x <<= 1;
    y <<= 1;
    int[] pixels = source.GetIndices();
    int index = source.ComputeIndex(x, y);
    int rowStart = index;
    uint pixel = (uint) pixels[index];
    // The masks split the pixel into two lanes of alternating bytes, each channel getting 16 bits,
    // so the sum of four 8-bit values, at most 1020, never carries into the next channel.
    uint highSum = pixel >> 8 & 16711935u;
    uint lowSum = pixel & 16711935u;
    // On the last column or row the edge pixel is read again instead of stepping past the raster.
    if (x < source.GetWidth() - 1)
      ++index;
    pixel = (uint) pixels[index];
    highSum += pixel >> 8 & 16711935u;
    lowSum += pixel & 16711935u;
    index = rowStart;
    if (y < source.GetHeight() - 1)
      index += source.GetDegree();
    pixel = (uint) pixels[index];
    highSum += pixel >> 8 & 16711935u;
    lowSum += pixel & 16711935u;
    if (x < source.GetWidth() - 1)
      ++index;
    pixel = (uint) pixels[index];
    highSum += pixel >> 8 & 16711935u;
    lowSum += pixel & 16711935u;
    int[] targetPixels = target.GetIndices();
    int targetIndex = target.ComputeIndex(x >> 1, y >> 1);
    // Shifting the low lanes right by 2 and the high lanes left by 6 divides each channel sum by 4
    // and returns the high lanes to their byte positions.
    targetPixels[targetIndex] = (int) (lowSum >> 2 & 16711935u) | (int) (highSum << 6) & -16711936;
  }
}
