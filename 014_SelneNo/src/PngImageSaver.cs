/*
 * Writes a raster image, or a rectangle of it, as PNG into a stream. Save builds a PngImageState
 * from the options and image and wraps the stream. It then calls WriteChunks for the signature and
 * metadata chunks and WritePixelData for the image data, and finally writes a block from
 * SignatureProvider. WriteChunks must run before WritePixelData: it clears WriteTransparentColor
 * when no transparency chunk fits the colour type, and WritePixelData reads that flag to decide
 * whether to remap the transparent colour. WritePalette supplies the palette and per-entry alpha
 * for indexed images.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;

internal static class PngImageSaver
{
    /// <summary>
    /// Saves to stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="rasterImage">The raster image.</param>
    /// <param name="imageOptions">The image options.</param>
    /// <param name="imageRectangle">The image rectangle.</param>
    /// <param name="exportImageDateTime">DateTime to export in ExifData. May be null or empty string.</param>
    public static void Save(Stream stream, RasterImage rasterImage, SelneNo.ImageOptions.PngOptions imageOptions, Rectangle imageRectangle, string exportImageDateTime)
    {
        PngStream
            outputStream;

        var
            pngDecoderContext = CreateImageSettings(imageOptions, rasterImage, imageRectangle);

        // All output goes through a StreamSegment3 over the caller's stream, disposed at the end
        // of this block. PngStream and the chunk stream below write into it in the order of the
        // three calls.
        using (StreamSegment3 pngStreamContainer = new StreamSegment3(stream, null))
        {
            outputStream = new PngStream(pngStreamContainer);

            WriteChunks(outputStream, pngDecoderContext, exportImageDateTime);
            // Pixel data goes through a PngChunkStream over the same PngStream, so it lands after
            // every chunk WriteChunks has written.
            WritePixelData(new PngChunkStream(outputStream, FileFormat.Png, 0), rasterImage, pngDecoderContext, imageRectangle);

            new SignatureProvider().WriteTo(outputStream);
        }
    }

    /// <summary>
    /// Initiates <see cref="PngImageState"/> instance with settings.
    /// </summary>
    /// <param name="imageOptions">The settings.</param>
    /// <param name="image">The PNG image.</param>
    /// <param name="imageRectangle">The container.</param>
    /// <returns><see cref="PngImageState"/> instance</returns>
    public static PngImageState CreateImageSettings(SelneNo.ImageOptions.PngOptions imageOptions, RasterImage image, Rectangle imageRectangle)
    {
        // Width and height come from the requested rectangle rather than the image, while
        // transparency and background are copied from the image. Other fields stay as the
        // PngImageState constructor set them from the options.
        var decodeContext = new PngImageState(imageOptions);
        decodeContext.WriteTransparentColor = image.HasTransparentColor;
        decodeContext.TransparentColor = image.TransparentColor;
        decodeContext.HasBackgroundColor = image.HasBackgroundColor;
        decodeContext.BackgroundColor = image.BackgroundColor;
        decodeContext.Width = (uint)imageRectangle.Width;
        decodeContext.Height = (uint)imageRectangle.Height;

        return decodeContext;
    }

    public static void WriteChunks(PngStream stream, PngImageState pngDecoderContext, string exportImageDateTime)
    {
        // The shared signature bytes lead the output, followed by the header chunk built from the
        // state.
        byte[] signature = SharedBytes.GetSharedBytes();
        stream.Write(signature, 0, signature.Length);

        new HeaderChunk(pngDecoderContext).WriteTo(stream);

        if (pngDecoderContext.XmpData != null)
        {
            var xmpChunk = new HeaderBlock();
            xmpChunk.SetPayload(pngDecoderContext.XmpData.cxnw());
            xmpChunk.WriteTo(stream);
        }

        if (pngDecoderContext.ExifData != null)
        {
            var exifChunk = new ExifMetadataBlock();
            exifChunk.SetExifData(pngDecoderContext.ExifData);
            exifChunk.WriteTo(stream);
        }

        if (!string.IsNullOrEmpty(exportImageDateTime))
        {
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // parse, which stops the save after the earlier chunks are already written.
            System.DateTime dateTime = System.DateTime.Parse(exportImageDateTime);
            var timeChunk = new TimestampBlock();
            timeChunk.SetTimestamp(dateTime);
            timeChunk.WriteTo(stream);
        }

        // Indexed images get their palette and palette alpha here, ahead of the resolution,
        // transparency and background chunks.
        if(pngDecoderContext.ColorType == SelneNo.FileFormats.Png.PngColorType.IndexedColor)
        {
            WritePalette(stream, pngDecoderContext);
        }

        if (pngDecoderContext.WriteResolution)
        {
            var resolutionChunk = new ImageHeader();
            // Resolutions are multiplied by 39.3701, the number of inches per metre, and
            // truncated: 96 becomes (int)3779.53 = 3779.
            resolutionChunk.SetLevel((int)(pngDecoderContext.HorizontalResolution * 39.3701));
            resolutionChunk.SetOffset((int)(pngDecoderContext.VerticalResolution * 39.3701));
            resolutionChunk.SetCount(1);
            resolutionChunk.WriteTo(stream);
        }

        // The background and transparent colour chunks have to go ahead of the actual image data
        if (pngDecoderContext.WriteTransparentColor)
        {
            if (
                pngDecoderContext.ColorType == SelneNo.FileFormats.Png.PngColorType.Grayscale ||
                pngDecoderContext.ColorType == SelneNo.FileFormats.Png.PngColorType.Truecolor)
            {
                var transparencyChunk = new PrefixedBlock();
                byte[] transparencyData = null;
                // Only the red, green and blue bytes of the ARGB value are used; alpha is dropped.
                int transparentArgb = pngDecoderContext.TransparentColor.ToArgb();
                byte red = (byte)(transparentArgb >> 16);
                byte green = (byte)(transparentArgb >> 8);
                byte blue = (byte)transparentArgb;

                if (pngDecoderContext.ColorType == SelneNo.FileFormats.Png.PngColorType.Grayscale)
                {
                    transparencyData = new byte[2];
                    transparencyData[0] = 0;
                    // Grayscale stores the plain average as one 2-byte sample with a zero high
                    // byte: RGB (30, 60, 90) gives bytes 0 and 60.
                    transparencyData[1] = (byte)((red + green + blue) / 3);
                }

                if (pngDecoderContext.ColorType == SelneNo.FileFormats.Png.PngColorType.Truecolor)
                {
                    transparencyData = new byte[6];
                    // Truecolor writes three 2-byte samples, with each channel in the low byte and
                    // the high bytes left 0.
                    transparencyData[1] = red;
                    transparencyData[3] = green;
                    transparencyData[5] = blue;
                }

                transparencyChunk.SetData(transparencyData);
                transparencyChunk.WriteTo(stream);

            }
            else
            {
                // Other colour types get no transparency chunk here; indexed images carry alpha
                // through WritePalette instead. Clearing the flag stops WritePixelData from
                // remapping the transparent colour.
                pngDecoderContext.WriteTransparentColor = false;
            }
        }
        else
        {
            pngDecoderContext.WriteTransparentColor = false;
        }

        if (pngDecoderContext.HasBackgroundColor)
        {
            SerializableBlock backgroundChunk;
            switch (pngDecoderContext.ColorType)
            {
                case SelneNo.FileFormats.Png.PngColorType.Grayscale:
                case SelneNo.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                    var grayBackground = new MetafileRecordHeader();
                    int backgroundArgb = pngDecoderContext.BackgroundColor.ToArgb();
                    // The gray background is the average of the red, green and blue bytes: RGB
                    // (200, 100, 0) gives 100.
                    grayBackground.SetHandle((ushort)((((backgroundArgb >> 16) & 255) + ((backgroundArgb >> 8) & 255) + (backgroundArgb & 255)) / 3));
                    backgroundChunk = grayBackground;
                    break;

                case SelneNo.FileFormats.Png.PngColorType.Truecolor:
                case SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                    var colorBackground = new ResourceDataBlock();
                    // The full ARGB value is passed, alpha included.
                    colorBackground.SetLabel(pngDecoderContext.BackgroundColor.ToArgb());
                    backgroundChunk = colorBackground;
                    break;

                case SelneNo.FileFormats.Png.PngColorType.IndexedColor:
                    var indexedBackground = new IndexedBackgroundChunk();
                    IColorPalette palette = pngDecoderContext.Palette;
                    if (palette == null)
                    {
                        throw new SelneNo.CoreExceptions.FrameworkException(string.Empty, new SelneNo.CoreExceptions.ImageFormats.PngImageException(StringDecoder.DecodeString(312970692)));
                    }

                    // An indexed background is stored as the index of the nearest palette entry,
                    // so a missing palette throws before this chunk is written.
                    indexedBackground.SetPaletteIndex(palette.GetNearestColorIndex(pngDecoderContext.BackgroundColor.ToArgb()));
                    backgroundChunk = indexedBackground;
                    break;

                default:
                    // Any other colour type throws, after the earlier chunks have already gone to
                    // the stream.
                    throw new System.ArgumentOutOfRangeException(string.Format(StringDecoder.DecodeString(312970749), pngDecoderContext.ColorType));
            }

            backgroundChunk.WriteTo(stream);
        }
    }

    /// <summary>
    /// Saves to stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="rasterImage">The raster image.</param>
    /// <param name="pngDecoderContext">Saving settings/data</param>
    /// <param name="points">Rectangle to save. If size is empty whole image will be saved</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public static void WritePixelData(Stream stream, RasterImage rasterImage, PngImageState pngDecoderContext, Rectangle points)
    {
        using (PartialRawLoader scanLineWriter = new PartialRawLoader(stream, pngDecoderContext, rasterImage.HeaderSizeInBytes))
        {
            // Only the part of the requested rectangle inside the image is read. If the two don't
            // overlap, no pixels are loaded, but the loaders are still completed and finished.
            var rectangleToSave = Rectangle.Intersect(rasterImage.Bounds, points);
            bool readRawData = rectangleToSave.Width > 0 && rectangleToSave.Height > 0;

            // The raw path is taken only when the image both has raw data and is set to use it. It
            // converts straight to the PNG pixel format and returns without using the ARGB
            // loaders.
            if (rasterImage.IsRawDataAvailable && rasterImage.UseRawData)
            {
                RawDataSettings rawDataSettings = new RawDataSettings();
                switch (pngDecoderContext.ColorType)
                {
                    case SelneNo.FileFormats.Png.PngColorType.Grayscale:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.Grayscale;
                        break;

                    case SelneNo.FileFormats.Png.PngColorType.Truecolor:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.Rgb24BppPng;
                        break;

                    case SelneNo.FileFormats.Png.PngColorType.IndexedColor:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
                        rawDataSettings.ColorPalette = pngDecoderContext.Palette;
                        break;

                    case SelneNo.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GrayscaleAlpha;
                        break;

                    case SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.Rgba32Bpp;
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }

                // Colour conversion, dithering and fallback index follow the image's own raw data
                // settings.
                rawDataSettings.CustomColorConverter = rasterImage.RawDataSettings.CustomColorConverter;
                rawDataSettings.DitheringMethod = rasterImage.RawDataSettings.DitheringMethod;
                rawDataSettings.FallbackIndex = rasterImage.RawDataSettings.FallbackIndex;

                // A line holds the clipped rectangle's width at the chosen format's bits per
                // pixel, passed through BitUtils.AlignBytesValue.
                rawDataSettings.LineSize = BitUtils.AlignBytesValue(rectangleToSave.Width * rawDataSettings.PixelDataFormat.BitsPerPixel);
                using (var proxy = new RawDataPartialLoader3(rasterImage, rawDataSettings, points, scanLineWriter, true, 0))
                {
                    if (readRawData)
                        rasterImage.LoadRawData(rectangleToSave, rectangleToSave, rawDataSettings, proxy);
                    // Complete runs even when no data was loaded, and always before Finish on the
                    // scanline writer.
                    proxy.Complete();
                }

                scanLineWriter.Finish();
                return;
            }

            var dataLoader = PixelLoaderBase2.CreateFor(pngDecoderContext, scanLineWriter);

            // A bit depth of 16 selects the 64-bit ARGB loader; every other depth uses the 32-bit
            // one.
            bool is16Bit = pngDecoderContext.BitDepth == 16;

            using (ClippedRasterBase pixelLoader = is16Bit ?
                new PartialPixelLoader9(rasterImage, points, dataLoader as SelneNo.IPartialArgb64PixelLoader, new SelneNo.ImageOptions.PngOptions(pngDecoderContext), true) :
                new PartialArgb32Loader4(rasterImage, points, dataLoader, new SelneNo.ImageOptions.PngOptions(pngDecoderContext), true, 0))
            {
                if (readRawData)
                {
                    if (is16Bit)
                    {
                        var pdl = pixelLoader as SelneNo.IPartialArgb64PixelLoader;

                        // The transparent colour is remapped only when the image has one and
                        // WriteChunks kept the flag set, which happens for grayscale or truecolor
                        // output. The transparent ARGB value is passed as both arguments.
                        if (rasterImage.HasTransparentColor && pngDecoderContext.WriteTransparentColor)
                        {
                            rasterImage.LoadPartialArgb64Pixels(rectangleToSave, new ColorRemapLoader(rasterImage.TransparentColor.ToArgb(), rasterImage.TransparentColor.ToArgb(), pdl));
                        }
                        else
                        {
                            rasterImage.LoadPartialArgb64Pixels(rectangleToSave, pdl);
                        }
                    }
                    else
                    {
                        var pdl = pixelLoader as SelneNo.IPartialArgb32PixelLoader;

                        if (rasterImage.HasTransparentColor && pngDecoderContext.WriteTransparentColor)
                        {
                            rasterImage.LoadPartialArgb32PixelsInternal(rectangleToSave, new PartialArgb32LoaderWrapper(rasterImage.TransparentColor.ToArgb(), rasterImage.TransparentColor.ToArgb(), pdl));
                        }
                        else
                        {
                            rasterImage.LoadPartialArgb32PixelsInternal(rectangleToSave, pdl);
                        }
                    }
               }
            }

            scanLineWriter.Finish();
        }
    }

    private static void WritePalette(PngStream stream, PngImageState pngDecoderContext)
    {
        // Indexed output needs a palette; without one the save stops with a FrameworkException
        // wrapping a PngImageException.
        if (pngDecoderContext.Palette == null)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(string.Empty, new SelneNo.CoreExceptions.ImageFormats.PngImageException(StringDecoder.DecodeString(312970692)));
        }

        var plte = new PaletteRecordWriter(pngDecoderContext.Palette);
        plte.WriteTo(stream);

        // The alpha chunk holds one byte per palette entry, the top byte of its ARGB value:
        // 0x80FF0000 gives 0x80. Fully opaque entries are written as well.
        byte[] trns = new byte[pngDecoderContext.Palette.EntriesCount];
        var entries = pngDecoderContext.Palette.Argb32Entries;

        for (int i = 0; i < entries.Length; i++)
        {
            byte alpha = (byte)(entries[i] >> 24);
            trns[i] = alpha;
        }

        var transparency = new PrefixedBlock(trns);
        transparency.WriteTo(stream);
    }
}
