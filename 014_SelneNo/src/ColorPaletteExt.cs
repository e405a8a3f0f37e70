/*
 * Static helpers that read an IColorPalette entry by entry as 32-bit ARGB integers through
 * EnumerateArgbColors, then count occurrences, count distinct colors, compare two palettes, or
 * check palette size against a bit depth. CountDistinctColors builds on CountColorOccurrences,
 * which builds on the enumerator, and nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static class ColorPaletteExt
{
    public static bool PaletteSupportsBitDepth(IColorPalette colorPalette, int bitsPerPixel)
    {
        // For example, 8 bits per pixel needs 256 entries; a null palette makes the lifted
        // comparison false.
        double colorsCount = Math.Pow(2, bitsPerPixel);
        return colorPalette?.EntriesCount >= colorsCount;
    }

    public static int CountDistinctColors(IColorPalette colors)
    {
        return CountColorOccurrences(colors).Count;
    }

    public static IDictionary<int, int> CountColorOccurrences(IColorPalette colors)
    {
        Dictionary<int, int> colorStatistics = new Dictionary<int, int>(colors.EntriesCount);
        foreach (int argb in EnumerateArgbColors(colors))
        {
            // A repeated color increments its count, so entries A, B, A give {A:2, B:1}.
            if (colorStatistics.TryGetValue(argb, out var currentColorCount))
            {
                colorStatistics[argb] = currentColorCount + 1;
                continue;
            }

            colorStatistics[argb] = 1;
        }

        return colorStatistics;
    }

    public static IEnumerable<int> EnumerateArgbColors(IColorPalette colors)
    {
        int count = colors.EntriesCount;
        // The count is read once and the loop is lazy, so each entry is fetched only when the
        // caller advances.
        for (int i = 0; i < count; i++)
        {
            int argb = colors.GetArgb32Color(i);
            yield return argb;
        }
    }

    public static bool ArePalettesEqual(IColorPalette palette1, IColorPalette palette2)
    {
        if (ReferenceEquals(palette1, palette2))
            return true;

        int palette1Length = palette1?.EntriesCount ?? 0;
        // After the reference check, a single null fails, and lengths must match before comparing
        // entries.
        if (palette1 == null || palette2 == null || palette1Length != palette2.EntriesCount)
        {
            return false;
        }

        bool arePaletteColorsEqual = true;
        // Stops at the first differing index; two empty palettes compare equal.
        for (int i = 0; i < palette1Length; i++)
        {
            arePaletteColorsEqual = palette1.GetArgb32Color(i) == palette2.GetArgb32Color(i);
            if (!arePaletteColorsEqual)
                break;
        }

        return arePaletteColorsEqual;
    }
}
