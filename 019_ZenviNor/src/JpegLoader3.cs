/*
 * Parses a JPEG stream's header segments up to the first start-of-scan marker and builds a
 * JpegImage from what it finds. LoadFrames walks the markers under the stream's SyncRoot lock and
 * records where each marker sits. It collects JFIF, Adobe, EXIF/XMP, ICC and comment data, and
 * hands the frame header to one of three setup methods that choose a colour type and build the
 * block writer. CreateImage then copies the resulting CadLoadState onto a new JpegImage. The
 * image's pixel data is not decoded here; the writer and stream sources are attached for later
 * use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.CadExceptions;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.Sources;

/// <summary>
/// Loader that turns a JPEG stream into a JpegImage and keeps the marker-offset map of the most
/// recent load.
/// </summary>
internal sealed class JpegLoader3 : IShapeReader, IDataHolder
{
    private JfifHeader jfifHeader;
    /// <summary>
    /// Cache node passed to the writers and decoders on each load; when unset, GetData falls back
    /// to CacheNode.Root.
    /// </summary>
    private CacheNode cacheNode;
    /// <summary>
    /// Static, so one lock object is shared by every loader instance.
    /// </summary>
    private static readonly object synclock = new object();

    /// <summary>
    /// Starts empty and is replaced by the map from the latest CreateImage call. Each marker maps
    /// to the stream positions of its occurrences, in file order.
    /// </summary>
    private Dictionary<JpegMarker, List<int>> offsetsOfCertainSegments = new Dictionary<JpegMarker, List<int>>();

    /// <summary>
    /// Returns the live dictionary, not a copy, so callers see whatever the last load stored.
    /// </summary>
    public System.Collections.Generic.Dictionary<JpegMarker, List<int>> GetMarkerOffsets()
    {
        return offsetsOfCertainSegments;
    }

    public CacheNode GetData()
    {
        if (this.cacheNode == null)
        {
            return CacheNode.Root;
        }
        return this.cacheNode;
    }

    public void SetData(CacheNode value)
    {
        this.cacheNode = value;
    }

    #region Protected methods

    protected JfifHeader GetJfifHeader()
    {
        return this.jfifHeader;
    }

    protected void SetJfifHeader(JfifHeader jfifHeader)
    {
        this.jfifHeader = jfifHeader;
    }

    #endregion
    #region public methods
    /// <summary>
    /// Reads just the marker of the jpeg stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>The marker type.</returns>
    public static JpegMarker ReadMarker(ZenviNor.StreamContainer stream)
    {
        // Skips any bytes up to the first 0xFF, then skips repeated 0xFF fill bytes, and returns
        // the next byte as a marker. End of stream at any step gives Unknown, and so does a byte
        // that is not a defined JpegMarker. For example, the bytes 0x12 0xFF 0xFF 0xD8 yield the
        // marker 0xD8 after four reads.
        while (true)
        {
            byte markerByte;
            if (!TryReadByte(stream, out markerByte))
            {
                return JpegMarker.Unknown;
            }
            while (markerByte != 255)
            {
                if (!TryReadByte(stream, out markerByte))
                {
                    return JpegMarker.Unknown;
                }
            }
            do
            {
                if (!TryReadByte(stream, out markerByte))
                {
                    return JpegMarker.Unknown;
                }
            } while (markerByte == 255);
            if (Enum.IsDefined(typeof(JpegMarker), markerByte))
            {
                return (JpegMarker)markerByte;
            }
            else
            {
                return JpegMarker.Unknown;
            }
        }
    }

    /// <summary>
    /// Reads one APP1 segment body into memory and passes it to ReadExifAndPhotoshopData. The exif
    /// or xmpData argument that matches the segment's signature is overwritten.
    /// </summary>
    public static void ReadExifSegment(JpegSegmentReader stream, ref ExifBlockBuilder exif, ref ReportDocument xmpData)
    {
        int app1Len;
        stream.ReadWord(out app1Len);
        EnsureSegmentLength(app1Len);

        // The length word counts its own two bytes, so a value of 18 leaves 16 bytes of payload.
        app1Len -= 2;
        int lenLeft = app1Len;
        int length;
        MemoryStream ms = new MemoryStream();
        // The loop keeps reading until the whole payload is gathered, because a single Read may
        // return fewer bytes than requested. A zero-length read or a failed buffer fill throws
        // instead of looping forever.
        while (lenLeft > 0)
        {
            byte[] appData = new byte[app1Len];
            if (!stream.EnsureBuffered())
            {
                throw new FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923680685)));
            }
            length = stream.Read(appData, 0, lenLeft);
            if (length <= 0)
            {
                throw new FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923680685)));
            }
            ms.Write(appData, 0, length);
            lenLeft -= length;
        }
        // The collected bytes are parsed only after the whole segment is consumed, which leaves
        // the reader positioned at the next marker.
        ReadExifAndPhotoshopData(ms, ref exif, ref xmpData);
    }

    public static bool IsJpegStart(ZenviNor.StreamContainer stream)
    {
        // Both bytes are always consumed, so the stream advances by two whether or not the check
        // passes.
        int firstByte = stream.ReadByte();
        int secondByte = stream.ReadByte();
        // This accepts the stream only when the first byte is 0xFF and the second byte is 0xD8.
        if (firstByte != 255)
        {
            return false;
        }
        return secondByte == 216;
    }

    /// <summary>
    /// Walks the markers by reading each two-byte big-endian length and seeking past the segment
    /// body, and stops at the first SOS. It returns false when the stream ends cleanly right after
    /// a segment.
    /// </summary>
    public static bool ContainsScan(ZenviNor.StreamContainer bufferStream)
    {
        bool hasSOS = false;

        while (bufferStream.Position < bufferStream.Length)
        {
            JpegMarker marker = JpegLoader3.ReadMarker(bufferStream);
            if (marker == JpegMarker.SOS)
            {
                hasSOS = true;
                break;
            }

            if (bufferStream.Position < bufferStream.Length)
            {
                // For example, the bytes 0x00 0x10 give 16, and the seek below skips the remaining
                // 14 bytes of the segment.
                int markerSize = (bufferStream.ReadByte() << 8) | bufferStream.ReadByte();
                EnsureSegmentLength(markerSize);
                bufferStream.Seek(markerSize - 2, ZenviNor.SeekOrigin.Current);
            }
            else
            {
                // A marker found at the very end of the stream, with no room for its length, is
                // treated as an error rather than a missing scan.
                throw new Exception(ResourceStrings2.GetString(-923749522));
            }
        }
        return hasSOS;
    }

    /// <summary>
    /// Uses GetData, so a loader with no cache node set builds against CacheNode.Root.
    /// </summary>
    public CadRasterImage2 ReadShape(ZenviNor.StreamContainer stream, EntityAppearance loadOptions)
    {
        return CreateImage(stream, loadOptions, GetData());
    }

    /// <summary>
    /// Returns null when the marker never occurred, not an empty list.
    /// </summary>
    public static List<int> FindMarkerOffsets(JpegMarker marker, Dictionary<JpegMarker, List<int>> offsetForCertainSegments)
    {
        List<int> offsetList = null;
        offsetForCertainSegments.TryGetValue(marker, out offsetList);
        return offsetList;
    }

    /// <summary>
    /// Loads the headers with isCompleted false, builds the image from the state's size, colour
    /// type and writer, and then attaches the metadata.
    /// </summary>
    public JpegImage CreateImage(ZenviNor.StreamContainer stream, EntityAppearance loadOptions, CacheNode cacheNode)
    {
        CadLoadState state = LoadFrames(stream, loadOptions, false, cacheNode);
        JpegImage res = JpegImage.Create(state.GetWidth(), state.GetHeight(), state.GetFileHeader(), state.GetBlockTable());
        // The writer gets an adapter over the new image, so writer-side reads and writes of
        // sources and cache flags land on this JpegImage.
        state.GetBlockTable().SetBuffer(new JpegDataAdapter(res));
        lock (synclock)
        {
            // Each loader keeps the offsets map of the image it loaded, replaced wholesale on each
            // load; the lock guards the swap.
            offsetsOfCertainSegments = state.GetHandleIndex();
        }
        // The state's primary stream becomes the image's fallback source, and the state's
        // secondary stream becomes its primary source.
        res.SetFallbackSource(state.GetPrimaryStream());
        res.SetPrimarySource(state.GetSecondaryStream());
        res.SetImageBlock(state.GetRenderer());
        res.SetJfifData(state.GetOptions());
        res.SetExifData(state.GetContext());
        res.SetComment(state.GetFilePath());
        if (loadOptions != null && loadOptions.GetTag() != null)
        {
            res.SetUserData(loadOptions.GetTag());
        }
        return res;
    }

    /// <summary>
    /// Scans markers from the start of the file until SOS and returns a CadLoadState holding the
    /// size, colour type, writer, metadata and marker offsets. Every call starts a fresh offsets
    /// map and ICC chunker, so loads do not share partial results.
    /// </summary>
    public static CadLoadState LoadFrames(
        ZenviNor.StreamContainer file,
        EntityAppearance loadOptions, bool isCompleted, CacheNode cacheNode)
    {
        CadLoadState state = new CadLoadState();
        state.SetIsCompleted(isCompleted);
        Dictionary<JpegMarker, List<int>> offsetForCertainSegments = new Dictionary<JpegMarker, List<int>>();
        IccProfileChunker iccChunker = new IccProfileChunker();

        // The whole scan runs under the stream's lock, because it seeks and reads the shared
        // stream and another reader must not move its position meanwhile.
        lock (file.SyncRoot)
        {
            // Rewinding first makes the SOI check valid whatever position the stream was left at.
            file.Seek(0, ZenviNor.SeekOrigin.Begin);
            if (!IsJpegStart(file))
            {
                throw new FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923749439)));
            }

            JpegSegmentReader stream = new JpegSegmentReader(file);
            DecoderState2 decoderState = new DecoderState2(stream);
            decoderState.SetPalette(loadOptions as JpegExportOptions);
            // The ICC buffer is handed over before any APP2 segment is read, so chunks added later
            // accumulate in the same MemoryStream that the frame setup methods inspect.
            decoderState.SetBuffer(iccChunker.GetBuffer());

            int length;
            int cnt;

            ReportDocument xmpData = null;
            ExifBlockBuilder exif = null;
            JfifHeader jfif = null;
            AdobeHeader adobeApp14 = null;
            bool scanFound = false;
            byte[] commentData = null;

            while (!scanFound)
            {
                // The position is taken before ReadMarker so the recorded offset points at the
                // marker itself. Unknown markers and repeated markers are recorded too.
                int offsetFromStart = stream.GetStreamPosition();
                JpegMarker marker = stream.ReadMarker();

                AddOffsetToSegment(offsetForCertainSegments, marker, offsetFromStart);
                switch (marker)
                {
                    // An end-of-image marker before any scan means there is no image data. The
                    // exception carries the component entries of the current header.
                    case JpegMarker.Eoi:
                        SegmentException segmentException = new SegmentException(ResourceStrings2.GetString(-923680685), SegmentException.ErrorKind.UnexpectedEnd);
                        segmentException.SetTables(decoderState.GetHeader().GetEntries());
                        throw new FrameworkException(ResourceStrings2.GetString(-923680644), segmentException);
                    case JpegMarker.SOS:
                        // Only JPEG-LS frames read the scan header here; for other frame types the
                        // loop just stops at SOS.
                        if (decoderState.GetHeader().GetFormatCode() == MarkerCode2.Sof55)
                        {
                            decoderState.SetPixelData(ScanDescriptor.ReadFrom(stream, decoderState.GetHeader()));
                        }
                        scanFound = true;
                        break;

                    // The frame setup receives the metadata variables as they stand at this point.
                    // APP segments that come after the frame header therefore do not influence the
                    // colour type choice.
                    case JpegMarker.SOF0:
                    case JpegMarker.SOF1:
                        decoderState.SetHeader(PaletteRecord.ReadPalette(stream, MarkerCode2.Sof0));
                        ReadMetaFailure(state, loadOptions, decoderState, adobeApp14, jfif, exif, xmpData, cacheNode);
                        break;
                    case JpegMarker.SOF2:
                        decoderState.SetHeader(PaletteRecord.ReadPalette(stream, MarkerCode2.Sof2));
                        ReadMetaFailure(state, loadOptions, decoderState, adobeApp14, jfif, exif, xmpData, cacheNode);
                        break;

                    case JpegMarker.SOF3:
                        decoderState.SetHeader(PaletteRecord.ReadPalette(stream, MarkerCode2.Sof3));
                        LosslessMetaFailure(state, loadOptions, decoderState, adobeApp14, jfif, exif, xmpData, cacheNode);
                        break;

                    case JpegMarker.Sof55: //JPEG-LS
                        decoderState.SetHeader(PaletteRecord.ReadPalette(stream, MarkerCode2.Sof55));
                        JPEG_LSMetaFailure(state, loadOptions, decoderState, adobeApp14, jfif, exif, xmpData, cacheNode);
                        break;

                    // These frame types are recognised but rejected as not supported.
                    case JpegMarker.SOF5:
                    case JpegMarker.SOF6:
                    case JpegMarker.SOF7:
                    case JpegMarker.SOF9:
                    case JpegMarker.SOF10:
                    case JpegMarker.SOF11:
                    case JpegMarker.SOF13:
                    case JpegMarker.SOF14:
                    case JpegMarker.SOF15:
                        throw new FrameworkException(string.Format(ResourceStrings2.GetString(-923749414), marker), new NotSupportedException());
                    // The two skipped bytes are the segment length. Only LSE id 1 is accepted, and
                    // it is followed by the five words read by ReadFrameInfo.
                    case JpegMarker.Lse:
                        stream.Skip(2);
                        int lseId;
                        stream.ReadByte(out lseId);
                        if (lseId != 1)
                        {
                            throw new FrameworkException(ResourceStrings2.GetString(-923679287) + lseId.ToString() + ResourceStrings2.GetString(-923679307));
                        }
                        decoderState.SetColorProfile(ReadFrameInfo(stream));
                        break;
                    // When several comment segments exist, each one replaces commentData, so only
                    // the last is kept.
                    case JpegMarker.Com:
                        stream.ReadWord(out length);
                        EnsureSegmentLength(length);
                        length -= 2;
                        commentData = new byte[length];
                        for (cnt = 0; cnt < length; cnt++)
                        {
                            int b;
                            stream.ReadByte(out b);
                            commentData[cnt] = (byte)b;
                        }
                        break;
                    // Only the first APP0 is parsed; later ones are skipped by their length.
                    case JpegMarker.App0:
                        if (jfif == null)
                        {
                            jfif = JfifHeader.ReadHeader(stream);
                        }
                        else
                        {
                            PassUnneededBytes(stream);
                        }
                        break;
                    // Each APP14 replaces the previous Adobe header, so the last one before the
                    // frame header is what the colour choice sees.
                    case JpegMarker.App14:
                        adobeApp14 = AdobeHeader.ReadFrom(stream);
                        break;
                    case JpegMarker.App15:
                        PassUnneededBytes(stream);
                        break;
                    case JpegMarker.Unknown:
                        PassUnneededBytes(stream);
                        break;
                    case JpegMarker.App1:
                        try
                        {
                            // APP1 segments are read while either EXIF or XMP is still missing.
                            // This lets a later EXIF segment replace an earlier one when no XMP
                            // has been found.
                            if (exif == null || xmpData == null)
                            {
                                ReadExifSegment(stream, ref exif, ref xmpData);
                            }
                            else
                            {
                                PassUnneededBytes(stream);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure inside an APP1 segment is printed and ignored, so a
                            // damaged metadata block does not stop the load.
                            Console.WriteLine(ex.Message);
                        }
                        break;
                    // ICC profile chunks can span several APP2 segments; the chunker appends each
                    // one to the shared buffer.
                    case JpegMarker.App2:
                        iccChunker.ReadIccChunk(stream);
                        break;
                    default:
                        PassUnneededBytes(stream);
                        break;
                }
            }

            // Only the values present after the loop are stored; the frame setup has already
            // filled width, height, writer and colour type.
            state.SetHandleIndex(offsetForCertainSegments);
            state.SetOptions(jfif);
            state.SetContext(exif);
            state.SetRenderer(xmpData);
            if (commentData != null)
            {
                // Comment bytes are decoded as UTF-8, and the result is stored as the state's file
                // path value.
                state.SetFilePath(Encoding.UTF8.GetString(commentData, 0, commentData.Length));
            }
        }
        return state;
    }
    #endregion

    /// <summary>
    /// Sets up a baseline or extended (SOF0/SOF1) or progressive (SOF2) frame. It picks a colour
    /// type, builds a JpegDecoder and its writer, and exposes the ICC buffer when one was
    /// collected.
    /// </summary>
    private static void ReadMetaFailure(CadLoadState state, EntityAppearance loadOptions, DecoderState2 decoderState, AdobeHeader adobeApp14, JfifHeader jfif, ExifData exif, ReportDocument xmpData, CacheNode cacheNode)
    {
        state.SetWidth(decoderState.GetHeader().GetWidth());
        state.SetHeight(decoderState.GetHeader().GetHeight());

        JpegExportOptions exportOptions = loadOptions as JpegExportOptions;
        ColorType3 colorType;
        // A loadOptions of type JpegExportOptions forces the colour mode; any other value,
        // including null, lets the colour type be inferred from the headers.
        if (exportOptions != null)
        {
            colorType = ProcessColorMode(exportOptions.GetColorMode());
        }
        else
        {
            colorType = ProcessColorMode(decoderState.GetHeader(), adobeApp14, jfif, decoderState.GetBuffer(), exif, xmpData);
        }

        byte bitDepth = decoderState.GetHeader().GetBitDepth();
        ColorValue colorValue;
        switch (colorType)
        {
            case ColorType3.Grayscale:
                colorValue = ColorValue.CreateGray(bitDepth);
                break;
            // Rgb is normalised to Bgr, so both cases produce the same colour value and the stored
            // colour type is Bgr.
            case ColorType3.Bgr:
            case ColorType3.Rgb:
                colorType = ColorType3.Bgr;
                colorValue = ColorValue.CreateRgb((int)bitDepth);
                break;
            case ColorType3.YCbCr:
                colorValue = ColorValue.CreateYCbCr((int)bitDepth);
                break;
            case ColorType3.Cmyk:
                colorValue = ColorValue.CreateCmyk((int)bitDepth);
                break;
            case ColorType3.Ycck:
                colorValue = ColorValue.CreateYcck(bitDepth);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        JpegDecoder decoder = new JpegDecoder();
        decoder.SetPalette(decoderState);
        decoder.SetFont(colorType);
        decoder.SetPen(new RenderOptions6());
        decoder.GetPen().SetColorPalette(null);
        decoder.GetPen().SetQuantizer(ColorConverter3.None);
        decoder.GetPen().SetEncoder(null);
        // Bytes per row, rounded up: 8 bits × 3 components × width 100 gives (2400 + 7) / 8 = 300.
        // With 1 bit, 1 component and width 10 it gives (10 + 7) / 8 = 2.
        decoder.GetPen().SetChannelCount((bitDepth * decoderState.GetHeader().GetEntries().Length * decoderState.GetHeader().GetWidth() + 7) / 8);
        decoder.GetPen().SetExportSettings(colorValue);

        JpegImageWriter writer = new JpegImageWriter(decoder, exportOptions, state.GetIsCompleted());
        writer.SetData(cacheNode);
        state.SetBlockTable(writer);
        state.SetFileHeader(colorType);
        // The ICC buffer is rewound before wrapping, so its reader starts at the first byte. An
        // empty buffer leaves both state streams unset.
        if (decoderState.GetBuffer().Length > 0)
        {
            decoderState.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);

            // Create Stream Source for lazy initialization
            state.SetPrimaryStream(new StreamSource(decoderState.GetBuffer()));
            state.SetSecondaryStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
    }

    /// <summary>
    /// Same setup as ReadMetaFailure for SOF3 frames, but with a JpegFrameDecoder, which also
    /// receives the cache node.
    /// </summary>
    private static void LosslessMetaFailure(CadLoadState state, EntityAppearance loadOptions, DecoderState2 decoderState, AdobeHeader adobeApp14, JfifHeader jfif, ExifData exif, ReportDocument xmpData, CacheNode cacheNode)
    {
        state.SetWidth(decoderState.GetHeader().GetWidth());
        state.SetHeight(decoderState.GetHeader().GetHeight());

        JpegExportOptions exportOptions = loadOptions as JpegExportOptions;
        ColorType3 colorType = exportOptions != null
            ? ProcessColorMode(exportOptions.GetColorMode())
            : ProcessColorMode(decoderState.GetHeader(), adobeApp14, jfif, decoderState.GetBuffer(), exif, xmpData);

        byte precision = decoderState.GetHeader().GetBitDepth();
        ColorValue colorValue;
        if (colorType == ColorType3.Grayscale)
        {
            colorValue = ColorValue.CreateGray(precision);
        }
        else if (colorType == ColorType3.Bgr || colorType == ColorType3.Rgb)
        {
            colorType = ColorType3.Bgr;
            colorValue = ColorValue.CreateRgb((int)precision);
        }
        else if (colorType == ColorType3.YCbCr)
        {
            colorValue = ColorValue.CreateYCbCr((int)precision);
        }
        else if (colorType == ColorType3.Cmyk)
        {
            colorValue = ColorValue.CreateCmyk((int)precision);
        }
        else if (colorType == ColorType3.Ycck)
        {
            colorValue = ColorValue.CreateYcck(precision);
        }
        else
        {
            throw new ArgumentOutOfRangeException(colorType.ToString() + ResourceStrings2.GetString(-923749448));
        }

        JpegFrameDecoder frameDecoder = new JpegFrameDecoder();
        frameDecoder.SetData(cacheNode);
        frameDecoder.SetPalette(decoderState);
        frameDecoder.SetFont(colorType);
        frameDecoder.SetPen(new RenderOptions6());
        RenderOptions6 renderOptions = frameDecoder.GetPen();
        renderOptions.SetColorPalette(null);
        renderOptions.SetQuantizer(ColorConverter3.None);
        renderOptions.SetEncoder(null);
        // Here the value is bits per row with no division: 8 × 3 × 100 gives 2400.
        renderOptions.SetChannelCount(decoderState.GetHeader().GetBitDepth() * decoderState.GetHeader().GetEntries().Length * decoderState.GetHeader().GetWidth());
        renderOptions.SetExportSettings(colorValue);

        JpegImageWriter writer = new JpegImageWriter(frameDecoder, exportOptions, state.GetIsCompleted());
        writer.SetData(cacheNode);
        state.SetBlockTable(writer);
        state.SetFileHeader(colorType);
        // The same MemoryStream object that the ICC chunker fills is wrapped here, not a copy of
        // it.
        MemoryStream rawData = decoderState.GetBuffer();
        if (rawData.Length > 0)
        {
            rawData.Seek(0, System.IO.SeekOrigin.Begin);

            // Create Stream Source to replace data array
            state.SetPrimaryStream(new StreamSource(rawData));
            state.SetSecondaryStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
    }

    /// <summary>
    /// Setup for JPEG-LS frames, using a RasterEncoder. The writer is constructed without the
    /// isCompleted flag.
    /// </summary>
    private static void JPEG_LSMetaFailure(CadLoadState state, EntityAppearance loadOptions, DecoderState2 decoderState, AdobeHeader adobeApp14, JfifHeader jfif, ExifData exif, ReportDocument xmpData, CacheNode cacheNode)
    {
        PaletteRecord header = decoderState.GetHeader();
        state.SetWidth(header.GetWidth());
        state.SetHeight(header.GetHeight());

        JpegExportOptions exportOptions = loadOptions as JpegExportOptions;
        ColorType3 colorType = exportOptions == null
            ? ProcessColorMode(header, adobeApp14, jfif, decoderState.GetBuffer(), exif, xmpData)
            : ProcessColorMode(exportOptions.GetColorMode());

        byte sampleBits = header.GetBitDepth();
        ColorValue colorValue;
        switch (colorType)
        {
            case ColorType3.Grayscale:
                colorValue = ColorValue.CreateGray(sampleBits);
                break;
            case ColorType3.Rgb:
            case ColorType3.Bgr:
                colorType = ColorType3.Bgr;
                colorValue = ColorValue.CreateRgb((int)sampleBits);
                break;
            case ColorType3.YCbCr:
                colorValue = ColorValue.CreateYCbCr((int)sampleBits);
                break;
            case ColorType3.Cmyk:
                colorValue = ColorValue.CreateCmyk((int)sampleBits);
                break;
            case ColorType3.Ycck:
                colorValue = ColorValue.CreateYcck(sampleBits);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        RasterEncoder encoder = new RasterEncoder();
        encoder.SetData(cacheNode);
        encoder.SetPalette(decoderState);
        encoder.SetFont(colorType);
        encoder.SetPen(new RenderOptions6());
        encoder.GetPen().SetColorPalette(null);
        encoder.GetPen().SetQuantizer(ColorConverter3.None);
        encoder.GetPen().SetEncoder(null);
        // Bits per row, as in the lossless setup: 12 × 1 × 640 gives 7680.
        encoder.GetPen().SetChannelCount(header.GetBitDepth() * header.GetEntries().Length * header.GetWidth());
        encoder.GetPen().SetExportSettings(colorValue);

        JpegImageWriter writer = new JpegImageWriter(encoder, exportOptions);
        writer.SetData(cacheNode);
        state.SetBlockTable(writer);
        state.SetFileHeader(colorType);
        if (decoderState.GetBuffer().Length > 0)
        {
            decoderState.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);

            // Create Stream Source to replace data array
            state.SetPrimaryStream(new StreamSource(decoderState.GetBuffer()));
            state.SetSecondaryStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
    }

    /// <summary>
    /// Reads five consecutive 16-bit words in a fixed order: min X, min Y, max X, max Y, sample
    /// count.
    /// </summary>
    private static FrameInfo ReadFrameInfo(JpegSegmentReader stream)
    {
        FrameInfo frameInfo = new FrameInfo();
        int value;
        stream.ReadWord(out value);
        frameInfo.SetMinX(value);
        stream.ReadWord(out value);
        frameInfo.SetMinY(value);
        stream.ReadWord(out value);
        frameInfo.SetMaxX(value);
        stream.ReadWord(out value);
        frameInfo.SetMaxY(value);
        stream.ReadWord(out value);
        frameInfo.SetSampleCount(value);
        return frameInfo;
    }

    /// <summary>
    /// Maps a requested colour mode to a colour type; any mode not listed falls back to Bgr.
    /// </summary>
    private static ColorType3 ProcessColorMode(JpegCompressionColorMode colorMode)
    {
        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                return ColorType3.Grayscale;
            case JpegCompressionColorMode.YCbCr:
                return ColorType3.YCbCr;
            case JpegCompressionColorMode.Cmyk:
                return ColorType3.Cmyk;
            case JpegCompressionColorMode.Ycck:
                return ColorType3.Ycck;
            case JpegCompressionColorMode.Rgb:
                return ColorType3.Rgb;
            default:
                return ColorType3.Bgr;
        }
    }

    /// <summary>
    /// Chooses between EXIF and XMP parsing by comparing the start of the payload with two
    /// signature strings. The result is written through the matching ref parameter.
    /// </summary>
    private static void ReadExifAndPhotoshopData(MemoryStream ms, ref ExifBlockBuilder exif, ref ReportDocument xmpData)
    {
        ms.Seek(0, System.IO.SeekOrigin.Begin);
        int exifHeaderLength = 6;
        int xmpHeaderLength = 29;
        // Payloads longer than 29 bytes read a 29-byte header; shorter ones read 6, so the XMP
        // branch is only reachable for longer payloads.
        byte[] header = new byte[(int)ms.Length > xmpHeaderLength ? xmpHeaderLength : exifHeaderLength];
        ms.Read(header, 0, header.Length);
        string signature = Encoding.UTF8.GetString(header, 0, header.Length);
        if (signature.StartsWith(ResourceStrings2.GetString(-923527934)))
        {
            try
            {
                // The TIFF data is read from the whole payload starting after the 6-byte EXIF
                // header. A parse failure is swallowed and exif keeps the value assigned so far.
                TiffStreamReader tiffReader = TiffDataReader.CreateReaderFromBytes(ms.ToArray(), exifHeaderLength);
                exif = TiffDataReader.ReadMetadata(tiffReader);
                if (exif != null)
                {
                    // Byte order is taken from the reader type that CreateReaderFromBytes
                    // returned.
                    exif.IsBigEndian = tiffReader is TiffDataStreamReader;
                }
            }
            catch (Exception)
            {
            }
        }
        else if (signature.StartsWith(ResourceStrings2.GetString(-923409021)))
        {
            BinaryStreamHelper reader = new BinaryStreamHelper(Encoding.UTF8);
            // The XMP text is everything after the 29-byte header, decoded as UTF-8.
            ms.Seek(xmpHeaderLength, System.IO.SeekOrigin.Begin);
            XmpMetadataReader xmpReader = new XmpMetadataReader(reader.ReadString(ms, (int)ms.Length - xmpHeaderLength));
            xmpData = xmpReader.GetConfiguration();
        }
    }

    /// <summary>
    /// Skips a segment whose content is not needed, using its length word; the reader ends up at
    /// the next marker.
    /// </summary>
    private static void PassUnneededBytes(JpegSegmentReader stream)
    {
        int length;
        stream.ReadWord(out length);
        EnsureSegmentLength(length);
        stream.Skip(length - 2);
    }

    /// <summary>
    /// A length below 2 cannot cover its own length field and would turn the skip count negative,
    /// so it is rejected as a load error.
    /// </summary>
    private static void EnsureSegmentLength(int length)
    {
        if (length < 2)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923680685)));
        }
    }

    /// <summary>
    /// Infers the colour type from the frame's component count and the metadata, trying the rules
    /// in order: JFIF, then the Adobe APP14 fourth value, then component values and sampling. The
    /// stream argument is only passed into the exception.
    /// </summary>
    private static ColorType3 ProcessColorMode(PaletteRecord frame, AdobeHeader adobeApp14, JfifHeader jfif, System.IO.Stream stream, ExifData exif, ReportDocument xmpData)
    {
        PngHeader3[] components = frame.GetEntries();
        int componentCount = frame.GetEntries().Length;
        // JFIF decides only for 1 or 3 components; other counts fall through to the Adobe and
        // component checks.
        if (jfif != null)
        {
            if (componentCount == 1)
            {
                return ColorType3.Grayscale;
            }
            if (componentCount == 3)
            {
                return ColorType3.YCbCr;
            }
        }
        // Once an Adobe header is present, no later rule runs: any combination not matched below
        // throws. For example, a fourth value of 1 with 4 components throws.
        if (adobeApp14 != null)
        {
            if (adobeApp14.GetFourthValue() == 2 && componentCount == 4)
            {
                return ColorType3.Ycck;
            }
            if (adobeApp14.GetFourthValue() == 1 && componentCount == 3)
            {
                return ColorType3.YCbCr;
            }
            if (adobeApp14.GetFourthValue() == 0)
            {
                if (componentCount == 1)
                {
                    return ColorType3.Grayscale;
                }
                if (componentCount == 3)
                {
                    return ColorType3.Rgb;
                }
                if (componentCount == 4)
                {
                    return ColorType3.Cmyk;
                }
            }
            throw new ImageLoadException(frame, stream, adobeApp14, jfif, exif, xmpData);
        }
        if (componentCount == 1)
        {
            return ColorType3.Grayscale;
        }
        if (componentCount == 3)
        {
            // Without JFIF or Adobe data, the three components' GetBitDepth values are compared
            // with two fixed triples before falling back to sampling.
            if (components[0].GetBitDepth() == 1 && components[1].GetBitDepth() == 2 && components[2].GetBitDepth() == 3)
            {
                return ColorType3.YCbCr;
            }
            if (components[0].GetBitDepth() == 82 && components[1].GetBitDepth() == 71 && components[2].GetBitDepth() == 66)
            {
                return ColorType3.Rgb;
            }
        }
        // The code treats any component whose GetPairHigh or GetPairLow exceeds 1 as subsampled.
        // For example, factors 2×2, 1×1, 1×1 on three components give YCbCr, and all 1×1 give Rgb.
        bool subsampled = false;
        for (int index = 0; index < componentCount; index++)
        {
            if (components[index].GetPairHigh() > 1 || components[index].GetPairLow() > 1)
            {
                subsampled = true;
                break;
            }
        }
        if (subsampled)
        {
            if (componentCount == 3)
            {
                return ColorType3.YCbCr;
            }
            if (componentCount == 4)
            {
                return ColorType3.Ycck;
            }
        }
        else
        {
            if (componentCount == 3)
            {
                return ColorType3.Rgb;
            }
            if (componentCount == 4)
            {
                return ColorType3.Cmyk;
            }
        }
        // Reached for 2 components or more than 4, and for 4 components that the rules above did
        // not map.
        throw new ImageLoadException(frame, stream, adobeApp14, jfif, exif, xmpData);
    }

    /// <summary>
    /// Creates the list on a marker's first occurrence and appends later offsets, so each list is
    /// in stream order.
    /// </summary>
    private static void AddOffsetToSegment(Dictionary<JpegMarker, List<int>> offsetForCertainSegments, JpegMarker segmentType, int offset)
    {
        List<int> offsetList = null;
        if (!offsetForCertainSegments.TryGetValue(segmentType, out offsetList))
        {
            offsetList = new List<int>();
            offsetForCertainSegments.Add(segmentType, offsetList);
        }
        offsetList.Add(offset);
    }

    /// <summary>
    /// A ReadByte result of -1 marks end of stream; the out value is then 0 and must not be used.
    /// </summary>
    private static bool TryReadByte(ZenviNor.StreamContainer stream, out byte @byte)
    {
        int val = stream.ReadByte();
        if (val == -1)
        {
            @byte = 0;
            return false;
        }
        else
        {
            @byte = (byte)val;
            return true;
        }
    }

    /// <summary>
    /// Forwards source and cache calls from the writer to the loaded JpegImage.
    /// </summary>
    private sealed class JpegDataAdapter : IImageSourceHolder
    {
        private JpegImage image;

        public JpegDataAdapter(JpegImage image)
        {
            this.image = image;
        }

        public StreamSource GetFallbackSource()
        {
            return image.GetFallbackSource();
        }

        public void SetFallbackSource(StreamSource source)
        {
            image.SetFallbackSource(source);
        }

        public bool IsCached()
        {
            return image.IsCached2();
        }

        public void SetIsCached(bool value)
        {
            image.SetIsCached(value);
        }

        public RasterCanvas GetOptions()
        {
            return image;
        }

        /// <summary>
        /// The value is cast with as, so passing something that is not a JpegImage stores null.
        /// </summary>
        public void SetOptions(RasterCanvas value)
        {
            image = value as JpegImage;
        }

        public StreamSource GetPrimarySource()
        {
            return image.GetPrimarySource();
        }

        public void SetPrimarySource(StreamSource source)
        {
            image.SetPrimarySource(source);
        }
    }
}
