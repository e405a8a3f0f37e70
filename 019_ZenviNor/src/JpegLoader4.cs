/*
 * Parses a JPEG stream up to its first start-of-scan marker and builds a JpegImage from what it
 * finds. ParseImage walks the segments while holding the container's SyncRoot lock and records the
 * offset of every marker. Along the way it collects JFIF, EXIF/XMP, App13, Adobe, ICC and comment
 * data. At a SOF marker it picks a color type and wraps one of three configured decoders in a
 * JpegImageWriter. CreateImage copies these results from the DrawingState8 into the image and
 * keeps the marker offset table on the instance. Metadata segments that come after the SOF cannot
 * affect color detection, because detection runs when the SOF is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.Sources;

internal sealed class JpegLoader4 : IShapeReader, IDataHolder
{
    private JfifHeader jfifHeader;

    /// <summary>
    /// Passed to CreateImage by ReadShape; while unset, GetData substitutes CacheNode.Root.
    /// </summary>
    private CacheNode cacheNode;

    /// <summary>
    /// Marker offsets from the last CreateImage call, with one list per marker type in stream
    /// order; the whole dictionary is replaced on each call.
    /// </summary>
    private Dictionary<JpegMarker, List<int>> markerOffsets = new Dictionary<JpegMarker, List<int>>();

    public JpegLoader4()
    {
    }

    /// <summary>
    /// Static, so replacing markerOffsets is serialized across all loader instances, not just this
    /// one.
    /// </summary>
    private static readonly object MarkerLock = new object();

    public Dictionary<JpegMarker, List<int>> GetMarkerOffsets()
    {
        return markerOffsets;
    }

    public CacheNode GetData()
    {
        return cacheNode != null ? cacheNode : CacheNode.Root;
    }
    public void SetData(CacheNode value)
    {
        cacheNode = value;
    }

    protected JfifHeader GetJfifHeader()
    {
        return jfifHeader;
    }
    protected void SetJfifHeader(JfifHeader value)
    {
        jfifHeader = value;
    }

    /// <summary>
    /// Gets the marker from the stream
    /// </summary>
    /// <param name="streamContainer">Input stream</param>
    /// <returns>Jpeg marker</returns>
    public static JpegMarker ReadMarker(StreamContainer streamContainer)
    {

        // End of stream at any point in the search yields Unknown instead of throwing.
        byte b;
        if (!TryReadByte(streamContainer, out b))
        {
            return JpegMarker.Unknown;
        }

        // Discards every byte until the first 0xFF, so bytes that sit between segments are
        // skipped.
        while (b != 0xFF)
        {
            if (!TryReadByte(streamContainer, out b))
            {
                return JpegMarker.Unknown;
            }
        }

        // Skips any run of 0xFF fill bytes; the first byte that is not 0xFF is the marker code.
        // For input 12 FF FF 40 all four bytes are consumed and 0x40 is the candidate.
        do
        {
            if (!TryReadByte(streamContainer, out b))
            {
                return JpegMarker.Unknown;
            }
        } while (b == 0xFF);

        // A byte value that the enum does not define is reported as Unknown and is not cast.
        if ((Enum.IsDefined(typeof(JpegMarker), b)))
        {
            return (JpegMarker)b;
        }
        return JpegMarker.Unknown;
    }

    /// <summary>
    /// Loads embedded metadata at the jpeg segment reader position
    /// </summary>
    /// <param name="reader">instance of JpegSegmentReader</param>
    /// <param name="exifData">Pointer to the EXIF data</param>
    /// <param name="xmpData">Pointer to the XMP data</param>
    public static void ReadAppSegment(JpegSegmentReader reader, ref ExifBlockBuilder exifData, ref ReportDocument xmpData)
    {
        // The length word counts its own two bytes, so a value of 18 leaves 16 payload bytes to
        // collect.
        int length;
        reader.ReadWord(out length);
        length -= 2;

        var size = length;

        var data = new MemoryStream();
        int len;
        // Loops because Read may return fewer bytes than requested; each pass appends what arrived
        // and lowers size. A failed EnsureBuffered or a read of zero or fewer bytes aborts with a
        // load exception instead of spinning.
        while (size > 0)
        {
            var tmpData = new byte[length];
            if (!reader.EnsureBuffered())
            {
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923680685)));
            }
            len = reader.Read(tmpData, 0, size);
            if (len <= 0)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923680685)));
            }
            data.Write(tmpData, 0, len);
            size -= len;
        }
        // The whole payload is buffered first so that LoadEmbeddedData can inspect its header and
        // rewind.
        LoadEmbeddedData(data, ref exifData, ref xmpData);
    }

    /// <summary>
    /// Returns true if stream header is Jpeg file
    /// </summary>
    /// <param name="streamContainer">Input stream container</param>
    /// <returns>True if stream header is Jpeg file</returns>
    public static bool IsJpegStart(StreamContainer streamContainer)
    {
        // Consumes two bytes, leaving the container just past them; 0xFF 0xD8 is the JPEG
        // start-of-image marker. ParseImage relies on this advance to begin segment reading after
        // it.
        var b1 = streamContainer.ReadByte();
        var b2 = streamContainer.ReadByte();
        return b1 == 0xFF && b2 == 0xD8;
    }

    public JpegImage CreateImage(StreamContainer streamContainer, EntityAppearance loadingOptions, CacheNode rasterizeOptions)
    {
        // Width and height come back through GetVersion and GetFlags, the color type through
        // GetHeader and the JpegImageWriter through GetDirectory, as the Configure methods set
        // them.
        DrawingState8 jpegData = ParseImage(streamContainer, loadingOptions, rasterizeOptions);
        JpegImage jpegImage = JpegImage.Create(jpegData.GetVersion(), jpegData.GetFlags(), jpegData.GetHeader(), jpegData.GetDirectory());
        // The writer receives an adapter that holds only a weak reference to the image, so the
        // writer can reach the image's sources without keeping the image alive.
        jpegData.GetDirectory().SetBuffer(new ImageSourceAdapter(jpegImage));
        // The field is replaced, not merged, so it reflects only the image most recently parsed by
        // this loader.
        lock (MarkerLock)
        {
            markerOffsets = jpegData.GetReferenceMap();
        }
        // Both streams are set only when ICC data was found: the ICC buffer becomes the fallback
        // source and the second embedded source becomes the primary source.
        jpegImage.SetFallbackSource(jpegData.GetPrimaryStream());
        jpegImage.SetPrimarySource(jpegData.GetSecondaryStream());
        // The remaining getters carry back, in order, the XMP data, JFIF header, EXIF data,
        // decoded comment and App13 bytes that ParseImage stored.
        jpegImage.SetImageBlock(jpegData.GetTables());
        jpegImage.SetJfifData(jpegData.GetPalette());
        jpegImage.SetExifData(jpegData.GetLayers());
        jpegImage.SetComment(jpegData.GetSourcePath());
        jpegImage.SetEmbeddedProfile(jpegData.GetRawData());

        // The options' tag is copied only when both the options and the tag are non-null.
        if (loadingOptions != null && loadingOptions.GetTag() != null)
        {
            jpegImage.SetUserData(loadingOptions.GetTag());
        }

        return jpegImage;
    }

    /// <summary>
    /// Gets the image data and meta information
    /// </summary>
    /// <param name="streamContainer">The input stream container</param>
    /// <param name="loadingOptions">Loading options</param>
    /// <param name="rasterizeOptions">Rasterization options</param>
    /// <returns>The <see cref="DrawingState8"/> instance.</returns>
    public static DrawingState8 ParseImage(StreamContainer streamContainer, EntityAppearance loadingOptions, CacheNode rasterizeOptions)
    {
        JpegSegmentReader reader = null;
        var data = new DrawingState8();
        var markers = new Dictionary<JpegMarker, List<int>>();
        var iccChunker = new IccProfileChunker();
        byte[] jpegComment = null;
        // Holds the container's position steady for the whole walk; another user seeking the
        // shared container during parsing would make the reader see unrelated bytes.
        lock (streamContainer.SyncRoot)
        {
            // Always starts from offset 0, whatever position the caller left the container at.
            streamContainer.Seek(0, ZenviNor.SeekOrigin.Begin);

            if (!IsJpegStart(streamContainer))
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923749439)));

            reader = new JpegSegmentReader(streamContainer);
            var decoderState = new DecoderState2(reader);
            // The as cast yields null when the loading options are not JpegExportOptions.
            decoderState.SetPalette(loadingOptions as JpegExportOptions);
            // The chunker's buffer is shared with the decoder state, so App2 chunks read in the
            // loop land in the stream that the Configure methods later check for length.
            decoderState.SetBuffer(iccChunker.GetBuffer());
            ReportDocument xmpData = null;

            ExifBlockBuilder exifData = null;
            JfifHeader jFIF = null;
            JpegProfileWriter iptcData = null;
            AdobeHeader adobeAppMarker = null;
            bool imageDataFound = false;

            while (true)
            {
                // The position is taken before the marker is read, so each recorded offset is
                // where the reader stood when the marker search began.
                int offset = reader.GetStreamPosition();
                JpegMarker marker = reader.ReadMarker();
                // Every marker is recorded, Unknown included, before the switch acts on it.
                AddMarkerOffset(markers, marker, offset);

                switch (marker)
                {
                    // Reaching EOI before any SOS means there is no scan data; if a frame header
                    // was read, its component entries are attached to the exception.
                    case JpegMarker.Eoi:
                        var missingDataException = new SegmentException(ResourceStrings2.GetString(-923680685), SegmentException.ErrorKind.UnexpectedEnd);
                        if (decoderState.GetHeader() != null)
                        {
                            missingDataException.SetTables(decoderState.GetHeader().GetEntries());
                        }
                        throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923680644), missingDataException);

                    //expected marker
                    case JpegMarker.SOS:
                        {
                            // A SOF segment must come before SOS, because the frame header is used
                            // here. Only JPEG-LS frames read a scan descriptor at this point.
                            if (decoderState.GetHeader().GetFormatCode() == MarkerCode2.JpegLs)
                            {
                                decoderState.SetPixelData(ScanDescriptor.Read(reader, decoderState.GetHeader()));
                            }
                            // Setting the flag ends the loop after this switch. The reader is left
                            // right after the marker, or after the descriptor for JPEG-LS.
                            imageDataFound = true;
                            break;
                        }

                    //expected Huffman baseline marker
                    case JpegMarker.SOF0:
                    case JpegMarker.SOF1:
                        // SOF0 and SOF1 share the baseline path. The decoder is configured at
                        // once, using whatever JFIF, Adobe, EXIF and XMP data has been seen so
                        // far.
                        decoderState.SetHeader(PaletteRecord.ReadPalette(reader, MarkerCode2.Baseline));
                        ConfigureHuffmanDecoder(data, loadingOptions, decoderState, adobeAppMarker, jFIF, exifData, xmpData, rasterizeOptions);
                        break;

                    //expected Huffman progressive
                    case JpegMarker.SOF2:
                        decoderState.SetHeader(PaletteRecord.ReadPalette(reader, MarkerCode2.Progressive));
                        ConfigureHuffmanDecoder(data, loadingOptions, decoderState, adobeAppMarker, jFIF, exifData, xmpData, rasterizeOptions);
                        break;

                    //expected lossless Huffman no arithmetic
                    case JpegMarker.SOF3:
                        decoderState.SetHeader(PaletteRecord.ReadPalette(reader, MarkerCode2.Lossless));
                        // The lossless path uses the same detection inputs but a different decoder
                        // type.
                        ConfigureLosslessDecoder(data, loadingOptions, decoderState, adobeAppMarker, jFIF, exifData, xmpData, rasterizeOptions);
                        break;

                    case JpegMarker.Sof55:
                        decoderState.SetHeader(PaletteRecord.ReadPalette(reader, MarkerCode2.JpegLs));
                        // The JPEG-LS frame header goes to the extended decoder setup.
                        ConfigureExtendedDecoder(data, loadingOptions, decoderState, adobeAppMarker, jFIF, exifData, xmpData, rasterizeOptions);
                        break;

                    //other compression modes aren't supported 
                    case JpegMarker.SOF5:
                    case JpegMarker.SOF6:
                    case JpegMarker.SOF7:
                    case JpegMarker.SOF9:
                    case JpegMarker.SOF10:
                    case JpegMarker.SOF11:
                    case JpegMarker.SOF13:
                    case JpegMarker.SOF14:
                    case JpegMarker.SOF15:
                        // The marker name is formatted into the message, with
                        // NotSupportedException as the inner exception.
                        throw new ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923749414), marker), new NotSupportedException());

                    case JpegMarker.Lse:
                        // Skips the segment's length word, then reads the parameter type; only
                        // type 1 is accepted, and ReadFrameInfo reads its five words.
                        reader.Skip(2);
                        int type;
                        reader.ReadByte(out type);

                        if (type != 1) throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923679287) + type.ToString() + ResourceStrings2.GetString(-923679307));
                        decoderState.SetColorProfile(ReadFrameInfo(reader));
                        break;

                    case JpegMarker.Com:
                        int length;
                        reader.ReadWord(out length);
                        length -= 2; // segment length includes its own 2 bytes
                        // A length below 2 is a malformed segment; a length of exactly 2 gives an
                        // empty comment.
                        if (length < 0)
                        {
                            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923680644), new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923680685)));
                        }

                        // A later COM segment replaces an earlier one, so only the last comment
                        // before SOS survives.
                        jpegComment = new byte[length];
                        for (int i = 0; i < length; i++)
                        {
                            int tmpByte;
                            reader.ReadByte(out tmpByte);
                            jpegComment[i] = (byte)tmpByte;
                        }
                        break;

                    case JpegMarker.App0:
                        // Only the first App0 is parsed as JFIF; any later ones are skipped by
                        // their length.
                        if (jFIF == null)
                        {
                            jFIF = JfifHeader.ReadHeader(reader);
                        }
                        else
                        {
                            SkipSegment(reader);
                        }
                        break;

                    case JpegMarker.App13:
                        // Each App13 replaces the previous result.
                        iptcData = JpegProfileWriter.Read(reader);
                        break;

                    case JpegMarker.App14:
                        // Each App14 replaces the previous Adobe header, and the latest one before
                        // the SOF is used for color detection.
                        adobeAppMarker = AdobeHeader.ReadFrom(reader);
                        break;

                    case JpegMarker.App15:
                        SkipSegment(reader);
                        break;

                    case JpegMarker.Unknown:
                        // here may be scan data in the middle of file
                        SkipSegment(reader);
                        break;

                    case JpegMarker.App1:
                        try
                        {
                            // App1 segments are read until both EXIF and XMP are set. While one of
                            // them is still null, a later App1 of the kind already found can
                            // overwrite the earlier value.
                            if (exifData == null || xmpData == null)
                            {
                                ReadAppSegment(reader, ref exifData, ref xmpData);
                            }
                            else
                            {
                                SkipSegment(reader);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing App1 is written to the console and ignored, so bad
                            // metadata does not stop the image from loading.
                            Console.WriteLine(e.Message);
                        }
                        break;

                    case JpegMarker.App2:
                        // ICC chunks accumulate in the shared buffer across App2 segments.
                        iccChunker.ReadIccChunk(reader);
                        break;

                    default:
                        // Any other marker is skipped by its declared length.
                        SkipSegment(reader);
                        break;
                }

                if (imageDataFound)
                    break;
            }

            data.SetReferenceMap(markers);
            data.SetPalette(jFIF);
            data.SetLayers(exifData);
            data.SetTables(xmpData);
            // The App13 bytes are stored only when such a segment was present.
            if (iptcData != null)
            {
                data.SetRawData(iptcData.GetBytes());
            }
            if (jpegComment != null)
            {
                // The comment bytes are decoded as UTF-8 and stored only when a COM segment was
                // seen.
                data.SetSourcePath(Encoding.UTF8.GetString(jpegComment, 0, jpegComment.Length));
            }
        }
        return data;
    }

    /// <summary>
    /// Stores width and height, takes the color type from the export options when present and
    /// otherwise from detection, maps it to a sample type of the frame's bit depth, and wraps a
    /// configured JpegDecoder in a JpegImageWriter.
    /// </summary>
    private static void ConfigureHuffmanDecoder(DrawingState8 data, EntityAppearance loadingOptions, DecoderState2 decoderState, AdobeHeader adobeHeader, JfifHeader jFIF, ExifData exifData, ReportDocument xmpData, CacheNode rasterizeOptions)
    {
        data.SetVersion(decoderState.GetHeader().GetWidth());
        data.SetFlags(decoderState.GetHeader().GetHeight());
        JpegExportOptions exportOptions = loadingOptions as JpegExportOptions;
        ColorType3 compressionMode;
        if (exportOptions != null)
        {
            compressionMode = ToColorType(exportOptions.GetColorMode());
        }
        else
        {
            compressionMode = DetectColorType(decoderState.GetHeader(), adobeHeader, jFIF, decoderState.GetBuffer(), exifData, xmpData);
        }

        byte precision = decoderState.GetHeader().GetBitDepth();
        ColorValue dataType;
        switch (compressionMode)
        {
            case ColorType3.Grayscale:
                dataType = ColorValue.CreateGray(precision);
                break;
            case ColorType3.Bgr:
            case ColorType3.Rgb:
                // Rgb is normalized to Bgr, so data.SetHeader never receives Rgb from this path.
                compressionMode = ColorType3.Bgr;
                dataType = ColorValue.CreateRgb(precision);
                break;
            case ColorType3.YCbCr:
                dataType = ColorValue.CreateYCbCr(precision);
                break;
            case ColorType3.Cmyk:
                dataType = ColorValue.CreateCmyk(precision);
                break;
            case ColorType3.Ycck:
                dataType = ColorValue.CreateYcck(precision);
                break;
            default:
                // Any color type without a case here throws.
                throw new ArgumentOutOfRangeException();
        }

        JpegDecoder jpegTask = new JpegDecoder();
        jpegTask.SetPalette(decoderState);
        jpegTask.SetFont(compressionMode);
        jpegTask.SetPen(new RenderOptions6());
        jpegTask.GetPen().SetColorPalette(null);
        jpegTask.GetPen().SetQuantizer(0);
        jpegTask.GetPen().SetEncoder(null);
        // Row size in bytes, rounded up. For example, 8-bit samples with 3 components at width 100
        // give (2400 + 7) / 8 = 300, and 12-bit with 1 component at width 5 give (60 + 7) / 8 = 8.
        jpegTask.GetPen().SetChannelCount((precision * decoderState.GetHeader().GetEntries().Length * decoderState.GetHeader().GetWidth() + 7) / 8);
        jpegTask.GetPen().SetExportSettings(dataType);
        JpegImageWriter writer = new JpegImageWriter(jpegTask, exportOptions, false);
        writer.SetData(rasterizeOptions);
        data.SetDirectory(writer);
        data.SetHeader(compressionMode);

        // The ICC sources are attached only when chunks reached the shared buffer before this SOF.
        // Rewinding first lets the StreamSource read the buffer from its start.
        if (decoderState.GetBuffer().Length > 0)
        {
            decoderState.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);
            data.SetPrimaryStream(new StreamSource(decoderState.GetBuffer()));
            data.SetSecondaryStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
    }

    /// <summary>
    /// Follows the same steps as ConfigureHuffmanDecoder, but with a JpegFrameDecoder, which
    /// receives rasterizeOptions directly as well as through the writer.
    /// </summary>
    private static void ConfigureLosslessDecoder(DrawingState8 data, EntityAppearance loadingOptions, DecoderState2 decoderState, AdobeHeader adobeHeader, JfifHeader jFIF, ExifData exifData, ReportDocument xmpData, CacheNode rasterizeOptions)
    {
        data.SetVersion(decoderState.GetHeader().GetWidth());
        data.SetFlags(decoderState.GetHeader().GetHeight());

        JpegExportOptions exportOptions = loadingOptions as JpegExportOptions;
        ColorType3 compressionMode;
        if (exportOptions != null)
        {
            compressionMode = ToColorType(exportOptions.GetColorMode());
        }
        else
        {
            compressionMode = DetectColorType(decoderState.GetHeader(), adobeHeader, jFIF, decoderState.GetBuffer(), exifData, xmpData);
        }
        byte precision = decoderState.GetHeader().GetBitDepth();
        ColorValue dataType;
        switch (compressionMode)
        {
            case ColorType3.Grayscale:
                dataType = ColorValue.CreateGray(precision);
                break;
            case ColorType3.Bgr:
            case ColorType3.Rgb:
                compressionMode = ColorType3.Bgr;
                dataType = ColorValue.CreateRgb(precision);
                break;
            case ColorType3.YCbCr:
                dataType = ColorValue.CreateYCbCr(precision);
                break;
            case ColorType3.Cmyk:
                dataType = ColorValue.CreateCmyk(precision);
                break;
            case ColorType3.Ycck:
                dataType = ColorValue.CreateYcck(precision);
                break;
            default:
                // The exception message includes the name of the unhandled color type.
                throw new ArgumentOutOfRangeException(compressionMode.ToString() + ResourceStrings2.GetString(-923749448));
        }

        JpegFrameDecoder ljpeg = new JpegFrameDecoder();
        ljpeg.SetData(rasterizeOptions);
        ljpeg.SetPalette(decoderState);
        ljpeg.SetFont(compressionMode);
        ljpeg.SetPen(new RenderOptions6());
        ljpeg.GetPen().SetColorPalette(null);
        ljpeg.GetPen().SetQuantizer(0);
        ljpeg.GetPen().SetEncoder(null);
        // Unlike the Huffman path, this product is not divided by 8: 8-bit samples with 3
        // components at width 100 give 2400.
        ljpeg.GetPen().SetChannelCount(decoderState.GetHeader().GetBitDepth() * decoderState.GetHeader().GetEntries().Length * decoderState.GetHeader().GetWidth());
        ljpeg.GetPen().SetExportSettings(dataType);

        JpegImageWriter writer = new JpegImageWriter(ljpeg, exportOptions, false);
        writer.SetData(rasterizeOptions);
        data.SetDirectory(writer);

        data.SetHeader(compressionMode);

        if (decoderState.GetBuffer().Length > 0)
        {
            decoderState.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);
            data.SetPrimaryStream(new StreamSource(decoderState.GetBuffer()));
            data.SetSecondaryStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
    }

    /// <summary>
    /// Follows the same steps for JPEG-LS frames using a RasterEncoder; the writer here is built
    /// with the two-argument constructor.
    /// </summary>
    private static void ConfigureExtendedDecoder(DrawingState8 data, EntityAppearance loadingOptions, DecoderState2 decoderState, AdobeHeader adobeHeader, JfifHeader jFIF, ExifData exifData, ReportDocument xmpData, CacheNode rasterizeOptions)
    {
        data.SetVersion(decoderState.GetHeader().GetWidth());
        data.SetFlags(decoderState.GetHeader().GetHeight());

        JpegExportOptions exportOptions = loadingOptions as JpegExportOptions;
        ColorType3 compressionMode;
        if (exportOptions != null)
        {
            compressionMode = ToColorType(exportOptions.GetColorMode());
        }
        else
        {
            compressionMode = DetectColorType(decoderState.GetHeader(), adobeHeader, jFIF, decoderState.GetBuffer(), exifData, xmpData);
        }
        byte precision = decoderState.GetHeader().GetBitDepth();
        ColorValue dataType;
        switch (compressionMode)
        {
            case ColorType3.Grayscale:
                dataType = ColorValue.CreateGray(precision);
                break;
            case ColorType3.Bgr:
            case ColorType3.Rgb:
                compressionMode = ColorType3.Bgr;
                dataType = ColorValue.CreateRgb(precision);
                break;
            case ColorType3.YCbCr:
                dataType = ColorValue.CreateYCbCr(precision);
                break;
            case ColorType3.Cmyk:
                dataType = ColorValue.CreateCmyk(precision);
                break;
            case ColorType3.Ycck:
                dataType = ColorValue.CreateYcck(precision);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        RasterEncoder ljpeg = new RasterEncoder();
        ljpeg.SetData(rasterizeOptions);
        ljpeg.SetPalette(decoderState);
        ljpeg.SetFont(compressionMode);
        ljpeg.SetPen(new RenderOptions6());
        ljpeg.GetPen().SetColorPalette(null);
        ljpeg.GetPen().SetQuantizer(0);
        ljpeg.GetPen().SetEncoder(null);
        // Same unrounded product as the lossless path.
        ljpeg.GetPen().SetChannelCount(decoderState.GetHeader().GetBitDepth() * decoderState.GetHeader().GetEntries().Length * decoderState.GetHeader().GetWidth());
        ljpeg.GetPen().SetExportSettings(dataType);

        JpegImageWriter writer = new JpegImageWriter(ljpeg, exportOptions);
        writer.SetData(rasterizeOptions);
        data.SetDirectory(writer);

        data.SetHeader(compressionMode);

        if (decoderState.GetBuffer().Length > 0)
        {
            decoderState.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);
            data.SetPrimaryStream(new StreamSource(decoderState.GetBuffer()));
            data.SetSecondaryStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
    }

    // reads the LSE marker parameters
    private static FrameInfo ReadFrameInfo(JpegSegmentReader reader)
    {
        // Reads five consecutive 16-bit words into min X, min Y, max X, max Y and sample count.
        // The caller has already consumed the length word and the type byte.
        var lse = new FrameInfo();
        JpegSegmentReader input = reader;

        int tmp;
        input.ReadWord(out tmp);
        lse.SetMinX(tmp);
        reader.ReadWord(out tmp);
        lse.SetMinY(tmp);
        reader.ReadWord(out tmp);
        lse.SetMaxX(tmp);
        reader.ReadWord(out tmp);
        lse.SetMaxY(tmp);
        reader.ReadWord(out tmp);
        lse.SetSampleCount(tmp);
        return lse;
    }

    private static ColorType3 ToColorType(JpegCompressionColorMode frameMode2)
    {
        JpegCompressionColorMode frameMode = frameMode2;
        switch (frameMode)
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
        }
        // Any other mode value maps to Bgr.
        return ColorType3.Bgr;
    }

    private static ColorType3 DetectColorType(PaletteRecord frame, AdobeHeader adobeTransformMarker, JfifHeader jFIF, Stream streamSource, ExifData exifData, ReportDocument xmpData)
    {
        // The checks run in a fixed order: JFIF, Adobe, single component, the JPEG-LS EXIF test,
        // component identifiers, then sampling factors. The first check that matches decides the
        // result.
        int componentsCount;
        var componenInfos = frame.GetEntries();
        componentsCount = frame.GetEntries().Length;

        // A JFIF header settles only the 1- and 3-component cases; other counts fall through to
        // the later checks.
        if (jFIF != null)
        {
            if (componentsCount == 1)
            {
                return ColorType3.Grayscale;
            }
            if (componentsCount == 3)
            {
                return ColorType3.YCbCr;
            }
        }

        // With an Adobe segment the outcome is decided here. The value from GetFourthValue selects
        // Ycck, YCbCr, or the untransformed Grayscale, Rgb or Cmyk, and any other combination
        // throws instead of falling through.
        if (adobeTransformMarker != null)
        {
            if (adobeTransformMarker.GetFourthValue() == 2 && componentsCount == 4)
            {
                return ColorType3.Ycck;
            }
            if (adobeTransformMarker.GetFourthValue() == 1 && componentsCount == 3)
            {
                return ColorType3.YCbCr;
            }
            if (adobeTransformMarker.GetFourthValue() == 0)
            {
                if (componentsCount == 1)
                {
                    return ColorType3.Grayscale;
                }
                if (componentsCount == 3)
                {
                    return ColorType3.Rgb;
                }
                if (componentsCount == 4)
                {
                    return ColorType3.Cmyk;
                }
            }

            throw new ImageLoadException(frame, streamSource, adobeTransformMarker, jFIF, exifData, xmpData);
        }

        if (componentsCount == 1)
        {
            return ColorType3.Grayscale;
        }

        // For JPEG-LS with 3 components, RGB is assumed unless the EXIF data is an
        // ExifBlockBuilder with a YCbCr positioning, coefficients or subsampling tag. In that
        // case, or when the EXIF data is some other ExifData type, the checks below decide.
        if (frame.GetFormatCode() == MarkerCode2.JpegLs && componentsCount == 3)
        {
            if (exifData == null)
            {
                return ColorType3.Rgb;
            }
            ExifBlockBuilder exifBlock = exifData as ExifBlockBuilder;
            if (exifBlock != null)
            {
                bool hasYCbCrTags = false;
                TiffDataType[] tags = exifBlock.CommonTags;
                for (int i = 0; i < tags.Length; i++)
                {
                    TiffDataType tag = tags[i];
                    if (tag.TagId == TiffTags.YcbcrPositioning || tag.TagId == TiffTags.YcbcrCoefficients || tag.TagId == TiffTags.YcbcrSubSampling)
                    {
                        hasYCbCrTags = true;
                    }
                }
                if (!hasYCbCrTags)
                {
                    return ColorType3.Rgb;
                }
            }
        }

        if (componentsCount == 3)
        {
            // Identifiers 1, 2, 3 mean YCbCr and 'R', 'G', 'B' mean RGB; the value compared is
            // whatever GetBitDepth returns for each entry.
            if (componenInfos[0].GetBitDepth() == 1 && componenInfos[1].GetBitDepth() == 2 && componenInfos[2].GetBitDepth() == 3)
            {
                return ColorType3.YCbCr;
            }
            if (componenInfos[0].GetBitDepth() == 'R' && componenInfos[1].GetBitDepth() == 'G' && componenInfos[2].GetBitDepth() == 'B')
            {
                return ColorType3.Rgb;
            }
        }

        // Any component with a sampling factor above 1 marks the image as subsampled. For example,
        // factors 2x2, 1x1, 1x1 give YCbCr, while three components all at 1x1 give Rgb.
        bool ycckJpg = false;
        for (int i = 0; i < componentsCount; i++)
        {
            if (componenInfos[i].GetPairHigh() > 1 || componenInfos[i].GetPairLow() > 1)
            {
                ycckJpg = true;
                break;
            }
        }

        if (ycckJpg)
        {
            if (componentsCount == 3)
            {
                return ColorType3.YCbCr;
            }
            if (componentsCount == 4)
            {
                return ColorType3.Ycck;
            }
        }
        else
        {
            if (componentsCount == 3)
            {
                return ColorType3.Rgb;
            }
            if (componentsCount == 4)
            {
                return ColorType3.Cmyk;
            }
        }
        // Reached only for component counts other than 1, 3 and 4, including 0.
        throw new ImageLoadException(frame, streamSource, adobeTransformMarker, jFIF, exifData, xmpData);
    }

    private static void AddMarkerOffset(Dictionary<JpegMarker, List<int>> table, JpegMarker marker, int offset)
    {
        // Creates the list the first time a marker appears, so repeated markers such as several
        // App1 segments keep every offset in stream order.
        List<int> list = null;
        if (!table.TryGetValue(marker, out list))
        {
            list = new List<int>();
            table.Add(marker, list);
        }
        list.Add(offset);
    }

    /// <summary>
    /// Loads embedded EXIF data or XMP data from the segment content
    /// </summary>
    /// <param name="tiff_memoryStream">Memory stream with embedded data inside</param>
    /// <param name="exifData">EXIF data pointer</param>
    /// <param name="xmpData">XMP data pointer</param>
    private static void LoadEmbeddedData(MemoryStream tiff_memoryStream, ref ExifBlockBuilder exifData,
ref ReportDocument xmpData)
    {
        // Rewinding is needed because writing the payload left the position at its end.
        tiff_memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

        int exifHeaderLength = 6;
        int xmpHeaderLength = 29;
        byte[] headerBytes =
            new byte[(int)tiff_memoryStream.Length > xmpHeaderLength ? xmpHeaderLength : exifHeaderLength];
        tiff_memoryStream.Read(headerBytes, 0, headerBytes.Length);
        string header = Encoding.UTF8.GetString(headerBytes, 0, headerBytes.Length);
        // The header bytes are decoded as UTF-8 and matched against a resource string; on a match,
        // TIFF parsing starts 6 bytes into the payload.
        if (header.StartsWith(ResourceStrings2.GetString(-923527934)))
        {
            try
            {
                // Parse failures are swallowed, leaving exifData as it was before the call.
                TiffStreamReader reader = TiffDataReader.CreateReaderFromBytes(tiff_memoryStream.ToArray(), exifHeaderLength);
                exifData = TiffDataReader.ReadMetadata(reader);
                // IsBigEndian records which reader type parsed the data.
                if (exifData != null) exifData.IsBigEndian = reader is TiffDataStreamReader;
            }
            catch (Exception)
            {
            }
        }
        else if (header.StartsWith(ResourceStrings2.GetString(-923409021)))
        {
            var streamHelper = new BinaryStreamHelper(Encoding.UTF8);
            // The XMP text starts after the 29-byte header and runs to the end of the payload.
            tiff_memoryStream.Seek(xmpHeaderLength, System.IO.SeekOrigin.Begin);
            var decoder = new XmpMetadataReader(streamHelper.ReadString(tiff_memoryStream, (int)tiff_memoryStream.Length - xmpHeaderLength));
            xmpData = decoder.GetConfiguration();
        }
    }

    /// <summary>
    /// Skips the segment of the data
    /// </summary>
    /// <param name="reader"></param>
    private static void SkipSegment(JpegSegmentReader reader)
    {
        // The length counts its own two bytes, so a value of 16 skips the remaining 14.
        int length;
        reader.ReadWord(out length);

        reader.Skip(length - 2);
    }

    /// <summary>
    /// Moves the stream to the start of scan marker
    /// </summary>
    /// <param name="streamContainer">Input stream container</param>
    /// <returns>True if a start of scan marker was found</returns>
    public static bool SeekToScanData(StreamContainer streamContainer)
    {
        // Walks marker by marker using the static ReadMarker and each segment's length. On SOS it
        // stops right after the marker byte, before the SOS length word.
        bool result = false;
        while (streamContainer.Position < streamContainer.Length)
        {
            JpegMarker marker = ReadMarker(streamContainer);
            if (marker == JpegMarker.SOS)
            {
                result = true;
                break;
            }

            // Stops before reading a length word past the end of the stream.
            if (streamContainer.Position >= streamContainer.Length) break;

            // The high byte comes first: bytes 00 10 give 16, so the seek skips 14 bytes of
            // payload.
            int sectionLength = streamContainer.ReadByte() << 8 | streamContainer.ReadByte();
            streamContainer.Seek(sectionLength - 2, ZenviNor.SeekOrigin.Current);
        }

        return result;
    }

    /// <summary>
    /// Interface implementation method for loading data
    /// </summary>
    /// <param name="image">Input stream container</param>
    /// <param name="loadingOptions">Loading options</param>
    /// <returns>Loaded Jpeg image</returns>
    public CadRasterImage2 ReadShape(StreamContainer image, EntityAppearance loadingOptions)
    {
        // GetData substitutes CacheNode.Root when no cache node has been set.
        return CreateImage(image, loadingOptions, GetData());
    }

    public static List<int> FindMarkerOffsets(JpegMarker marker, Dictionary<JpegMarker, List<int>> markers)
    {
        // Returns null, not an empty list, when the marker was never recorded.
        List<int> offsets = null;
        markers.TryGetValue(marker, out offsets);
        return offsets;
    }

    private static bool TryReadByte(StreamContainer streamContainer, out byte value)
    {
        // ReadByte signals end of stream with -1; value is zeroed in that case so the out
        // parameter is always assigned.
        int readValue = streamContainer.ReadByte();
        if (readValue == -1)
        {
            value = 0;
            return false;
        }
        value = (byte)readValue;
        return true;
    }

    /// <summary>
    /// Forwards source and cache-state access to a JpegImage held through a weak reference, so
    /// storing the adapter in the writer does not keep the image from being collected.
    /// </summary>
    private sealed class ImageSourceAdapter : IImageSourceHolder
    {
        private TypedWeakReference<JpegImage> imageReference;

        public ImageSourceAdapter(JpegImage jpgImage)
        {
            imageReference = new TypedWeakReference<JpegImage>(jpgImage);
        }

        public StreamSource GetFallbackSource()
        {
            // Each member dereferences the current target of the weak reference on every call.
            return imageReference.Get().GetFallbackSource();
        }

        public void SetFallbackSource(StreamSource value)
        {
            imageReference.Get().SetFallbackSource(value);
        }

        public bool IsCached()
        {
            // Reads the image's IsCached2 state.
            return imageReference.Get().IsCached2();
        }

        public void SetIsCached(bool value)
        {
            imageReference.Get().SetIsCached(value);
        }

        public RasterCanvas GetOptions()
        {
            // Returns the referenced JpegImage as its RasterCanvas type.
            return imageReference.Get();
        }

        public void SetOptions(RasterCanvas value)
        {
            // A value that is not a JpegImage becomes a null target through the as cast.
            imageReference = new TypedWeakReference<JpegImage>(value as JpegImage);
        }

        public StreamSource GetPrimarySource()
        {
            return imageReference.Get().GetPrimarySource();
        }

        public void SetPrimarySource(StreamSource value)
        {
            imageReference.Get().SetPrimarySource(value);
        }
    }
}
