/*
 * Packs each pixel of the intersected area into one bit of raw bitmap data, most significant bit
 * first. The bit is the low bit of the pixel's nearest color index in the cached palette.
 */
using System;
using Aspose.PSD;

/// <summary>Writes pixels as one bit palette indices.</summary>
internal sealed class IndexedBitmapWriter : ColorPaletteImage
{
    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="IndexedBitmapWriter" /> class.</summary>
    /// <param name="file">The file.</param>
    /// <param name="source">The source.</param>
    /// <param name="palette">The palette.</param>
    public IndexedBitmapWriter(BmpFile file, StreamContainer source, IColorPalette palette)
        : base(file, source, palette)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each row starts at byte bounds.EndByte * y. Its first pixel goes to bit bounds.StartBit, and
    /// later bytes start at bit 0. Bits are ORed into the existing bytes, so the target bits must
    /// already be zero. With width 10 and StartBit 3, the first byte takes 5 pixels and the next
    /// byte takes the other 5.
    /// </summary>
    protected override void WriteBitmapRow(
        byte[] rawPixelData,
        int[] pixelData,
        Rectangle intersection,
        ScanlineReaderBase.ScanlineBounds bounds)
    {
        var height = intersection.Height;
        var width = intersection.Width;

        for (var y = 0; y < height; y++)
        {
            var pixelIndex = width * y;
            var byteIndex = bounds.EndByte * y;
            var bitOffset = bounds.StartBit;
            var remaining = width;

            while (remaining > 0)
            {
                var count = Math.Min(remaining, 8 - bitOffset);
                var packed = rawPixelData[byteIndex];
                for (var x = 0; x < count; x++)
                {
                    var colorIndex = this.GetCachedPalette().GetNearestColorIndex(pixelData[pixelIndex++]);
                    // Masking with 1 keeps only the low bit of the index, and shifting by 7 -
                    // bitOffset puts offset 0 in the most significant bit.
                    packed |= (byte)((colorIndex & 1) << (7 - bitOffset));
                    bitOffset++;
                }

                remaining -= count;
                rawPixelData[byteIndex++] = packed;
                bitOffset = 0;
            }
        }
    }

    #endregion
}
