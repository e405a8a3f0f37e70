/*
 * Maps palette entry counts that are powers of two from 2 to 256 to bit depths 1 to 8, and back.
 * Both directions use fixed dictionaries built once in the static constructor.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal static class PaletteBitDepthMap
{
    private static readonly Dictionary<int, int> entryCountToBitDepth;
    private static readonly Dictionary<int, int> bitDepthToEntryCount;

    static PaletteBitDepthMap()
    {
        entryCountToBitDepth = new Dictionary<int, int>();
        entryCountToBitDepth.Add(2, 1);
        entryCountToBitDepth.Add(4, 2);
        entryCountToBitDepth.Add(8, 3);
        entryCountToBitDepth.Add(16, 4);
        entryCountToBitDepth.Add(32, 5);
        entryCountToBitDepth.Add(64, 6);
        entryCountToBitDepth.Add(128, 7);
        entryCountToBitDepth.Add(256, 8);

        bitDepthToEntryCount = new Dictionary<int, int>();
        bitDepthToEntryCount.Add(1, 2);
        bitDepthToEntryCount.Add(2, 4);
        bitDepthToEntryCount.Add(3, 8);
        bitDepthToEntryCount.Add(4, 16);
        bitDepthToEntryCount.Add(5, 32);
        bitDepthToEntryCount.Add(6, 64);
        bitDepthToEntryCount.Add(7, 128);
        bitDepthToEntryCount.Add(8, 256);
    }

    /// <summary>
    /// A null palette gives 0. A non-null palette whose EntriesCount is not one of the eight powers
    /// of two makes the lookup throw KeyNotFoundException. For example, 16 entries give 4, while 10
    /// entries throw.
    /// </summary>
    public static int GetPaletteBitDepth(IColorPalette palette)
    {
        if (palette != null)
        {
            return entryCountToBitDepth[palette.EntriesCount];
        }

        return 0;
    }

    /// <summary>
    /// A bit depth outside 1–8 throws KeyNotFoundException; 3, for example, gives 8.
    /// </summary>
    public static int BitDepthToEntryCount(int bitDepth)
    {
        return bitDepthToEntryCount[bitDepth];
    }
}
