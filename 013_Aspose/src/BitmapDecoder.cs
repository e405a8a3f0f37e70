/*
 * Decodes a bitmap from a data source by parsing the header layout, reading any color table, and
 * handing both to a pixel reader that fills the resulting image. The palette is read before the
 * reader and image are built, since both take it. Load options, when given, are applied last.
 */
using System;

sealed class BitmapDecoder : IDecoder
{
    public BitmapDecoder() : base() { }

    public RasterImage2 Decode(DataSource source, ConfigBase options)
    {
        Layout layout = new Layout();
        layout.d(source);
        ColorProfile2 palette = BitmapDecoder.ReadPalette(source, layout);
        // The reader receives a new Layout built from the parsed one, not the same instance.
        PixelReader reader = PixelDecoderFactory.Create(source, new Layout(layout), ArrayPalette.d(palette), options);
        BmpImage image = BmpImage.d(layout, palette, reader);
        reader.d(image);
        if (options != null && options.B != null)
            image.ApplyLoadOptions(options.B);
        return image;
    }

    private static ColorProfile2 ReadPalette(DataSource source, Layout layout)
    {
        DataFormat header = layout.nne();
        int index;
        int bitCount = header.iky();
        int colorCount;

        // Only in this case does a bit count of 0 or above 8 mean no palette.
        if ((header.c() == 0) && (header.d() != 0x31545844u))
        {
            if (bitCount == 0 || bitCount > 8)
                return null;
        }

        ColorProfile2 palette = null;
        byte[] entry;

        // The table begins after a 14-byte block, the size from layout.d(), and the header's own
        // size.
        int needSize = 14 + layout.d().d() + (int)((ReaderBase)header).d();
        int entrySize;
        int[] colors;

        int offset = needSize;
        entrySize = ((ReaderBase)header).d() == 12 ? 3 : 4;
        // For example, 1078 minus 54 over 4 gives 256 entries, then capped at 2^bitCount (16 for 4
        // bits). A negative result yields no table.
        colorCount = (int)Math.Min(((long)layout.v() - needSize) / entrySize, (long)int.MaxValue);
        int maxColors = (bitCount >= 1 && bitCount <= 8) ? (1 << bitCount) : 256;
        if (colorCount > maxColors)
            colorCount = maxColors;

        if (colorCount > 0)
        {
            colors = new int[colorCount];

            source.oziFd((long)offset, SeekMode.Begin);
            entry = new byte[entrySize];
            for (index = 0; index < colorCount; index++)
            {
                source.oziFd(entry);
                // Entry bytes are blue, green, red. Alpha is forced opaque and any fourth byte is
                // ignored.
                colors[index] = unchecked((int)0xFF000000) | ((entry[2] & 0xFF) << 16) | ((entry[1] & 0xFF) << 8) | (entry[0] & 0xFF);
            }

            palette = new ArrayPalette(colors);
        }
        else if (bitCount == 1)
            palette = ColorTransforms.d();
        return palette;
    }
}
