/// <summary>
/// Parses a chunked image stream. After checking an eight-byte signature, it reads chunks one by
/// one and folds each settings chunk into a PngSaveSettings through ApplyChunk. It collects data
/// blocks and stops at a SignatureWriter chunk. The blocks and settings then go to a
/// PngRasterLoader that backs the returned image, and a stream with no data blocks yields null.
/// </summary>
internal sealed class PngImporter : StyleHolder2, IShapeReader
{
    public static bool HasPngSignature(ZenviNor.StreamContainer imageStream)
    {
        bool matches = true;
        byte[] signature = new byte[8];
        // Consumes up to eight bytes, which leaves the stream just after them for chunk reading.
        // Any byte not filled stays 0, and all eight are still compared with the first eight of
        // EmbeddedData.GetData().
        imageStream.Read(signature, 0, signature.Length);
        for (int index = 0; index < 8; ++index)
        {
            if (signature[index] != EmbeddedData.GetData()[index])
                matches = false;
        }
        return matches;
    }

    public CadRasterImage2 ReadShape(
      ZenviNor.StreamContainer imageStream,
      EntityAppearance imageOptions)
    {
        // Rewinding first lets a stream that was already read be imported from its start.
        imageStream.SeekBegin();
        if (!HasPngSignature(imageStream))
            throw new ZenviNor.CadExceptions.ImageLoadException("Cannot load image. Bad signature.");
        BigEndianStream reader = new BigEndianStream(imageStream.Stream);
        PngSaveSettings image = new PngSaveSettings();
        System.Collections.Generic.List<StreamBlockData> blocks = new System.Collections.Generic.List<StreamBlockData>();
        while (reader.Position < reader.Length)
        {
            // A position with no known handler is skipped to the next chunk instead of failing the
            // import.
            PngChunkReader chunkReader = FormatDetector4.DetectHandler(reader);
            if (chunkReader != null)
            {
                Chunk chunk = chunkReader.ReadChunk(reader, imageOptions);
                // Chunks the settings absorb need nothing more. Of the rest, data blocks are kept
                // in order and a SignatureWriter ends the loop; any other chunk, null included, is
                // ignored.
                if (!ApplyChunk(chunk, image))
                {
                    if (chunk is StreamBlockData block)
                    {
                        blocks.Add(block);
                    }
                    else
                    {
                        if (chunk is SignatureWriter)
                            break;
                    }
                }
            }
            else
                reader.SeekToChunk();
        }
        if (blocks.Count > 0)
        {
            PngRasterLoader imageInternalData = new PngRasterLoader(image, blocks, imageOptions, GetData());
            PngImage pngImage = PngImage.Create(image, imageInternalData);
            pngImage.SetPngInfo(image);
            return (CadRasterImage2)pngImage;
        }
        return null;
    }

    public static bool ApplyChunk(Chunk chunk, PngSaveSettings image)
    {
        if (chunk == null)
            return false;
        // Each branch handles one chunk type and returns true; only null or an unrecognised type
        // returns false, which lets ReadShape collect data blocks.
        if (chunk is PngHeader headerChunk)
        {
            image.SetColorType(headerChunk.GetColorType());
            image.SetBitDepth(headerChunk.GetBitDepth());
            image.SetPixelWidth(headerChunk.GetWidth());
            image.SetGamma(headerChunk.GetHeight());
            image.SetSRgbFlag(headerChunk.GetInterlaceMethod());
        }
        else if (chunk is PaletteChunk paletteChunk)
        {
            image.SetPalette(paletteChunk.GetPalette());
        }
        else if (chunk is SignedBlob transparencyChunk)
        {
            // For indexed colour the palette is rewritten only if some alpha byte is below 255; a
            // chunk of all 255 leaves it unchanged.
            if (image.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.IndexedColor)
            {
                bool hasTransparency = false;
                foreach (byte alpha in transparencyChunk.GetData())
                {
                    if (alpha != byte.MaxValue)
                    {
                        hasTransparency = true;
                        break;
                    }
                }
                if (hasTransparency)
                    image.SetPalette(PaletteAlphaApplier.ApplyAlphaChannel(image.GetPalette(), transparencyChunk.GetData()));
            }
            else if (image.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.Grayscale || image.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.Truecolor)
            {
                image.SetUseAdaptiveFilter(true);
                switch (image.GetColorType())
                {
                    case ZenviNor.FileFormats.Png.PngColorType.Grayscale:
                        byte[] grayData = transparencyChunk.GetData();
                        // A grayscale chunk must hold exactly one 16-bit sample, and a truecolour
                        // chunk three; otherwise the import throws.
                        if (grayData.Length != 2)
                            throw new ZenviNor.CadExceptions.FrameworkException(string.Empty, (System.Exception)new ZenviNor.CadExceptions.ImageFormats.PngImageException("Cannot parse PNG image."));
                        // A sample with a nonzero high byte is taken by its high byte, so it fits
                        // FromArgb; one with a high byte of 0 keeps its low byte.
                        short gray = (short)((grayData[0] << 8 | grayData[1]) >> (grayData[0] != 0 ? 8 : 0));
                        // Worked values: bytes 0x01 0x2C give 300, whose high byte is 1, so gray
                        // is 1; bytes 0x00 0x80 give 128.
                        image.SetBackgroundColor(ZenviNor.Color.FromArgb((int)gray, (int)gray, (int)gray));
                        break;
                    case ZenviNor.FileFormats.Png.PngColorType.Truecolor:
                        byte[] rgbData = transparencyChunk.GetData();
                        if (rgbData.Length != 6)
                            throw new ZenviNor.CadExceptions.FrameworkException(string.Empty, (System.Exception)new ZenviNor.CadExceptions.ImageFormats.PngImageException("Cannot parse PNG image."));
                        // Only the low byte of each 16-bit sample is used, so bytes 0x01 0x2C give
                        // a red of 44.
                        int red = (int)rgbData[1];
                        int green = (int)rgbData[3];
                        int blue = (int)rgbData[5];
                        image.SetBackgroundColor(ZenviNor.Color.FromArgb(red, green, blue));
                        break;
                    default:
                        // This case cannot be reached, because the enclosing condition admits only
                        // the two handled types.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        else if (chunk is TrailerEncoder trailerChunk)
        {
            image.SetInterlaced(true);
            image.SetTransparentColor(ZenviNor.Color.FromArgb(trailerChunk.GetValue()));
        }
        else if (chunk is MetadataRecord4 physicalChunk)
        {
            image.SetHasPhysicalDimensions(true);
            // Each value is divided by 39.3701 and rounded, so 2835 becomes 72.
            image.SetHorizontalResolution(System.Math.Round(physicalChunk.GetFirstValue() / 39.3701));
            image.SetVerticalResolution(System.Math.Round(physicalChunk.GetSecondValue() / 39.3701));
        }
        else if (chunk is VersionedTextRecord textChunk)
        {
            if (!string.IsNullOrEmpty(textChunk.GetText()))
            {
                // Malformed text is swallowed: the deflate options stay unchanged, and the chunk
                // still counts as applied.
                try
                {
                    XmpMetadataReader metadataReader = new XmpMetadataReader(textChunk.GetText());
                    image.SetDeflateOptions(metadataReader.GetConfiguration());
                }
                catch
                {
                }
            }
        }
        else
        {
            if (!(chunk is TimestampRecord timeChunk))
                return false;
            // The timestamp's format string comes from a resource string.
            image.SetMetadata(timeChunk.GetTimestamp().ToString(ResourceStrings2.GetString(-923316585)));
        }
        return true;
    }
}
