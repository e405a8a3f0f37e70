/*
 * Expands one-bit-per-pixel bitmap rows into ARGB32 pixels by looking up each bit in the image
 * palette, and refuses to run when there is no palette.
 */
using System;
using SelneNo;

/// <summary>
/// Converts one bit per pixel bitmap rows to ARGB32 pixels.
/// </summary>
internal sealed class MonochromeRowLoader : BmpRasterImage
{
    public MonochromeRowLoader(BmpImageHeader header, StreamContainer stream, IColorPalette palette, LoadOptions loadOptions)
        : base(header, stream, palette, loadOptions)
    {
    }

    public override void ConvertToArgb32(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        if (this.GetPalette() == null)
        {
            throw new NotSupportedException(StringTable.GetString(1522916454));
        }

        for (int row = 0; row < rectangle.Height; row++)
        {
            int pixelRowStart = rectangle.Width * row;
            int dataRowStart = stride * row;
            // Each data row is taken to begin at the byte that holds the rectangle's first pixel,
            // so bits are counted from X mod 8 within that byte.
            int bitOffset = rectangle.X % 8;
            for (int column = 0; column < rectangle.Width; column++)
            {
                int byteIndex = dataRowStart + (column + bitOffset) / 8;
                // Bits are read most significant first. With X = 3, column 0 reads byte 0 at shift
                // 4, while column 5 gives 7 - 5 - 3 = -1, which wraps to shift 7 in byte 1.
                int shift = 7 - column % 8 - bitOffset;
                if (shift < 0)
                {
                    shift += 8;
                }

                int colorIndex = (data[byteIndex] >> shift) & 1;
                pixels[pixelRowStart + column] = this.GetPalette().GetArgb32Color(colorIndex);
            }
        }
    }
}
