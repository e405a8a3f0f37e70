using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Copies pixel arrays while applying an alpha value chosen from the palette size.
/// </summary>
internal sealed class PixelArrayCopier
{
    /// <summary>
    /// Copies 32bppArgb pixels.
    /// </summary>
    /// <param name="source">The input pixels</param>
    /// <param name="sourceOffset">The offset to apply</param>
    /// <param name="destination">The resulting colors</param>
    /// <param name="destinationOffset">The resulting offset</param>
    /// <param name="count">number of colors to copy</param>
    /// <param name="palette">The palette</param>
    /// <returns>The number of converted colors.</returns>
    public static int CopyPixels(int[] source, int sourceOffset, int[] destination, int destinationOffset, int count, IColorPalette palette)
    {
        // The sums can overflow for very large offsets, and negative values are not checked.
        if (sourceOffset + count > source.Length || destinationOffset + count > destination.Length)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522778153));

        // Palettes with 16 entries or fewer get full opacity, 255; other palettes, and no palette
        // at all, get 255 * 3 / 4 = 191.25, which the byte cast truncates to 191.
        var mask = (byte)(palette != null && palette.EntriesCount <= 16 ? 0xFF : 255.0f * 3 / 4);

        return AlphaBlendPixelLoader.byes(source, sourceOffset, destination, destinationOffset, count, mask);
    }

    /// <summary>
    /// Copies 64bppArgb pixels.
    /// </summary>
    /// <param name="source">The input pixels</param>
    /// <param name="sourceOffset">The offset to apply</param>
    /// <param name="destination">The resulting colors</param>
    /// <param name="destinationOffset">The resulting offset</param>
    /// <param name="count">number of colors to copy</param>
    /// <param name="palette">The palette</param>
    /// <returns>The number of converted colors.</returns>
    public static int CopyPixels(long[] source, int sourceOffset, long[] destination, int destinationOffset, int count, IColorPalette palette)
    {
        if (sourceOffset + count > source.Length || destinationOffset + count > destination.Length)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522778130));

        // In the same way, the 64-bit path uses 65535, or 65535 * 3 / 4 = 49151.25, which
        // truncates to 49151.
        var mask = (ushort)(palette != null && palette.EntriesCount <= 16 ? 0xFFff : 65535.0f * 3 / 4);

        return AlphaBlendPixelLoader.byes(source, sourceOffset, destination, destinationOffset, count, mask);
    }

    /// <summary>
    /// Copies 32bppArgb pixels from a list in blocks.
    /// </summary>
    /// <param name="source">The input pixels</param>
    /// <param name="sourceOffset">The offset to apply</param>
    /// <param name="destination">The resulting colors</param>
    /// <param name="destinationOffset">The resulting offset</param>
    /// <param name="count">number of colors to copy</param>
    /// <param name="palette">The palette</param>
    /// <returns>The number of converted colors.</returns>
    public static int CopyPixels(IList<int> source, int sourceOffset, int[] destination, int destinationOffset, int count, IColorPalette palette)
    {
        // A plain int array skips the block copying.
        if (source is int[] array)
        {
            return CopyPixels(array, sourceOffset, destination, destinationOffset, count, palette);
        }

        var writeIndex = sourceOffset;
        var destOffset = destinationOffset;
        // The list is read in blocks of 1024 ints, so there is no need to copy it all into one
        // array.
        foreach (int[] block in ArrayCopier.ReadChunks(source, sourceOffset, count, 1024 /* 4KBytes per block*/))
        {
            //update new block
            CopyPixels(block, 0, destination, destOffset, block.Length, palette);

            //write block
            ArrayCopier.ymw(block, 0L, source, (long)writeIndex, (long)block.Length);

            //update index
            writeIndex += block.Length;
            destOffset += block.Length;
        }

        // This returns count rather than the sum of the block results.
        return count;
    }
}
