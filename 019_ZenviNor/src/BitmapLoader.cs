/// <summary>
/// Loads a BMP-style raster. ReadShape parses the header and builds the colour table from the bytes
/// between the headers and the pixel data. It then gives a DecoderFactory3 renderer its own copies
/// of header and palette before tying image and renderer together.
/// </summary>
internal sealed class BitmapLoader : IShapeReader
{
    public CadRasterImage2 ReadShape(ZenviNor.StreamContainer stream, EntityAppearance appearance)
    {
        BmpImageHeader header = new BmpImageHeader();
        header.Read(stream);
        ZenviNor.IColorPalette palette = ReadPalette(stream, header);
        BitmapRenderer renderer = DecoderFactory3.Create(stream, new BmpImageHeader(header), ZenviNor.ColorPalette.CopyPalette(palette), appearance);
        BmpImage image = BmpImage.FromHeader(header, palette, renderer);
        // Links the renderer back to the image it decodes into; the image can only be built after
        // the renderer, since FromHeader takes it.
        renderer.SetSurface(image);
        if (appearance != null && appearance.GetTag() != null)
            image.SetUserData(appearance.GetTag());
        return image;
    }

    private static ZenviNor.IColorPalette ReadPalette(ZenviNor.StreamContainer stream, BmpImageHeader header)
    {
        ExtendedHeaderBlock info = header.GetInfoHeader();
        int bitCount = info.GetHeightCode();
        if (info.GetChecksum2() == 0u && info.GetFlags() != 827611204u && (bitCount == 0 || bitCount > 8))
            return null;

        ZenviNor.IColorPalette palette = null;
        // The palette follows the 14-byte file header, the extra length and GetChecksum bytes;
        // e.g. 14 + 0 + 40 = 54, and a pixel offset of 1078 then leaves 1024 bytes, or 256
        // four-byte entries.
        int paletteOffset = 14 + header.GetFileHeader().GetExtraLength() + (int)info.GetChecksum();
        int entrySize = info.GetChecksum() == 12u ? 3 : 4;
        long paletteLength = System.Math.Min((long)header.GetPixelDataOffset() - paletteOffset, stream.Length - paletteOffset);
        int count = (int)(paletteLength / entrySize);
        if (count > 0)
        {
            int[] colors = new int[count];
            stream.Seek(paletteOffset, ZenviNor.SeekOrigin.Begin);
            byte[] entry = new byte[entrySize];
            for (int i = 0; i < count; i++)
            {
                stream.Read(entry);
                // Entries are stored blue, green, red; the top-byte mask forces alpha to 255.
                colors[i] = -16777216 | entry[2] << 16 | entry[1] << 8 | entry[0];
            }
            palette = new ZenviNor.ColorPalette(colors);
        }
        else if (bitCount == 1)
        {
            palette = PaletteFactory3.CreateStandard16Palette();
        }

        return palette;
    }
}
