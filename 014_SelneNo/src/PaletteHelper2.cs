using System;

using SelneNo;

[Api]
internal static class PaletteHelper2
{
    /// <summary>
    /// Gets the index of nearest color in the specified palette for the specified color.
    /// </summary>
    /// <param name="palette">The color palette.</param>
    /// <param name="argb32Color">The ARGB32 color.</param>
    /// <param name="enforceOpaqueAlpha">if set to <c>true</c> the last palette entry holding the same color is returned.</param>
    /// <returns>Index of the color.</returns>
    [Api]
    public static int FindNearestIndex(IColorPalette palette, int argb32Color, bool enforceOpaqueAlpha)
    {
        // Called only for its checks. It throws ArgumentOutOfRangeException unless the entry count
        // is a power of two from 2 to 256.
        GetBitDepth(palette.EntriesCount, out _);
        var index = palette.GetNearestColorIndex(argb32Color);

        var index32Color = palette.GetArgb32Color(index);
        // Scans every later entry and keeps the last one whose ARGB value equals the nearest
        // match, so duplicate colors resolve to the highest index.
        if (enforceOpaqueAlpha)
        {
            for (var j = index + 1; j < palette.EntriesCount; ++j)
            {
                if (index32Color == palette.GetArgb32Color(j))
                {
                    index = j;
                }
            }
        }

        return index;
    }

    /// <summary>
    /// Determines whether the specified palette count is in the supported range.
    /// </summary>
    /// <param name="paletteCount">The palette count.</param>
    /// <returns><c>true</c> if the specified palette count is in range [2 - 256]; otherwise, <c>false</c>.</returns>
    [Api]
    public static bool IsValidEntryCount(int paletteCount)
    {
        // Both bounds are inclusive.
        return paletteCount >= 2 && paletteCount <= 256;
    }

    /// <summary>
    /// Determines whether the specified color palette has a supported entries count.
    /// </summary>
    /// <param name="colorPalette">The color palette.</param>
    /// <returns><c>true</c> if palette entries count is in range [2 - 256]; otherwise, <c>false</c>.</returns>
    [Api]
    public static bool IsValidPalette(IColorPalette colorPalette)
    {
        return colorPalette != null && IsValidEntryCount(colorPalette.EntriesCount);
    }

    /// <summary>
    /// Gets the minimal index bit count for the specified palette entry count.
    /// </summary>
    /// <param name="paletteCount">The palette count.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">if the specified <paramref name="paletteCount"/> is not a power of two</exception>
    [Api]
    public static void GetBitDepth(int paletteCount)
    {
        GetBitDepth(paletteCount, out _);
    }

    /// <summary>
    /// Gets the minimal index bit count for the specified palette entry count.
    /// </summary>
    /// <param name="paletteCount">The palette count.</param>
    /// <param name="ibc">The index bit count.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">if the specified <paramref name="paletteCount"/> is not a power of two</exception>
    [Api]
    public static void GetBitDepth(int paletteCount, out byte ibc)
    {
        EnsureValidEntryCount(paletteCount);
        // For example, 16 entries give 4.0, while 12 entries give about 3.58 and fail the
        // truncation check below.
        var ib = Math.Log(paletteCount, 2);

        if (Math.Truncate(ib) != ib)
            throw new ArgumentOutOfRangeException("paletteCount", "is not a power of two.");

        // ibc is log2 of the count minus one, so 2 entries give 0 and 256 give 7, which matches
        // the [0 - 7] range checked next.
        ib -= 1;
        ibc = (byte)ib;
        ValidateBitDepth(ibc);
    }

    /// <summary>
    /// Validates the specified index bit count.
    /// </summary>
    /// <param name="ibc">The index bit count.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">if the specified <paramref name="ibc"/> is not in range [0 - 7]</exception>
    [Api]
    public static void ValidateBitDepth(int ibc)
    {
        if (ibc < 0 || ibc > 7)
            throw new ArgumentOutOfRangeException("ibc", "is not in range of [0 - 7]");
    }

    /// <summary>
    /// Validates the specified index bit count.
    /// </summary>
    /// <param name="ibc">The index bit count.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">if the specified <paramref name="ibc"/> is not in range [0 - 7]</exception>
    [Api]
    public static void ValidateBitDepth(byte ibc)
    {
        ValidateBitDepth((int)ibc);
    }

    [Api]
    public static IColorPalette PadToPowerOfTwo(IColorPalette palette)
    {
        var size = palette.EntriesCount;
        EnsureValidEntryCount(size);
        // A palette whose size is already a power of two is returned as is. Otherwise, for example
        // with 5 entries, a new palette of size 8 is built.
        if (size >= 2 && size == GeometryHelper3.NextPowerOfTwo(size))
        {
            return palette;
        }

        return new ColorPalette(PadArgb32Entries(palette.Argb32Entries, size));
    }

    [Api]
    public static int[] GetPaddedArgb32Entries(IColorPalette source)
    {
        return PadArgb32Entries(source.Argb32Entries, source.EntriesCount);
    }

    [Api]
    public static int[] PadArgb32Entries(int[] sourceEntries, int expectedCount)
    {
        // Counts below 2 are raised to 2 before the range check, so 0 or 1 pass here.
        expectedCount = Math.Max(2, expectedCount);
        EnsureValidEntryCount(expectedCount);
        var retEntries = sourceEntries.Length;
        var expectedSize = GeometryHelper3.NextPowerOfTwo(expectedCount);
        // An array that already has at least the power-of-two size is returned as the same
        // instance, not a copy.
        if (retEntries >= expectedSize)
        {
            return sourceEntries;
        }

        // Array.Resize allocates a new array, so the caller's array is not changed when padding
        // happens.
        Array.Resize(ref sourceEntries, expectedSize);
        for (var i = retEntries; i < expectedSize; ++i)
        {
            // Each copy repeats the last source entry. With an empty source array this index is -1
            // and throws once the loop runs.
            sourceEntries[i] = sourceEntries[retEntries - 1];
        }

        return sourceEntries;
    }

    private static void EnsureValidEntryCount(int palette)
    {
        if (!IsValidEntryCount(palette))
        {
            throw new System.ArgumentOutOfRangeException("palette");
        }
    }
}
