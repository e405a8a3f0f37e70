/*
 * Keeps a rectangle's pixels as ints in row-major order. Every access maps (x, y) to an index; for
 * example, bounds at (10, 20) with width 100 send (12, 21) to 2 + 100 * 1 = 102. Writes outside
 * the array are ignored and reads there return 0.
 */
using System;
using Aspose.PSD;

/// <summary>
/// Stores the pixels of a rectangular area.
/// </summary>
internal sealed class PixelBuffer : IPixelAccessor
{
    private readonly Rectangle bounds;
    private readonly int length;
    private readonly int[] pixels;

    public PixelBuffer(Rectangle bounds)
    {
        this.bounds = bounds;
        pixels = new int[bounds.Width * bounds.Height];
        length = pixels.Length;
    }

    /// <summary>
    /// Copies row into the buffer from (x, y) onward, clipped to the array's ends, so a long row
    /// runs on into the following rows.
    /// </summary>
    public void ReadRow(int x, int y, int[] row)
    {
        int index = GetIndex(x, y);
        int start = Math.Max(index, 0);
        int end = Math.Min(index + row.Length, pixels.Length);
        if (start >= 0 && end >= 0 && start < length && end <= length)
        {
            Buffer.BlockCopy(row, (start - index) * 4, pixels, start * 4, (end - start) * 4);
        }
    }

    public void WritePixel(int x, int y, int value)
    {
        int index = GetIndex(x, y);
        // Only the linear index is checked, so an x past the right edge lands on the next row.
        if (index >= 0 && index < length)
        {
            pixels[index] = value;
        }
    }

    public int[] GetRegionPixels(Rectangle region)
    {
        int[] result = new int[region.Width * region.Height];
        for (int y = 0; y < region.Height; y++)
        {
            for (int x = 0; x < region.Width; x++)
            {
                result[x + y * region.Width] = GetPixel(region.Left + x, region.Top + y);
            }
        }

        return result;
    }

    public int GetPixel(int x, int y)
    {
        int index = GetIndex(x, y);
        if (index >= 0 && index < length)
        {
            return pixels[index];
        }

        return 0;
    }

    private int GetIndex(int x, int y)
    {
        return x - bounds.Left + bounds.Width * (y - bounds.Top);
    }
}
