/*
 * Converts between a palette's entry count and its bits per index using two mirror-image tables
 * covering 2 to 256 entries and 1 to 8 bits. Only exact powers of two in that range are known. Any
 * other value makes the dictionary lookup throw KeyNotFoundException.
 */
using System.Collections.Generic;
using ZenviNor;

internal static class PaletteBitMap
{
    private static readonly Dictionary<int, int> bitDepthByEntries;
    private static readonly Dictionary<int, int> entriesByBitDepth;
    static PaletteBitMap()
    {
        bitDepthByEntries = new Dictionary<int, int>();
        bitDepthByEntries.Add(2, 1);
        bitDepthByEntries.Add(4, 2);
        bitDepthByEntries.Add(8, 3);
        bitDepthByEntries.Add(16, 4);
        bitDepthByEntries.Add(32, 5);
        bitDepthByEntries.Add(64, 6);
        bitDepthByEntries.Add(128, 7);
        bitDepthByEntries.Add(256, 8);
        entriesByBitDepth = new Dictionary<int, int>();
        entriesByBitDepth.Add(1, 2);
        entriesByBitDepth.Add(2, 4);
        entriesByBitDepth.Add(3, 8);
        entriesByBitDepth.Add(4, 16);
        entriesByBitDepth.Add(5, 32);
        entriesByBitDepth.Add(6, 64);
        entriesByBitDepth.Add(7, 128);
        entriesByBitDepth.Add(8, 256);
    }
    public static int GetPaletteBitDepth(ZenviNor.IColorPalette palette)
    {
        // A null palette yields 0. A palette with 16 entries yields 4, and one with 256 entries
        // yields 8.
        if (palette != null)
        {
            return bitDepthByEntries[palette.EntriesCount];
        }
        return 0;
    }
    /// <summary>
    /// Returns the entry count for a bit depth, so 3 gives 8 and 8 gives 256.
    /// </summary>
    public static int GetBitMask(int bitDepth)
    {
        return entriesByBitDepth[bitDepth];
    }
}
