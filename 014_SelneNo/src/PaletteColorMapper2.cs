/*
 * Maps each source color to its nearest palette index, writing one byte per pixel. Repeated
 * lookups are served from a cached palette.
 */
using System;
using SelneNo;

internal sealed class PaletteColorMapper2 : IBlockDecoder
{
    private readonly IColorPalette palette;
    private readonly CachedColorPalette paletteCache;

    internal PaletteColorMapper2(IColorPalette colorPalette)
    {
        if (colorPalette == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312971474));
        }

        this.palette = colorPalette;
        // The cached palette is built once per mapper and wraps the same palette that is stored.
        this.paletteCache = new CachedColorPalette(colorPalette, 262144, false);
    }

    public void DecodeBlock(
        int strideWidth,
        int[] sourceBuffer,
        int sourceIndex,
        int width,
        byte[] destinationBuffer,
        int destinationOffset,
        int destinationOffsetValue)
    {
        // Converts exactly width pixels, advancing the source and destination cursors together.
        for (int i = 0; i < width; i++)
        {
            // The cast keeps only the low 8 bits of the returned index.
            byte colorIndex = (byte)this.paletteCache.GetNearestColorIndex(sourceBuffer[sourceIndex++]);
            destinationBuffer[destinationOffset++] = colorIndex;
        }
    }
}
