/*
 * Picks the pixel reader for a BMP stream from its header. Unsupported compression is rejected
 * first; then the bits-per-pixel value selects one of six reader classes, and the palette is
 * passed only to the 1-, 4- and 8-bit readers.
 */
using System;
using ZenviNor.FileFormats.Bmp;

internal static class BitmapReaderFactory
{
    public static PackedBitmapBase CreateReader(ZenviNor.StreamContainer a, BmpImageHeader b, ZenviNor.IColorPalette c)
    {
        // A header passes when its compression is 0, run-length, Bitfields, or anything
        // IsCompressed reports true for. Any other header throws NotSupportedException before the
        // bit depth is looked at.
        if ((b.GetCompression() != 0 && !b.IsRunLengthCompressed()) && b.GetCompression() != BitmapCompression.Bitfields && !b.IsCompressed())
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923695147));
        }
        switch (b.GetBitsPerPixel())
        {
        case 1:
            return new PaletteDitherer(b, a, c);
        case 4:
            return new Bmp4BitPixelEncoder(b, a, c);
        case 24:
            return new RgbPixelWriter(b, a);
        case 8:
            return new IndexedBitmapWriter(b, a, c);
        case 16:
            return new Rgb555PixelWriter(b, a);
        case 32:
            return new PixelBytesWriter(b, a);
        // Any other depth, such as 2 or 64, throws with that depth formatted into the message.
        default:
            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923695590), b.GetBitsPerPixel()));
        }
    }
}
