/*
 * Picks a BitmapRenderer for a bitmap header. It first rejects compressions it cannot handle, then
 * switches on bits per pixel. The palette-indexed depths 1, 4 and 8 receive the palette, while 16,
 * 24 and 32 decode direct color without it. Any other depth throws NotSupportedException with the
 * depth formatted into the message.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Bmp;

/// <summary>
/// Creates the bitmap decoder that matches the header's bit depth.
/// </summary>
internal static class DecoderFactory3
{
    public static BitmapRenderer Create(StreamContainer stream, BmpImageHeader header, IColorPalette palette, EntityAppearance appearance)
    {
        // Rgb, Bitfields, Rle8, Rle4, or any header whose IsCompressed returns true passes this
        // check. Anything else throws before the depth is looked at.
        if (header.GetCompression() != BitmapCompression.Rgb
            && header.GetCompression() != BitmapCompression.Bitfields
            && header.GetCompression() != BitmapCompression.Rle8
            && header.GetCompression() != BitmapCompression.Rle4
            && !header.IsCompressed())
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923695548));
        }

        BitmapRenderer renderer;
        switch (header.GetBitsPerPixel())
        {
            case 1:
                renderer = new OneBitPixelDecoder(header, stream, palette, appearance);
                break;
            case 4:
                renderer = new FourBitPixelDecoder(header, stream, palette, appearance);
                break;
            case 8:
                renderer = new IndexedPixelConverter(header, stream, palette, appearance);
                break;
            case 16:
                renderer = new Rgb16Decoder(header, stream, appearance);
                break;
            case 24:
                renderer = new Rgb24Decoder(header, stream, appearance);
                break;
            case 32:
                renderer = new Bgra32Converter(header, stream, appearance);
                break;
            default:
                // For example, a 2-bit header ends up here.
                throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923695590), header.GetBitsPerPixel()));
        }

        return renderer;
    }
}
