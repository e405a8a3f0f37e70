/// <summary>
/// Reads a bitmap info header from the source, then the color table that follows it, and builds a
/// pixel reader and a RasterImage from both. It then attaches the image to the reader as its
/// surface and applies the requested feature, if the options carry one.
/// </summary>
internal sealed class ImageLoader : FileReaderBase
{
    public ImageLoader()
    {
    }

    public BindingSource LoadImage(ByteSource source, DecodeOptions options)
    {
        BitmapInfoHeader header = new BitmapInfoHeader();
        header.Read(source);

        ColorPalette3 colorMap = ImageLoader.ReadPalette(source, header);
        BitmapCodecBase reader = BitmapReaderFactory.CreateReader(source, new BitmapInfoHeader(header), ArgbPixelBuffer.FromPalette(colorMap), options);
        RasterImage image = RasterImage.Create(header, colorMap, reader);
        reader.SetSurface(image);
        if (options != null && options.Feature != null)
        {
            image.SupportsFeature(options.Feature);
        }

        return image;
    }

    private static ColorPalette3 ReadPalette(ByteSource source, BitmapInfoHeader info)
    {
        BitmapHeaderBase file = info.GetHeader();
        int bitCount = file.GetBitCount();
        // With no used-color count and a compression other than that constant, images with 0 or
        // more than 8 bits per pixel get no color table.
        if (file.GetColorsUsed() == 0u && file.GetCompression() != 827611204u)
        {
            if (bitCount == 0 || bitCount > 8)
            {
                return null;
            }
        }

        ColorPalette3 result = null;
        // The table starts after the 14-byte file header, the info header and any masks.
        int paletteOffset = 14 + info.GetMasks().GetLength() + (int)((FileHeader3)file).GetHeaderSize();

        // A 12-byte header uses 3-byte entries; any other size uses 4.
        int entrySize = ((((FileHeader3)file).GetHeaderSize() != 12u) ? 4 : 3);
        // Counts the entries that fit before the pixel data. Example: pixel data at 1078 with the
        // table at 54 gives (1078 − 54) / 4 = 256.
        int entryCount = (int)(((long)(ulong)info.GetPixelDataOffset() - paletteOffset) / entrySize);
        // Caps the count at 2^bitCount for 1 to 8 bits, otherwise at 256.
        int maxEntries = (bitCount >= 1 && bitCount <= 8) ? (1 << bitCount) : 256;
        if (entryCount > maxEntries)
        {
            entryCount = maxEntries;
        }

        if (entryCount > 0)
        {
            int[] array = new int[entryCount];
            source.Seek(paletteOffset, SeekMode.Begin);
            byte[] entry = new byte[entrySize];
            for (int i = 0; i < entryCount; i++)
            {
                source.Read(entry);
                // Entry bytes are blue, green, red; alpha is forced to opaque.
                array[i] = -16777216 | (entry[2] << 16) | (entry[1] << 8) | entry[0];
            }

            result = new ArgbPixelBuffer(array);
        }
        else if (bitCount == 1)
        {
            result = EmptyColorTable.Create();
        }

        return result;
    }
}
