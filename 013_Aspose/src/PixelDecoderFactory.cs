/// <summary>
/// Picks a pixel reader for a bitmap layout by bits per pixel, after checking that its encoding is
/// one the readers accept.
/// </summary>
internal static class PixelDecoderFactory
{
    public static PixelReader Create(DataSource source, Layout layout, ColorProfile2 profile, ConfigBase config)
    {
        // Only Rgb, Bitfields, Rle8 and Rle4 pass, unless the layout has an embedded image, which
        // skips the encoding check.
        if (((layout.GetEncoding() != BitmapEncoding.Rgb) && (layout.GetEncoding() != BitmapEncoding.Bitfields)) && (layout.GetEncoding() != BitmapEncoding.Rle8)
             && (layout.GetEncoding() != BitmapEncoding.Rle4) && !layout.HasEmbeddedImage())
        {
            throw new System.NotSupportedException(StringTable.Get(2013452438));
        }

        ushort bitsPerPixel = layout.GetBitsPerPixel();
        PixelReader reader;
        // 32, 24 and 16 bits are read without the color profile, while 8, 4 and 1 bits take it;
        // any other depth throws NotSupportedException naming the value.
        switch (bitsPerPixel)
        {
            case 0x20:
                reader = new Pixel32Reader(layout, source, config);
                break;
            case 0x18:
                reader = new Pixel24Reader(layout, source, config);
                break;
            case 0x10:
                reader = new Pixel16Reader(layout, source, config);
                break;
            case 8:
                reader = new Pixel8Reader(layout, source, profile, config);
                break;
            case 4:
                reader = new Pixel4Reader(layout, source, profile, config);
                break;
            case 1:
                reader = new Pixel1Reader(layout, source, profile, config);
                break;
            default:
                throw new System.NotSupportedException(System.String.Format(StringTable.Get(2013439820), layout.GetBitsPerPixel()));
        }

        return reader;
    }
}
