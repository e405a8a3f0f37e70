/*
 * Accumulates, over repeated Process calls, how many pixels fall to each entry of a colour
 * palette. Pixels go through Histogram565.BuildHistogram, each non-empty bin is unpacked to a
 * colour and mapped to its nearest palette entry, and the counts are added into the histogram
 * field. The static FindBestPaletteIndex takes such a bin histogram and picks the entry with the
 * lowest cost.
 */
using System;
using SelneNo;

internal sealed class PaletteHistogramLoader : IArgbPixelLoader, IPartialArgb32PixelLoader
{
    private readonly IColorPalette palette;
    /// <summary>
    /// One running count per palette entry, indexed like the palette.
    /// </summary>
    private readonly int[] histogram;

    public PaletteHistogramLoader(IColorPalette palette)
    {
        ExceptionHelper.RequireNotNull(palette, StringDecoder.DecodeString(312528401), null);
        this.palette = palette;
        this.histogram = new int[palette.EntriesCount];
    }

    public int[] ReadArgbRow()
    {
        // Returns a copy, so callers cannot change the running counts.
        return (int[])this.histogram.Clone();
    }

    /// <summary>
    /// Each non-empty bin charges its count times the squared distance to the closest entry other
    /// than its nearest one to that nearest entry; the entry with the lowest total is returned. The
    /// palette needs 2 to 256 entries, so another entry always exists.
    /// </summary>
    public static int FindBestPaletteIndex(int[] histogram, IColorPalette palette)
    {
        ArrayChecker.CheckNotNull(histogram);
        if (palette.EntriesCount < 2 || palette.EntriesCount > 256)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312528419));
        }

        int duplicateIndex;
        // A palette with repeated colours returns the index of a repeat without looking at the
        // histogram.
        if (TryFindDuplicateColor(palette, out duplicateIndex))
        {
            return duplicateIndex;
        }

        long[] costs = new long[palette.EntriesCount];
        for (int bin = 0; bin < histogram.Length; bin++)
        {
            int count = histogram[bin];
            if (count != 0)
            {
                int color = Histogram565.Unpack565(bin);
                int nearest = palette.GetNearestColorIndex(color);
                long minDistance = long.MaxValue;
                for (int entry = 0; entry < palette.EntriesCount; entry++)
                {
                    if (entry != nearest)
                    {
                        int entryColor = palette.GetArgb32Color(entry);
                        long distance = GetDistanceSquared(color, entryColor);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                        }
                    }
                }

                // Example: 10 pixels whose next-closest entry differs by 20 in red alone add 10 *
                // 400 = 4000; the product is computed as long.
                costs[nearest] += count * minDistance;
            }
        }

        // Strict less-than keeps the first index among equal costs; an entry that no bin maps to
        // has cost 0, the lowest possible.
        int best = 0;
        for (int i = 1; i < costs.Length; i++)
        {
            if (costs[i] < costs[best])
            {
                best = i;
            }
        }

        return best;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        int[] counts = ComputeHistogram(pixels, this.palette);
        for (int i = 0; i < counts.Length; i++)
        {
            this.histogram[i] += counts[i];
        }
    }

    private static int[] ComputeHistogram(int[] pixels, IColorPalette palette)
    {
        int[] colorHistogram = Histogram565.BuildHistogram(pixels);
        return MapToPalette(colorHistogram, palette);
    }

    private static int[] MapToPalette(int[] colorHistogram, IColorPalette palette)
    {
        // The bin histogram must have exactly 65535 bins and the palette at most 256 entries, or
        // ArgumentException is thrown.
        if (colorHistogram.Length != 65535 || palette.EntriesCount > 256)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312529369));
        }

        int[] counts = new int[palette.EntriesCount];
        for (int bin = 0; bin < colorHistogram.Length; bin++)
        {
            int count = colorHistogram[bin];
            if (count != 0)
            {
                int color = Histogram565.Unpack565(bin);
                int index = palette.GetNearestColorIndex(color);
                counts[index] += count;
            }
        }

        return counts;
    }

    private static bool TryFindDuplicateColor(IColorPalette palette, out int index)
    {
        // Later matches overwrite index, so the result is the last repeat found in scan order: for
        // colours A, B, A, B it is 3.
        index = -1;
        for (int i = 0; i < palette.EntriesCount; i++)
        {
            int color = palette.GetArgb32Color(i);
            for (int j = i + 1; j < palette.EntriesCount; j++)
            {
                if (color == palette.GetArgb32Color(j))
                {
                    index = j;
                }
            }
        }

        return index >= 0;
    }

    /// <summary>
    /// Compares red, green and blue only; the alpha byte is left out. Black against pure red gives
    /// 255 * 255 = 65025.
    /// </summary>
    private static int GetDistanceSquared(int first, int second)
    {
        int red1 = first >> 16 & 255;
        int green1 = first >> 8 & 255;
        int blue1 = first & 255;
        int red2 = second >> 16 & 255;
        int green2 = second >> 8 & 255;
        int blue2 = second & 255;
        int red = red1 - red2;
        int green = green1 - green2;
        int blue = blue1 - blue2;
        return red * red + green * green + blue * blue;
    }
}
