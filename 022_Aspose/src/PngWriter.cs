/*
 * Writes a raster image, or a rectangle of it, as PNG. Save derives encoder settings from the
 * options and the image, then writes the signature and header chunks, then the pixel data, then an
 * end chunk, all through one big-endian stream. WriteHeaderChunks may change the shared settings
 * object, and WritePixelData reads it afterwards, so the order matters. Pixels come either from
 * the image's raw data in the target PNG format, or as ARGB rows passed through a per-color-type
 * converter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

static class PngWriter
{
    #region me1
    public static void Save(System.IO.Stream a, Aspose.PSD.RasterImage b, Aspose.PSD.ImageOptions.PngOptions c, Aspose.PSD.Rectangle g, bool k, string l)
    {
        PngEncoderSettings settings;
        // One settings object is shared by the header and pixel steps, so changes made while
        // writing headers reach the pixel writer.
        settings = CreateState(c, b, g);
        using (SynchronizedStream2 syncStream = new SynchronizedStream2(a))
        {
            BigEndianStream output;
            // Chunk writers use this big-endian view, since PNG stores multi-byte numbers most
            // significant byte first.
            output = new BigEndianStream(syncStream);
            WriteHeaderChunks(output, settings, l);
            // Pixel data follows all header chunks and is written through a ChunkedWriteStream
            // over the same output.
            WritePixelData(new ChunkedWriteStream(output), b, settings, g, k);
            mu endChunk;
            // The end chunk is written inside the using block, before the synchronized stream is
            // disposed.
            endChunk = new mu();
            endChunk.uma(output);
        }
    }
    #endregion

    #region me2
    public static PngEncoderSettings CreateState(Aspose.PSD.ImageOptions.PngOptions a, Aspose.PSD.RasterImage b, Aspose.PSD.Rectangle c)
    {
        a.aobv();

        PngEncoderSettings settings;
        settings = new PngEncoderSettings(a);
        // IsInterlaced records whether the image has a transparent color, and that color is stored
        // only then. It later decides whether transparency data is written and whether pixels get
        // color-key replacement.
        settings.IsInterlaced(b.HasTransparentColor);
        if (settings.IsInterlaced())
        {
            Aspose.PSD.Color transparentColor;
            transparentColor = b.TransparentColor;
            settings.TransparentColor(transparentColor);
        }

        // HasTransparency records whether the image has a background color, and that color is
        // stored only then. It later decides whether a background chunk is written.
        settings.HasTransparency(b.HasBackgroundColor);
        if (settings.HasTransparency())
        {
            Aspose.PSD.Color backgroundColor;
            backgroundColor = b.BackgroundColor;
            settings.BackgroundColor(backgroundColor);
        }

        settings.GammaValue((uint)c.Width);
        settings.TransparencyValue((uint)c.Height);
        return settings;
    }
    #endregion

    #region me3
    public static void WriteHeaderChunks(BigEndianStream a, PngEncoderSettings b, string c)
    {
        byte[] signature;
        // The signature and header chunk must lead the file, ahead of every optional chunk below.
        signature = PngSignatures.GetPngSignature();
        a.Write(signature, 0, signature.Length);
        PngHeaderChunk headerChunk;
        headerChunk = new PngHeaderChunk(b);
        headerChunk.uma(a);
        if (b.XmpData() != null)
        {
            StringRecord xmpChunk;
            xmpChunk = new StringRecord();
            xmpChunk.SetText(b.XmpData().avoq());
            xmpChunk.uma(a);
        }

        if (!string.IsNullOrEmpty(c))
        {
            DateTime modifyDate;
            // DateTime.Parse uses the current culture and throws FormatException for text it
            // cannot read; null or empty text writes no timestamp.
            modifyDate = DateTime.Parse(c);
            TimestampBlock timeChunk;
            timeChunk = new TimestampBlock();
            timeChunk.SetTimestamp(modifyDate);
            timeChunk.uma(a);
        }

        // Indexed images get their palette and per-entry alphas here, ahead of the background
        // data, because PNG requires the palette first.
        if (b.ColorType() == Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor)
        {
            WritePalette(a, b);
        }

        if (b.HasGamma())
        {
            ChunkHeader physChunk;
            physChunk = new ChunkHeader();
            // 39.3701 is inches per meter, so dots per inch become dots per meter: 72 gives
            // 2834.6, truncated to 2834.
            physChunk.Major((int)(b.HorizontalResolution() * 39.3701));
            physChunk.Minor((int)(b.VerticalResolution() * 39.3701));
            physChunk.Flags(1);
            physChunk.uma(a);
        }

        if (b.IsInterlaced())
        {
            // Only grayscale and truecolor images carry a single transparent color here; indexed
            // images take their alphas from the palette.
            if ((b.ColorType() == Aspose.PSD.FileFormats.Png.PngColorType.Grayscale) || (b.ColorType() == Aspose.PSD.FileFormats.Png.PngColorType.Truecolor))
            {
                ip transparencyChunk;
                transparencyChunk = new ip();
                byte[] transparencyData;
                transparencyData = null;
                Aspose.PSD.Color transparentColor;
                transparentColor = b.TransparentColor();
                int argb;
                argb = transparentColor.ToArgb();
                byte red;
                // Shifting the ARGB value and casting to byte picks each channel: 0xFF336699 gives
                // red 0x33, green 0x66, blue 0x99.
                red = (byte) (argb >> 16);
                byte green;
                green = (byte) (argb >> 8);
                byte blue;
                blue = (byte) argb;
                if (b.ColorType() == Aspose.PSD.FileFormats.Png.PngColorType.Grayscale)
                {
                    // A grayscale key is one 16-bit big-endian sample holding the channel average:
                    // red 200, green 100, blue 0 give 300 / 3 = 100, stored as {0, 100}.
                    transparencyData = new byte[2];
                    transparencyData[0] = 0;
                    transparencyData[1] = (byte) ((red + green + blue) / 3);
                }

                if (b.ColorType() == Aspose.PSD.FileFormats.Png.PngColorType.Truecolor)
                {
                    // Each channel becomes a 16-bit big-endian sample with its value in the low
                    // byte, so the result is {0, r, 0, g, 0, b}.
                    transparencyData = new byte[6];
                    transparencyData[1] = red;
                    transparencyData[3] = green;
                    transparencyData[5] = blue;
                }

                transparencyChunk.hte(transparencyData);
                transparencyChunk.uma(a);
            }
            else
            {
                // Clearing the flag on the shared settings makes WritePixelData skip color-key
                // replacement for the other color types.
                b.IsInterlaced(false);
            }
        }

        if (b.HasTransparency())
        {
            ChunkBase backgroundChunk;
            switch (b.ColorType())
            {
                case Aspose.PSD.FileFormats.Png.PngColorType.Grayscale:
                case Aspose.PSD.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                    HeaderBlock grayChunk;
                    grayChunk = new HeaderBlock();
                    Aspose.PSD.Color grayColor;
                    grayColor = b.BackgroundColor();
                    int grayArgb;
                    grayArgb = grayColor.ToArgb();
                    // Gray background uses the same integer average of the three channels, masked
                    // to 8 bits each.
                    grayChunk.SetVersion((ushort) (((grayArgb >> 16 & 255) + (grayArgb >> 8 & 255) + (grayArgb & 255)) / 3));
                    backgroundChunk = grayChunk;
                    break;
                case Aspose.PSD.FileFormats.Png.PngColorType.Truecolor:
                case Aspose.PSD.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                    fme colorChunk;
                    colorChunk = new fme();
                    Aspose.PSD.Color color;
                    color = b.BackgroundColor();
                    int colorArgb;
                    colorArgb = color.ToArgb();
                    colorChunk.ahml(colorArgb);
                    backgroundChunk = colorChunk;
                    break;
                case Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor:
                    eej indexChunk;
                    indexChunk = new eej();
                    Aspose.PSD.IColorPalette palette;
                    palette = b.Palette();
                    if (palette == null)
                        throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageFormats.PngImageException(StringTable.DecodeString(2109619902)));

                    Aspose.PSD.Color indexColor;
                    indexColor = b.BackgroundColor();
                    int indexArgb;
                    indexArgb = indexColor.ToArgb();
                    // The stored value is the index of the closest palette color, so the
                    // background need not be an exact palette entry.
                    indexChunk.acpu(palette.GetNearestColorIndex(indexArgb));
                    backgroundChunk = indexChunk;
                    break;
                default:
                    // Any color type outside the five handled above stops the write here.
                    throw new ArgumentOutOfRangeException(string.Format(StringTable.DecodeString(2109619911), b.ColorType()));
            }

            backgroundChunk.uma(a);
        }
    }
    #endregion

    #region me4
    public static void WritePixelData(System.IO.Stream a, Aspose.PSD.RasterImage b, PngEncoderSettings c, Aspose.PSD.Rectangle g, bool k)
    {
        RawDataPartialLoader loader;
        loader = new RawDataPartialLoader(a, c, k, ((Aspose.PSD.Image)b).jli());
        try
        {
            // Only the overlap of the image bounds and the requested rectangle is loaded; an empty
            // overlap loads nothing but still flushes below.
            Aspose.PSD.Rectangle area = Aspose.PSD.Rectangle.Intersect(b.Bounds, g);
            // The raw path asks the image for data already in the PNG pixel format, so no ARGB
            // conversion step is needed.
            if (b.IsRawDataAvailable && b.UseRawData)
            {
                Aspose.PSD.RawDataSettings rawSettings = new Aspose.PSD.RawDataSettings();

                switch (c.ColorType())
                {
                    case Aspose.PSD.FileFormats.Png.PngColorType.Grayscale:
                        rawSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.Grayscale;
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.Truecolor:
                        rawSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.Rgb24BppPng;
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor:
                        rawSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.RgbIndexed8Bpp;
                        rawSettings.ColorPalette = c.Palette();
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                        rawSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GrayscaleAlpha;
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                        rawSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.Rgba32Bpp;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Conversion, dithering and fallback behavior come from the image's own raw
                // settings.
                rawSettings.CustomColorConverter = b.RawDataSettings.CustomColorConverter;
                rawSettings.DitheringMethod = b.RawDataSettings.DitheringMethod;
                rawSettings.FallbackIndex = b.RawDataSettings.FallbackIndex;
                // Row size in bytes is width times bits per pixel divided by 8 with integer
                // division: 24 bits at width 10 gives 30, and 1 bit at width 10 gives 1.
                rawSettings.LineSize = area.Width * rawSettings.PixelDataFormat.BitsPerPixel / 8;

                using (PartialRawDataWindow rawWindow = new PartialRawDataWindow(b, rawSettings, g, loader, true))
                {
                    if (area.Width > 0 && area.Height > 0)
                        b.LoadRawData(area, area, rawSettings, rawWindow);

                    // Runs even when nothing was loaded, so buffered rows still reach the loader.
                    rawWindow.FlushRemainingRows();
                }
            }
            else
            {
                ConvertingPixelLoader converter;
                switch (c.ColorType())
                {
                    case Aspose.PSD.FileFormats.Png.PngColorType.Grayscale:
                        converter = new GrayscaleConverter7(loader);
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.Truecolor:
                        converter = new RgbPacker(loader);
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor:
                        converter = new PaletteIndexLoader(loader, c.Palette());
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                        converter = new amb(loader);
                        break;
                    case Aspose.PSD.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                        converter = new xx(loader);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                using (PartialRasterLoader host =
                           new PartialRasterLoader(b, g, converter, b.Palette, true))
                {
                    if (area.Width > 0 && area.Height > 0)
                    {
                        // IsInterlaced may have been cleared while the headers were written, so
                        // this runs only for grayscale or truecolor images with a transparent
                        // color.
                        if (b.HasTransparentColor && c.IsInterlaced())
                        {
                            Aspose.PSD.IPartialArgb32PixelLoader replacer;
                            Aspose.PSD.Color transparentColor = b.TransparentColor;
                            replacer = new ColorKeyReplacer(transparentColor.ToArgb(), b.TransparentColor.ToArgb(), host);
                            b.LoadPartialArgb32Pixels(area, replacer);
                        }
                        else
                        {
                            b.LoadPartialArgb32Pixels(area, host);
                        }
                    }

                    // Also runs for an empty area, so pending rows are always passed on.
                    host.FlushPendingRows();
                }
            }

            // Everything buffered by the loader is written before it is disposed; the finally
            // block disposes it even when loading throws.
            loader.FlushDecoder();
        }
        finally
        {
            ((IDisposable) loader).Dispose();
        }
    }
    #endregion

    #region me5
    private static void WritePalette(BigEndianStream a, PngEncoderSettings b)
    {
        Aspose.PSD.IColorPalette palette;
        palette = b.Palette();
        if (palette == null)
            throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageFormats.PngImageException(StringTable.DecodeString(2109619902)));

        PaletteChunk paletteChunk;
        paletteChunk = new PaletteChunk(palette);
        paletteChunk.uma(a);
        byte[] alphas;
        // One alpha per palette entry, in palette order.
        alphas = new byte[palette.EntriesCount];
        for (int i = 0; i < palette.EntriesCount; i++)
        {
            int entry;
            entry = palette.Argb32Entries[i];
            byte alpha;
            // The byte cast keeps the low 8 bits after the arithmetic shift, so a negative entry
            // such as 0x80FF0000 still yields 0x80, which is 128.
            alpha = (byte) (entry >> 24);
            alphas[i] = alpha;
        }

        ip transparencyChunk;
        // The alpha chunk comes right after the palette chunk.
        transparencyChunk = new ip(alphas);
        transparencyChunk.uma(a);
    }
    #endregion
}
