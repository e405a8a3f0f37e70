/*
 * Collects the distinct RGB colors of loaded ARGB pixels and reduces them to a palette. Process
 * flattens each pixel to 24-bit RGB, blending partial transparency over black or over the
 * background color. It then marks that color in a map with one entry per RGB value and counts
 * first sightings. BuildPalette lists the marked colors in ascending order. It then copies them
 * directly or recursively splits them by distance into ranges whose averages become palette
 * entries. Process must see all pixels before BuildPalette, which uses only colors marked so far.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;

/// <summary>
/// Collects the distinct colors of the loaded pixels and reduces them to a palette.
/// </summary>
internal sealed class MedianCutQuantizer : IPartialArgb32PixelLoader, PixelLoaderBase3, IStridedPixelLoader
{
    private readonly int backgroundColor;
    private int colorCount;
    /// <summary>
    /// One byte per 24-bit RGB value, 2^24 entries; a nonzero byte means the color was seen, and
    /// colorCount equals the number of nonzero bytes.
    /// </summary>
    private readonly byte[] colorMap = new byte[16777216];
    /// <summary>
    /// Natural log of 2, used to turn Math.Log into a base-2 logarithm in BuildPalette.
    /// </summary>
    private readonly double log2 = Math.Log(2d);

    /// <summary>
    /// Initializes a new instance of the <see cref="MedianCutQuantizer"/> class.
    /// </summary>
    /// <param name="backgroundColor">The color that semi-transparent pixels are blended with.</param>
    public MedianCutQuantizer(Color backgroundColor)
    {
        // Kept as an ARGB int; a value of 0, transparent black, selects the blend-over-black path
        // in Process.
        this.backgroundColor = backgroundColor.ToArgb();
    }

    public int GetStride()
    {
        return 262144;
    }

    /// <summary>
    /// Builds the palette from the collected colors.
    /// </summary>
    /// <param name="paletteSize">The number of palette entries.</param>
    /// <returns>The palette entries as ARGB values.</returns>
    public int[] BuildPalette(int paletteSize)
    {
        // The cast truncates the base-2 log; e.g. 200 gives 7, since log2 200 is about 7.64.
        int depth = (int)(Math.Log((double)paletteSize) / this.log2);
        int index = 0;
        int[] colors = new int[this.colorCount];
        // Scanning the map in index order yields the colors in ascending RGB value.
        for (int color = 0; color < this.colorMap.Length; color++)
        {
            if (this.colorMap[color] > 0)
            {
                colors[index++] = color;
            }
        }

        int[] palette = new int[paletteSize];
        // When all colors fit, each is copied with alpha forced to 255 (-16777216 is 0xFF000000),
        // and unused entries stay 0.
        if (this.colorCount <= paletteSize)
        {
            for (int i = 0; i < this.colorCount; i++)
            {
                palette[i] = -16777216 | colors[i];
            }
        }
        else
        {
            int paletteIndex = 0;
            List<PixelRange> ranges = new List<PixelRange>();
            // Split produces 2^depth ranges, each averaged into one entry; with paletteSize 200
            // and depth 7 that fills 128 entries and leaves the rest 0.
            Split(colors, 0, this.colorCount, 0, depth, ranges);
            foreach (PixelRange range in ranges)
            {
                int red = 0;
                int green = 0;
                int blue = 0;
                for (int i = range.Start; i < range.End; i++)
                {
                    int color = colors[i];
                    red += color >> 16 & 255;
                    green += color >> 8 & 255;
                    blue += color & 255;
                }

                // colorCount exceeds paletteSize, which is at least the number of ranges, so every
                // range holds at least one color and count is never 0.
                int count = range.End - range.Start;
                red /= count;
                green /= count;
                blue /= count;
                // Averages are integer divisions and truncate; alpha is again forced to 255.
                palette[paletteIndex++] = -16777216 | red << 16 | green << 8 | blue;
            }
        }

        return palette;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        // Works on local copies of the count and map and writes the count back once at the end.
        int count = this.colorCount;
        byte[] map = this.colorMap;
        if (this.backgroundColor == 0)
        {
            foreach (int pixel in pixels)
            {
                int color = ToRgbOverBlack(pixel);
                if (map[color] == 0)
                {
                    map[color] = 1;
                    count++;
                }
            }
        }
        else
        {
            foreach (int pixel in pixels)
            {
                int color = ToRgbOverBackground(pixel, this.backgroundColor);
                if (map[color] == 0)
                {
                    map[color] = 1;
                    count++;
                }
            }
        }

        this.colorCount = count;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int ToRgbOverBlack(int argb)
    {
        // Opaque pixels keep their RGB and transparent ones become black; partial ones have each
        // channel combined with alpha by ScaleChannel.
        int alpha = argb >> 24 & 255;
        if (alpha == 255)
        {
            return argb & 16777215;
        }

        if (alpha == 0)
        {
            return 0;
        }

        int red = argb >> 16 & 255;
        int green = argb >> 8 & 255;
        int blue = argb & 255;
        red = PremultipliedArgbLoader.ScaleChannel(red, alpha);
        green = PremultipliedArgbLoader.ScaleChannel(green, alpha);
        blue = PremultipliedArgbLoader.ScaleChannel(blue, alpha);
        return red << 16 | green << 8 | blue;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int ToRgbOverBackground(int argb, int background)
    {
        int alpha = argb >> 24 & 255;
        if (alpha == 255)
        {
            return argb & 16777215;
        }

        // A fully transparent pixel maps to the background color.
        if (alpha == 0)
        {
            return background & 16777215;
        }

        int red = PremultipliedArgbLoader.ScaleChannel(argb >> 16 & 255, alpha);
        int green = PremultipliedArgbLoader.ScaleChannel(argb >> 8 & 255, alpha);
        int blue = PremultipliedArgbLoader.ScaleChannel(argb & 255, alpha);
        // The background is weighted by 255 - alpha, and the two weighted parts are summed per
        // channel.
        int inverseAlpha = 255 - alpha;
        int backgroundRed = PremultipliedArgbLoader.ScaleChannel(background >> 16 & 255, inverseAlpha);
        int backgroundGreen = PremultipliedArgbLoader.ScaleChannel(background >> 8 & 255, inverseAlpha);
        int backgroundBlue = PremultipliedArgbLoader.ScaleChannel(background & 255, inverseAlpha);
        red += backgroundRed;
        green += backgroundGreen;
        blue += backgroundBlue;
        return red << 16 | green << 8 | blue;
    }

    /// <summary>
    /// Reorders colors[start, end) by distance from the first color in the range, then halves the
    /// range at its midpoint and recurses. At level depth - 1 it emits both halves as ranges; e.g.
    /// depth 2 on 8 colors gives [0,2), [2,4), [4,6), [6,8).
    /// </summary>
    private static void Split(int[] colors, int start, int end, int level, int depth, List<PixelRange> ranges)
    {
        if (end - start > 1)
        {
            int pivot = colors[start];
            int pivotRed = pivot >> 16 & 255;
            int pivotGreen = pivot >> 8 & 255;
            int pivotBlue = pivot & 255;
            // The largest possible RGB distance is sqrt(3 * 255²), about 441.67, which the int
            // cast makes 441, so any real distance lowers this start value.
            int minDistance = 441;
            int maxDistance = 0;
            int count = 0;
            int[] distances = new int[end - start - 1];
            for (int i = start + 1; i < end; i++)
            {
                int color = colors[i];
                int deltaRed = (color >> 16 & 255) - pivotRed;
                int deltaGreen = (color >> 8 & 255) - pivotGreen;
                int deltaBlue = (color & 255) - pivotBlue;
                int distance = (int)Math.Sqrt((double)(deltaRed * deltaRed + deltaGreen * deltaGreen + deltaBlue * deltaBlue));
                distances[count++] = distance;
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                }

                if (distance < minDistance)
                {
                    minDistance = distance;
                }
            }

            // The pivot stays at start; only the colors after it are reordered.
            SortByDistance(distances, colors, start + 1, end, minDistance, maxDistance);
        }

        // Integer midpoint, e.g. start 0 and end 5 give 2, so the second half takes the extra
        // color.
        int middle = (end + start) / 2;
        if (level == depth - 1)
        {
            ranges.Add(new PixelRange { Start = start, End = middle });
            ranges.Add(new PixelRange { Start = middle, End = end });
            return;
        }

        Split(colors, start, middle, level + 1, depth, ranges);
        Split(colors, middle, end, level + 1, depth, ranges);
    }

    /// <summary>
    /// Bucket sort on integer distances, with one bucket per value from min to max. Buckets are
    /// filled in input order and read back in ascending distance, so colors with equal distances
    /// keep their relative order. distances is indexed relative to start.
    /// </summary>
    private static void SortByDistance(int[] distances, int[] colors, int start, int end, int minDistance, int maxDistance)
    {
        int length = end - start;
        if (length <= 2)
        {
            // Two colors need one compare and swap, and a single color needs nothing.
            if (length == 2 && distances[0] > distances[1])
            {
                int swap = colors[start];
                colors[start] = colors[start + 1];
                colors[start + 1] = swap;
            }

            return;
        }

        List<int>[] buckets = new List<int>[maxDistance - minDistance + 1];
        for (int i = start; i < end; i++)
        {
            int bucket = distances[i - start] - minDistance;
            if (buckets[bucket] != null)
            {
                buckets[bucket].Add(colors[i]);
            }
            else
            {
                buckets[bucket] = new List<int> { colors[i] };
            }
        }

        int index = start;
        for (int i = 0; i < buckets.Length; i++)
        {
            List<int> bucketColors = buckets[i];
            if (bucketColors != null)
            {
                for (int j = 0; j < bucketColors.Count; j++)
                {
                    colors[index++] = bucketColors[j];
                }
            }
        }
    }

    /// <summary>
    /// Half-open index range [Start, End) into the sorted colors array.
    /// </summary>
    private sealed class PixelRange
    {
        public int Start;
        public int End;
    }
}
