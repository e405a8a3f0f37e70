/*
 * Replaces each pixel with the per-channel median of a square window around it and keeps the top
 * byte of the source pixel. The window width comes from the IndexHolder2 holder. It is checked in
 * the constructor, where it is also stored as the buffer height, and checked again on every filter
 * call. Results go into a new array that is wrapped in a ClipRegion5.
 */
using System;
using ZenviNor;

internal sealed class MedianFilter : PixelRowBuffer
{
    public MedianFilter(HolderBase holderBase) : base(holderBase)
    {
        IndexHolder2 indexHolder = holder as IndexHolder2;
        if (indexHolder == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923425360));
        }
        bufferHeight = indexHolder.GetValue();
    }
    public override ClipRegion5 CreateEmptyTile(Rectangle bounds)
    {
        return null;
    }
    public override ClipRegion5 ApplyMedianFilter(Rectangle bounds, int[] pixels, Rectangle destination, int left, int top)
    {
        IndexHolder2 indexHolder = holder as IndexHolder2;
        if (indexHolder == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923425360));
        }
        int size = indexHolder.GetValue();
        int[] source = pixels;
        int[] result = new int[pixels.Length];
        // Window offsets run from start to end-1. Size 3 gives offsets -1 to 1 and nine samples,
        // and size 4 gives offsets -2 to 1.
        int start = -(size / 2), end = start + size, windowArea = size * size;
        byte[] reds = new byte[windowArea], greens = new byte[windowArea], blues = new byte[windowArea];
        int count = 0;
        for (int x = 0; x < bounds.Width; x++)
        {
            for (int y = top; y < bounds.Height; y++)
            {
                // Zeroes the samples gathered for the previous pixel so that each window begins
                // empty.
                if (count > 0)
                {
                    Array.Clear(reds, 0, count);
                    Array.Clear(greens, 0, count);
                    Array.Clear(blues, 0, count);
                    count = 0;
                }
                for (int dx = start; dx < end; dx++)
                {
                    int column = x + dx;
                    // Samples outside the bounds are skipped rather than padded, so edge windows
                    // are smaller. With size 3, a corner pixel gathers only 4 samples.
                    if (column < 0 || column >= bounds.Width)
                    {
                        continue;
                    }
                    for (int dy = start; dy < end; dy++)
                    {
                        int row = y + dy;
                        if (row < 0 || row >= bounds.Height)
                        {
                            continue;
                        }
                        int pixel = source[row * bounds.Width + column];
                        reds[count] = (byte)(pixel >> 16);
                        greens[count] = (byte)(pixel >> 8);
                        blues[count] = (byte)pixel;
                        count++;
                    }
                }
                Array.Sort(reds, 0, count);
                Array.Sort(greens, 0, count);
                Array.Sort(blues, 0, count);
                // Takes the upper middle of the sorted samples. With 4 samples, middle is 2.
                int middle = count / 2;
                int index = (y - top) * bounds.Width + x;
                // The top eight bits come from the original pixel, and the lower three bytes come
                // from the channel medians.
                result[index] = (pixels[y * bounds.Width + x] >> 24 << 24) |
                    (reds[middle] << 16) |
                    (greens[middle] << 8) |
                    (blues[middle]);
            }
        }
        return new ClipRegion5(bounds, result);
    }
}
