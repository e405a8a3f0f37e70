/*
 * Reads a JPEG stream's marker segments up to the first start-of-scan marker. Along the way it
 * collects JFIF, Exif, XMP, ICC, Adobe, comment and JPEG-LS parameters, plus the offset of every
 * marker seen. When a start-of-frame marker arrives, one of three fill methods chooses the pixel
 * format, either from load options or guessed from the components and the metadata read so far.
 * That method then sets up a scan decoder and stores a raw data loader in the LoadResult.
 * LoadImage builds a JpegImage from that result, copies the metadata onto it and keeps the marker
 * offsets in the instance for GetMarkerOffsets.
 */
using Aspose.PSD;
using Aspose.PSD.Sources;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Jpeg;
using System;
using Aspose.PSD.Exif;
using Aspose.PSD.Xmp;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.FileFormats.Jpeg.Constants;
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions;
using System.Text;
using System.Threading;

/// <summary>
/// JPEG image loader
/// </summary>
internal sealed class JpegImageLoader : IImageLoader, IInfoHolder
{
    /// <summary>
    /// Used only through the protected GetJfifData/SetJfifData pair; ReadJpegStructure works with
    /// its own local of the same name instead.
    /// </summary>
    private JFIFData jfifData;
    private BlockKind kind;

    /// <summary>
    /// Static, so the swap of markerReference in LoadImage is serialized across every loader
    /// instance, not only within one.
    /// </summary>
    private static readonly Object syncRoot = new Object();
    /// <summary>
    /// Starts empty, so GetMarkerOffsets returns an empty dictionary before the first LoadImage;
    /// each LoadImage replaces it with the dictionary from the new parse rather than merging.
    /// </summary>
    private Dictionary<JpegMarkers, List<Int32>> markerReference = new Dictionary<JpegMarkers, List<Int32>>();

    /// <summary>
    /// Gets markers and marker offsets defined in the JPEG file this loader loaded last
    /// </summary>
    /// <returns>Markers and marker offsets defined in JPEG file; or empty collection.</returns>
    public Dictionary<JpegMarkers, List<Int32>> GetMarkerOffsets() { return markerReference; }

    /// <summary>
    /// The loader options
    /// </summary>
    public BlockKind Options
    {
        get
        {
            // When no kind was set, or null was assigned, the getter falls back to BlockKind.Core,
            // so Load never passes a null kind.
            return kind ?? BlockKind.Core;
        }
        set
        {
            this.kind = value;
        }
    }

    /// <summary>
    /// Gets the jfif data.
    /// </summary>
    /// <returns>The jfif data.</returns>
    protected JFIFData GetJfifData()
    {
        return jfifData;
    }

    /// <summary>
    /// Sets the jfif data.
    /// </summary>
    /// <param name="value">The jfif data.</param>
    protected void SetJfifData(JFIFData value)
    {
        jfifData = value;
    }

    /// <summary>
    /// Gets the next valid jpeg marker if the next value is in 0xFF00 format
    /// </summary>
    /// <param name="import">The import.</param>
    /// <returns></returns>
    public static JpegMarkers ReadMarker(StreamContainer import)
    {
        byte c;

        // Scans forward byte by byte to the first 0xFF, then skips any further 0xFF fill bytes;
        // the first byte after them that is not 0xFF is the marker code. Example: bytes 12 FF FF
        // D9 consume all four and yield the code 0xD9. End of stream at any point gives Unknown.
        if (TryReadByte(import, out c))
        {
            while (c != 255)
            {
                if (!TryReadByte(import, out c))
                {
                    return JpegMarkers.Unknown;
                }
            }

            do
            {
                if (!TryReadByte(import, out c))
                {
                    return JpegMarkers.Unknown;
                }
            }
            while (c == 255);
            
            // A code that the JpegMarkers enum does not define also maps to Unknown, after its
            // byte has been consumed.
            if (Enum.IsDefined(typeof(JpegMarkers), c))
            {
                return (JpegMarkers) c;
            }
        }

        return JpegMarkers.Unknown;
    }

    public static void ReadApp1Payload(JpegStreamReader stream, ref JpegExifData exif, ref XmpPacketWrapper xmp)
    {
        int len;
        stream.ReadUInt16(out len);
        // The 16-bit length counts its own two bytes, so a field of 100 leaves 98 payload bytes to
        // copy.
        len = len - 2;
        int left = len;
        int read;

        System.IO.MemoryStream exifHeaderBuffer = new System.IO.MemoryStream();
        // A declared length below 2 makes left zero or negative, so the loop is skipped and an
        // empty payload is handed on.
        byte[] buffer = left > 0 ? new byte[left] : new byte[0];

        while (left > 0)
        {
            // A read can return fewer bytes than asked, so the loop repeats until the whole
            // payload is copied; a failed EnsureBuffered means the stream ended inside the
            // segment.
            if (!stream.EnsureBuffered())
            {
                throw new FrameworkException("Error reading stream", new ImageLoadException("unexpected EOF"));
            }

            read = stream.Read(buffer, 0, left);
            exifHeaderBuffer.Write(buffer, 0, read);

            left -= read;
        }

        // The collected payload goes to ReadExifExtendedData, which may fill either exif or xmp
        // through the ref parameters.
        ReadExifExtendedData(exifHeaderBuffer, ref exif, ref xmp);
    }

    public static Boolean IsJpegHeader(StreamContainer stream)
    {
        // Consumes the first two bytes, so ReadJpegStructure seeks to 0 beforehand and continues
        // reading right after them.
        Int32 headerByte1 = stream.ReadByte();
        Int32 headerByte2 = stream.ReadByte();

        return headerByte1 == 0xFF && headerByte2 == 0xD8;
    }

    public JpegImage LoadImage(StreamContainer stream, LoadOptions options, BlockKind kind)
    {
        // All parsing and decoder setup happen here; the image below is only built around the raw
        // data loader that one of the fill methods created.
        var metadata = ReadJpegStructure(stream, options, kind);
        var image = JpegImage.Create(metadata.GetWidth(), metadata.GetHeight(), metadata.GetPixelFormat(), (IRasterImageArgb32PixelLoader)metadata.GetRawDataLoader());
        // The holder needs the finished image, so this call must come after Create.
        metadata.GetRawDataLoader().SetClipRegion(new RasterImageHolder(image));

        bool lockTaken = false;
        try
        {
            // The lockTaken flag lets the finally block release only a lock that was really
            // acquired.
            Monitor.Enter(syncRoot, ref lockTaken);
            markerReference = metadata.GetMarkerOffsets();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }

        // Each metadata item gathered by ReadJpegStructure is copied onto the image one at a time.
        image.SetJfif(metadata.GetJfif());
        image.SetMetadata(metadata.GetExif());
        image.XmpData = metadata.GetXmp();
        image.SetMetadata(metadata.GetComment());
        image.SetMetadata(metadata.GetDataSource());
        image.SetMetadata(metadata.GetAltDataSource());
        // A data provider is attached only when options carry one; null options are accepted.
        if (options != null && options.DataProvider != null)
        {
            image.SetDataProvider(options.DataProvider);
        }

        return image;
    }

    /// <summary>
    /// Loads only metadata from the jpeg stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    /// <param name="kind">The loader options.</param>
    /// <returns></returns>
    public static LoadResult ReadJpegStructure(StreamContainer stream, LoadOptions options, BlockKind kind)
    {
        LoadResult result = new LoadResult();
        var markerOffsets = new Dictionary<JpegMarkers, List<Int32>>();
        var iccProfileReader = new IccProfileReader();

        // Locking on the stream's SyncRoot keeps other users of the same container from moving its
        // position during the parse.
        lock (stream.SyncRoot)
        {
            // Parsing always starts from byte 0, whatever the stream position was on entry.
            stream.Seek(0, SeekOrigin.Begin);

            if (!IsJpegHeader(stream))
            {
                throw new FrameworkException("Error reading stream",
                    new ImageLoadException(JpegProcessingInstructionStrings.NotAJpegHeaderHasBeenDetected));
            }

            var mediaReader = new JpegStreamReader(stream);
            // The frame header gathers settings as segments arrive: the JPEG load options (null
            // when options are another type), the ICC profile, the frame record and, for JPEG-LS,
            // the LSE parameters and scan header.
            var frameHeader = new FrameHeader2(mediaReader);
            frameHeader.AddSettings(options as JpegLoadOptions);
            frameHeader.AddSettings(iccProfileReader.GetProfile());

            XmpPacketWrapper xmp = null;
            JpegExifData exif = null;
            JFIFData jfifData = null;
            AdobeMarker adobeMarker = null;
            Boolean scanData = false;
            byte[] comment = null;

            // Segments are handled in file order until the first SOS; the entropy-coded data after
            // it is not read here.
            while (!scanData)
            {
                // The offset stored is the reader position before the marker search, so any bytes
                // skipped while looking for 0xFF lie after it.
                var offset = mediaReader.Position();
                var marker = mediaReader.ReadMarker();
                AddMarkerOffsetToReference(markerOffsets, marker, offset);
                switch (marker)
                {
                    case JpegMarkers.SOF0: // processing the start of frame 0
                    case JpegMarkers.SOF1:  // processing the start of frame 1
                        // The fill call runs as soon as the frame header is read, so only JFIF,
                        // Adobe, Exif and XMP segments that came before this SOF affect the
                        // guessed color mode.
                        frameHeader.AddSettings(ChunkRecord.ReadFrom(mediaReader, MarkerCode.Baseline));
                        FillMetadata(result, options, frameHeader, adobeMarker, jfifData, exif, xmp, kind);
                        break;
                    case JpegMarkers.SOF2: // processing the start of frame 2
                        frameHeader.AddSettings(ChunkRecord.ReadFrom(mediaReader, MarkerCode.Progressive));
                        FillMetadata(result, options, frameHeader, adobeMarker, jfifData, exif, xmp, kind);
                        break;
                    case JpegMarkers.SOF3: // processing the start of frame 3
                        frameHeader.AddSettings(ChunkRecord.ReadFrom(mediaReader, MarkerCode.Lossless));
                        // Lossless frames use a separate fill method whose decoder and line size
                        // differ from the baseline case.
                        FillLotOfMetadata(result, options, frameHeader, adobeMarker, jfifData, exif, xmp, kind);
                        break;
                    case JpegMarkers.Sof55: // processing the start of a JPEG-LS frame
                        frameHeader.AddSettings(ChunkRecord.ReadFrom(mediaReader, MarkerCode.JpegLs));
                        FillJpegLsMetadata(result, options, frameHeader, adobeMarker, jfifData, exif, xmp, kind);
                        break;
                    case JpegMarkers.SOF5:
                    case JpegMarkers.SOF6:
                    case JpegMarkers.SOF7:
                    case JpegMarkers.SOF9:
                    case JpegMarkers.SOF10:
                    case JpegMarkers.SOF11:
                    case JpegMarkers.SOF13:
                    case JpegMarkers.SOF14:
                    case JpegMarkers.SOF15:
                        // The message names the rejected marker; these frame types end loading
                        // with a NotSupportedException inside.
                        throw new FrameworkException(string.Format(ExceptionMessages.JpegFormatIsNotSupported, marker), new System.NotSupportedException());
                    case JpegMarkers.DHT:
                    case JpegMarkers.RST0:
                    case JpegMarkers.RST1:
                    case JpegMarkers.RST2:
                    case JpegMarkers.RST3:
                    case JpegMarkers.RST4:
                    case JpegMarkers.RST5:
                    case JpegMarkers.RST6:
                    case JpegMarkers.RST7:
                    case JpegMarkers.JPG:
                    case JpegMarkers.DAC:
                    case JpegMarkers.DQT:
                    case JpegMarkers.DNL:
                    case JpegMarkers.DRI:
                    case JpegMarkers.Soi:
                        // These segments are skipped by their length field and not parsed in this
                        // loop.
                        SkipSegment(mediaReader);
                        break;
                    // Reaching EOI before any SOS means there is no scan data; the exception
                    // carries the frame components read so far.
                    case JpegMarkers.Eoi:
                        {
                            var exception = new JpegLoadException("unexpected EOF",
                                JpegLoadException.ErrorReason.NotEnoughData);
                            exception.SetComponents(frameHeader.GetFrame().GetEntries());
                            throw new FrameworkException("Error reading stream", exception);
                        }
                    case JpegMarkers.SOS: // processing the application start of scan
                        // Only JPEG-LS has its scan header parsed here; for other formats the SOS
                        // segment body is left unread.
                        if (frameHeader.GetFrame().GetFormat() == MarkerCode.JpegLs)
                        {
                            frameHeader.AddSettings(ScanHeader.Read(mediaReader, frameHeader.GetFrame()));
                        }

                        scanData = true;
                        break;
                    case JpegMarkers.App0: // application 0
                        // Only the first APP0 is parsed as JFIF; later ones are skipped.
                        if (jfifData == null)
                        {
                            jfifData = JFIFData.ReadJFIFData(mediaReader);
                        }
                        else
                        {
                            SkipSegment(mediaReader);
                        }

                        break;
                    case JpegMarkers.App2: // application 2
                        iccProfileReader.Read(mediaReader);
                        break;
                    case JpegMarkers.App1: // application 1
                        // Any exception from an APP1 segment is caught and ignored, and parsing
                        // continues with the next marker.
                        try
                        {
                            // APP1 segments keep being parsed while either Exif or XMP is still
                            // missing, so the two can come from separate segments; once both are
                            // set, further APP1 segments are skipped.
                            if (exif == null || xmp == null)
                            {
                                ReadApp1Payload(mediaReader, ref exif, ref xmp);
                            }
                            else
                            {
                                SkipSegment(mediaReader);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        break;
                    case JpegMarkers.Com:
                        {
                            int length;
                            mediaReader.ReadUInt16(out length);
                            // The length field includes its own two bytes: a value of 10 gives an
                            // 8-byte comment, and a value under 2 is rejected.
                            length -= 2;
                            if (length < 0)
                            {
                                throw new FrameworkException("Error reading stream",
                                    new ImageLoadException("invalid segment length"));
                            }

                            // A later COM segment replaces the bytes of an earlier one, so only
                            // the last comment reaches the result.
                            comment = new byte[length];
                            for (int i = 0; i < length; i++)
                            {
                                int value;
                                mediaReader.ReadByte(out value);
                                comment[i] = (byte)value;
                            }
                            break;
                        }
                    case JpegMarkers.App14: //application 14
                        adobeMarker = AdobeMarker.Read(mediaReader);
                        break;
                    case JpegMarkers.Lse:
                        {
                            // Skips the 2-byte segment length, then reads the LSE type byte; only
                            // type 1 is accepted, and its parameters are read by ReadLse.
                            mediaReader.Skip(2);

                            Int32 type;
                            mediaReader.ReadByte(out type);
                            if (type != 1) throw new FrameworkException("Unknown LSE mark type:" + type +
                                                             ". Probably stream is corrupted");
                            frameHeader.AddSettings(ReadLse(mediaReader));
                        }
                        break;
                    case JpegMarkers.App15: // application 15
                        SkipSegment(mediaReader);
                        break;
                    // Unknown codes, including those that ReadMarker maps to Unknown, are skipped
                    // by their length field like other segments.
                    case JpegMarkers.Unknown:
                    default:
                        SkipSegment(mediaReader);
                        break;
                }
            }

            // These items are added only once SOS is reached; an exception earlier adds none of
            // them.
            result.AddSettings(markerOffsets);

            result.AddSettings(jfifData);

            result.AddSettings(exif);
            result.AddSettings(xmp);
            
            if (comment != null)
            {
                // Comment bytes are decoded as UTF-8; when no COM segment was found, nothing is
                // added.
                result.AddSettings(Encoding.UTF8.GetString(comment, 0, comment.Length));
            }
        }

        return result;
    }

    /// <summary>
    /// Baseline and progressive path. It records width and height from the frame and chooses the
    /// pixel format. It then derives the matching PixelDataFormat for the frame's bit depth, sets
    /// up a JpegScanDecoder and stores a JpegRawDataLoader built on it.
    /// </summary>
    private static void FillMetadata(
        LoadResult jpegMetadata,
        LoadOptions options,
        FrameHeader2 header,
        AdobeMarker colortransformCodes,
        JFIFData jfifData,
        ExifData exif, 
        XmpPacketWrapper xmp, 
        BlockKind kind)
    {
        jpegMetadata.SetWidth(header.GetFrame().GetXOffset());
        jpegMetadata.SetHeight(header.GetFrame().GetYOffset());

        PixelFormat loadedFormat;

        PixelDataFormat pixelDataFormat;

        // A color mode given in JpegLoadOptions wins over any guess; other option types or null
        // fall back to GetProbableColorMode.
        JpegLoadOptions jpegOptions = options as JpegLoadOptions;
        if (jpegOptions != null)
        {
            loadedFormat = TransformOptionsToPixelFormat(jpegOptions.GetColorMode());
        }
        else
        {
            loadedFormat = GetProbableColorMode(header.GetFrame(), colortransformCodes, jfifData, header.GetScannedImageDataStream(), exif, xmp);
        }

        var component = header.GetFrame().GetBitDepth();
        switch (loadedFormat)
        {
            case PixelFormat.Grayscale:
                pixelDataFormat = PixelDataFormat.GetGrayscale(component);
                break;
            case PixelFormat.Bgr:
            case PixelFormat.Rgb:
                // Rgb is stored as Bgr, while its data format is still built with GetRgb.
                loadedFormat = PixelFormat.Bgr;
                pixelDataFormat = PixelDataFormat.GetRgb(component);
                break;
            case PixelFormat.YCbCr:
                pixelDataFormat = PixelDataFormat.GetYCbCr(component);
                break;
            case PixelFormat.Cmyk:
                pixelDataFormat = PixelDataFormat.GetCmyk(component);
                break;
            case PixelFormat.Ycck:
                pixelDataFormat = PixelDataFormat.GetYcck(component);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        var decoder = new JpegScanDecoder();
        decoder.SetDescriptor(header);
        decoder.SetFormat(loadedFormat);
        decoder.SetRawSettings(new RawDataSettings());
        decoder.GetRawSettings().ColorPalette = null;
        decoder.GetRawSettings().DitheringMethod = DitheringMethods.PaletteIgnore;
        decoder.GetRawSettings().IndexedColorConverter = null;
        // Row size in bytes, rounded up: bit depth times component count times width, plus 7,
        // divided by 8. Example: 8-bit, 3 components, width 10 gives (240+7)/8 = 30; 12-bit, 1
        // component, width 3 gives (36+7)/8 = 5.
        decoder.GetRawSettings().LineSize = (component * header.GetFrame().GetEntries().Length * header.GetFrame().GetXOffset() + 7) / 8;
        decoder.GetRawSettings().PixelDataFormat = pixelDataFormat;

        // jpegOptions is null when options were not JpegLoadOptions, and that null is what the
        // loader receives.
        var rawDataLoader = new JpegRawDataLoader(decoder, (LoadOptions)jpegOptions);
        rawDataLoader.Options = kind;
        jpegMetadata.AddSettings(rawDataLoader);
        jpegMetadata.AddSettings(loadedFormat);

        // An empty scanned data stream adds no source; otherwise it is rewound to 0 before being
        // wrapped, so reading starts at its beginning.
        if (header.GetScannedImageDataStream().Length > 0)
        {
            header.GetScannedImageDataStream().Seek(0, System.IO.SeekOrigin.Begin);
            jpegMetadata.AddSettings(new StreamSource(header.GetScannedImageDataStream()));
            jpegMetadata.AddAltSource(EmbeddedResourceSources.CreateAltStreamSource());
        }
    }

    /// <summary>
    /// Lossless (SOF3) path with the same format choice as FillMetadata; it uses JpegScanDecoder3,
    /// also passes kind to the decoder, and its exception message names the unsupported mode.
    /// </summary>
    private static void FillLotOfMetadata(
        LoadResult jpegMetadata,
        LoadOptions options,
        FrameHeader2 header,
        AdobeMarker colortransformCodes,
        JFIFData jfifData,
        ExifData exif,
        XmpPacketWrapper xmp,
        BlockKind kind)
    {
        jpegMetadata.SetWidth(header.GetFrame().GetXOffset());
        jpegMetadata.SetHeight(header.GetFrame().GetYOffset());

        PixelFormat pixelFormat;

        PixelDataFormat pixelDataFormat;

        JpegLoadOptions jpegOptions = options as JpegLoadOptions;
        if (jpegOptions != null)
        {
            pixelFormat = TransformOptionsToPixelFormat(jpegOptions.GetColorMode());
        }
        else
        {
            pixelFormat = GetProbableColorMode(header.GetFrame(), colortransformCodes, jfifData, header.GetScannedImageDataStream(), exif, xmp);
        }

        var component = header.GetFrame().GetBitDepth();
        switch (pixelFormat)
        {
            case PixelFormat.Grayscale:
                pixelDataFormat = PixelDataFormat.GetGrayscale(component);
                break;
            case PixelFormat.Bgr:
            case PixelFormat.Rgb:
                pixelFormat = PixelFormat.Bgr;
                pixelDataFormat = PixelDataFormat.GetRgb(component);
                break;
            case PixelFormat.YCbCr:
                pixelDataFormat = PixelDataFormat.GetYCbCr(component);
                break;
            case PixelFormat.Cmyk:
                pixelDataFormat = PixelDataFormat.GetCmyk(component);
                break;
            case PixelFormat.Ycck:
                pixelDataFormat = PixelDataFormat.GetYcck(component);
                break;
            default:
                throw new ArgumentOutOfRangeException(pixelFormat + " is unsupported color mode");
        }

        var decoder = new JpegScanDecoder3();
        decoder.Options = kind;
        decoder.SetDescriptor(header);
        decoder.SetFormat(pixelFormat);
        decoder.SetRawSettings(new RawDataSettings());
        decoder.GetRawSettings().ColorPalette = null;
        decoder.GetRawSettings().DitheringMethod = DitheringMethods.PaletteIgnore;
        decoder.GetRawSettings().IndexedColorConverter = null;
        // Unlike the baseline path, this is the plain product with no rounding: 8-bit, 3
        // components, width 10 gives 240.
        decoder.GetRawSettings().LineSize = header.GetFrame().GetBitDepth() * header.GetFrame().GetEntries().Length * header.GetFrame().GetXOffset();
        decoder.GetRawSettings().PixelDataFormat = pixelDataFormat;

        var rawDataLoader = new JpegRawDataLoader(decoder, (LoadOptions)jpegOptions);
        rawDataLoader.Options = kind;
        jpegMetadata.AddSettings(rawDataLoader);
        jpegMetadata.AddSettings(pixelFormat);

        if (header.GetScannedImageDataStream().Length > 0)
        {
            header.GetScannedImageDataStream().Seek(0, System.IO.SeekOrigin.Begin);
            jpegMetadata.AddSettings(new StreamSource(header.GetScannedImageDataStream()));
            jpegMetadata.AddAltSource(EmbeddedResourceSources.CreateAltStreamSource());
        }
    }

    /// <summary>
    /// JPEG-LS path with the same format choice again, using a BitmapLoader as the decoder.
    /// </summary>
    private static void FillJpegLsMetadata(
        LoadResult jpegMetadata,
        LoadOptions options,
        FrameHeader2 header,
        AdobeMarker colortransformCodes,
        JFIFData jfifData,
        ExifData exif,
        XmpPacketWrapper xmp,
        BlockKind kind)
    {
        jpegMetadata.SetWidth(header.GetFrame().GetXOffset());
        jpegMetadata.SetHeight(header.GetFrame().GetYOffset());

        PixelFormat pixelFormat;

        PixelDataFormat pixelDataFormat;

        JpegLoadOptions jpegOptions = options as JpegLoadOptions;
        if (jpegOptions != null)
        {
            pixelFormat = TransformOptionsToPixelFormat(jpegOptions.GetColorMode());
        }
        else
        {
            pixelFormat = GetProbableColorMode(header.GetFrame(), colortransformCodes, jfifData, header.GetScannedImageDataStream(), exif, xmp);
        }

        var component = header.GetFrame().GetBitDepth();
        switch (pixelFormat)
        {
            case PixelFormat.Grayscale:
                pixelDataFormat = PixelDataFormat.GetGrayscale(component);
                break;
            case PixelFormat.Bgr:
            case PixelFormat.Rgb:
                pixelFormat = PixelFormat.Bgr;
                pixelDataFormat = PixelDataFormat.GetRgb(component);
                break;
            case PixelFormat.YCbCr:
                pixelDataFormat = PixelDataFormat.GetYCbCr(component);
                break;
            case PixelFormat.Cmyk:
                pixelDataFormat = PixelDataFormat.GetCmyk(component);
                break;
            case PixelFormat.Ycck:
                pixelDataFormat = PixelDataFormat.GetYcck(component);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        var decoder = new BitmapLoader();
        decoder.Options = kind;
        decoder.SetDescriptor(header);
        decoder.SetFormat(pixelFormat);
        decoder.SetRawSettings(new RawDataSettings());
        decoder.GetRawSettings().ColorPalette = null;
        decoder.GetRawSettings().DitheringMethod = DitheringMethods.PaletteIgnore;
        decoder.GetRawSettings().IndexedColorConverter = null;
        // Plain product as in the lossless path: 16-bit, 1 component, width 100 gives 1600.
        decoder.GetRawSettings().LineSize = header.GetFrame().GetBitDepth() * header.GetFrame().GetEntries().Length * header.GetFrame().GetXOffset();
        decoder.GetRawSettings().PixelDataFormat = pixelDataFormat;

        var rawDataLoader = new JpegRawDataLoader(decoder, (LoadOptions)jpegOptions);
        rawDataLoader.Options = kind;
        jpegMetadata.AddSettings(rawDataLoader);
        jpegMetadata.AddSettings(pixelFormat);

        if (header.GetScannedImageDataStream().Length > 0)
        {
            header.GetScannedImageDataStream().Seek(0, System.IO.SeekOrigin.Begin);
            jpegMetadata.AddSettings(new StreamSource(header.GetScannedImageDataStream()));
            jpegMetadata.AddAltSource(EmbeddedResourceSources.CreateAltStreamSource());
        }
    }

    /// <summary>
    /// Reads five consecutive 16-bit values in fixed order: maximum sample value, three thresholds,
    /// then reset value. The caller has already consumed the segment length and type byte.
    /// </summary>
    private static JpegLsPresetCodingParameters ReadLse(JpegStreamReader reader)
    {
        JpegLsPresetCodingParameters lse =
            new JpegLsPresetCodingParameters();
            
        int val;

        reader.ReadUInt16(out val);
        lse.MaximumSampleValue = val;

        reader.ReadUInt16(out val);
        lse.Threshold1 = val;

        reader.ReadUInt16(out val);
        lse.Threshold2 = val;

        reader.ReadUInt16(out val);
        lse.Threshold3 = val;

        reader.ReadUInt16(out val);
        lse.ResetValue = val;

        return lse;
    }

    private static PixelFormat TransformOptionsToPixelFormat(JpegCompressionColorMode mode)
    {
        // Any mode not listed, including values outside the enum, maps to Bgr.
        switch (mode)
        {
            case JpegCompressionColorMode.Grayscale:
                return PixelFormat.Grayscale;
            case JpegCompressionColorMode.YCbCr:
                return PixelFormat.YCbCr;
            case JpegCompressionColorMode.Cmyk:
                return PixelFormat.Cmyk;
            case JpegCompressionColorMode.Ycck:
                return PixelFormat.Ycck;
            case JpegCompressionColorMode.Rgb:
                return PixelFormat.Rgb;
            default:
                return PixelFormat.Bgr;
        }
    }

    private static void ReadExifExtendedData(System.IO.MemoryStream stream, ref JpegExifData exif, ref XmpPacketWrapper xmp)
    {
        stream.Seek(0, System.IO.SeekOrigin.Begin);

        // The Exif reader starts 6 bytes into the payload and the XMP text starts 29 bytes in.
        int appLen = 6;
        int extraLen = 29;

        // A payload of 29 bytes or less has only its first 6 bytes checked for a signature: a
        // 20-byte payload reads a 6-byte header, while a 100-byte one reads 29.
        int maxLen = (int)stream.Length > extraLen ? extraLen : appLen;

        byte[] tmp = new byte[maxLen];
        stream.Read(tmp, 0, tmp.Length);
        string utfHeaderData = Encoding.UTF8.GetString(tmp, 0, tmp.Length);

        // Exif is checked first, so a payload matching it is never tried as XMP.
        if (utfHeaderData.StartsWith(ExifConstants.JPEG_EXIF_SIG))
        {
            // If Exif parsing throws, the exception is caught and ignored.
            try
            {
                // ToArray copies the whole payload regardless of the current position, so the
                // earlier header read does not shift it.
                byte[] buffer = stream.ToArray();
                var readerTmp = TiffStreamHelper.CreateReaderFromBytes(buffer, appLen);
                exif = TiffStreamHelper.ReadExifData(readerTmp);
                // The byte order recorded on the Exif object follows from the type of reader
                // created for the data.
                if (exif != null)
                    exif.IsBigEndian = readerTmp is BigEndianReader4;
            }
            catch (Exception)
            {

            }
        }
        else if (utfHeaderData.StartsWith(ExifConstants.JPEG_XMP_SIGN))
        {
            BinaryStreamHelper src = new BinaryStreamHelper(Encoding.UTF8);
            stream.Seek(extraLen, System.IO.SeekOrigin.Begin);

            // Reads everything after the 29-byte header as UTF-8 text, so a 500-byte payload gives
            // 471 bytes of markup; errors here propagate to the APP1 handler in ReadJpegStructure,
            // which catches them.
            var xmpContentMarkup = src.ReadString(stream, (int)stream.Length - extraLen);
            XmpPacketReader packetReader = new XmpPacketReader(xmpContentMarkup);
            xmp = packetReader.GetPacket();
        }
    }

    private static void SkipSegment(JpegStreamReader reader)
    {
        int len;
        reader.ReadUInt16(out len);
        // The length counts its own two bytes, so a value of 2 skips nothing and a value of 18
        // skips 16 payload bytes.
        reader.Skip(len - 2);
    }

    public static bool HasScanMarker(StreamContainer stream)
    {
        Boolean result = false;
        // Walks markers from the current stream position, skipping each segment by its length,
        // until SOS is found (true) or the stream is exhausted (false).
        while (stream.Position < stream.Length)
        {
            JpegMarkers marker = ReadMarker(stream);
            if (marker == JpegMarkers.SOS)
            {
                result = true;
                break;
            }
            if (stream.Position < stream.Length)
            {
                // The length is assembled high byte first; the relative seek skips length minus 2,
                // since the two length bytes were just read.
                var length = (stream.ReadByte() << 8) | stream.ReadByte();
                stream.Seek(length - 2, SeekOrigin.Current);
            }
            else
            {
                // A marker at the very end of the stream, with no room for a length, throws
                // instead of returning false.
                throw new Exception("jpeg is corrupted");
            }
        }

        return result;
    }

    /// <summary>
    /// Loads the data using the specified image.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    /// <returns></returns>
    public Image Load(StreamContainer stream, LoadOptions options)
    {
        // Goes through the Options property, so a loader with no kind set loads with
        // BlockKind.Core.
        return this.LoadImage(stream, options, this.Options);
    }

    /// <summary>
    /// Gets all markers with given type and their offsets
    /// </summary>
    /// <param name="requestedMarker">Marker type</param>
    /// <param name="markerOffsetReference">Collection of all gathered markers and their offsets</param>
    /// <returns>
    /// Null if marker with specific type not found; All markes with current type and their offsets;
    /// </returns>
    public static List<Int32> GetMarkerPositions(JpegMarkers requestedMarker, Dictionary<JpegMarkers, List<Int32>> markerOffsetReference)
    {
        List<Int32> result = null;
        // Returns null, not an empty list, when the marker was never recorded.
        markerOffsetReference.TryGetValue(requestedMarker, out result);
        return result;    
    }

    private static bool TryReadByte(StreamContainer stream, out byte c)
    {
        int value = stream.ReadByte();
        // ReadByte returns -1 at end of stream; c gets 0 then only because out parameters must be
        // assigned.
        if (value == -1)
        {
            c = 0;
            return false;
        }
        else
        {
            c = (byte) value;
            return true;
        }
    }

    private static PixelFormat GetProbableColorMode(
        ChunkRecord img, 
        AdobeMarker colorTransformCodes,
        JFIFData jfifData, 
        System.IO.Stream stream, 
        ExifData exif, 
        XmpPacketWrapper xmp)
    {
        // Ordered rules, where the first match wins: JFIF first, then the Adobe APP14 transform,
        // then component ids, then sampling factors.
        var scale = img.GetEntries();
        Int32 length = img.GetEntries().Length;
        
        // With JFIF present, a count of 1 or 3 components decides the answer; other counts fall
        // through to the later checks.
        if (jfifData != null)
        {
            if (length == 1)
            {
                return PixelFormat.Grayscale;
            }
            if (length == 3)
            {
                return PixelFormat.YCbCr;
            }
        }
        
        // With an Adobe marker present, the decision ends inside this block: a combination not
        // listed, such as transform 1 with 4 components, throws instead of falling back to the id
        // and sampling rules.
        if (colorTransformCodes != null)
        {
            if ((colorTransformCodes.ColorTransform == 2) && length == 4)
            {
                return PixelFormat.Ycck;
            }
            if ((colorTransformCodes.ColorTransform == 1) && length == 3)
            {
                return PixelFormat.YCbCr;
            }
            if (colorTransformCodes.ColorTransform == 0)
            {
                switch (length)
                {
                    case 1:
                        return PixelFormat.Grayscale;
                    case 3:
                        return PixelFormat.Rgb;
                    case 4:
                        return PixelFormat.Cmyk;
                }
            }

            throw new JpegMetadataException(img, stream, colorTransformCodes, jfifData, exif, xmp);
        }

        switch (length)
        {
            case 1:
                return PixelFormat.Grayscale;
            case 3:
                // Component ids 1, 2, 3 give YCbCr and 'R', 'G', 'B' give RGB; any other ids with
                // 3 components fall through to the sampling check.
                if (scale[0].GetKind() == 1 && scale[1].GetKind() == 2 && scale[2].GetKind() == 3)
                {
                    return PixelFormat.YCbCr;
                }
                else
                {
                    if (scale[0].GetKind() == 'R' && scale[1].GetKind() == 'G' && scale[2].GetKind() == 'B')
                    {
                        return PixelFormat.Rgb;
                    }
                }

                break;
        }
        bool useSubsampling = false;
        // Sampling counts as used when any component reports a GetPackedHigh or GetPackedLow value
        // above 1. Example: 3 components sampled 2x2, 1x1, 1x1 give YCbCr, while all 1x1 give Rgb.
        for (int i = 0; i < length; i++)
        {
            if (scale[i].GetPackedHigh() > 1 || scale[i].GetPackedLow() > 1)
            {
                useSubsampling = true;
                break;
            }
        }

        if (useSubsampling)
        {
            if (length == 3)
            {
                return PixelFormat.YCbCr;
            }
            else if (length == 4)
            {
                return PixelFormat.Ycck;
            }
        }
        else
        {
            if (length == 3)
            {
                return PixelFormat.Rgb;
            }
            else if (length == 4)
            {
                return PixelFormat.Cmyk;
            }
        }

        // Without an Adobe marker, this is reached only for component counts other than 1, 3 and
        // 4, such as 0 or 2.
        throw new JpegMetadataException(img, stream, colorTransformCodes, jfifData, exif, xmp);
    }
    
    private static void AddMarkerOffsetToReference(
        Dictionary<JpegMarkers, List<Int32>> markerOffsetReference, 
        JpegMarkers marker, 
        Int32 markerOffset)
    {
        List<Int32> testResult;
        
        // Each marker maps to its offsets in the order found; a repeated marker, such as several
        // APP1 segments, gets one entry per occurrence.
        if (!markerOffsetReference.TryGetValue(marker, out testResult))
        {
            testResult = new List<int>();
            markerOffsetReference.Add(marker, testResult);
        }
        testResult.Add(markerOffset);
    }

    /// <summary>
    /// Wraps the new image so that LoadImage can pass it to SetClipRegion as an IImageSourceHolder.
    /// </summary>
    private sealed class RasterImageHolder : IImageSourceHolder
    {
        private JpegImage image;

        public RasterImageHolder(JpegImage image)
        {
            this.image = image;
        }
    }
}
