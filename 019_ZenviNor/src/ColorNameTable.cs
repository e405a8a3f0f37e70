/*
 * Builds a fixed map from color names, read from resource strings, to signed 32-bit values once in
 * the static constructor. TryGetColor returns false for a name that isn't in the map.
 */
using System.Collections.Generic;

internal static class ColorNameTable
{
    static ColorNameTable()
    {
        // Keys are ordered and matched by CaseInsensitiveComparer2. A null name throws from
        // SortedDictionary.
        ColorNameTable.colors = new SortedDictionary<string, int>(new CaseInsensitiveComparer2());
        ColorNameTable.FillColors();
    }

    public static bool TryGetColor(string color, out int rgb)
    {
        return ColorNameTable.colors.TryGetValue(color, out rgb);
    }

    private static void FillColors()
    {
        ColorNameTable.colors[ResourceStrings2.GetString(-923434344)] = -16777216;
        ColorNameTable.colors[ResourceStrings2.GetString(-923456987)] = -16776961;
        ColorNameTable.colors[ResourceStrings2.GetString(-923434388)] = -16711681;
        ColorNameTable.colors[ResourceStrings2.GetString(-923456717)] = -16744448;
        ColorNameTable.colors[ResourceStrings2.GetString(-923434383)] = -65281;
        ColorNameTable.colors[ResourceStrings2.GetString(-923456141)] = -65536;
        ColorNameTable.colors[ResourceStrings2.GetString(-923434429)] = -1;
        ColorNameTable.colors[ResourceStrings2.GetString(-923434409)] = -256;
    }

    private static readonly SortedDictionary<string, int> colors;
}
