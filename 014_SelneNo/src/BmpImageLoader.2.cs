/*
 * Loads a BMP image. It reads the header, then the colour palette that sits between the headers
 * and the pixel data. Next it calls PluginInvoker.InvokeLoad with a new header built from the read
 * one and the palette passed through ColorPalette.CopyPalette. Finally it builds the BmpImage from
 * the header, palette and raster and points the raster back at that image.
 */
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal sealed class BmpImageLoader : IImageLoader
{
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        BmpImageHeader header = new BmpImageHeader();
        header.ReadFrom(stream);
        IColorPalette palette = ReadPalette(stream, header);
        BmpRasterImage rasterImage = PluginInvoker.InvokeLoad(stream, new BmpImageHeader(header), ColorPalette.CopyPalette(palette), loadOptions);
        BmpImage image = BmpImage.dket(header, palette, rasterImage);
        // The raster is linked back to its image only after BmpImage.dket has created that image.
        rasterImage.SetImage(image);
        // uqd is applied only when both loadOptions and its dqvr value are present.
        if (loadOptions != null && loadOptions.dqvr != null)
        {
            image.uqd(loadOptions.dqvr);
        }

        return image;
    }

    private static IColorPalette ReadPalette(StreamContainer stream, BmpImageHeader header)
    {
        BitmapInfoHeader infoHeader = header.GetInfoHeader();
        int bitsPerPixel = infoHeader.BitsPerPixel;
        // No palette is read when no colours are declared, the compression is not the listed
        // value, and the pixel depth is 0 or over 8 bits.
        if (infoHeader.BitmapColorsUsed == 0u && infoHeader.BitmapCompression != 827611204u)
        {
            if (bitsPerPixel == 0 || bitsPerPixel > 8)
            {
                return null;
            }
        }

        IColorPalette palette = null;
        int paletteOffset = 14 + header.GetFileHeader().dajb() + (int)infoHeader.HeaderSize;
        // A 12-byte info header stores palette entries as 3 bytes; every other header size uses 4.
        int entrySize = infoHeader.HeaderSize == 12u ? 3 : 4;
        // The colour count is the gap between palette and pixel data divided by the entry size;
        // with the palette at byte 54 and pixels at 1078 and 4-byte entries, that gives 256
        // colours.
        int colorCount = (int)((long)header.GetPixelDataOffset() - paletteOffset) / entrySize;
        if (colorCount > 0)
        {
            int[] colors = new int[colorCount];
            stream.Seek(paletteOffset, SeekOrigin.Begin);
            byte[] entry = new byte[entrySize];
            for (int i = 0; i < colorCount; i++)
            {
                stream.Read(entry);
                // Entries are stored blue, green, red; they are packed into an ARGB int with alpha
                // forced to 0xFF.
                colors[i] = -16777216 | entry[2] << 16 | entry[1] << 8 | entry[0];
            }

            palette = new ColorPalette(colors);
        }
        else if (bitsPerPixel == 1)
        {
            palette = ColorPaletteHelper.CreateMonochrome();
        }

        return palette;
    }
}
