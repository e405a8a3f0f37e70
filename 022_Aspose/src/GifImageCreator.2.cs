using global::System.IO;
using global::System.Linq;
using Aspose.PSD;

/// <summary>
/// Represents the factory class which creates a <see cref="global::Aspose.PSD.Image"/> instance from a stream.
/// </summary>
internal sealed class GifImageCreator : global::Aspose.PSD.IImageCreator
{
    public GifImageCreator()
    {

    }

    /// <summary>
    /// Creates the image from the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    /// <param name="width">Image width in pixels.</param>
    /// <param name="height">Image height in pixels.</param>
    /// <returns>Image created based on the incoming options</returns>
    public global::Aspose.PSD.Image Create( StreamContainer stream, global::Aspose.PSD.ImageOptionsBase options, int width, int height )
    {
        global::Aspose.PSD.Image image = null;
        var gifOptions = options as global::Aspose.PSD.ImageOptions.GifOptions;
        if (gifOptions != null)
        {
            var pal = gifOptions.Palette;
            var paletteSorted = false;
            if (pal == null)
            {
                pal = global::Aspose.PSD.ColorPaletteHelper.Create8Bit();
            }
            else
            {
                paletteSorted = gifOptions.IsPaletteSorted;
            }

            var nbPaletteEntries = pal.EntriesCount;
            var gifOptionsHeader = GifHeader.BuildPackedFields(
                nbPaletteEntries,
                true,
                paletteSorted,
                gifOptions.ColorResolution);

            // Width and height are cast to ushort, so values above 65535 wrap.
            var header = new GifHeader((ushort)width, (ushort)height, gifOptionsHeader, gifOptions.BackgroundColorIndex, gifOptions.PixelAspectRatio);
            
            // The specification implicitly requires nbPaletteEntries = 2^n.
            if (header.GetColorTableSize() != nbPaletteEntries && nbPaletteEntries > 0)
            {
                throw new global::Aspose.PSD.CoreExceptions.ImageFormats.GifImageException(StringTable.DecodeString(2109631959));
            }

            // Smallest bit count whose power of two holds the palette, at least 1 and capped at 8.
            // For example, 256 entries give 8 and 3 entries give 2.
            var nbPaletteBits = 1;
            nbPaletteEntries = 2;
            while (nbPaletteEntries < pal.EntriesCount)
            {
                nbPaletteEntries <<= 1;
                ++nbPaletteBits;
            }

            if (nbPaletteBits > 8)
            {
                nbPaletteBits = 8;
            }

            // The frame has no local palette, so it uses the global one.
            var id = new GifImage(0, 0, (ushort) width, (ushort) height, (global::Aspose.PSD.IColorPalette)null, false, gifOptions.Interlaced, (byte) nbPaletteBits);
            image = GifImage2.Create(header, new IStreamSaver[] { id }, pal, gifOptions.HasTrailer, id);
        }

        return image;
    }
}
