/// <summary>
/// Parses a JPEG stream's marker structure up to the first scan and turns it into a JpegImage that
/// has a decoder-backed loader and its metadata attached. Load and CreateJpegImage call
/// ReadJpegStructure, which rewinds the stream under its SyncRoot lock, checks the start bytes,
/// then walks the markers. During the walk it collects JFIF, Exif, XMP, Photoshop, Adobe, comment
/// and ICC data into locals and a JpegDecodeState. Each supported start-of-frame marker builds a
/// RasterImageLoader2 at that point, and the walk stops at the first SOS. The resulting
/// JpegDecodeContext carries size, pixel format, loader, metadata, marker offsets and an estimated
/// quality back to CreateJpegImage.
/// </summary>
internal sealed class JpegImageLoader : MemoryManagedItem, SelneNo.IImageLoader
{
    /// <summary>
    /// Read and written only through the protected accessors below; nothing else in this class
    /// assigns it.
    /// </summary>
    private SelneNo.FileFormats.Jpeg.JFIFData jfifData;

    /// <summary>
    /// Marker offsets from the most recent CreateJpegImage call on this instance. Each marker maps
    /// to its positions in the order they appeared, and each load replaces the whole dictionary
    /// rather than merging into it.
    /// </summary>
    private System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>> markerPositions = new System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>>();

    public JpegImageLoader()
    {
    }

    /// <summary>
    /// Returns the stored dictionary itself, so callers see, and can change, the same lists; it is
    /// empty until a load has run on this instance.
    /// </summary>
    public System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>> GetMarkerPositions()
    {
        return markerPositions;
    }

    private void SetMarkerPositions(System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>> markerPositions)
    {
        this.markerPositions = markerPositions;
    }

    protected SelneNo.FileFormats.Jpeg.JFIFData GetJfifData()
    {
        return jfifData;
    }

    protected void SetJfifData(SelneNo.FileFormats.Jpeg.JFIFData jfifData)
    {
        this.jfifData = jfifData;
    }

    /// <summary>
    /// Reads one APP1 segment into memory and hands it to ReadApp1Data, which may fill exifData or
    /// xmpPacket through the refs. The 16-bit length read first counts its own two bytes, so a
    /// length of 100 leaves 98 payload bytes. A length below 2 clamps to 0, which skips the copy
    /// loop and passes an empty stream on.
    /// </summary>
    public static void ReadApp1Segment(JpegStreamReader reader, ref SelneNo.Exif.JpegExifData exifData, ref SelneNo.Xmp.XmpPacketWrapper xmpPacket)
    {
        int remaining;
        int length;
        reader.TryReadMarker(out length);
        length = System.Math.Max(length - 2, 0);
        remaining = length;
        int read;
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        // Copies in pieces because ReadBytes may return fewer bytes than asked for. When the
        // reader runs out before the declared length is reached, the load fails with an exception
        // rather than parsing a short segment.
        while (remaining > 0)
        {
            byte[] buffer = new byte[length];
            if (!reader.HasMoreData())
            {
                throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312907870), new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312907879)));
            }

            read = reader.ReadBytes(buffer, 0, remaining);
            stream.Write(buffer, 0, read);
            remaining -= read;
        }

        ReadApp1Data(stream, ref exifData, ref xmpPacket);
    }

    /// <summary>
    /// Checks for the JPEG start-of-image bytes 0xFF 0xD8 at the stream's current position. Both
    /// bytes are always read, so the stream moves forward by two even when the first byte already
    /// fails. Callers that need the start again must seek back.
    /// </summary>
    public static bool IsJpegStream(SelneNo.StreamContainer stream)
    {
        int secondByte;
        int firstByte = stream.ReadByte();
        int nextByte = stream.ReadByte();
        if (firstByte != 255)
        {
            return false;
        }

        secondByte = nextByte;
        return secondByte == 216;
    }

    /// <summary>
    /// Reads the header structure with compressed set to false, creates the image from the
    /// context's size, pixel format and loader, then copies the metadata across. The ICC profile is
    /// loaded from the context's profile stream. CMYK and RGB stream sources for the loader's
    /// container are derived from it only when a profile is found; otherwise both are null.
    /// </summary>
    public SelneNo.FileFormats.Jpeg.JpegImage CreateJpegImage(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions, BufferPool2 memoryManager)
    {
        JpegDecodeContext context = ReadJpegStructure(stream, loadOptions, memoryManager, false);
        SelneNo.FileFormats.Jpeg.JpegImage image = SelneNo.FileFormats.Jpeg.JpegImage.Create(context.GetWidth(), context.GetHeight(), context.GetPixelFormat(), context.GetLoader());
        IccProfile profile = IccProfile.Load(context.GetStream());
        context.GetLoader().Container = new ProfiledContainer(image, profile != null ? JpegStreamSources.GetCmykStreamSource(profile) : null, profile != null ? JpegStreamSources.GetRgbStreamSource(profile) : null);
        // Keeps the offsets on this instance so GetMarkerPositions reflects this load; the next
        // load on the same instance replaces them.
        SetMarkerPositions(context.GetBlockOffsets());
        image.SetIccProfile(profile);
        image.XmpData = context.GetXmpPacket();
        image.Jfif = context.GetJfifData();
        image.ExifData = context.GetExifData();
        image.Comment = context.GetText();
        image.PhotoshopData = context.GetRawBytes();
        // An integer found in the XMP packet takes priority for the quality. When the packet has
        // none, the value estimated from the DQT tables is used; ReadJpegStructure stored that
        // estimate through SetRestartInterval.
        System.Nullable<int> quality = XmpPackageExtensions.GetIntValue(image.XmpData);
        image.JpegOptions.SetQuality(quality.HasValue ? quality.GetValueOrDefault() : context.GetRestartInterval());
        // The license step runs only when load options exist and carry a VentureLicense.
        if (loadOptions?.VentureLicense != null)
        {
            image.ApplyVentureLicense(loadOptions.VentureLicense);
        }

        return image;
    }

    /// <summary>
    /// Walks markers from the start of the stream until the first SOS and gathers everything needed
    /// before pixel decoding. The whole walk holds the stream's SyncRoot lock because it seeks and
    /// reads a shared stream. The loop has no other normal exit. An EOI before any scan, an
    /// unsupported frame type or a JPEG-LS preset id other than 1 ends it with an exception. The
    /// compressed flag is only recorded on the context, where the DCT and lossless loaders read it
    /// back.
    /// </summary>
    public static JpegDecodeContext ReadJpegStructure(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions, BufferPool2 memoryManager, bool compressed)
    {
        JpegStreamReader reader;
        JpegDecodeState state;
        SelneNo.FileFormats.Jpeg.JFIFData jfif;
        SelneNo.Xmp.XmpPacketWrapper xmpPacket;
        SelneNo.Exif.JpegExifData exifData;
        JpegDecodeContext context = new JpegDecodeContext();
        context.SetCompressed(compressed);
        JpegMarker marker;
        AdobeSegment adobeSegment;
        byte[] commentBytes;
        PhotoshopSegment photoshopSegment;
        int commentLength;
        System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>> positions = new System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>>();
        lock (stream.SyncRoot)
        {
            // Seeking to 0 lets IsJpegStream see the first two bytes even if the stream was read
            // before. After the check passes, the reader continues from offset 2.
            stream.Seek(0L, SelneNo.SeekOrigin.Begin);
            if (!IsJpegStream(stream))
            {
                throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312907870), new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312907780)));
            }

            reader = new JpegStreamReader(stream);
            // JpegLoadOptions is null here when the caller passed another LoadOptions type or
            // none.
            state = new JpegDecodeState(reader) { JpegLoadOptions = loadOptions as SelneNo.ImageLoadOptions.JpegLoadOptions };
            exifData = null;
            xmpPacket = null;
            jfif = null;
            photoshopSegment = null;
            adobeSegment = null;
            bool scanReached = false;
            commentBytes = null;
            while (true)
            {
                // The position is taken before ReadMarker so that each recorded offset points at
                // the marker itself rather than past it. Every marker read gets an entry,
                // including NotAMarker and Unknown.
                int position = reader.StreamPosition;
                marker = reader.ReadMarker(true);
                AddMarkerPosition(positions, marker, position);
                switch (marker)
                {
                    case JpegMarker.NotAMarker:
                        break;
                    // The loader is built right here. Color detection therefore sees only the
                    // Adobe, JFIF and Exif segments that came before the frame header. Segments
                    // after it are still parsed but do not change the pixel format.
                    case JpegMarker.SOF0:
                    case JpegMarker.SOF1:
                        state.JpegFrame = JpegFrameHeader.ReadHeader(reader, FrameType.Sof0);
                        CreateDctLoader(context, loadOptions, state, adobeSegment, jfif, exifData, xmpPacket, memoryManager);
                        break;
                    case JpegMarker.SOF2:
                        state.JpegFrame = JpegFrameHeader.ReadHeader(reader, FrameType.Sof2);
                        CreateDctLoader(context, loadOptions, state, adobeSegment, jfif, exifData, xmpPacket, memoryManager);
                        break;
                    // SOF3 frames go to the lossless loader, which uses JpegDecoder instead of the
                    // tile decoder.
                    case JpegMarker.SOF3:
                        state.JpegFrame = JpegFrameHeader.ReadHeader(reader, FrameType.Sof3);
                        CreateLosslessLoader(context, loadOptions, state, adobeSegment, jfif, exifData, xmpPacket, memoryManager);
                        break;
                    // These frame types have no loader. They stop the load with a
                    // NotSupportedException wrapped in a FrameworkException whose message is
                    // formatted with the marker.
                    case JpegMarker.SOF5:
                    case JpegMarker.SOF6:
                    case JpegMarker.SOF7:
                    case JpegMarker.SOF9:
                    case JpegMarker.SOF10:
                    case JpegMarker.SOF11:
                    case JpegMarker.SOF13:
                    case JpegMarker.SOF14:
                    case JpegMarker.SOF15:
                        throw new SelneNo.CoreExceptions.FrameworkException(string.Format(StringDecoder.DecodeString(312907823), marker), new System.NotSupportedException());
                    // Huffman, arithmetic-coding and restart markers are skipped; the walk does
                    // not keep their contents.
                    case JpegMarker.DHT:
                    case JpegMarker.DAC:
                    case JpegMarker.RST0:
                    case JpegMarker.RST1:
                    case JpegMarker.RST2:
                    case JpegMarker.RST3:
                    case JpegMarker.RST4:
                    case JpegMarker.RST5:
                    case JpegMarker.RST6:
                    case JpegMarker.RST7:
                        SkipSegment(reader);
                        break;
                    case JpegMarker.Soi:
                        break;
                    // Reaching EOI before any SOS means the file has no scan data. The exception
                    // carries the frame's component infos so the caller can inspect them.
                    case JpegMarker.Eoi:
                        SelneNo.CoreExceptions.ImageFormats.JpegLoadException loadException = new SelneNo.CoreExceptions.ImageFormats.JpegLoadException(StringDecoder.DecodeString(312907879), SelneNo.CoreExceptions.ImageFormats.JpegLoadException.ErrorReason.NotEnoughData);
                        loadException.SetComponentInfos(state.JpegFrame.ComponentInfos);
                        throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312907870), loadException);
                    // Only a JPEG-LS frame has its scan header parsed here; for other frame types
                    // nothing after the SOS marker is read. Setting scanReached makes the loop
                    // stop after this pass.
                    case JpegMarker.SOS:
                        if (state.JpegFrame.FrameType == FrameType.Sof55)
                        {
                            state.JpegScan = JpegScan.ReadScanHeader(reader, state.JpegFrame);
                        }

                        scanReached = true;
                        break;
                    // Each DQT segment replaces the previous estimate, so the estimate reflects
                    // only the last segment's tables. For example, two DQT segments holding one
                    // table each end up estimated through the single-table path on the second
                    // table.
                    case JpegMarker.DQT:
                        JpegQuantTable[] quantTables = JpegQuantTable.ReadTables(reader);
                        context.SetRestartInterval(EstimateQuality(quantTables));
                        break;
                    case JpegMarker.DNL:
                    case JpegMarker.DRI:
                    case JpegMarker.DHP:
                    case JpegMarker.EXP:
                    case JpegMarker.App15:
                        SkipSegment(reader);
                        break;
                    // Only the first APP0 is parsed as JFIF data; any later APP0 segment is
                    // skipped so it cannot replace it.
                    case JpegMarker.App0:
                        if (jfif == null)
                        {
                            jfif = SelneNo.FileFormats.Jpeg.JFIFData.Read(reader);
                        }
                        else
                        {
                            SkipSegment(reader);
                        }

                        break;
                    // A later APP13 replaces an earlier one, and the same holds for APP14 below.
                    case JpegMarker.App13:
                        photoshopSegment = PhotoshopSegment.ReadFrom(reader);
                        break;
                    case JpegMarker.App14:
                        adobeSegment = AdobeSegment.ReadSegment(reader);
                        break;
                    // APP1 is read while either Exif or XMP is still missing. With two Exif
                    // segments and no XMP, the second Exif therefore replaces the first. Any
                    // exception is logged and swallowed, so broken metadata does not stop the
                    // header walk.
                    case JpegMarker.App1:
                        try
                        {
                            if (exifData == null || xmpPacket == null)
                            {
                                ReadApp1Segment(reader, ref exifData, ref xmpPacket);
                            }
                            else
                            {
                                SkipSegment(reader);
                            }
                        }
                        catch (System.Exception exception)
                        {
                            ErrorLogger.Log(exception);
                        }

                        break;
                    // Each APP2 chunk is appended to state.IccProfile in file order.
                    case JpegMarker.App2:
                        ReadIccProfileSegment(reader, state);
                        break;
                    // The comment length counts its own two bytes, so a length of 12 reads 10
                    // bytes. The last COM segment wins and is decoded as UTF-8 after the loop.
                    case JpegMarker.Com:
                        reader.TryReadMarker(out commentLength);
                        commentLength = System.Math.Max(commentLength - 2, 0);
                        commentBytes = new byte[commentLength];
                        for (int index = 0; index < commentLength; index++)
                        {
                            int value;
                            reader.TryReadByte(out value);
                            commentBytes[index] = (byte)value;
                        }

                        break;
                    case JpegMarker.JPG:
                        SkipSegment(reader);
                        break;
                    // Skips the two length bytes and then reads the preset id; only id 1 is
                    // accepted. ReadJpegLsPreset then reads the five preset parameters that
                    // follow.
                    case JpegMarker.Lse:
                        reader.SkipBytes(2);
                        int presetId;
                        reader.TryReadByte(out presetId);
                        if (presetId != 1)
                        {
                            throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312993694) + presetId.ToString() + StringDecoder.DecodeString(312993722));
                        }

                        state.JpegLsPreset = ReadJpegLsPreset(reader);
                        break;
                    // A JPEG-LS frame header builds the RasterImage3-based loader, again with only
                    // the segments seen so far.
                    case JpegMarker.Sof55:
                        state.JpegFrame = JpegFrameHeader.ReadHeader(reader, FrameType.Sof55);
                        CreateJpegLsLoader(context, loadOptions, state, adobeSegment, jfif, exifData, xmpPacket, memoryManager);
                        break;
                    case JpegMarker.Unknown:
                        SkipSegment(reader);
                        break;
                    default:
                        SkipSegment(reader);
                        break;
                }

                if (scanReached)
                {
                    break;
                }
            }

            // Metadata goes to the context only after the walk, so the last accepted segment of
            // each kind is the one stored.
            context.SetBlockOffsets(positions);
            context.SetJfifData(jfif);
            context.SetExifData(exifData);
            context.SetXmpPacket(xmpPacket);
            // Photoshop bytes and comment text are set only when present; otherwise those context
            // values are left as they were.
            if (photoshopSegment != null)
            {
                context.SetRawBytes(photoshopSegment.GetData());
            }

            if (commentBytes != null)
            {
                context.SetText(System.Text.Encoding.UTF8.GetString(commentBytes, 0, commentBytes.Length));
            }

            // Must run inside the lock, after every APP2 chunk has been appended.
            ApplyIccProfile(context, state);
        }

        return context;
    }

    /// <summary>
    /// Appends one ICC chunk to the profile stream kept on the decode state and creates that stream
    /// at the first non-empty chunk. A null or empty chunk leaves the state untouched.
    /// </summary>
    private static void ReadIccProfileSegment(JpegStreamReader reader, JpegDecodeState state)
    {
        byte[] chunk = IccProfileChunks.ReadIccProfile(reader);
        if (chunk == null || chunk.Length == 0)
        {
            return;
        }

        System.IO.MemoryStream profileStream = state.IccProfile ?? new System.IO.MemoryStream();
        profileStream.Write(chunk, 0, chunk.Length);
        state.IccProfile = profileStream;
    }

    /// <summary>
    /// Rewinds the gathered profile so IccProfile.Load in CreateJpegImage reads from its first
    /// byte. With no profile, or an empty one, the context's stream is left unset.
    /// </summary>
    private static void ApplyIccProfile(JpegDecodeContext context, JpegDecodeState state)
    {
        System.IO.MemoryStream profileStream = state.IccProfile;
        if (profileStream == null || profileStream.Length == 0)
        {
            return;
        }

        profileStream.Position = 0;
        context.SetStream(profileStream);
    }

    /// <summary>
    /// Returns a quality level from 1 to 100 by comparing the tables with the reference tables from
    /// JpegQuantTables. It returns 0 for null, for an empty array, or when the search stops without
    /// a match. Two or more tables use only the first two; exactly one table uses only that table.
    /// </summary>
    private static int EstimateQuality(JpegQuantTable[] tables)
    {
        if (tables == null)
        {
            return 0;
        }

        int quality = 0;
        int hash;
        int sum = 0;
        // Sums all 64 entries. With two tables both are summed, giving 128 values, and any tables
        // beyond the second are ignored.
        if (tables.Length == 1)
        {
            for (int index = 0; index < 64; index++)
            {
                sum += tables[0].Table[index];
            }
        }
        else if (tables.Length >= 2)
        {
            for (int index = 0; index < 64; index++)
            {
                sum += tables[1].Table[index] + tables[0].Table[index];
            }
        }

        if (tables.Length >= 2)
        {
            // Four sampled entries form the hash. tables[0] is paired with the secondary reference
            // tables and tables[1] with the primary ones, at the same positions.
            hash = tables[0].Table[1] + tables[0].Table[62] + tables[1].Table[0] + tables[1].Table[63];
            for (int level = 1; level <= 100; level++)
            {
                int referenceHash = JpegQuantTables.GetSecondaryTables()[level].Table[1] + JpegQuantTables.GetSecondaryTables()[level].Table[62] + JpegQuantTables.GetPrimaryTables()[level].Table[0] + JpegQuantTables.GetPrimaryTables()[level].Table[63];
                int referenceSum = JpegQuantTables.GetSecondarySums()[level] + JpegQuantTables.GetPrimarySums()[level];
                // Levels are tried upward while both hash and sum stay strictly below the
                // reference. Example: hash 40 and sum 2000 against references 60 and 3000 move on.
                // At level 2, references of 40 and 2000 exceed neither, so the result is 2.
                if (hash < referenceHash && sum < referenceSum)
                {
                    continue;
                }

                // If either value exceeds the reference below level 50, the search stops with 0.
                // With references 40 and 1900 at level 2, sum 2000 is larger, so the result is 0.
                // The same case at level 60 would return 60.
                if ((hash > referenceHash || sum > referenceSum) && level < 50)
                {
                    break;
                }

                quality = level;
                break;
            }
        }
        else if (tables.Length == 1)
        {
            // A single table samples entries 2 and 53 and is compared only with the secondary
            // tables and sums, using the same stepping rules as above.
            hash = tables[0].Table[2] + tables[0].Table[53];
            for (int level = 1; level <= 100; level++)
            {
                int referenceHash = JpegQuantTables.GetSecondaryTables()[level].Table[2] + JpegQuantTables.GetSecondaryTables()[level].Table[53];
                int referenceSum = JpegQuantTables.GetSecondarySums()[level];
                if (hash < referenceHash && sum < referenceSum)
                {
                    continue;
                }

                if ((hash > referenceHash || sum > referenceSum) && level < 50)
                {
                    break;
                }

                quality = level;
                break;
            }
        }

        return quality;
    }

    /// <summary>
    /// Sets the size, picks the pixel format, maps it to a data format with the frame's bits per
    /// sample, and attaches a RasterImageLoader2 over a JpegTileDecoder to the context. Rgb is
    /// folded into Bgr as the pixel format while the data format stays RGB, so the context reports
    /// Bgr in that case. Grayscale uses the frame's bits unchanged here, unlike the lossless and
    /// JPEG-LS paths.
    /// </summary>
    private static void CreateDctLoader(JpegDecodeContext context, SelneNo.LoadOptions loadOptions, JpegDecodeState state, AdobeSegment adobeSegment, SelneNo.FileFormats.Jpeg.JFIFData jfif, SelneNo.Exif.ExifData exifData, SelneNo.Xmp.XmpPacketWrapper xmpPacket, BufferPool2 memoryManager)
    {
        context.SetWidth(state.JpegFrame.X);
        context.SetHeight(state.JpegFrame.Y);

        SelneNo.PixelFormat pixelFormat;
        byte bitsPerSample;
        SelneNo.ImageLoadOptions.JpegLoadOptions jpegLoadOptions = loadOptions as SelneNo.ImageLoadOptions.JpegLoadOptions;
        pixelFormat = GetPixelFormat(jpegLoadOptions, state.JpegFrame, adobeSegment, jfif, exifData);

        bitsPerSample = state.JpegFrame.BitsPerSample;
        SelneNo.PixelDataFormat pixelDataFormat;
        switch (pixelFormat)
        {
            case SelneNo.PixelFormat.Grayscale:
                pixelDataFormat = SelneNo.PixelDataFormat.GetGrayscale(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Bgr:
            case SelneNo.PixelFormat.Rgb:
                pixelFormat = SelneNo.PixelFormat.Bgr;
                pixelDataFormat = SelneNo.PixelDataFormat.GetRgb(bitsPerSample);
                break;
            case SelneNo.PixelFormat.YCbCr:
                pixelDataFormat = SelneNo.PixelDataFormat.GetYCbCr(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Cmyk:
                pixelDataFormat = SelneNo.PixelDataFormat.GetCmyk(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Ycck:
                pixelDataFormat = SelneNo.PixelDataFormat.GetYcck(bitsPerSample);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        JpegTileDecoder tileDecoder = new JpegTileDecoder();
        tileDecoder.SetPalette(state);
        tileDecoder.SetPixelFormat(pixelFormat);
        // Each row's byte length comes from the frame header, and dithering is turned off with no
        // palette or converter.
        tileDecoder.SetRawDataSettings(new SelneNo.RawDataSettings() { ColorPalette = null, DitheringMethod = SelneNo.DitheringMethods.PaletteIgnore, IndexedColorConverter = null, LineSize = state.JpegFrame.BytesPerRow, PixelDataFormat = pixelDataFormat });
        JpegTileDecoder decoder = tileDecoder;
        JpegDecodeContext target = context;
        // The context's compressed flag is passed on to the loader, and the loader draws buffers
        // from the caller's memory manager.
        RasterImageLoader2 loader = new(decoder, jpegLoadOptions, context.IsCompressed());
        loader.MemoryMgr = memoryManager;
        target.SetLoader(loader);
        context.SetPixelFormat(pixelFormat);
    }

    /// <summary>
    /// Follows the same steps as CreateDctLoader but decodes through JpegDecoder, which also
    /// receives the memory manager. Grayscale goes through GetGrayscaleFormat, so samples wider
    /// than 8 bits are held as 16-bit.
    /// </summary>
    private static void CreateLosslessLoader(JpegDecodeContext context, SelneNo.LoadOptions loadOptions, JpegDecodeState state, AdobeSegment adobeSegment, SelneNo.FileFormats.Jpeg.JFIFData jfif, SelneNo.Exif.ExifData exifData, SelneNo.Xmp.XmpPacketWrapper xmpPacket, BufferPool2 memoryManager)
    {
        JpegFrameHeader frame = state.JpegFrame;
        context.SetWidth(frame.X);
        context.SetHeight(frame.Y);

        SelneNo.PixelFormat pixelFormat;
        byte bitsPerSample;
        SelneNo.PixelDataFormat pixelDataFormat;
        SelneNo.ImageLoadOptions.JpegLoadOptions jpegLoadOptions = loadOptions as SelneNo.ImageLoadOptions.JpegLoadOptions;
        pixelFormat = GetPixelFormat(jpegLoadOptions, frame, adobeSegment, jfif, exifData);

        bitsPerSample = frame.BitsPerSample;
        switch (pixelFormat)
        {
            case SelneNo.PixelFormat.Grayscale:
                pixelDataFormat = GetGrayscaleFormat(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Bgr:
            case SelneNo.PixelFormat.Rgb:
                pixelFormat = SelneNo.PixelFormat.Bgr;
                pixelDataFormat = SelneNo.PixelDataFormat.GetRgb(bitsPerSample);
                break;
            case SelneNo.PixelFormat.YCbCr:
                pixelDataFormat = SelneNo.PixelDataFormat.GetYCbCr(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Cmyk:
                pixelDataFormat = SelneNo.PixelDataFormat.GetCmyk(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Ycck:
                pixelDataFormat = SelneNo.PixelDataFormat.GetYcck(bitsPerSample);
                break;
            default:
                throw new System.ArgumentOutOfRangeException(pixelFormat.ToString() + StringDecoder.DecodeString(312908749));
        }

        JpegDecoder jpegDecoder = new JpegDecoder() { MemoryMgr = memoryManager };
        jpegDecoder.SetPalette(state);
        jpegDecoder.SetPixelFormat(pixelFormat);
        jpegDecoder.SetRawDataSettings(new SelneNo.RawDataSettings() { ColorPalette = null, DitheringMethod = SelneNo.DitheringMethods.PaletteIgnore, IndexedColorConverter = null, LineSize = frame.BytesPerRow, PixelDataFormat = pixelDataFormat });
        JpegDecoder decoder = jpegDecoder;
        JpegDecodeContext target = context;
        RasterImageLoader2 loader = new RasterImageLoader2(decoder, jpegLoadOptions, context.IsCompressed());
        loader.MemoryMgr = memoryManager;
        target.SetLoader(loader);
        context.SetPixelFormat(pixelFormat);
    }

    /// <summary>
    /// Follows the same steps with a RasterImage3 decoder. The loader is built without the
    /// compressed flag, so the context's IsCompressed value does not reach this path. Grayscale is
    /// widened through GetGrayscaleFormat as in the lossless path.
    /// </summary>
    private static void CreateJpegLsLoader(JpegDecodeContext context, SelneNo.LoadOptions loadOptions, JpegDecodeState state, AdobeSegment adobeSegment, SelneNo.FileFormats.Jpeg.JFIFData jfif, SelneNo.Exif.ExifData exifData, SelneNo.Xmp.XmpPacketWrapper xmpPacket, BufferPool2 memoryManager)
    {
        JpegFrameHeader frame = state.JpegFrame;
        context.SetWidth(frame.X);
        context.SetHeight(frame.Y);

        SelneNo.PixelFormat pixelFormat;
        byte bitsPerSample;
        SelneNo.PixelDataFormat pixelDataFormat;
        SelneNo.ImageLoadOptions.JpegLoadOptions jpegLoadOptions = loadOptions as SelneNo.ImageLoadOptions.JpegLoadOptions;
        pixelFormat = GetPixelFormat(jpegLoadOptions, frame, adobeSegment, jfif, exifData);

        bitsPerSample = frame.BitsPerSample;
        switch (pixelFormat)
        {
            case SelneNo.PixelFormat.Grayscale:
                pixelDataFormat = GetGrayscaleFormat(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Bgr:
            case SelneNo.PixelFormat.Rgb:
                pixelFormat = SelneNo.PixelFormat.Bgr;
                pixelDataFormat = SelneNo.PixelDataFormat.GetRgb(bitsPerSample);
                break;
            case SelneNo.PixelFormat.YCbCr:
                pixelDataFormat = SelneNo.PixelDataFormat.GetYCbCr(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Cmyk:
                pixelDataFormat = SelneNo.PixelDataFormat.GetCmyk(bitsPerSample);
                break;
            case SelneNo.PixelFormat.Ycck:
                pixelDataFormat = SelneNo.PixelDataFormat.GetYcck(bitsPerSample);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        RasterImage3 rasterImage = new() { MemoryMgr = memoryManager };
        rasterImage.SetPalette(state);
        rasterImage.SetPixelFormat(pixelFormat);
        rasterImage.SetRawDataSettings(new SelneNo.RawDataSettings() { ColorPalette = null, DitheringMethod = SelneNo.DitheringMethods.PaletteIgnore, IndexedColorConverter = null, LineSize = frame.BytesPerRow, PixelDataFormat = pixelDataFormat });
        RasterImage3 decoder = rasterImage;
        JpegDecodeContext target = context;
        RasterImageLoader2 loader = new(decoder, jpegLoadOptions);
        loader.MemoryMgr = memoryManager;
        target.SetLoader(loader);
        context.SetPixelFormat(pixelFormat);
    }

    /// <summary>
    /// Reads the five preset values in the order maximum sample value, three thresholds, then reset
    /// value. It uses the same TryReadMarker call that reads segment lengths elsewhere in this
    /// class.
    /// </summary>
    private static SelneNo.FileFormats.Jpeg.JpegLsPresetCodingParameters ReadJpegLsPreset(JpegStreamReader reader)
    {
        SelneNo.FileFormats.Jpeg.JpegLsPresetCodingParameters parameters = new SelneNo.FileFormats.Jpeg.JpegLsPresetCodingParameters();
        reader.TryReadMarker(out int value);
        parameters.MaximumSampleValue = value;
        reader.TryReadMarker(out value);
        parameters.Threshold1 = value;
        reader.TryReadMarker(out value);
        parameters.Threshold2 = value;
        reader.TryReadMarker(out value);
        parameters.Threshold3 = value;
        reader.TryReadMarker(out value);
        parameters.ResetValue = value;
        return parameters;
    }

    /// <summary>
    /// Maps an explicit color mode from the load options. Any value not listed here falls back to
    /// Bgr; the caller never passes Auto.
    /// </summary>
    private static SelneNo.PixelFormat GetPixelFormat(SelneNo.FileFormats.Jpeg.JpegCompressionColorMode colorMode)
    {
        switch (colorMode)
        {
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr:
                return SelneNo.PixelFormat.YCbCr;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Grayscale:
                return SelneNo.PixelFormat.Grayscale;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Cmyk:
                return SelneNo.PixelFormat.Cmyk;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Ycck:
                return SelneNo.PixelFormat.Ycck;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb:
                return SelneNo.PixelFormat.Rgb;
        }

        return SelneNo.PixelFormat.Bgr;
    }

    /// <summary>
    /// Rewinds the segment copy and reads a 29-byte header when the stream is longer than 29 bytes,
    /// otherwise a 6-byte one. For example, a 20-byte stream reads 6 bytes. When neither prefix
    /// matches, both refs are left unchanged, so an unrecognized APP1 has no effect.
    /// </summary>
    private static void ReadApp1Data(System.IO.MemoryStream stream, ref SelneNo.Exif.JpegExifData exifData, ref SelneNo.Xmp.XmpPacketWrapper xmpPacket)
    {
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        const int ExifHeaderLength = 6;
        const int XmpHeaderLength = 29;
        byte[] header = new byte[((int)stream.Length) > XmpHeaderLength ? XmpHeaderLength : ExifHeaderLength];
        stream.Read(header, 0, header.Length);
        string headerText = System.Text.Encoding.UTF8.GetString(header, 0, header.Length);
        if (headerText.StartsWith(StringDecoder.DecodeString(312491029)))
        {
            // The Exif payload starts after the 6 header bytes, so a 1000-byte segment passes 994
            // bytes to the TIFF reader.
            stream.Position = ExifHeaderLength;
            exifData = SelneNo.Exif.JpegExifData.Create(TiffMetadataReader.ReadExifFromStream(stream, (int)(stream.Length - ExifHeaderLength)));
        }
        else if (headerText.StartsWith(StringDecoder.DecodeString(312908771)))
        {
            // XMP packet data is read from offset 29 onward by XmpPacketReader.
            stream.Position = XmpHeaderLength;
            XmpPacketReader xmpReader = new XmpPacketReader(stream, true);
            xmpPacket = xmpReader.ReadPacket();
        }
    }

    private static void SkipSegment(JpegStreamReader reader)
    {
        // Uses the reader's parameterless skip, which takes no marker argument, unlike the call in
        // ContainsScanData.
        reader.SkipSegment();
    }

    /// <summary>
    /// Widens any depth above 8 bits to 16: 12 becomes 16, while 8 and 1 stay as they are.
    /// </summary>
    private static SelneNo.PixelDataFormat GetGrayscaleFormat(int bitsPerSample)
    {
        int bits = bitsPerSample > 8 ? 16 : bitsPerSample;
        return SelneNo.PixelDataFormat.GetGrayscale(bits);
    }

    /// <summary>
    /// Starts at the stream's current position, with no rewind and no lock. It skips segments until
    /// SOS, which returns true, or EOI, which returns false. Afterwards it moves the stream to the
    /// reader's position, so the caller continues from where the walk stopped.
    /// </summary>
    public static bool ContainsScanData(SelneNo.StreamContainer stream)
    {
        bool hasScan = false;
        JpegStreamReader reader = new JpegStreamReader(stream);
        while (true)
        {
            JpegMarker marker = reader.ReadMarker(true);
            if (marker == JpegMarker.SOS)
            {
                hasScan = true;
                break;
            }

            if (marker == JpegMarker.Eoi)
            {
                break;
            }

            reader.SkipSegment(marker);
        }

        stream.Seek(reader.StreamPosition, SelneNo.SeekOrigin.Begin);
        return hasScan;
    }

    public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        // Entry point for the loader interface; it passes on the memory manager held by this
        // MemoryManagedItem.
        return CreateJpegImage(stream, loadOptions, this.MemoryMgr);
    }

    /// <summary>
    /// Returns the recorded offsets for one marker, or null when that marker was never seen.
    /// </summary>
    public static System.Collections.Generic.List<int> FindMarkerPositions(JpegMarker marker, System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>> positions)
    {
        System.Collections.Generic.List<int> result = null;
        _ = positions.TryGetValue(marker, out result);
        return result;
    }

    /// <summary>
    /// Picks the pixel format through a fixed order of rules; the first rule that decides wins. An
    /// explicit color mode in the options wins first. Next, a JFIF header means 1 or 3 components,
    /// giving grayscale or YCbCr. An Adobe segment is then decided by its transform value alone.
    /// After that come the component count, the JPEG-LS Exif check, component ids and finally
    /// subsampling.
    /// </summary>
    private static SelneNo.PixelFormat GetPixelFormat(SelneNo.ImageLoadOptions.JpegLoadOptions loadOptions, JpegFrameHeader frame, AdobeSegment adobeSegment, SelneNo.FileFormats.Jpeg.JFIFData jfif, SelneNo.Exif.ExifData exifData)
    {
        if (loadOptions != null && loadOptions.GetColorMode() != SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Auto)
        {
            return GetPixelFormat(loadOptions.GetColorMode());
        }

        ComponentInfo[] components = frame.ComponentInfos;
        int componentCount = frame.ComponentInfos.Length;
        if (jfif != null)
        {
            if (componentCount == 1)
            {
                return SelneNo.PixelFormat.Grayscale;
            }
            else if (componentCount == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
        }

        // Once an Adobe segment is present, it must decide the format. A transform and component
        // count outside the listed pairs throws instead of falling through to the later rules. For
        // example, transform 1 with 4 components throws.
        if (adobeSegment != null)
        {
            if (adobeSegment.GetTransform() == 2 && componentCount == 4)
            {
                return SelneNo.PixelFormat.Ycck;
            }
            else if (adobeSegment.GetTransform() == 1 && componentCount == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
            else if (adobeSegment.GetTransform() == 0)
            {
                if (componentCount == 1)
                {
                    return SelneNo.PixelFormat.Grayscale;
                }
                else if (componentCount == 3)
                {
                    return SelneNo.PixelFormat.Rgb;
                }
                else if (componentCount == 4)
                {
                    return SelneNo.PixelFormat.Cmyk;
                }
            }

            throw new UnsupportedColorModeException();
        }

        if (componentCount == 1)
        {
            return SelneNo.PixelFormat.Grayscale;
        }
        else if (frame.FrameType == FrameType.Sof55 & componentCount == 3)
        {
            if (exifData == null)
            {
                return SelneNo.PixelFormat.Rgb;
            }

            SelneNo.Exif.JpegExifData jpegExifData = exifData as SelneNo.Exif.JpegExifData;
            if (jpegExifData != null)
            {
                bool hasYCbCrTags = false;
                foreach (SelneNo.FileFormats.Tiff.TiffDataType tag in jpegExifData.CommonTags)
                {
                    if (
                        tag.TagId == SelneNo.FileFormats.Tiff.Enums.TiffTags.YcbcrPositioning ||
                        tag.TagId == SelneNo.FileFormats.Tiff.Enums.TiffTags.YcbcrCoefficients ||
                        tag.TagId == SelneNo.FileFormats.Tiff.Enums.TiffTags.YcbcrSubSampling)
                    {
                        hasYCbCrTags = true;
                    }
                }

                if (!hasYCbCrTags)
                {
                    return SelneNo.PixelFormat.Rgb;
                }
            }
        }

        if (componentCount == 3)
        {
            // Component ids 1, 2, 3 mean YCbCr, and the letters R, G, B mean RGB. Any other ids go
            // on to the subsampling check.
            if (components[0].Id == 1 && components[1].Id == 2 && components[2].Id == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
            else if (components[0].Id == (byte)'R' && components[1].Id == (byte)'G' && components[2].Id == (byte)'B')
            {
                return SelneNo.PixelFormat.Rgb;
            }
        }

        // A frame counts as subsampled when any component has a sampling factor above 1, for
        // example a first component at 2x2.
        bool isSubsampled = false;
        for (int index = 0; index < componentCount; index++)
        {
            if (components[index].HorizontalSamplingFactor > 1 || components[index].VerticalSamplingFactor > 1)
            {
                isSubsampled = true;
                break;
            }
        }

        // Three components give YCbCr either way. Four components give Ycck when subsampled,
        // otherwise Cmyk, so four components all at 1x1 decode as Cmyk.
        if (isSubsampled)
        {
            if (componentCount == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
            else if (componentCount == 4)
            {
                return SelneNo.PixelFormat.Ycck;
            }
        }
        else
        {
            if (componentCount == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
            else if (componentCount == 4)
            {
                return SelneNo.PixelFormat.Cmyk;
            }
        }

        // Component counts other than 1, 3 and 4, such as 2, end here with an exception.
        throw new UnsupportedColorModeException();
    }

    /// <summary>
    /// Creates each marker's list the first time that marker is seen and then appends positions in
    /// the order they were read.
    /// </summary>
    private static void AddMarkerPosition(System.Collections.Generic.Dictionary<JpegMarker, System.Collections.Generic.List<int>> positions, JpegMarker marker, int position)
    {
        if (!positions.TryGetValue(marker, out System.Collections.Generic.List<int> list))
        {
            list = new System.Collections.Generic.List<int>();
            positions.Add(marker, list);
        }

        list.Add(position);
    }

    /// <summary>
    /// Supplies the CMYK and RGB profile sources built in CreateJpegImage to the loader. It holds
    /// the image only through a TypedWeakReference.
    /// </summary>
    private sealed class ProfiledContainer : IColorProfileSource
    {
        private readonly TypedWeakReference<SelneNo.FileFormats.Jpeg.JpegImage> image;

        private readonly SelneNo.Sources.StreamSource cmykProfile;

        private readonly SelneNo.Sources.StreamSource rgbProfile;

        public ProfiledContainer(SelneNo.FileFormats.Jpeg.JpegImage image, SelneNo.Sources.StreamSource cmykProfile, SelneNo.Sources.StreamSource rgbProfile)
        {
            this.image = new TypedWeakReference<SelneNo.FileFormats.Jpeg.JpegImage>(image);
            this.cmykProfile = cmykProfile;
            this.rgbProfile = rgbProfile;
        }

        public SelneNo.Sources.StreamSource CmykColorProfile => this.cmykProfile;

        /// <summary>
        /// Reads the image's setting through the reference's Target at every access instead of
        /// copying it once.
        /// </summary>
        public bool IgnoreEmbeddedColorProfile => this.image.Target.IgnoreEmbeddedColorProfile;

        public SelneNo.Sources.StreamSource RgbColorProfile => this.rgbProfile;
    }
}
