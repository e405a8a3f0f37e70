/*
 * Encodes one image rectangle as JPEG scan data, using frame and scan headers chosen from the
 * options or passed in. A constructor builds a JpegFrame through InitializeFromOptions or
 * Configure, creates one seekable cache stream, big-endian container, BitWriter and HuffmanEncoder
 * per scan, and then gives the frame a BitWriter over the base stream. WriteScans fills the
 * channels, runs CalculateDCT, counts symbol frequencies to build Huffman tables, and writes
 * tables, scan header and encoded data into the per-scan stream. It then copies every per-scan
 * stream into the base stream. ReleaseManagedResources disposes the per-scan streams and clears
 * all state, so the context cannot be used afterwards.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.ImageOptions;
using Rectangle = Aspose.PSD.Rectangle;

/// <summary>
/// Context which is used on JPEG compression step
/// </summary>
internal sealed partial class LoadContext : DisposableObject
{
    #region Members
    /// <summary>
    /// Block rectangle
    /// </summary>
    private readonly Rectangle _rectangle;
    private readonly BlockKind _blockKind;
    /// <summary>
    /// Channel data of the components
    /// </summary>
    private IList<short>[] _channels;

    /// <summary>
    /// Disposed by channel index in ReleaseManagedResources, so it must hold at least as many
    /// entries as _channels.
    /// </summary>
    private StreamBackedResource[] _resources;
    #endregion
    #region Instances
    /// <summary>
    /// Holds all encoder state; Configure replaces it with a new JpegFrame, and the helpers below
    /// read and change it in place.
    /// </summary>
    private JpegFrame _parameters;
    /// <summary>
    /// These four lists run in parallel: entry i of each belongs to scan i, and ActiveScanIndex
    /// selects the same entry in all of them.
    /// </summary>
    private List<HuffmanEncoder> _encoders = new List<HuffmanEncoder>();
    private List<BigEndianStreamContainer> _scanStreams = new List<BigEndianStreamContainer>();
    private List<StreamContainer> _streamContainers = new List<StreamContainer>();
    private List<BitWriter> _bitWriters = new List<BitWriter>();
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="LoadContext"/> class
    /// </summary>
    /// <param name="rectangle">Image bounds</param>
    /// <param name="jpegOptions">JPEG encoder options</param>
    /// <param name="baseStream">Base and only output stream</param>
    /// <param name="blockKind">Block kind</param>
    public LoadContext(
        Rectangle rectangle,
        JpegOptions jpegOptions,
        BigEndianStreamContainer baseStream,
        BlockKind blockKind)
    {
        // The rectangle must be stored before configuration, because Configure copies its width
        // and height into the frame header.
        this._rectangle = rectangle;
        this._blockKind = blockKind;
        this.InitializeFromOptions(jpegOptions);
        this.Initialize();
        // Set last, after the per-scan writers exist; FlushStreams later copies every per-scan
        // stream into this writer's stream.
        this._parameters.SetBitReader(new BitWriter(baseStream));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoadContext"/> class
    /// </summary>
    /// <param name="rectangle">Image bounds</param>
    /// <param name="jpegOptions">JPEG encoder options</param>
    /// <param name="frameHeader">Frame header instance</param>
    /// <param name="scans">Scans instances</param>
    /// <param name="baseStream">Base and only output stream</param>
    /// <param name="blockKind">Block kind</param>
    public LoadContext(
        Rectangle rectangle,
        JpegOptions jpegOptions,
        ChunkRecord frameHeader,
        List<ScanHeader> scans,
        BigEndianStreamContainer baseStream,
        BlockKind blockKind)
    {
        this._rectangle = rectangle;
        this._blockKind = blockKind;
        // Uses a caller-built frame header and scan list instead of deriving them from the color
        // mode; the order of steps is the same as in the first constructor.
        this.Configure(jpegOptions, frameHeader, scans);
        this.Initialize();
        this._parameters.SetBitReader(new BitWriter(baseStream));
    }
    #endregion

    #region Properties
    /// <summary>
    /// Returns the live frame this context changes, so callers see later changes made by
    /// WriteScans.
    /// </summary>
    public JpegFrame EncoderState()
    {
        return this._parameters;
    }

    /// <summary>
    /// Gets the channel data
    /// </summary>
    public IList<short>[] GetCoefficients()
    {
        return this._channels;
    }

    /// <summary>
    /// Gets the image rectangle
    /// </summary>
    public Rectangle GetFrameSize()
    {
        return this._rectangle;
    }
    #endregion

    #region Manager methods
    /// <summary>
    /// Writes compressed image data
    /// </summary>
    internal void WriteScans(BigEndianStreamContainer baseStream)
    {
        // Only scan 0 is encoded; Configure rejects frames with more than one scan.
        this._parameters.ActiveScanIndex = 0;

        ScanHeader scan = this._parameters.GetFrameComponents()[this._parameters.ActiveScanIndex];
        // More than one component takes the block path, which interleaves coding units from all
        // components; a single component is encoded value by value as DC values.
        bool multipleComponent = scan.componentIds.Length > 1;
        if (multipleComponent)
        {
            this.FillChannels(new JpegComponentHandlers(this._parameters));
        }

        // The DCT buffers are read through their backing lists and disposed near the end of this
        // method, so the lists must not be used after that.
        TiledBuffer<short>[] buffers = this.CalculateDCT();
        IList<short>[] channels = new IList<short>[buffers.Length];

        for (int i = 0; i < channels.Length; i++)
        {
            channels[i] = buffers[i].GetBackingList();
        }

        // Must run before the table and encoding passes, because CreateMultipleScanDataUnit reads
        // the RestartInterval and component extents that it sets.
        this.PrepareScanLayout();
        // Tables are built from the same data that is encoded afterwards, then stored in the frame
        // keyed by TableInfo; a later table with the same TableInfo replaces an earlier one.
        EntropyTable[] acTables = this.CalculateHuffmanTables(channels);
        foreach (EntropyTable acTable in acTables)
        {
            this._parameters.GetHuffmanTables()[acTable.TableInfo] = acTable;
        }

        BitWriter bitWriter = this._bitWriters[this._parameters.ActiveScanIndex];
        // Baseline writes both tables and scan data, Progressive only the tables, Sequential only
        // the scan data; any other profile writes neither here.
        if (this._parameters.GetColorTransform().GetColorProfile() == ColorProfile.Baseline
            || this._parameters.GetColorTransform().GetColorProfile() == ColorProfile.Progressive)
        {
            foreach (EntropyTable acTable in acTables)
            {
                // Tables go into the per-scan stream, the same stream the scan header and entropy
                // data follow in, so they come first in the output.
                BigEndianStreamContainer tableStream = bitWriter.GetStream();
                EntropyTable.WriteTables(tableStream, new EntropyTable[] { acTable });
            }
        }

        if (this._parameters.GetColorTransform().GetColorProfile() == ColorProfile.Baseline
            || this._parameters.GetColorTransform().GetColorProfile() == ColorProfile.Sequential)
        {
            HuffmanEncoder huffmanEncoder = this._encoders[this._parameters.ActiveScanIndex];
            // Runs after the built tables were stored in the frame, so the encoder picks up the
            // tables just computed.
            huffmanEncoder.AssignEntropyTables();

            BigEndianStreamContainer scanStream = this._scanStreams[this._parameters.ActiveScanIndex];
            ScanHeader.Write(scanStream, this.EncoderState().GetQuantization(), scan);

            if (multipleComponent)
            {
                // Coding units are counted per column and per row by CeilDivide of the image size
                // by the frame header's Depth and Width, so a partial unit at an edge still
                // counts.
                int stepCountY = BitMath2.CeilDivide(this._parameters.GetQuantization().GetYOffset(), this._parameters.GetQuantization().GetDepth());
                int stepCountX = BitMath2.CeilDivide(this._parameters.GetQuantization().GetXOffset(), this._parameters.GetQuantization().GetWidth());
                // The pool may hand out arrays longer than requested, so the valid length of each
                // unit is passed to EncodeBlock alongside the array.
                IBufferPool<short> multipleDataUnitBuffer = ArrayPoolBase<short>.Create(ArrayPoolMode.ExactOrGreaterSize);

                for (int scanY = 0; scanY < stepCountY; scanY++)
                {
                    for (int scanX = 0; scanX < stepCountX; scanX++)
                    {
                        int validDataUnitLength;
                        var dataUnit = this.CreateMultipleScanDataUnit(scanX, scanY, channels, multipleDataUnitBuffer, out validDataUnitLength);

                        huffmanEncoder.EncodeBlock(dataUnit, validDataUnitLength);
                    }
                }
            }
            else
            {
                // Every value of channel 0 is encoded in list order; this must match the order
                // used by the frequency pass in CalculateHuffmanTables.
                foreach (short scanChannel in channels[0])
                {
                    huffmanEncoder.EncodeDcValue(scanChannel);
                }
            }

            // Writes out any bits still held by the encoder before the per-scan stream is copied
            // to the base stream.
            huffmanEncoder.FlushWriter();
        }

        foreach (IDisposable channel in buffers)
            channel.Dispose();

        // The per-scan streams are copied but not disposed; ReleaseManagedResources disposes them.
        this.FlushStreams();
    }

    /// <summary>
    /// Inits the composite context data
    /// </summary>
    /// <param name="jpegOptions">JPEG encoder options</param>
    internal void InitializeFromOptions(JpegOptions jpegOptions)
    {
        // Null when plain JpegOptions are passed; in that case custom markers are not consulted.
        ExtendedJpegOptions ijpegOptions = jpegOptions as ExtendedJpegOptions;

        // RGB with a Jfif value set is encoded as YCbCr; every other color type is used as it is.
        var actualColorType = jpegOptions.ColorType == JpegCompressionColorMode.Rgb
              && jpegOptions.Jfif != null
            ? JpegCompressionColorMode.YCbCr
            : jpegOptions.ColorType;

        ChunkRecord frameHeader;
        List<ScanHeader> scans;
        // Each color mode pairs a component list with a scan list whose component ids index that
        // list; every branch uses MarkerCode.Sof3. Cmyk and Ycck share one layout, and any other
        // mode throws ArgumentOutOfRangeException.
        switch (actualColorType)
        {
            case JpegCompressionColorMode.Grayscale:
                frameHeader = new ChunkRecord(
                    MarkerCode.Sof3,
                    CreateGrayscaleComponentBuilder());
                scans = CreateGrayscaleScanBuilder();
                break;
            case JpegCompressionColorMode.YCbCr:
                // Custom markers replace only the frame components; the scan still refers to ids
                // 0, 1 and 2, so the custom list must hold at least three entries.
                if (ijpegOptions != null && ijpegOptions.GetCustomMarkers() != null)
                {
                    frameHeader = new ChunkRecord(
                        MarkerCode.Sof3,
                        ijpegOptions.GetCustomMarkers());
                }
                else
                {
                    frameHeader = new ChunkRecord(
                        MarkerCode.Sof3,
                        CreateYCbCrComponentBuilder());
                }

                scans = CreateYCbCrScanBuilder();
                break;
            case JpegCompressionColorMode.Rgb:
                frameHeader = new ChunkRecord(
                    MarkerCode.Sof3,
                    CreateRgbComponentBuilder());
                scans = CreateRgbScanBuilder();
                break;
            case JpegCompressionColorMode.Cmyk:
            case JpegCompressionColorMode.Ycck:
                frameHeader = new ChunkRecord(
                    MarkerCode.Sof3,
                    CreateCmykComponentBuilder());
                scans = CreateCmykScanBuilder();
                break;
            default:
                throw new ArgumentOutOfRangeException("jpegOptions.ColorType");
        }

        this.Configure(jpegOptions, frameHeader, scans);
    }

    /// <summary>
    /// Inits the composite context data
    /// </summary>
    /// <param name="jpegOptions">JPEG encoder options</param>
    /// <param name="frameHeader">Frame header instance</param>
    /// <param name="scans">Scans instances</param>
    internal void Configure(JpegOptions jpegOptions, ChunkRecord frameHeader, List<ScanHeader> scans)
    {
        // Each call starts from a new frame, so settings from an earlier configuration do not
        // carry over into it.
        this._parameters = new JpegFrame();
        // Options that are not already ExtendedJpegOptions are wrapped, so the frame always holds
        // an ExtendedJpegOptions.
        this._parameters.SetColorTransform(jpegOptions is ExtendedJpegOptions ? jpegOptions as ExtendedJpegOptions : new ExtendedJpegOptions(jpegOptions));
        this._parameters.SetQuantization(frameHeader);
        this._parameters.SetFrameComponents(scans);
        // Only a single scan is accepted; a scan list with two or more headers throws
        // NotSupportedException before any stream is allocated.
        if (this._parameters.GetFrameComponents().Count > 1)
        {
            throw new NotSupportedException("Plural scans is not implemented yet.");
        }
        // The per-scan streams and BitWriters must exist before the encoders are made, because
        // each encoder takes the BitWriter at its own index.
        this.InitializeEntropyTables();
        this.InitializeAdditionalData(this._parameters.GetFrameComponents().Count);
        for (int i = 0; i < this._parameters.GetFrameComponents().Count; i++)
        {
            BitWriter bitWriter = this._bitWriters[i];
            this._encoders.Add(new HuffmanEncoder(this._parameters, bitWriter));
        }

        this._parameters.GetQuantization().SetBitDepth(this._parameters.GetColorTransform().BitsPerChannel);

        // The rectangle size is cast to ushort, so a width or height above 65535 keeps only its
        // low 16 bits.
        this._parameters.GetQuantization().SetXOffset((ushort)this._rectangle.Width);
        this._parameters.GetQuantization().SetYOffset((ushort)this._rectangle.Height);

        // Width and Depth are raised to the largest GetPackedHigh and GetPackedLow found among all
        // entries.
        foreach (LayerBlendHeader headerComponent in this._parameters.GetQuantization().GetEntries())
        {
            if (this._parameters.GetQuantization().GetWidth() < headerComponent.GetPackedHigh())
            {
                this._parameters.GetQuantization().SetWidth(headerComponent.GetPackedHigh());
            }
            if (this._parameters.GetQuantization().GetDepth() < headerComponent.GetPackedLow())
            {
                this._parameters.GetQuantization().SetDepth(headerComponent.GetPackedLow());
            }
        }
        // With several components, RestartCounter and Precision are the image width and height
        // rounded up with RoundUpToMultiple of Width and Depth; with one component they are the
        // plain sizes. FillChannels and CreateMultipleScanDataUnit use them as the channel grid
        // size and line width.
        if (this._parameters.GetQuantization().GetEntries().Length > 1)
        {
            this._parameters.SetRestartCounter(BitMath2.RoundUpToMultiple(
                this._parameters.GetQuantization().GetXOffset(),
                this._parameters.GetQuantization().GetWidth()));
            this._parameters.SetPrecision(BitMath2.RoundUpToMultiple(
                this._parameters.GetQuantization().GetYOffset(),
                this._parameters.GetQuantization().GetDepth()));
        }
        else
        {
            this._parameters.SetRestartCounter(this._parameters.GetQuantization().GetXOffset());
            this._parameters.SetPrecision(this._parameters.GetQuantization().GetYOffset());
        }
    }

    /// <summary>
    /// Edit context data for grayscale baseline JPEG file component handling
    /// </summary>
    /// <returns>Component as grayscale frames builders</returns>
    private static LayerBlendHeader[] CreateGrayscaleComponentBuilder()
    {
        // The component builders differ only in how many entries they return: each entry takes an
        // id counting up from 1 and a fifth argument counting up from 0, with the same values for
        // all other arguments.
        return new LayerBlendHeader[]
        {
            new LayerBlendHeader(
                1,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)0,
                (byte)0),
        };
    }

    /// <summary>
    /// Edit context data for YCbCr baseline JPEG file component handling
    /// </summary>
    /// <returns>Component as YCbCr-frames builders</returns>
    private static LayerBlendHeader[] CreateYCbCrComponentBuilder()
    {
        return new LayerBlendHeader[]
        {
            new LayerBlendHeader(
                1,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)0,
                (byte)0),
            new LayerBlendHeader(
                2,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)1,
                (byte)0),
            new LayerBlendHeader(
                3,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)2,
                (byte)0),
        };
    }

    /// <summary>
    /// Edit context data for RGB baseline JPEG file component handling
    /// </summary>
    /// <returns>Component as RGB-frames builders</returns>
    private static LayerBlendHeader[] CreateRgbComponentBuilder()
    {
        // Returns the same values as the YCbCr builder; RGB and YCbCr frames differ only in the
        // color mode that chose them.
        return new LayerBlendHeader[]
        {
            new LayerBlendHeader(
                1,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)0,
                (byte)0),
            new LayerBlendHeader(
                2,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)1,
                (byte)0),
            new LayerBlendHeader(
                3,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)2,
                (byte)0),
        };
    }

    /// <summary>
    /// Edit context data for CMYK baseline JPEG file component handling
    /// </summary>
    /// <returns>Component as CMYK frames builders</returns>
    private static LayerBlendHeader[] CreateCmykComponentBuilder()
    {
        // Adds a fourth entry that follows the same pattern as the first three.
        return new LayerBlendHeader[]
        {
            new LayerBlendHeader(
                1,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)0,
                (byte)0),
            new LayerBlendHeader(
                2,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)1,
                (byte)0),
            new LayerBlendHeader(
                3,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)2,
                (byte)0),
            new LayerBlendHeader(
                4,
                (byte)1,
                (byte)1,
                (byte)0,
                (byte)3,
                (byte)0),
        };
    }

    /// <summary>
    /// Creates grayscale scan headers
    /// </summary>
    /// <returns>Grayscale use scan header instances</returns>
    private static List<ScanHeader> CreateGrayscaleScanBuilder()
    {
        // Each scan builder returns exactly one scan, which matches the single-scan check in
        // Configure. Its component ids are zero-based indexes into the frame header entries, and
        // all four builders use the same spectral values.
        return new List<ScanHeader>
        {
            new ScanHeader
            {
                componentIds = new []
                {
                    0
                },
                spectralStart = 0x07,
                spectralEnd = 0x00
            }
        };
    }

    /// <summary>
    /// Creates YCbCr scan headers
    /// </summary>
    /// <returns>YCbCr use scan header instances</returns>
    private static List<ScanHeader> CreateYCbCrScanBuilder()
    {
        return new List<ScanHeader>
        {
            new ScanHeader
            {
                componentIds = new []
                {
                    0,
                    1,
                    2
                },
                spectralStart = 0x07,
                spectralEnd = 0x00
            }
        };
    }

    /// <summary>
    /// Creates RGB scan headers
    /// </summary>
    /// <returns>RGB use scan header instances</returns>
    private static List<ScanHeader> CreateRgbScanBuilder()
    {
        return new List<ScanHeader>
        {
            new ScanHeader
            {
                componentIds = new []
                {
                    0,
                    1,
                    2
                },
                spectralStart = 0x07,
                spectralEnd = 0x00
            }
        };
    }

    /// <summary>
    /// Creates CMYK scan headers
    /// </summary>
    /// <returns>CMYK use scan header instances</returns>
    private static List<ScanHeader> CreateCmykScanBuilder()
    {
        return new List<ScanHeader>
        {
            new ScanHeader
            {
                componentIds = new[]
                {
                    0,
                    1,
                    2,
                    3
                },

                spectralStart = 0x07,
                spectralEnd = 0x00
            }
        };
    }

    /// <summary>
    /// Copies all scan streams into the base output. Not disposes them.
    /// </summary>
    private void FlushStreams()
    {
        // The destination is the stream of the BitWriter set on the frame by the constructor.
        BigEndianStreamContainer baseEntropyStream = this._parameters.GetBitReader().GetStream();
        for (int i = 0; i < this._parameters.GetFrameComponents().Count; i++)
        {
            System.IO.Stream localstream = this._scanStreams[i].Stream;
            // Writing left the position at the end, so each per-scan stream is rewound first;
            // otherwise the copy would start at the end and copy nothing.
            localstream.Position = 0;
            StreamHelper2.CopyStreamToContainer(localstream, baseEntropyStream);
        }
    }

    /// <summary>
    /// Collects the samples of one coding unit from all components of the active scan
    /// </summary>
    /// <param name="firstIndex">X index to start with</param>
    /// <param name="secondIndex">Y index to start with</param>
    /// <param name="input">Input channels</param>
    /// <param name="buffer">Buffer to use</param>
    /// <param name="validDataUnitLength">Outputs valid data unit length within output unit</param>
    /// <returns>Data unit represented by a linear array</returns>
    private short[] CreateMultipleScanDataUnit(int firstIndex, int secondIndex, IList<short>[] input, IBufferPool<short> buffer, out int validDataUnitLength)
    {
        // RestartInterval was set by PrepareScanLayout to the total number of samples in one unit,
        // which is the sum of End times Extent over the scan's components.
        validDataUnitLength = this._parameters.GetRestartInterval();
        short[] dataUnitRow = buffer.Rent(validDataUnitLength);
        var scan = this._parameters.GetFrameComponents()[this._parameters.ActiveScanIndex];
        var totalWidth = this._parameters.GetRestartCounter();
        var scanElements = scan.componentIds;

        var listOffset = 0;
        for (var i = 0; i < scanElements.Length; i++)
        {
            var scanId = scanElements[i];
            var frameHeaderComponent = this._parameters.GetQuantization().GetEntries()[scanId];

            // For Extent 2, End 2, firstIndex 3 and secondIndex 1: blockX is 6 and blockY is 2.
            // With RestartCounter 100, GetPackedHigh 2 and Width 2 the line width is 100, so the
            // start index is 206 and the unit reads 206, 207, 306 and 307.
            int blockX = firstIndex * frameHeaderComponent.GetExtent();
            int blockY = secondIndex * frameHeaderComponent.GetEnd();
            // The padded frame width is scaled by this component's GetPackedHigh relative to the
            // frame header Width, which gives the row length of this component's channel.
            int lineWidth = totalWidth * frameHeaderComponent.GetPackedHigh() / this._parameters.GetQuantization().GetWidth();
            int startIntegerScanLine = blockY * lineWidth + blockX;

            for (int n = 0; n < frameHeaderComponent.GetEnd(); n++)
            {
                for (int m = 0; m < frameHeaderComponent.GetExtent(); m++)
                {
                    // Samples are appended component after component and row by row, the same
                    // order in which PrepareScanLayout lists the DC predictors.
                    dataUnitRow[listOffset++] = input[scanId][startIntegerScanLine + m];
                }

                startIntegerScanLine += lineWidth;
            }
        }

        return dataUnitRow;
    }

    /// <summary>
    /// Fills the channels of the active scan components
    /// </summary>
    /// <param name="handlers">Component handlers</param>
    private void FillChannels(JpegComponentHandlers handlers)
    {
        var scan = this._parameters.GetFrameComponents()[this._parameters.ActiveScanIndex];
        for (int j = 0; j < scan.componentIds.Length; j++)
        {
            int componentNumber = scan.componentIds[j];
            LayerBlendHeader currentComponent = this._parameters.GetQuantization().GetEntries()[componentNumber];
            IList<short> channel = this._channels[componentNumber];
            // The handler is chosen by the component's kind; it is called once per grid step,
            // stepping Depth rows and Width columns up to Precision and RestartCounter.
            IShortSequenceReader reader = handlers.GetHandler(currentComponent.GetKind());
            for (int y = 0; y < this._parameters.GetPrecision(); y += this._parameters.GetQuantization().GetDepth())
            {
                for (int x = 0; x < this._parameters.GetRestartCounter(); x += this._parameters.GetQuantization().GetWidth())
                {
                    reader.ReadShorts(channel, x, y);
                }
            }
        }
    }

    /// <summary>
    /// Sets up the coding unit layout of the active scan
    /// </summary>
    private void PrepareScanLayout()
    {
        var scan = this._parameters.GetFrameComponents()[this._parameters.ActiveScanIndex];
        // A single-component scan uses one sample per unit: Extent and End become 1, the only
        // predictor is that component's id, and RestartInterval is 1. Height takes XOffset and
        // SpectralEnd takes YOffset directly.
        if (scan.componentIds.Length == 1)
        {
            this._parameters.GetQuantization().SetHeight(this._parameters.GetQuantization().GetXOffset());
            this._parameters.SetSpectralEnd(this._parameters.GetQuantization().GetYOffset());
            this._parameters.GetQuantization().GetEntries()[scan.componentIds[0]].SetExtent(1);
            this._parameters.GetQuantization().GetEntries()[scan.componentIds[0]].SetEnd(1);
            scan.SetDcPredictors(new int[1]);
            scan.GetDcPredictors()[0] = scan.componentIds[0];
            this._parameters.SetRestartInterval(1);
            return;
        }

        // For several components, Height and SpectralEnd take the number of unit columns and unit
        // rows given by CeilDivide.
        this._parameters.GetQuantization().SetHeight(BitMath2.CeilDivide(this._parameters.GetQuantization().GetXOffset(), this._parameters.GetQuantization().GetWidth()));
        this._parameters.SetSpectralEnd(BitMath2.CeilDivide(this._parameters.GetQuantization().GetYOffset(), this._parameters.GetQuantization().GetDepth()));
        // RestartInterval is reset and then used as a running index into the predictor array, so
        // at the end it equals the total samples per unit.
        this._parameters.SetRestartInterval(0);
        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            LayerBlendHeader component = this._parameters.GetQuantization().GetEntries()[scan.componentIds[i]];
            // For three components each with GetPackedHigh 1 and GetPackedLow 1, every Start is 1,
            // the predictors become 0, 1 and 2, and RestartInterval ends at 3.
            component.SetExtent(component.GetPackedHigh());
            component.SetEnd(component.GetPackedLow());
            component.SetStart(component.GetEnd() * component.GetExtent());
            int count = component.GetStart();
            while (count-- > 0)
            {
                // The predictor array must already hold at least the sum of all Start values; this
                // path does not allocate it.
                int[] predictors = scan.GetDcPredictors();
                int index = this._parameters.GetRestartInterval();
                this._parameters.SetRestartInterval(index + 1);
                predictors[index] = scan.componentIds[i];
            }
        }
    }

    private EntropyTable[] CalculateHuffmanTables(IList<short>[] channels)
    {
        HuffmanEncoder calculator = this._encoders[this._parameters.ActiveScanIndex];
        // Frequency tables are set up before counting, and this pass walks the units in the same
        // order as the encoding pass in WriteScans, so the tables fit the encoded data.
        calculator.AllocateFrequencyTables();

        int stepCountY;
        int stepCountX;
        bool multipleComponent = this._parameters.GetCurrentComponent().componentIds.Length > 1;
        if (multipleComponent)
        {
            stepCountY = BitMath2.CeilDivide(this._parameters.GetQuantization().GetYOffset(), this._parameters.GetQuantization().GetDepth());
            stepCountX = BitMath2.CeilDivide(this._parameters.GetQuantization().GetXOffset(), this._parameters.GetQuantization().GetWidth());
            IBufferPool<short> multipleDataUnitBuffer = ArrayPoolBase<short>.Create(ArrayPoolMode.ExactOrGreaterSize);

            for (int scanY = 0; scanY < stepCountY; scanY++)
            {
                for (int scanX = 0; scanX < stepCountX; scanX++)
                {
                    int validDataUnitLength;
                    var dataUnit = this.CreateMultipleScanDataUnit(scanX, scanY, channels, multipleDataUnitBuffer, out validDataUnitLength);
                    calculator.CountBlockFrequencies(dataUnit);
                }
            }
        }
        else
        {
            foreach (short scanChannel in channels[0])
            {
                calculator.CountDcFrequency(scanChannel);
            }
        }

        // The returned tables are stored and written by WriteScans.
        return calculator.BuildHuffmanTables();
    }

    private void InitializeEntropyTables()
    {
        // The arithmetic table map starts empty, and Huffman slots 0 to 3 are cleared so that
        // WriteScans fills them by TableInfo.
        this._parameters.SetArithmeticTables(new Dictionary<byte, EntropyTable>());

        this._parameters.GetHuffmanTables()[0] = null;
        this._parameters.GetHuffmanTables()[1] = null;
        this._parameters.GetHuffmanTables()[2] = null;
        this._parameters.GetHuffmanTables()[3] = null;
    }

    private void InitializeAdditionalData(int scanHeaders)
    {
        for (int i = 0; i < scanHeaders; i++)
        {
            // Each scan gets a seekable cache stream, a big-endian container over it and a
            // BitWriter over that container, added at the same index in the three lists.
            StreamContainer localstream = Cache.AllocateSeekableStream(0);
            this._streamContainers.Add(localstream);

            BigEndianStreamContainer scanStream = new BigEndianStreamContainer(localstream.Stream);
            this._scanStreams.Add(scanStream);

            BitWriter bitWriter = new BitWriter(scanStream);
            this._bitWriters.Add(bitWriter);
        }
    }

    /// <summary>
    /// Closes all streams to be reading or writing, so that no further operations on the stream are possible
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Each per-scan container and stream is disposed once; null or already disposed entries
        // are skipped.
        for (int i = 0; i < this._parameters.GetFrameComponents().Count; i++)
        {
            BigEndianStreamContainer localStream = this._scanStreams[i];
            if (localStream != null && !localStream.Disposed)
            {
                localStream.Dispose();
            }

            StreamContainer localContainer = this._streamContainers[i];
            if (localContainer != null && !localContainer.Disposed)
            {
                localContainer.Dispose();
            }
        }

        {
            // Walks by the length of _channels and disposes the resource at the same index.
            int l = this._channels.GetLength(0);
            for (int i = 0; i < l; i++)
            {
                this._channels[i] = null;
                this._resources[i].Dispose();
                this._resources[i] = null;
            }
        }

        // Lists are cleared and fields set to null, so any later call on this context fails; the
        // base class is released last.
        this._bitWriters.Clear();
        this._scanStreams.Clear();
        this._streamContainers.Clear();
        this._encoders.Clear();

        this._bitWriters = null;
        this._streamContainers = null;
        this._scanStreams = null;
        this._channels = null;
        this._resources = null;
        this._parameters = null;
        this._encoders = null;

        base.ReleaseManagedResources();
    }
    #endregion
}
