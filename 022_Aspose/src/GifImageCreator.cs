/// <summary>
/// Builds a single-frame GIF image from GifOptions and returns null for any other options. It picks
/// a palette, builds the screen descriptor and checks its table size, works out the frame's bits
/// per pixel, then passes everything to the image factory.
/// </summary>
internal sealed class GifImageCreator : Aspose.PSD.IImageCreator
{
    public GifImageCreator()
    {
    }

    public Aspose.PSD.Image Create(Aspose.PSD.StreamContainer stream, Aspose.PSD.ImageOptionsBase options, int width, int height)
    {
        Aspose.PSD.ImageOptions.GifOptions gifOptions;
        int count;
        Aspose.PSD.IColorPalette palette;
        int bitsPerPixel;
        Aspose.PSD.Image image = null;
        gifOptions = options as Aspose.PSD.ImageOptions.GifOptions;
        if (gifOptions != null)
        {
            palette = gifOptions.Palette;
            bool isSorted = false;
            // Without a palette, the 8-bit default palette is used and counted as unsorted.
            if (palette == null)
            {
                palette = Aspose.PSD.ColorPaletteHelper.Create8Bit();
            }
            else
            {
                isSorted = gifOptions.IsPaletteSorted;
            }

            count = palette.EntriesCount;
            GifScreenDescriptor screenDescriptor;
            GifFrameBlock frameBlock;
            byte flags = GifScreenDescriptor.CreateFlags(count, true, isSorted, gifOptions.ColorResolution);
            // Width and height are cast to ushort, so values above 65535 wrap.
            screenDescriptor = new GifScreenDescriptor((ushort)width, (ushort)height, flags, gifOptions.BackgroundColorIndex, gifOptions.PixelAspectRatio);
            // Throws when the descriptor's color table size differs from the palette count; an
            // empty palette skips this check.
            if (screenDescriptor.GetColorTableEntryCount() != count && count > 0)
            {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.GifImageException(StringTable.GetString(1625574514));
            }

            // Finds the smallest power of two, at least 2, that holds all entries: 5 entries give
            // 8, so 3 bits; 300 entries give 512, so 9 bits, capped to 8.
            bitsPerPixel = 1;
            count = 2;
            while (count < palette.EntriesCount)
            {
                count <<= 1;
                bitsPerPixel++;
            }

            if (bitsPerPixel > 8)
            {
                bitsPerPixel = 8;
            }

            frameBlock = new GifFrameBlock((ushort)0, (ushort)0, (ushort)width, (ushort)height, null, false, gifOptions.Interlaced, (byte)bitsPerPixel);
            image = GifImageFactory.CreateImage(screenDescriptor, new GifBlock[] { frameBlock }, palette, gifOptions.HasTrailer, frameBlock);
        }

        return image;
    }
}
