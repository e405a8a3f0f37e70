/*
 * Turns one-byte palette indices into 32-bit ARGB values through the image palette, throwing
 * NotSupportedException when there is no palette, and reports raw data as unavailable.
 */
using System;
using SelneNo;

internal sealed class IndexedPaletteImage : BmpRasterImage
{
    public IndexedPaletteImage(BmpImageHeader header, StreamContainer stream, IColorPalette palette, LoadOptions options) : base(header, stream, palette, options)
    {
    }

    public override bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    public override void ConvertToArgb32(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        if (GetPalette() == null)
        {
            throw new NotSupportedException(StringTable.GetString(1522916454));
        }

        int y, x;
        int index = 0;
        int offset;
        int width = rectangle.Width;
        int height = rectangle.Height;
        for (y = 0; y < height; y++)
        {
            // Rows start stride bytes apart, which skips row padding, while the output is packed
            // with no gaps; only the rectangle's width and height are used.
            offset = stride * y;
            for (x = 0; x < width; x++)
            {
                pixels[index++] = GetPalette().GetArgb32Color(data[offset++]);
            }
        }
    }
}
