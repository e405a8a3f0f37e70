/*
 * Builds a GIF raster image from an image that carries render settings, returning null for any
 * other image. It takes the settings' palette or a standard one, derives header flags and the
 * frame's bits per pixel from the palette size, and wraps a single full-size frame at the origin.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class GifFrameEncoder : IEntityFactory2
{
    public CadRasterImage2 Create(StreamContainer stream, ImageBase image, int width, int height)
    {
        RenderSettings8 settings;
        int entriesCount;
        ZenviNor.IColorPalette palette;
        int bitsPerPixel;
        CadRasterImage2 result = null;
        settings = image as RenderSettings8;
        if (settings != null)
        {
            palette = settings.GetColorPalette();
            // Stays false when the standard palette is used, so the enabled setting is read only
            // for a supplied palette.
            bool isEnabled = false;
            if (palette == null)
            {
                palette = PaletteFactory3.CreateStandard4Palette();
            }
            else
            {
                isEnabled = settings.GetIsEnabled();
            }

            entriesCount = palette.EntriesCount;
            GifHeader header;
            GifImage frame;
            byte packedFlags = GifHeader.ComputePackedFlags(entriesCount, true, isEnabled, settings.GetQuality());
            header = new GifHeader((ushort)width, (ushort)height, packedFlags, settings.GetFormat(), settings.GetCompression());
            // A header table size that differs from a non-empty palette's entry count throws.
            if (header.GetColorTableSize() != entriesCount && entriesCount > 0)
            {
                throw new GifImageException(ResourceStrings2.GetString(-923699706));
            }

            bitsPerPixel = 1;
            entriesCount = 2;
            // Finds the smallest power of two, at least 2, that holds all entries: 16 entries give
            // 4 bits, 17 give 5.
            while (entriesCount < palette.EntriesCount)
            {
                entriesCount <<= 1;
                bitsPerPixel++;
            }

            if (bitsPerPixel > 8)
            {
                bitsPerPixel = 8;
            }

            frame = new GifImage((ushort)0, (ushort)0, (ushort)width, (ushort)height, (ZenviNor.IColorPalette)null, false, settings.GetIsVisible(), (byte)bitsPerPixel);
            result = GifImage2.Create(header, new IStreamWriter[]{frame}, palette, settings.GetIsActive(), frame, settings.GetMaxValue(), settings);
        }

        return result;
    }
}
