/*
 * Encodes a region of a raster image as a PNG stream: SavePng builds header settings from the
 * options and the image, writes the signature and metadata chunks, then the compressed pixel rows,
 * then a final chunk. WriteHeaderChunks decides which optional chunks appear, and it clears the
 * IsOptimized flag when no tRNS chunk is written. WritePixelData reads that flag afterwards to
 * decide whether to key out the transparent color, so the header must be written before the
 * pixels. Pixels come either from the image's raw data in a format matching the PNG color type, or
 * through 32- or 64-bit ARGB loaders, depending on raw-data availability and bit depth.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;

internal static class PngWriter
{
    /// <summary>
    /// Compresses image and writes to stream
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="image">The image.</param>
    /// <param name="options">The options.</param>
    /// <param name="source">The source.</param>
    /// <param name="dateStr">The date string.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">image</exception>
    public static void SavePng(Stream stream, RasterImage image, PngOptions options, Rectangle source, string dateStr)
    {
        // The settings are built once and shared by header and pixel writing; WriteHeaderChunks
        // may change IsOptimized, and WritePixelData depends on that change.
        var headerData = CreateSettings(options, image, source);

        using (var rangeStream = new RangeStream(stream, (object)null))
        {
            // PNG stores chunk integers big-endian, and every chunk goes through this writer;
            // pixel data is written through a ChunkedStream over the same writer, so it lands
            // between the header chunks and the final chunk.
            var writer = new BigEndianStream(rangeStream);

            // write PNG signature
            WriteHeaderChunks(writer, headerData, dateStr);

            // write pixels data
            WritePixelData(new ChunkedStream(writer), image, headerData, source);

            // write end of file
            new SignatureHeader().WriteWithChecksum(writer);
        }
    }

    /// <summary>
    /// Width and height come from the requested source rectangle, not the image bounds, while
    /// WritePixelData clips that rectangle to the image. IsOptimized mirrors HasTransparentColor
    /// and later gates the tRNS chunk; HasTransparency mirrors HasBackgroundColor and gates the
    /// bKGD chunk.
    /// </summary>
    public static PngImageData CreateSettings(PngOptions options, RasterImage image, Rectangle source)
    {
        var headerData = new PngImageData(options);
        headerData.SetIsOptimized(image.HasTransparentColor);
        headerData.SetTransparentColor(image.TransparentColor);

        headerData.SetHasTransparency(image.HasBackgroundColor);
        headerData.SetBackgroundColor(image.BackgroundColor);

        headerData.SetWidth((uint)source.Width);
        headerData.SetHeight((uint)source.Height);

        return headerData;
    }

    /// <summary>
    /// Writes the PNG signature.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="headerData">The header data.</param>
    /// <param name="dateStr">The date string.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">image</exception>
    public static void WriteHeaderChunks(BigEndianStream writer, PngImageData headerData, string dateStr)
    {
        // write signature
        var pngSignatureData = PngSignature.GetSignature();
        // Chunks go out in a fixed order: signature, header, optional XMP, EXIF and timestamp,
        // palette and alpha for indexed images, physical size, tRNS, then bKGD; PNG requires the
        // signature and header chunk to come first.
        writer.Write(pngSignatureData, 0, pngSignatureData.Length);

        // write header
        var headerImageConfig = new PngHeaderChunk(headerData);
        headerImageConfig.WriteWithChecksum(writer);

        // XMP and EXIF chunks are written only when the settings carry such data; null skips them.
        if (headerData.XmpData != null)
        {
            var xmpChunkData = new HeaderBlockWriter();
            xmpChunkData.SetPixelData(headerData.XmpData.dpop());
            xmpChunkData.WriteWithChecksum(writer);
        }

        if (headerData.ExifData != null)
        {
            var exifChunkData = new ExifChunk();
            exifChunkData.SetExifData(headerData.ExifData);
            exifChunkData.WriteWithChecksum(writer);
        }

        // write timestamp for optional encoding
        if (!string.IsNullOrEmpty(dateStr))
        {
            // DateTime.Parse uses the current culture, and a string it cannot parse throws
            // FormatException after the earlier chunks have already been written.
            var dateDt = DateTime.Parse(dateStr);
            var tData = new TimestampBlock();
            tData.SetTimestamp(dateDt);
            tData.WriteWithChecksum(writer);
        }

        // write chunks required for indexed file format
        if (headerData.GetColorType() == PngColorType.IndexedColor)
        {
            // Indexed images need their palette before any pixel data; this call throws when no
            // palette was given.
            WriteIndexedChunks(writer, headerData);
        }

        if (headerData.GetHasResolution())
        {
            var pHYs = new DimensionsRecord();
            // Resolution is held in dots per inch while PNG stores pixels per meter: 96 dpi times
            // 39.3701 is 3779.53, truncated to 3779.
            pHYs.SetWidth((int)(headerData.GetHorizontalResolution() * 39.3701));
            pHYs.SetHeight((int)(headerData.GetVerticalResolution() * 39.3701));
            pHYs.SetDepth(1); //- meters
            pHYs.WriteWithChecksum(writer);
        }

        // tRNS chunk is present and enabled
        if (headerData.GetIsOptimized() && (headerData.GetColorType() == PngColorType.Grayscale
                                             || headerData.GetColorType() == PngColorType.Truecolor))
        {
            // Only grayscale and truecolor images take a single-color tRNS key here; indexed
            // images get their alpha from WriteIndexedChunks.
            var trnsData = new ChunkPayload();
            byte[] trnsChunkData = null;

            var transparentColor = headerData.GetTransparentColor();
            // ToArgb packs the color as 0xAARRGGBB, so shifting by 16 and 8 and casting to byte
            // yields red, green and blue.
            var trnsColor = transparentColor.ToArgb();
            var colorR = (byte)(trnsColor >> 16);
            var colorG = (byte)(trnsColor >> 8);
            var colorB = (byte)trnsColor;

            if (headerData.GetColorType() == PngColorType.Grayscale)
            {
                trnsChunkData = new byte[2];
                trnsChunkData[0] = 0x00;
                // The gray key is a 16-bit big-endian sample with a zero high byte and the channel
                // average in the low byte; red (255, 0, 0) gives 85.
                trnsChunkData[1] = (byte)((colorR + colorG + colorB) / 3);
            }

            if (headerData.GetColorType() == PngColorType.Truecolor)
            {
                // Truecolor keys are three 16-bit samples; the new array is zeroed, so only the
                // low byte of each pair is set.
                trnsChunkData = new byte[6];
                trnsChunkData[1] = colorR;
                trnsChunkData[3] = colorG;
                trnsChunkData[5] = colorB;
            }

            trnsData.SetPayload(trnsChunkData);
            trnsData.WriteWithChecksum(writer);
        }
        else
        {
            // Clearing the flag tells WritePixelData not to wrap its loader with the color key,
            // since no tRNS chunk was written.
            headerData.SetIsOptimized(false);
        }

        // bKGD chunk is present and enabled
        if (headerData.GetHasTransparency())
        {
            // The background color is encoded in the form the color type needs; any other color
            // type throws ArgumentOutOfRangeException.
            ChecksummedBlock chunk;
            switch (headerData.GetColorType())
            {
                case PngColorType.Grayscale:
                case PngColorType.GrayscaleWithAlpha:
                    {
                        var grayChunk = new UShortPayloadRecord();
                        var backgroundColor = headerData.GetBackgroundColor();
                        var bkgdColor = backgroundColor.ToArgb();
                        // A gray background is the integer mean of red, green and blue, so (30,
                        // 60, 90) gives 60.
                        var rgb = ((bkgdColor >> 16) & 0xFF) + ((bkgdColor >> 8) & 0xFF) + (bkgdColor & 0xFF);
                        grayChunk.RecordValue((ushort)(rgb / 3));
                        chunk = grayChunk;
                    }

                    break;
                case PngColorType.Truecolor:
                case PngColorType.TruecolorWithAlpha:
                    {
                        var colorChunk = new ColorHeaderBlock();
                        var backgroundColor = headerData.GetBackgroundColor();
                        colorChunk.SetColor(backgroundColor.ToArgb());
                        chunk = colorChunk;
                    }

                    break;
                case PngColorType.IndexedColor:
                    {
                        var indexChunk = new ColorIndexRecord();
                        var pallette = headerData.GetPalette();
                        if (pallette == null)
                        {
                            throw new FrameworkException(string.Empty, new PngImageException("For the indexed png, palette is not provided"));
                        }

                        var backgroundColor = headerData.GetBackgroundColor();
                        // Indexed backgrounds store a palette index, chosen as the entry nearest
                        // the background color; a missing palette throws above.
                        indexChunk.SetColorIndex(pallette.GetNearestColorIndex(backgroundColor.ToArgb()));
                        chunk = indexChunk;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Color type {headerData.GetColorType()} is not supported");
            }

            chunk.WriteWithChecksum(writer);
        }
    }

    /// <summary>
    /// Writes the palette chunk, then a chunk with one alpha byte per palette entry taken from the
    /// top byte of each ARGB entry, so 0x80FF0000 gives 0x80. A null palette throws before anything
    /// is written.
    /// </summary>
    private static void WriteIndexedChunks(BigEndianStream writer, PngImageData headerData)
    {
        // write palette
        var colorPallete = headerData.GetPalette();
        if (colorPallete == null)
        {
            throw new FrameworkException(string.Empty, new PngImageException("For the indexed png, palette is not provided"));
        }

        var pltChunk = new PaletteBlockSerializer(colorPallete);
        pltChunk.WriteWithChecksum(writer);

        // write alpha channel chunk
        var alphaChannels = new byte[colorPallete.EntriesCount];
        var argb32PaletteEntries = colorPallete.Argb32Entries;
        for (var i = 0; i < argb32PaletteEntries.Length; i++)
        {
            var alphaValue = (byte)(argb32PaletteEntries[i] >> 24);
            alphaChannels[i] = alphaValue;
        }

        var alphaChunk = new ChunkPayload(alphaChannels);
        alphaChunk.WriteWithChecksum(writer);
    }

    /// <summary>
    /// Writes the PNG pixels.
    /// </summary>
    /// <param name="s">The stream to write compressed data to.</param>
    /// <param name="image">The source image.</param>
    /// <param name="headerData">The header data.</param>
    /// <param name="rectangle">The rectangle to save.</param>
    public static void WritePixelData(Stream s, RasterImage image, PngImageData headerData, Rectangle rectangle)
    {
        // Every row goes into this pixel writer, which is flushed at the end and then disposed by
        // the using block.
        using (var pixelWriter = new PngPixelWriter(s, headerData, image.dobu()))
        {
            // Get the rectangle need to be save
            var saveRectangle = Rectangle.Intersect(image.Bounds, rectangle);

            // An empty intersection skips loading, but the loader and the writer are still flushed
            // so the stream is completed.
            bool shouldProcessPixelLoading = saveRectangle.Width > 0 && saveRectangle.Height > 0;
            // Raw path: the image is asked for pixels in the format that matches the PNG color
            // type, carrying the palette for indexed output.
            if (image.IsRawDataAvailable && image.UseRawData)
            {
                var rawDataSettings = new RawDataSettings();

                switch (headerData.GetColorType())
                {
                    case PngColorType.Grayscale:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.Grayscale;
                        break;
                    case PngColorType.Truecolor:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.Rgb24BppPng;
                        break;
                    case PngColorType.IndexedColor:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
                        rawDataSettings.ColorPalette = headerData.GetPalette();
                        break;
                    case PngColorType.GrayscaleWithAlpha:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GrayscaleAlpha;
                        break;
                    case PngColorType.TruecolorWithAlpha:
                        rawDataSettings.PixelDataFormat = PixelDataFormat.Rgba32Bpp;
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }

                // Converter, dithering method and fallback index are carried over from the image's
                // own raw-data settings.
                rawDataSettings.CustomColorConverter = image.RawDataSettings.CustomColorConverter;
                rawDataSettings.DitheringMethod = image.RawDataSettings.DitheringMethod;
                rawDataSettings.FallbackIndex = image.RawDataSettings.FallbackIndex;
                // Row size in bytes follows the clipped width: 10 pixels at 24 bits per pixel is
                // 240 bits, or 30 bytes.
                rawDataSettings.LineSize = LineSizeCalculator.BitsToBytes(saveRectangle.Width * rawDataSettings.PixelDataFormat.BitsPerPixel);

                // The loader receives the requested rectangle, while LoadRawData below receives
                // the clipped one.
                var p = new PartialRawDataLoader(image, rawDataSettings, rectangle, pixelWriter, true, 0);

                try
                {
                    if (shouldProcessPixelLoading)
                    {
                        image.LoadRawData(saveRectangle, saveRectangle, rawDataSettings, p);
                    }

                    // Rows still buffered in the loader are pushed out even when nothing was
                    // loaded.
                    p.FlushRemainingRows();
                }
                finally
                {
                    (p as IDisposable)?.Dispose();
                }
            }
            else
            {
                // ARGB path: a row loader chosen for the header turns ARGB pixels into PNG rows.
                var pixelLoader = PngRowLoader.CreateForHeader(headerData, pixelWriter);

                ClippedRasterSource pngLoadingHelper;
                // A 16-bit depth uses 64-bit ARGB so samples keep their full precision; other
                // depths use 32-bit ARGB.
                var isBytePerColor16 = headerData.GetBitDepth() == 16;
                if (isBytePerColor16)
                {
                    pngLoadingHelper = new PartialPixelLoader5(image, rectangle, pixelLoader as IPartialArgb64PixelLoader,
                        new PngOptions(headerData), true);
                }
                else
                {
                    pngLoadingHelper = new PartialPixelLoaderWrapper(image, rectangle, pixelLoader, new PngOptions(headerData), true, 0);
                }

                try
                {
                    if (shouldProcessPixelLoading)
                    {
                        if (isBytePerColor16)
                        {
                            var pngPixelLoader64 = pngLoadingHelper as IPartialArgb64PixelLoader;
                            // The color-key wrapper applies only when the image has a transparent
                            // color and IsOptimized survived WriteHeaderChunks, meaning a tRNS
                            // chunk was written.
                            if (image.HasTransparentColor && headerData.GetIsOptimized())
                            {
                                var loader = new PartialLoaderWithColorKey(image.TransparentColor.ToArgb(),
                                    image.TransparentColor.ToArgb(), pngPixelLoader64);
                                image.LoadPartialArgb64Pixels(saveRectangle, loader);
                            }
                            else
                            {
                                image.LoadPartialArgb64Pixels(saveRectangle, pngPixelLoader64);
                            }
                        }
                        else
                        {
                            var pngPixelLoader = pngLoadingHelper as IPartialArgb32PixelLoader;
                            if (image.HasTransparentColor && headerData.GetIsOptimized())
                            {
                                var loader = new Argb32ColorKeyLoader(image.TransparentColor.ToArgb(),
                                    image.TransparentColor.ToArgb(), pngPixelLoader);
                                image.dpdg(saveRectangle, loader);
                            }
                            else
                            {
                                image.dpdg(saveRectangle, pngPixelLoader);
                            }
                        }
                    }
                }
                finally
                {
                    (pngLoadingHelper as IDisposable)?.Dispose();
                }
            }

            // flush buffer before stream closing
            pixelWriter.dbwk();
        }
    }
}
