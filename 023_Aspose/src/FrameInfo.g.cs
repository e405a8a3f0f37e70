using System;

static class FrameInfo
{
    public static ImageEncoderBase Create(ByteSource source, BitmapInfoHeader header, ColorPalette3 palette)
    {
        if (header.jjv() != 0 // not compressed
            && !header.jjx()
            && header.jjv() != ColorModel2.Bitfields // not BitField encoded BMP
            && !header.jkb())
        {
            throw new NotSupportedException(ResourceStrings.GetString(-1405868857));
        }

        ushort bits = header.jju();
        if (bits == 32)
        {
            return new StreamAdapter(header, source);
        }
        if (bits == 24)
        {
            return new RgbPixelPacker(header, source);
        }
        if (bits == 16)
        {
            return new Rgb15Converter(header, source);
        }
        if (bits == 8)
        {
            return new RleBitmapEncoder(header, source, palette);
        }
        if (bits == 4)
        {
            return new Rle4Encoder(header, source, palette);
        }
        if (bits == 1)
        {
            return new BitPackedRowWriter(header, source, palette);
        }

        throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405868918), (object)header.jju()));
    }
}
