/*
 * Reads a JPEG stream's header segments up to the first start-of-scan marker and turns them into a
 * JpegImage whose pixels are decoded later through a loader object. Load and CreateJpegImage call
 * ParseJpegStructure, which walks the markers in stream order and records each marker's offset.
 * Along the way it collects JFIF, EXIF, XMP, Photoshop, Adobe, ICC, comment and quantization data.
 * On a supported frame header it calls one of three setup methods, which pick a pixel format and
 * build the matching decoder. Metadata segments only influence the pixel format when they come
 * before the frame header, because the setup methods receive the values gathered so far.
 * CreateJpegImage then copies the collected state onto the image and stores the marker offsets on
 * this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.Constants;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageLoadOptions;
using SelneNo.Sources;
using SelneNo.Xmp;
using CoreExceptions = SelneNo.CoreExceptions;

/// <summary>
/// Instance state is limited to the marker offsets of the last image created and a separately
/// stored JFIF value. All parsing helpers are static and share nothing across calls.
/// </summary>
internal sealed class JpegImageLoader2 : StateHolder2, IImageLoader
{
    /// <summary>
    /// Returns the live dictionary, not a copy. It is empty until CreateJpegImage has run and is
    /// replaced on every later call.
    /// </summary>
    public Dictionary<JpegMarkers, List<int>> GetMarkerPositions()
    {
        return markerPositions;
    }

    /// <summary>
    /// Loads JPEG image
    /// </summary>
    /// <param name="streamContainer">Stream container with image data.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>
    /// RasterImage
    /// </returns>
    public SelneNo.Image Load(StreamContainer streamContainer, SelneNo.LoadOptions loadOptions)
    {
        // The inherited State is handed on as the memory tracker that the decoders built during
        // setup receive.
        return CreateJpegImage(streamContainer, loadOptions, State);
    }

    /// <summary>
    /// The load path in this class neither reads nor writes this value; it changes only through
    /// SetJfifData.
    /// </summary>
    protected JFIFData GetJfifData()
    {
        return storedJfifData;
    }

    protected void SetJfifData(JFIFData value)
    {
        storedJfifData = value;
    }	

    /// <summary>
    /// Reads one APP1 segment. The 16-bit length word counts its own two bytes, so the payload is
    /// the length minus 2; a length of 1000 leaves 998 payload bytes. The payload is copied into a
    /// memory stream in as many reads as the reader needs. ParseApp1Data then fills whichever of
    /// the EXIF or XMP references matches its header.
    /// </summary>
    public static void ReadApp1Payload(JpegStreamReader reader, ref JpegExifData jfifExif, ref XmpPacketWrapper xmpPacket)
    {
        reader.TryReadMarkerWord(out var size);
        size -= 2;
        var sizeRemain = size;

        var ms = new MemoryStream();
        var totalRead = 0;
        while (sizeRemain > 0)
        {
            var buf = new byte[size];
            // Running out of data before the declared payload is fully copied aborts the load with
            // an image load exception.
            if (!reader.HasMoreData())
            {
                throw new CoreExceptions.FrameworkException(StringTable.GetString(1522711210), new CoreExceptions.ImageLoadException(StringTable.GetString(1522711181)));
            }
            var read = reader.ReadBytes(buf, 0, sizeRemain);
            ms.Write(buf, 0, read);
            totalRead += read;
            sizeRemain -= read;
        }

        // The memory stream is rewound inside ParseApp1Data, so it does not need resetting here.
        ParseApp1Data(ms, ref jfifExif, ref xmpPacket);
    }

    /// <summary>
    /// Consumes two bytes and matches them against 0xFF 0xD8, the JPEG start-of-image marker. The
    /// caller must position the stream first, and the stream is left two bytes further on.
    /// </summary>
    public static bool IsJpegStream(StreamContainer streamContainer)
    {
        var b1 = streamContainer.ReadByte();
        var b2 = streamContainer.ReadByte();
        return b1 == 0xff && b2 == 0xd8;
    }

    public JpegImage CreateJpegImage(StreamContainer streamContainer, SelneNo.LoadOptions loadOptions, MemoryTracker memoryTracker)
    {
        // Parsing stops at the first start-of-scan marker, so the image is created from header
        // data only. Pixel decoding is left to the loader built during parsing.
        var decodingResult = ParseJpegStructure(streamContainer, loadOptions, memoryTracker);

        // Width, height, pixel format and loader all come from the setup method run for the last
        // frame header seen before the scan.
        var image = JpegImage.dmyv(
            decodingResult.GetWidth(), decodingResult.GetHeight(), decodingResult.GetPixelFormat(), decodingResult.GetColorModel());
        // The adapter reads the profile properties from the image at call time, so the assignments
        // made after this line still reach the loader.
        decodingResult.GetColorModel().SetDecoderSettings(new JpegProfileAdapter(image));

        markerPositions = decodingResult.GetMarkerSegments();

        // The primary source is the embedded ICC profile and the secondary an embedded output
        // profile resource. The setup methods only set them when ICC data was read before the
        // frame header.
        image.CmykColorProfile = decodingResult.GetPrimarySource();
        image.RgbColorProfile = decodingResult.GetSecondarySource();
        image.XmpData = decodingResult.GetXmpPacket();
        image.Jfif = decodingResult.GetJfifData();
        image.ExifData = decodingResult.GetExifData();
        image.Comment = decodingResult.GetComment();
        image.dqux = decodingResult.GetRawData();

        // A quality value derived from the XMP packet wins when it is non-null. Otherwise the
        // estimate made from the last DQT segment parsed is used.
        image.JpegOptions.dojn(ResolutionHelper.cizp(image.XmpData) ?? decodingResult.GetQuality());

        // Both the options object and its dqvr value may be null; the call is skipped in either
        // case.
        if (loadOptions != null && loadOptions.dqvr != null)
        {
            image.uqd(loadOptions.dqvr);
        }

        return image;
    }

    /// <summary>
    /// Overload for ordinary files: the progressive flag later passed to the decoders is false.
    /// </summary>
    public static JpegState ParseJpegStructure(StreamContainer streamContainer, SelneNo.LoadOptions loadOptions, MemoryTracker memoryTracker)
    {
        return ParseJpegStructure(streamContainer, loadOptions, false, memoryTracker);
    }

    /// <summary>
    /// Builds a JpegState from the marker segments. The isWithoutFrames argument is stored as the
    /// state's progressive flag and later passed to the DCT and lossless loaders; the frame type
    /// found in the stream does not change it. The whole walk runs under the container's SyncRoot
    /// lock, so other code locking the same object cannot move the position mid-parse.
    /// </summary>
    public static JpegState ParseJpegStructure(StreamContainer streamContainer, SelneNo.LoadOptions loadOptions, bool isWithoutFrames, MemoryTracker memoryTracker)
    {
        var result = new JpegState();
        result.SetProgressive(isWithoutFrames);

        lock (streamContainer.SyncRoot)
        {
            // The walk always starts at the beginning, whatever the container's current position.
            streamContainer.Seek(0, SelneNo.SeekOrigin.Begin);
            if (!IsJpegStream(streamContainer))
            {
                throw new CoreExceptions.FrameworkException(StringTable.GetString(1522711210), new CoreExceptions.ImageLoadException(StringTable.GetString(1522794354)));
            }

            // The decoding context shares this reader and receives the frame header, the JPEG-LS
            // scan header and the preset parameters as they are met. The ICC profile's data stream
            // becomes its buffer, and the setup methods later test that buffer's length.
            var streamBinaryReader = new JpegStreamReader(streamContainer);

            var frameReader = new JpegDecodingContext(streamBinaryReader);
            frameReader.SetLoadOptions(loadOptions as JpegLoadOptions);
            var iccProfile = new JpegIccProfile();
            frameReader.SetBuffer(iccProfile.GetData());

            // Each marker maps to every offset at which it was found, in stream order.
            var markersWithOffsets = new Dictionary<JpegMarkers, List<int>>();

            // These hold the metadata seen so far and are passed to the setup method when a frame
            // header arrives. Segments after the frame header are still stored in the result but
            // do not affect the chosen pixel format.
            XmpPacketWrapper xmpPacket = null;
            JpegExifData jfifExif = null;
            JFIFData jfifData = null;
            PhotoshopSegment photoshopSegment = null;
            AdobeMarker adobeMarker = null;
            var isEnd = false;
            byte[] commentBytes = null;
            while (!isEnd)
            {
                // The offset is taken before the marker is read, so it is the position where
                // reading of this marker began.
                var offset = streamBinaryReader.GetPosition();
                var marker = streamBinaryReader.ReadMarker(true);

                /* Save marker's offset for future track */
                AddMarkerOffset(markersWithOffsets, marker, offset);
                switch (marker)
                {
                    /* Some nonsense in the start of JPEG */
                    case JpegMarkers.NotAMarker:
                        // Bytes that do not form a marker are still recorded under NotAMarker
                        // before being passed over.
                        continue;

                    /* Baseline DCT */
                    case JpegMarkers.SOF0:
                    /* Extended sequenctial, huffman */
                    case JpegMarkers.SOF1:
                        // SOF0 and SOF1 both go through the baseline Huffman path. A second frame
                        // header in the stream would overwrite the width, height, format and
                        // loader set here.
                        frameReader.SetScanHeader(PixelInfo.Read(streamBinaryReader, FrameMarker2.BaselineHuffman));
                        SetupDctFrame(result, loadOptions, frameReader, adobeMarker, jfifData, jfifExif, xmpPacket, memoryTracker);
                        break;

                    /* Progressive, huffman */
                    case JpegMarkers.SOF2:
                        // Progressive files use the same DCT setup; only the frame kind passed to
                        // PixelInfo.Read differs.
                        frameReader.SetScanHeader(PixelInfo.Read(streamBinaryReader, FrameMarker2.ProgressiveHuffman));
                        SetupDctFrame(result, loadOptions, frameReader, adobeMarker, jfifData, jfifExif, xmpPacket, memoryTracker);
                        break;

                    /* Lossless (sequential), huffman */
                    case JpegMarkers.SOF3:
                        frameReader.SetScanHeader(PixelInfo.Read(streamBinaryReader, FrameMarker2.LosslessHuffman));
                        SetupLosslessFrame(result, loadOptions, frameReader, adobeMarker, jfifData, jfifExif, xmpPacket, memoryTracker);
                        break;

                    /* JPEG-LS */
                    case JpegMarkers.Sof55:
                        frameReader.SetScanHeader(PixelInfo.Read(streamBinaryReader, FrameMarker2.JpegLs));
                        SetupJpegLsFrame(result, loadOptions, frameReader, adobeMarker, jfifData, jfifExif, xmpPacket, memoryTracker);
                        break;

                    /* Differential sequential, huffman */
                    case JpegMarkers.SOF5:
                    /* Differential progressive, huffman */
                    case JpegMarkers.SOF6:
                    /* Differential lossless, huffman */
                    case JpegMarkers.SOF7:
                    /* Extended sequential, arithmetic */
                    case JpegMarkers.SOF9:
                    /* Progressive, arithmetic */
                    case JpegMarkers.SOF10:
                    /* Lossless (sequential), arithmetic */
                    case JpegMarkers.SOF11:
                    /* Differential sequential, arithmetic */
                    case JpegMarkers.SOF13:
                    /* Differential progressive, arithmetic */
                    case JpegMarkers.SOF14:
                    /* Differential lossless, arithmetic */
                    case JpegMarkers.SOF15:
                        // Arithmetic-coded and differential frames are rejected, with the marker
                        // value formatted into the message.
                        throw new CoreExceptions.FrameworkException(string.Format(StringTable.GetString(1522794347), marker), new NotSupportedException());

                    /* Define a Huffman Table */
                    case JpegMarkers.DHT:
                    /* Reserved for JPEG extensions */
                    case JpegMarkers.JPG:
                    /* Define Arithmetic Coding Conditioning */
                    case JpegMarkers.DAC:
                    /* Restart Marker */
                    case JpegMarkers.RST0:
                    case JpegMarkers.RST1:
                    case JpegMarkers.RST2:
                    case JpegMarkers.RST3:
                    case JpegMarkers.RST4:
                    case JpegMarkers.RST5:
                    case JpegMarkers.RST6:
                    case JpegMarkers.RST7:
                        // These segments are not needed for the header model and are passed over
                        // through SkipSegment.
                        SkipSegment(streamBinaryReader);
                        break;

                    /* Start of Image */
                    case JpegMarkers.Soi:
                        continue;

                    /* End of Image */
                    case JpegMarkers.Eoi:
                        // Reaching end-of-image before any start-of-scan means there is no pixel
                        // data. The exception records the channels of the frame header read
                        // earlier.
                        var jfifLoadException = new CoreExceptions.ImageFormats.JpegLoadException(StringTable.GetString(1522711181), CoreExceptions.ImageFormats.JpegLoadException.ErrorReason.NotEnoughData);
                        jfifLoadException.djwp(frameReader.GetScanHeader().GetChannels());
                        throw new CoreExceptions.FrameworkException(StringTable.GetString(1522711210), jfifLoadException);

                    /* Start of Scan */
                    case JpegMarkers.SOS:
                        // Only JPEG-LS reads its scan header here; for other frame types the scan
                        // header is left in the stream.
                        if (frameReader.GetScanHeader().GetColorType() == FrameMarker2.JpegLs)
                        {
                            frameReader.SetFrame(JpegScanHeader.ReadScanHeader(streamBinaryReader, frameReader.GetScanHeader()));
                        }

                        // The loop ends at the first start-of-scan, leaving the reader just after
                        // the marker, or after the JPEG-LS scan header.
                        isEnd = true;
                        break;

                    /* Define Quantization Table */
                    case JpegMarkers.DQT:
                        // With several DQT segments, the quality estimated from the last one is
                        // kept.
                        var quantizationTable = QuantizationTable.ReadTables(streamBinaryReader);
                        result.SetQuality(EstimateQuality(quantizationTable));
                        break;

                    /* Define Number of Lines */
                    case JpegMarkers.DNL:
                    /* Define Restart Interval */
                    case JpegMarkers.DRI:
                    /* Marker 0xFFEF (APP 15) Application data 15 */
                    case JpegMarkers.App15:
                        SkipSegment(streamBinaryReader);
                        break;

                    /* Marker 0xFFE0 (APP 0) Application data 0 */
                    case JpegMarkers.App0:
                        // Only the first APP0 segment is parsed as JFIF data; any later APP0 is
                        // skipped.
                        if (jfifData == null)
                        {
                            jfifData = JFIFData.dmxr(streamBinaryReader);
                        }
                        else
                        {
                            SkipSegment(streamBinaryReader);
                        }
                        break;

                    /* Marker 0xFFED (APP 13) Extension data */
                    case JpegMarkers.App13:
                        // A later APP13 segment replaces an earlier one, so only the last
                        // segment's data becomes the state's raw data.
                        photoshopSegment = PhotoshopSegment.ReadSegment(streamBinaryReader);
                        break;

                    /* Marker 0xFFEE (APP 14) Extension data */
                    case JpegMarkers.App14:
                        // The last Adobe marker read before a frame header decides the transform
                        // used for the pixel format.
                        adobeMarker = AdobeMarker.ReadAdobeMarker(streamBinaryReader);
                        break;

                    /* Marker 0xFE (COM) file comment */
                    case JpegMarkers.Com:
                        // The length word includes its own two bytes, so a length of 12 leaves 10
                        // comment bytes. A length below 2 gives a negative size and aborts the
                        // load.
                        streamBinaryReader.TryReadMarkerWord(out var size);
                        size -= 2;
                        if (size < 0)
                        {
                            throw new CoreExceptions.FrameworkException(StringTable.GetString(1522711210), new CoreExceptions.ImageLoadException(StringTable.GetString(1522711181)));
                        }

                        // A later comment segment replaces an earlier one; the kept bytes are
                        // decoded as UTF-8 after the walk.
                        commentBytes = new byte[size];
                        for (var i = 0; i < size; i++)
                        {
                            streamBinaryReader.TryReadMarkerByte(out var value);
                            commentBytes[i] = (byte)value;
                        }

                        break;

                    /* Marker 0xFFE1 (APP 1) Application data 1 */
                    case JpegMarkers.App1:
                        try
                        {
                            // EXIF data
                            if (jfifExif == null || xmpPacket == null)
                            {
                                // APP1 segments keep being parsed until both an EXIF and an XMP
                                // payload have been found. Until then, a later payload of the same
                                // kind replaces the earlier one.
                                ReadApp1Payload(streamBinaryReader, ref jfifExif, ref xmpPacket);
                            }
                            else
                            {
                                SkipSegment(streamBinaryReader);
                            }
                        }
                        catch (Exception e)
                        {
                            // A malformed APP1 payload is logged and the walk goes on with the
                            // next marker, so bad metadata does not stop the load.
                            ErrorLogger.apof(e);
                        }

                        break;

                    /* Marker 0xFFE2 (APP 2) ICC profile */
                    case JpegMarkers.App2:
                        // ICC chunks are read into the same data stream that was set as the
                        // decoding context's buffer.
                        iccProfile.ReadIccChunk(streamBinaryReader);
                        break;

                    /* JPEG-LS preset parameters */
                    case JpegMarkers.Lse:
                        // The two skipped bytes are the segment length; the next byte is the
                        // preset id.
                        streamBinaryReader.SkipBytes(2);
                        streamBinaryReader.TryReadMarkerByte(out var presetId);
                        // Only preset id 1, the coding-parameter form read below, is accepted; any
                        // other id aborts with the id in the message.
                        if (presetId != 1)
                        {
                            throw new CoreExceptions.FrameworkException(StringTable.GetString(1522708535) + presetId.ToString() + StringTable.GetString(1522708499));
                        }

                        frameReader.SetPresetParameters(ReadPresetCodingParameters(streamBinaryReader));
                        break;

                    // Every marker not listed above is skipped by its segment length.
                    case JpegMarkers.Unknown:
                    default:
                        /* Marker isn't supported or just skip */
                        SkipSegment(streamBinaryReader);
                        break;
                }
            }

            // The collected metadata is copied into the state after the loop, so it includes
            // segments that followed the frame header.
            result.SetMarkerSegments(markersWithOffsets);
            result.SetJfifData(jfifData);
            result.SetExifData(jfifExif);
            result.SetXmpPacket(xmpPacket);
            if (photoshopSegment != null) result.SetRawData(photoshopSegment.GetSegmentData());
            if (commentBytes != null)
                result.SetComment(
                    System.Text
                        .Encoding
                        .UTF8
                        .GetString(commentBytes, 0, commentBytes.Length)
                );
        }

        return result;
    }

    /// <summary>
    /// Estimates a quality from 1 to 100 by comparing the file's quantization tables with reference
    /// tables indexed by quality; 0 means no estimate. A null or empty array yields 0.
    /// </summary>
    private static int EstimateQuality(QuantizationTable[] quantizationTable)
    {
        if (quantizationTable == null)
        {
            return 0;
        }

        var quality = 0;
        var sum = 0;

        //check only luminance table
        if (quantizationTable.Length == 1)
        {
            // With one table, only its 64 values are summed. With two or more, the first two
            // tables are summed together and any further tables are ignored.
            for (var j = 0; j < 64; j++)
            {
                sum += quantizationTable[0].values[j];
            }
        }
        else if (quantizationTable.Length >= 2)
        {
            // Sum both tables
            for (var j = 0; j < 64; j++)
            {
                sum += quantizationTable[0].values[j] + quantizationTable[1].values[j];
            }
        }

        if (quantizationTable.Length >= 2)
        {
            // z1 samples four entries of the file's first two tables; z2 and m2 are the matching
            // reference entries and sum for quality y.
            var z1 = quantizationTable[0].values[1] + quantizationTable[0].values[62] +
                           quantizationTable[1].values[0] + quantizationTable[1].values[63];
            // Scans qualities upward and stops at the first y where either the sampled entries or
            // the total reach the reference. An exact match, or any match at y of 50 or more,
            // gives y; a strictly larger value below 50 leaves the result at 0. A first match at y
            // = 70 returns 70, while z1 > z2 first at y = 20 returns 0. If no y matches, 0 is
            // returned.
            for (var y = 1; y <= 100; y++)
            {
                var z2 = JpegQuantTables.GetLumaTables()[y].values[1] + JpegQuantTables.GetLumaTables()[y].values[62] +
                               JpegQuantTables.GetChromaTables()[y].values[0] + JpegQuantTables.GetChromaTables()[y].values[63];
                var m2 = JpegQuantTables.GetLumaSums()[y] + JpegQuantTables.GetChromaSums()[y];

                if (z1 >= z2 || sum >= m2)
                {
                    if (((z1 > z2) || (sum > m2)) && (y < 50))
                    {
                        break;
                    }

                    quality = y;
                    break;
                }
            }
        }
        else if (quantizationTable.Length == 1)
        {
            // The one-table case uses two other sample positions and only the luma reference
            // tables and sums, with the same rule for picking y.
            var z1 = quantizationTable[0].values[2] + quantizationTable[0].values[53];
            for (var y = 1; y <= 100; y++)
            {
                var z2 = JpegQuantTables.GetLumaTables()[y].values[2] + JpegQuantTables.GetLumaTables()[y].values[53];
                var m2 = JpegQuantTables.GetLumaSums()[y];

                if (z1 >= z2 || sum >= m2)
                {
                    if (((z1 > z2) || (sum > m2)) && (y < 50))
                    {
                        break;
                    }

                    quality = y;
                    break;
                }
            }
        }

        return quality;
    }

    /// <summary>Sets up decoding of a Huffman-coded DCT frame.</summary>
    /// <param name="result">The result.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="frameReader">The reader.</param>
    /// <param name="dataCmyk">The Adobe marker data.</param>
    /// <param name="data">The data.</param>
    /// <param name="jfifExif">The JFIF exif.</param>
    /// <param name="xmpPacket">The XMP packet.</param>
    /// <param name="memoryTracker">The memory tracker.</param>
    private static void SetupDctFrame(JpegState result, SelneNo.LoadOptions loadOptions, JpegDecodingContext frameReader, AdobeMarker dataCmyk, 
        JFIFData data, ExifData jfifExif, XmpPacketWrapper xmpPacket, MemoryTracker memoryTracker)
    {
        // Dimensions come straight from the frame header just read into the decoding context.
        result.SetWidth(frameReader.GetScanHeader().GetWidth());
        result.SetHeight(frameReader.GetScanHeader().GetHeight());

        var jpegOptions = loadOptions as JpegLoadOptions;
        // The EXIF argument is only consulted by the pixel-format rule for JPEG-LS frames, so it
        // cannot change the outcome on this path.
        var pixelFormat = GetPixelFormat(jpegOptions, frameReader.GetScanHeader(), dataCmyk, data, jfifExif);

        var bitsPerComponent = frameReader.GetScanHeader().GetBitDepth();

        SelneNo.PixelDataFormat dataFormat;
        // Rgb and Bgr both end up with a Bgr pixel format and an RGB data format at the frame's
        // bit depth; a format outside these cases throws.
        switch (pixelFormat)
        {
            case SelneNo.PixelFormat.Grayscale:
                // Unlike the lossless and JPEG-LS paths, the grayscale bit depth is passed through
                // unchanged here.
                dataFormat = SelneNo.PixelDataFormat.GetGrayscale(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Bgr:
            case SelneNo.PixelFormat.Rgb:
                pixelFormat = SelneNo.PixelFormat.Bgr;
                dataFormat = SelneNo.PixelDataFormat.GetRgb(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.YCbCr:
                dataFormat = SelneNo.PixelDataFormat.GetYCbCr(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Cmyk:
                dataFormat = SelneNo.PixelDataFormat.GetCmyk(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Ycck:
                dataFormat = SelneNo.PixelDataFormat.GetYcck(bitsPerComponent);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        var pixelLoader = new JpegDecoder();
        pixelLoader.SetDataContainer(frameReader);
        pixelLoader.SetPixelFormat(pixelFormat);
        // The palette fields stay empty because no indexed color is used; the line size comes from
        // the frame header.
        pixelLoader.SetRawDataSettings(new RawDataSettings
        {
            ColorPalette = null,
            DitheringMethod = DitheringMethods.PaletteIgnore,
            IndexedColorConverter = null,
            LineSize = frameReader.GetScanHeader().GetDataSize(),
            PixelDataFormat = dataFormat
        });

        // The loader wraps the decoder with the state's progressive flag, which is the
        // isWithoutFrames argument of ParseJpegStructure.
        var colorModel = new JpegImageLoader(pixelLoader, jpegOptions, result.GetProgressive());
        colorModel.SetRawHandler(memoryTracker);
        result.SetColorModel(colorModel);
        result.SetPixelFormat(pixelFormat);

        // A non-empty ICC buffer means profile chunks were read before this frame header. It is
        // rewound so the source reads from its first byte, and an embedded output profile is
        // paired with it.
        if (frameReader.GetBuffer().Length > 0)
        {
            frameReader.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);
            result.SetPrimarySource(new StreamSource(frameReader.GetBuffer()));
            result.SetSecondarySource(EmbeddedResources3.OpenOutputProfileSource());
        }
    }

    /// <summary>Sets up decoding of a lossless Huffman frame.</summary>
    /// <param name="result">The result.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="frameReader">The reader.</param>
    /// <param name="dataCmyk">The Adobe marker data.</param>
    /// <param name="jfifData">The JFIF data.</param>
    /// <param name="data">The data.</param>
    /// <param name="xmpPacket">The XMP packet.</param>
    /// <param name="memoryTracker">The memory tracker.</param>
    private static void SetupLosslessFrame(JpegState result, SelneNo.LoadOptions loadOptions, JpegDecodingContext frameReader, AdobeMarker dataCmyk, JFIFData jfifData, ExifData data, XmpPacketWrapper xmpPacket, MemoryTracker memoryTracker)
    {
        // Same flow as SetupDctFrame, but with a scan decoder that also receives the memory
        // tracker as its color handler.
        var frameHeaderSegment = frameReader.GetScanHeader();

        result.SetWidth(frameHeaderSegment.GetWidth());
        result.SetHeight(frameHeaderSegment.GetHeight());

        var jpegOptions = loadOptions as JpegLoadOptions;
        var pixelFormat = GetPixelFormat(jpegOptions, frameHeaderSegment, dataCmyk, jfifData, data);

        var bitsPerComponent = frameHeaderSegment.GetBitDepth();

        SelneNo.PixelDataFormat dataFormat;
        switch (pixelFormat)
        {
            case SelneNo.PixelFormat.Grayscale:
                // Lossless samples above 8 bits are widened to a 16-bit grayscale format; 12 bits
                // becomes 16.
                dataFormat = GetGrayscaleFormat(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Bgr:
            case SelneNo.PixelFormat.Rgb:
                pixelFormat = SelneNo.PixelFormat.Bgr;
                dataFormat = SelneNo.PixelDataFormat.GetRgb(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.YCbCr:
                dataFormat = SelneNo.PixelDataFormat.GetYCbCr(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Cmyk:
                dataFormat = SelneNo.PixelDataFormat.GetCmyk(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Ycck:
                dataFormat = SelneNo.PixelDataFormat.GetYcck(bitsPerComponent);
                break;
            default:
                throw new ArgumentOutOfRangeException(pixelFormat.ToString() + StringTable.GetString(1522794293));
        }

        var pixelLoader = new JpegScanDecoder2();
        pixelLoader.ColorHandler = memoryTracker;
        pixelLoader.SetDataContainer(frameReader);
        pixelLoader.SetPixelFormat(pixelFormat);
        pixelLoader.SetRawDataSettings(new RawDataSettings
            {
                ColorPalette = null,
                DitheringMethod = DitheringMethods.PaletteIgnore,
                IndexedColorConverter = null,
                LineSize = frameHeaderSegment.GetDataSize(),
                PixelDataFormat = dataFormat
            });

        var colorModel = new JpegImageLoader(pixelLoader, jpegOptions, result.GetProgressive());
        colorModel.SetRawHandler(memoryTracker);
        result.SetColorModel(colorModel);
        result.SetPixelFormat(pixelFormat);

        if (frameReader.GetBuffer().Length > 0)
        {
            frameReader.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);
            result.SetPrimarySource(new StreamSource(frameReader.GetBuffer()));
            result.SetSecondarySource(EmbeddedResources3.OpenOutputProfileSource());
        }
    }

    /// <summary>Sets up decoding of a JPEG-LS frame.</summary>
    /// <param name="result">The result.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="frameReader">The reader.</param>
    /// <param name="dataCmyk">The Adobe marker data.</param>
    /// <param name="jfifData">The JFIF data.</param>
    /// <param name="data">The data.</param>
    /// <param name="xmpPacket">The XMP packet.</param>
    /// <param name="memoryTracker">The memory tracker.</param>
    private static void SetupJpegLsFrame(JpegState result, SelneNo.LoadOptions loadOptions, JpegDecodingContext frameReader, AdobeMarker dataCmyk, JFIFData jfifData, ExifData data, XmpPacketWrapper xmpPacket, MemoryTracker memoryTracker)
    {
        // Same flow for JPEG-LS. The scan header and preset parameters it needs are stored on the
        // decoding context by the marker walk.
        var frameHeaderSegment = frameReader.GetScanHeader();

        result.SetWidth(frameHeaderSegment.GetWidth());
        result.SetHeight(frameHeaderSegment.GetHeight());

        var jpegOptions = loadOptions as JpegLoadOptions;
        var pixelFormat = GetPixelFormat(jpegOptions, frameHeaderSegment, dataCmyk, jfifData, data);

        var bitsPerComponent = frameHeaderSegment.GetBitDepth();

        SelneNo.PixelDataFormat dataFormat;
        switch (pixelFormat)
        {
            case SelneNo.PixelFormat.Grayscale:
                dataFormat = GetGrayscaleFormat(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Bgr:
            case SelneNo.PixelFormat.Rgb:
                pixelFormat = SelneNo.PixelFormat.Bgr;
                dataFormat = SelneNo.PixelDataFormat.GetRgb(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.YCbCr:
                dataFormat = SelneNo.PixelDataFormat.GetYCbCr(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Cmyk:
                dataFormat = SelneNo.PixelDataFormat.GetCmyk(bitsPerComponent);
                break;
            case SelneNo.PixelFormat.Ycck:
                dataFormat = SelneNo.PixelDataFormat.GetYcck(bitsPerComponent);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // This loader receives the memory tracker through SetOptions, and the wrapping
        // JpegImageLoader is built without a progressive flag.
        var pixelLoader = new PaletteImageLoader();
        pixelLoader.SetOptions(memoryTracker);
        pixelLoader.SetDataContainer(frameReader);
        pixelLoader.SetPixelFormat(pixelFormat);
        pixelLoader.SetRawDataSettings(new RawDataSettings
            {
                ColorPalette = null,
                DitheringMethod = DitheringMethods.PaletteIgnore,
                IndexedColorConverter = null,
                LineSize = frameHeaderSegment.GetDataSize(),
                PixelDataFormat = dataFormat
            });

        var colorModel = new JpegImageLoader(pixelLoader, jpegOptions);
        colorModel.SetRawHandler(memoryTracker);
        result.SetColorModel(colorModel);
        result.SetPixelFormat(pixelFormat);

        if (frameReader.GetBuffer().Length > 0)
        {
            frameReader.GetBuffer().Seek(0, System.IO.SeekOrigin.Begin);
            result.SetPrimarySource(new StreamSource(frameReader.GetBuffer()));
            result.SetSecondarySource(EmbeddedResources3.OpenOutputProfileSource());
        }
    }

    /// <summary>Reads the JPEG-LS preset coding parameters.</summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The <see cref="JpegLsPresetCodingParameters"/>.</returns>
    private static JpegLsPresetCodingParameters ReadPresetCodingParameters(JpegStreamReader reader)
    {
        // Reads the five 16-bit values of a JPEG-LS preset in fixed order: maximum sample value,
        // three thresholds, then the reset value. The order must match the stream layout exactly.
        var parameters = new JpegLsPresetCodingParameters();

        reader.TryReadMarkerWord(out var value);
        parameters.MaximumSampleValue = value;

        reader.TryReadMarkerWord(out value);
        parameters.Threshold1 = value;

        reader.TryReadMarkerWord(out value);
        parameters.Threshold2 = value;

        reader.TryReadMarkerWord(out value);
        parameters.Threshold3 = value;

        reader.TryReadMarkerWord(out value);
        parameters.ResetValue = value;

        return parameters;
    }

    /// <summary>
    /// Maps a user-chosen compression color mode to a pixel format; any unlisted mode falls back to
    /// Bgr. The caller only uses this when the mode is not Auto.
    /// </summary>
    private static SelneNo.PixelFormat GetPixelFormat(JpegCompressionColorMode colorMode)
    {
        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                return SelneNo.PixelFormat.Grayscale;
            case JpegCompressionColorMode.YCbCr:
                return SelneNo.PixelFormat.YCbCr;
            case JpegCompressionColorMode.Cmyk:
                return SelneNo.PixelFormat.Cmyk;
            case JpegCompressionColorMode.Ycck:
                return SelneNo.PixelFormat.Ycck;
            case JpegCompressionColorMode.Rgb:
                return SelneNo.PixelFormat.Rgb;
            default:
                return SelneNo.PixelFormat.Bgr;
        }
    }

    /// <summary>
    /// Identifies an APP1 payload by its leading bytes. It reads 29 bytes when the payload is
    /// longer than 29 and 6 otherwise, so a 20-byte payload can only match a prefix of at most 6
    /// characters. An EXIF payload is parsed as TIFF data after the 6-byte header, over the
    /// remaining length; an XMP payload is read from offset 29. A payload matching neither prefix
    /// leaves both references unchanged.
    /// </summary>
    private static void ParseApp1Data(MemoryStream ms, ref JpegExifData jfifExif, ref XmpPacketWrapper xmpPacket)
    {
        ms.Seek(0, System.IO.SeekOrigin.Begin);

        var tmpLength = 6;
        var xmpLength = 29;
        var tmpBytes = new byte[(int)ms.Length > xmpLength ? xmpLength : tmpLength];
        ms.Read(tmpBytes, 0, tmpBytes.Length);

        // The bytes are decoded as UTF-8 only for the prefix comparison; each branch then sets the
        // stream position explicitly.
        var tmpString = Encoding.UTF8.GetString(tmpBytes, 0, tmpBytes.Length);
        // Check for exif
        if (tmpString.StartsWith(StringTable.GetString(1522885458)))
        {
            ms.Position = tmpLength;
            jfifExif = JpegExifData.djzo(TiffExifReader.ReadExifFromStream(ms, (int)(ms.Length - tmpLength)));
        }
        // Check for XMP
        else if (tmpString.StartsWith(StringTable.GetString(1522794271)))
        {
            ms.Position = xmpLength;
            var data = new XmpPacketReader2(ms, true);
            xmpPacket = data.GetXmpPacket();
        }
    }

    /// <summary>
    /// Every skip in the marker walk goes through this one wrapper.
    /// </summary>
    private static void SkipSegment(JpegStreamReader stream)
    {
        stream.SkipSegment();
    }

    /// <summary>
    /// Depths above 8 map to 16 and any other depth is passed through, so 8 stays 8 and 10 becomes
    /// 16.
    /// </summary>
    private static SelneNo.PixelDataFormat GetGrayscaleFormat(int bitsPerComponent)
    {
        return SelneNo.PixelDataFormat.GetGrayscale(bitsPerComponent > 8 ? 16 : bitsPerComponent);
    }

    /// <summary>
    /// Walks markers from the container's current position, not from the start, skipping each
    /// segment until a start-of-scan (returns true) or end-of-image (returns false). The container
    /// is then moved to where the reader stopped, just past the marker that ended the walk.
    /// </summary>
    public static bool ContainsScanData(StreamContainer streamContainer)
    {
        var isProgressiveScan = false;
        var reader = new JpegStreamReader(streamContainer);
        while (true)
        {
            var markerId = reader.ReadMarker(true);
            if (markerId == JpegMarkers.SOS)
            {
                isProgressiveScan = true;
                break;
            }

            if (markerId == JpegMarkers.Eoi)
            {
                break;
            }

            reader.TrySkipSegment(markerId);
        }

        streamContainer.Seek(reader.GetPosition(), SelneNo.SeekOrigin.Begin);

        return isProgressiveScan;
    }

    /// <summary>
    /// Returns null when the marker never occurred, otherwise its offsets in the order they were
    /// found.
    /// </summary>
    public static List<int> GetMarkerOffsets(JpegMarkers markerId, Dictionary<JpegMarkers, List<int>> markersWithOffsets)
    {
        markersWithOffsets.TryGetValue(markerId, out var result);

        return result;
    }

    /// <summary>
    /// Gets the pixel format in accordance with JPEG decoded parameters.
    /// </summary>
    /// <param name="loadOptions">The image loading options.</param>
    /// <param name="frame">The JPEG frame that contains information about the image and the frame structure.</param>
    /// <param name="adobeSegment">Information about the Adobe segment.</param>
    /// <param name="jfifData">JFIF data.</param>
    /// <param name="exifData">Image EXIF information.</param>
    /// <returns>The pixel format.</returns>
    /// <exception cref="FrameworkFailure">Cannot determine pixel format in loaded image</exception>
    private static SelneNo.PixelFormat GetPixelFormat(JpegLoadOptions loadOptions, PixelInfo frame, AdobeMarker adobeSegment, JFIFData jfifData, ExifData exifData)
    {
        //use the color mode provided by the user
        if (loadOptions != null && loadOptions.GetColorMode() != JpegCompressionColorMode.Auto)
        {
            // An explicit color mode other than Auto overrides everything read from the file.
            return GetPixelFormat(loadOptions.GetColorMode());
        }

        //retrieve basic data from image
        NibbleRecord[] comps = frame.GetChannels();
        // The rules below are tried in order and the first match wins: JFIF, then Adobe transform,
        // then single channel, then JPEG-LS with EXIF, then component ids, then sampling factors.
        int count = frame.GetChannels().Length;

        //JFIF marker present
        if (jfifData != null)
        {
            // With JFIF, 1 or 3 channels decide directly; other counts fall through to the Adobe
            // and later checks.
            if (count == 1)
            {
                return SelneNo.PixelFormat.Grayscale;
            }

            if (count == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
        }

        //check APP14 transform and number of components
        if (adobeSegment != null)
        {
            // Adobe transform 2 with four channels gives YCCK and transform 1 with three gives
            // YCbCr. Transform 0 maps the channel count to gray, RGB or CMYK.
            if (adobeSegment.GetTransform() == 2 && count == 4)
            {
                return SelneNo.PixelFormat.Ycck;
            }

            if (adobeSegment.GetTransform() == 1 && count == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }

            if (adobeSegment.GetTransform() == 0)
            {
                if (count == 1)
                {
                    return SelneNo.PixelFormat.Grayscale;
                }

                if (count == 3)
                {
                    return SelneNo.PixelFormat.Rgb;
                }

                if (count == 4)
                {
                    return SelneNo.PixelFormat.Cmyk;
                }
            }

            // When an Adobe marker is present but no combination matches, such as transform 1 with
            // four channels, no later rule is tried and the load fails.
            throw new FrameworkFailure();
        }

        // Without a matching JFIF or Adobe rule, a single channel is always grayscale.
        if (count == 1)
        {
            return SelneNo.PixelFormat.Grayscale;
        }

        // Three-channel JPEG-LS defaults to RGB unless its EXIF data is JpegExifData carrying any
        // of the three YCbCr tags. With such a tag, or with EXIF of another type, the remaining
        // rules decide.
        if (frame.GetColorType() == FrameMarker2.JpegLs & count == 3)
        {
            if (exifData == null) return SelneNo.PixelFormat.Rgb;

            var jpegExif = exifData as JpegExifData;
            if (jpegExif != null)
            {
                //jfif is not defined but Exif contains YCbCrSubSampling, YCbCrCoefficents or YCbCrPositioning - we asume this image YCbCr
                var tagsContain = false;
                foreach (TiffDataType tag in jpegExif.CommonTags)
                {
                    if (tag.TagId == TiffTags.YcbcrPositioning ||
                        tag.TagId == TiffTags.YcbcrCoefficients ||
                        tag.TagId == TiffTags.YcbcrSubSampling)
                    {
                        tagsContain = true;
                    }
                }

                if (!tagsContain) return SelneNo.PixelFormat.Rgb;
            }
        }

        if (count == 3)
        {
            // Component ids 1, 2 and 3 are taken as YCbCr.
            if (comps[0].ColorIndex() == 1 && comps[1].ColorIndex() == 2 && comps[2].ColorIndex() == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
            if (comps[0].ColorIndex() == 82 && comps[1].ColorIndex() == 71 && comps[2].ColorIndex() == 66)  // RGB & SOF's 'IdentifierR, G & B'
            {
                return SelneNo.PixelFormat.Rgb;
            }
        }

        // A component with either sampling accessor above 1 marks the frame as subsampled.
        var useSample = false;
        for (var i = 0; i < count; i++)
        {
            if (comps[i].NibblesHigh() > 1 || comps[i].NibblesLow() > 1) // use SampleFactor
            {
                useSample = true;
                break;
            }
        }

        // Three channels give YCbCr either way. Four channels give YCCK when subsampled and CMYK
        // when not; a first component at 2x2 with the rest at 1x1 gives YCCK.
        if (useSample)
        {
            if (count == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }

            if (count == 4)
            {
                return SelneNo.PixelFormat.Ycck;
            }
        }
        else
        {
            if (count == 3)
            {
                return SelneNo.PixelFormat.YCbCr;
            }
            if (count == 4)
            {
                return SelneNo.PixelFormat.Cmyk;
            }
        }

        // Channel counts other than 1, 3 or 4, such as 2, reach this point without a format and
        // fail.
        throw new FrameworkFailure();
    }

    /// <summary>
    /// Creates the list the first time a marker is seen and appends every further occurrence, so
    /// repeated markers keep all their offsets.
    /// </summary>
    private static void AddMarkerOffset(Dictionary<JpegMarkers, List<int>> markersWithOffsets, JpegMarkers marker, int offset)
    {
        if (!markersWithOffsets.TryGetValue(marker, out var markerOffsets))
        {
            markerOffsets = new List<int>();
            markersWithOffsets.Add(marker, markerOffsets);
        }

        markerOffsets.Add(offset);
    }

    /// <summary>
    /// Gives the loader access to the image's two profile properties: the fallback source is the
    /// CMYK profile and the stream source is the RGB profile. Both are read and written on the
    /// image at each call.
    /// </summary>
    private sealed class JpegProfileAdapter : IImageSource
    {
        private ImageHolder<JpegImage> imageHolder;

        public JpegProfileAdapter(JpegImage image)
        {
            imageHolder = new ImageHolder<JpegImage>(image);
        }

        public StreamSource GetFallbackSource()
        {
            return imageHolder.apby().CmykColorProfile;
        }

        public void SetFallbackSource(StreamSource value)
        {
            imageHolder.apby().CmykColorProfile = value;
        }

        public bool GetIgnoreEmbeddedColorProfile()
        {
            return imageHolder.apby().IgnoreEmbeddedColorProfile;
        }

        public void SetIgnoreEmbeddedColorProfile(bool value)
        {
            imageHolder.apby().IgnoreEmbeddedColorProfile = value;
        }

        public RasterImage GetImage()
        {
            return imageHolder.apby();
        }

        public void SetImage(RasterImage value)
        {
            // Replacing the image rewraps it as a JpegImage; later profile calls go to the new
            // image.
            imageHolder = new ImageHolder<JpegImage>(value as JpegImage);
        }

        public StreamSource GetStreamSource()
        {
            return imageHolder.apby().RgbColorProfile;
        }

        public void SetStreamSource(StreamSource value)
        {
            imageHolder.apby().RgbColorProfile = value;
        }
    }

    #region Fields (2) 

    /// <summary>
    /// Only GetJfifData and SetJfifData touch this field.
    /// </summary>
    private JFIFData storedJfifData;
    /// <summary>
    /// Starts empty so GetMarkerPositions does not return null before an image is created; each
    /// CreateJpegImage call replaces it with the parsed offsets.
    /// </summary>
    private Dictionary<JpegMarkers, List<int>> markerPositions = new Dictionary<JpegMarkers, List<int>>();

    #endregion Fields 
}
