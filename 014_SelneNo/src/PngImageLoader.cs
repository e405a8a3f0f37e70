/// <summary>
/// Loads a PNG stream by checking the eight-byte signature and then walking the chunks in order.
/// Each chunk for which a loader is found is read. ApplyChunk folds header, palette, transparency,
/// background, resolution, XMP, time and EXIF chunks into a shared PngImageData; segment chunks are
/// collected for later decoding; a SignatureHeader chunk ends the walk. Chunks without a loader are
/// skipped. An image is built only if at least one segment was found; otherwise null is returned.
/// </summary>
internal sealed class PngImageLoader : SelneNo.IImageLoader {

    public PngImageLoader() {
    }

    /// <summary>
    /// Reads eight bytes from the current position, which leaves the stream past the signature. All
    /// eight bytes are compared, and a mismatch in any of them gives false.
    /// </summary>
    public static bool IsPngSignature(SelneNo.StreamContainer stream) {
        bool isSignature = true;
        byte[] header = new byte[8];
        stream.Read(header, 0, header.Length);
        for (int index = 0; index < 8; index++) {
            if (header[index] != PngSignature.GetSignature()[index]) {
                isSignature = false;
            }
        }
        return isSignature;
    }

    public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions) {
        // Rewinds first, so the signature check starts at byte zero and the chunk walk continues
        // right after it.
        stream.SeekBegin();
        if (!IsPngSignature(stream)) {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522793694));
        }
        BigEndianStream reader = new BigEndianStream(stream.Stream);
        PngImageData imageData;
        System.Collections.Generic.List<StreamSegmentReader> segments = new System.Collections.Generic.List<StreamSegmentReader>();
        imageData = new PngImageData();
        // Order matters: when handling transparency, ApplyChunk reads the colour type set by the
        // header chunk and merges into the palette already stored.
        while (reader.Position < reader.Length) {
            ChecksummedBlock block;
            ImageLoaderBase2 chunkLoader = asn.aakm(reader);
            if (chunkLoader != null) {
                block = chunkLoader.Load(reader, loadOptions);
                if (ApplyChunk(block, imageData)) {
                    continue;
                }
                StreamSegmentReader segment = block as StreamSegmentReader;
                if (segment != null) {
                    segments.Add(segment);
                    continue;
                }
                if (!(block is SignatureHeader)) {
                    continue;
                }
                // Only a SignatureHeader block stops the loop; any other unrecognised block is
                // dropped.
                break;
            }
            // No loader was found for this chunk, so it is skipped and the walk goes on.
            reader.SkipChunk();
        }
        // Without segment chunks no image is built, and null is returned.
        if (segments.Count > 0) {
            PngPartialLoader partialLoader = new PngPartialLoader(imageData, segments, loadOptions);
            SelneNo.FileFormats.Png.PngImage image = SelneNo.FileFormats.Png.PngImage.dnfy(imageData, partialLoader);
            image.dnfx(imageData);
            return image;
        }
        return null;
    }

    /// <summary>
    /// Returns true when the block was absorbed into imageData, and false for null or for block
    /// types that the caller handles.
    /// </summary>
    public static bool ApplyChunk(ChecksummedBlock block, PngImageData imageData) {
        if (block == null) {
            return false;
        }
        byte[] payload;
        PngHeaderChunk header = block as PngHeaderChunk;
        if (header != null) {
            imageData.SetColorType(header.GetColorType());
            imageData.SetBitDepth(header.GetBitDepth());
            imageData.SetHeight(header.GetWidth());
            imageData.SetWidth(header.GetHeight());
            imageData.SetProgressive(header.GetInterlaceMethod());
            return true;
        }
        PaletteBlockSerializer palette = block as PaletteBlockSerializer;
        if (palette != null) {
            imageData.SetPalette(palette.GetPalette());
            return true;
        }
        ChunkPayload transparency = block as ChunkPayload;
        if (transparency != null) {
            // For indexed images, the palette is rebuilt with the transparency values only if some
            // entry is below 255; a list of all 255 leaves it unchanged.
            if (imageData.GetColorType() == SelneNo.FileFormats.Png.PngColorType.IndexedColor) {
                bool hasTransparency = false;
                foreach (byte alpha in transparency.GetPayload3()) {
                    if (alpha != 255) {
                        hasTransparency = true;
                        break;
                    }
                }
                if (hasTransparency) {
                    imageData.SetPalette(ggi.bqgx(imageData.GetPalette(), transparency.GetPayload3()));
                }
                return true;
            }
            // Other colour types ignore the chunk but still report it as consumed.
            if (imageData.GetColorType() != SelneNo.FileFormats.Png.PngColorType.Grayscale && imageData.GetColorType() != SelneNo.FileFormats.Png.PngColorType.Truecolor) {
                return true;
            }
            imageData.SetIsOptimized(true);
            SelneNo.FileFormats.Png.PngColorType colorType = imageData.GetColorType();
            switch (colorType) {
            case SelneNo.FileFormats.Png.PngColorType.Grayscale:
                payload = transparency.GetPayload3();
                if (payload.Length != 2) {
                    throw new SelneNo.CoreExceptions.FrameworkException(string.Empty, new SelneNo.CoreExceptions.ImageFormats.PngImageException(StringTable.GetString(1522794488)));
                }
                // The 16-bit sample is cut to its high byte only when that byte is nonzero: {0x00,
                // 0x80} gives 128, and {0x12, 0x34} gives 0x12 = 18.
                short gray = (short)((payload[0] << 8 | payload[1]) >> (payload[0] != 0 ? 8 : 0));
                imageData.SetTransparentColor(SelneNo.Color.FromArgb(gray, gray, gray));
                return true;
            case SelneNo.FileFormats.Png.PngColorType.Truecolor:
                payload = transparency.GetPayload3();
                if (payload.Length != 6) {
                    throw new SelneNo.CoreExceptions.FrameworkException(string.Empty, new SelneNo.CoreExceptions.ImageFormats.PngImageException(StringTable.GetString(1522794488)));
                }
                // One shift applies to all three channels, and it is chosen if any high byte is
                // nonzero; {0,255,0,0,0,10} keeps a shift of 0 and gives (255,0,10).
                int shift = (payload[0] | payload[2] | payload[4]) != 0 ? 8 : 0;
                int red = (payload[0] << 8 | payload[1]) >> shift;
                int green = (payload[2] << 8 | payload[3]) >> shift;
                int blue = (payload[4] << 8 | payload[5]) >> shift;
                imageData.SetTransparentColor(SelneNo.Color.FromArgb(red, green, blue));
                return true;
            default:
                throw new System.ArgumentOutOfRangeException();
            }
        }
        ColorHeaderBlock background = block as ColorHeaderBlock;
        if (background != null) {
            imageData.SetHasTransparency(true);
            imageData.SetBackgroundColor(SelneNo.Color.FromArgb(background.GetColor()));
            return true;
        }
        DimensionsRecord dimensions = block as DimensionsRecord;
        if (dimensions != null) {
            imageData.SetHasResolution(true);
            // The values are per metre; dividing by 39.3701 inches per metre and rounding gives
            // per-inch figures, so 2835 becomes 72.
            imageData.SetHorizontalResolution(System.Math.Round(dimensions.GetWidth() / 39.3701));
            imageData.SetVerticalResolution(System.Math.Round(dimensions.GetHeight() / 39.3701));
            return true;
        }
        HeaderBlockWriter xmpBlock = block as HeaderBlockWriter;
        if (xmpBlock != null) {
            // A block without data is still reported as handled.
            if (xmpBlock.GetPixelData() != null) {
                imageData.XmpData = SelneNo.Xmp.XmpPacketWrapper.dpoo(xmpBlock.GetPixelData());
            }
            return true;
        }
        TimestampBlock timestamp = block as TimestampBlock;
        if (timestamp != null) {
            imageData.SetSourceTag(timestamp.GetTimestamp().ToString(StringTable.GetString(1523047422)));
            return true;
        }
        ExifChunk exif = block as ExifChunk;
        if (exif != null) {
            imageData.ExifData = exif.GetExifData();
            return true;
        }
        return false;
    }
}
