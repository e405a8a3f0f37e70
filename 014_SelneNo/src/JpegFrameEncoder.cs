/*
 * Encodes one JPEG frame, always built with frame marker Sof3, from per-component sample lists.
 * Construction picks or receives the frame components and scan list, rejects more than one scan,
 * and sets up a stream container, a byte writer, a bit writer and a HuffmanEncoder for the scan.
 * It also fixes the frame size from the bounds. EncodeScan then lays out the MCU and makes one
 * pass over the samples to count frequencies and build entropy tables. A second pass, in the same
 * order, encodes them into the scan's own stream, which is finally passed to the main output. The
 * shared JpegScanState2 carries every layout value between these steps.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;

internal sealed partial class JpegFrameEncoder : DisposableObject
{
    /// <summary>
    /// Its width and height become the frame size, each cast to ushort.
    /// </summary>
    private readonly Rectangle bounds;
    private readonly MemoryTracker memoryTracker;
    /// <summary>
    /// Per-component sample lists indexed by component position; SampleComponents reads them, and
    /// ReleaseManagedResources expects componentBuffers to have an entry for each of them.
    /// </summary>
    private IList<short>[] coefficients;
    private RawDataBuffer[] componentBuffers;
    private JpegScanState2 encoderState;
    /// <summary>
    /// These four lists run in parallel by scan index: entry i of each belongs to scan i, and
    /// encoderState.blla selects the entry EncodeScan uses.
    /// </summary>
    private List<HuffmanEncoder> huffmanEncoders = new List<HuffmanEncoder>();
    private List<BigEndianWriter3> scanWriters = new List<BigEndianWriter3>();
    private List<StreamContainer> scanContainers = new List<StreamContainer>();
    private List<BitWriter3> bitWriters = new List<BitWriter3>();

    public JpegFrameEncoder(Rectangle bounds, JpegOptions options, BigEndianWriter3 output, MemoryTracker memoryTracker)
    {
        this.bounds = bounds;
        this.memoryTracker = memoryTracker;
        // Configure creates the encoderState that SetScanHeader below writes into; the BitWriter3
        // set there wraps the caller's output, which WriteScansToOutput later targets.
        Configure(options);
        cerk();
        encoderState.SetScanHeader(new BitWriter3(output));
    }

    public JpegFrameEncoder(Rectangle bounds, JpegOptions options, PixelInfo frame, List<JpegScanHeader> scans,
        BigEndianWriter3 output, MemoryTracker memoryTracker)
    {
        this.bounds = bounds;
        this.memoryTracker = memoryTracker;
        // Same sequence as the other constructor, but with caller-supplied frame components and
        // scans instead of ones derived from the color mode.
        Configure(options, frame, scans);
        cerk();
        encoderState.SetScanHeader(new BitWriter3(output));
    }

    public JpegScanState2 GetEncoderState()
    {
        return encoderState;
    }

    public IList<short>[] GetCoefficients()
    {
        return coefficients;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    internal void EncodeScan(BigEndianWriter3 output)
    {
        // Always scan 0, since Configure rejects lists with more than one scan.
        encoderState.blla = 0;
        IList<short>[] componentData;
        int index;
        HuffmanEncoder encoder;
        int mcuRow, mcuCol;
        RasterBuffer2<short>[] buffers;
        JpegScanHeader scan = encoderState.GetScans()[encoderState.blla];
        // With several components the scan is interleaved and samples are grouped per MCU; a
        // single component is coded value by value.
        bool interleaved = scan.componentIds.Length > 1;

        if (interleaved)
        {
            // Only interleaved scans go through SampleComponents, which hands each component's
            // coefficient list to a reader chosen by its color index.
            SampleComponents(new JpegUpsamplerFactory(encoderState));
        }

        buffers = cere();
        componentData = new IList<short>[buffers.Length];
        for (index = 0; index < componentData.Length; index++)
        {
            componentData[index] = buffers[index].GetItems();
        }

        // Must come before both passes, because it sets the MCU length (precision) and the
        // predictor list that GetMcuBlock relies on.
        PrepareScanLayout();

        // First pass: the tables come from frequencies gathered over the same samples that are
        // encoded below.
        EntropyTable[] tables = BuildEntropyTables(componentData);
        foreach (EntropyTable table in tables)
            encoderState.GetEntropyTables()[table.Ti] = table;

        BitWriter3 bitWriter = bitWriters[encoderState.blla];
        // A HuffTable value of 0 both writes the tables and encodes; Baseline only writes the
        // tables here; Progressive only runs the encoding block below.
        if (encoderState.GetRestartInterval().GetHuffTable() == 0 ||
            encoderState.GetRestartInterval().GetHuffTable() == HuffmanTable2.Baseline)
        {
            foreach (EntropyTable table in tables)
                EntropyTable.dmxf(bitWriter.GetOutput(), new[] { table });
        }

        if (encoderState.GetRestartInterval().GetHuffTable() == 0 ||
            encoderState.GetRestartInterval().GetHuffTable() == HuffmanTable2.Progressive)
        {
            encoder = huffmanEncoders[encoderState.blla];
            encoder.AssignTables();

            // The scan header goes to this scan's byte writer before any encoded data.
            JpegScanHeader.WriteScanHeader(scanWriters[encoderState.blla], GetEncoderState().GetQuantizationTable(), scan);

            if (interleaved)
            {
                // MCU grid: rows come from MathHelper.aaij over height and row stride (the largest
                // NibblesLow), columns from width and origin X (the largest NibblesHigh);
                // BuildEntropyTables walks the same grid.
                int mcuRows = MathHelper.aaij(encoderState.GetQuantizationTable().GetHeight(), encoderState.GetQuantizationTable().GetRowStride());
                int mcuCols = MathHelper.aaij(encoderState.GetQuantizationTable().GetWidth(), encoderState.GetQuantizationTable().GetOriginX());
                BufferPool2<short> pool = BufferFactory<short>.Create(BufferSizePolicy.ExactOrGreaterSize);

                for (mcuRow = 0; mcuRow < mcuRows; mcuRow++)
                {
                    for (mcuCol = 0; mcuCol < mcuCols; mcuCol++)
                    {
                        short[] block;
                        int length;
                        // The pool may hand back a larger array, so only the first length entries
                        // are encoded.
                        block = GetMcuBlock(mcuCol, mcuRow, componentData, pool, out length);
                        encoder.EncodeBlocks(block, length);
                    }
                }
            }
            else
            {
                // Non-interleaved: every value of the single component list is coded in stored
                // order.
                foreach (short value in componentData[0])
                {
                    encoder.EncodeDcCoefficient(value);
                }
            }

            encoder.Flush();
        }

        // Buffers from cere are disposed only after both passes, because componentData holds their
        // items.
        foreach (RasterBuffer2<short> buffer in buffers)
            ((IDisposable)buffer).Dispose();

        // Runs even when the HuffTable setting skips the encoding block.
        WriteScansToOutput();
    }

    internal void Configure(JpegOptions options)
    {
        List<JpegScanHeader> scans;
        // Null unless the options are JpegTableOptions, which can supply their own YCbCr component
        // records.
        JpegTableOptions tableOptions = options as JpegTableOptions;

        // RGB input with Jfif settings present is encoded as YCbCr; any other color type is kept
        // as it is.
        JpegCompressionColorMode colorMode = options.ColorType == JpegCompressionColorMode.Rgb && options.Jfif != null
            ? JpegCompressionColorMode.YCbCr
            : options.ColorType;

        PixelInfo frame;
        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                frame = new PixelInfo(FrameMarker2.Sof3,
                    CreateGrayscaleComponents());
                scans = CreateGrayscaleScans();
                break;
            case JpegCompressionColorMode.YCbCr:
                if (tableOptions != null && tableOptions.GetQuantTables() != null)
                    frame = new PixelInfo(FrameMarker2.Sof3,
                        tableOptions.GetQuantTables());
                else
                    frame = new PixelInfo(FrameMarker2.Sof3,
                        CreateYCbCrComponents());
                scans = CreateYCbCrScans();
                break;
            case JpegCompressionColorMode.Rgb:
                frame = new PixelInfo(FrameMarker2.Sof3,
                    CreateRgbComponents());
                scans = CreateRgbScans();
                break;
            case JpegCompressionColorMode.Cmyk:
            case JpegCompressionColorMode.Ycck:
                frame = new PixelInfo(FrameMarker2.Sof3,
                    CreateCmykComponents());
                scans = CreateCmykScans();
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522710539));
        }

        Configure(options, frame, scans);
    }

    internal void Configure(JpegOptions options, PixelInfo frame, List<JpegScanHeader> scans)
    {
        encoderState = new JpegScanState2();
        // Options that are not JpegTableOptions are wrapped in a new one, so the state always
        // holds that type.
        encoderState.SetRestartInterval(options is JpegTableOptions ? options as JpegTableOptions : new JpegTableOptions(options));
        encoderState.SetQuantizationTable(frame);
        encoderState.SetScans(scans);

        // Only a single scan is accepted, though the per-scan lists below are still built by
        // count.
        if (encoderState.GetScans().Count > 1)
        {
            throw new NotSupportedException(StringTable.GetString(1522711387));
        }

        InitializeEntropyTables();
        CreateScanStreams(encoderState.GetScans().Count);

        for (var scanOrder = 0;
            scanOrder < encoderState.GetScans().Count;
            scanOrder++)
        {
            BitWriter3 bitWriter = bitWriters[scanOrder];
            huffmanEncoders.Add(new HuffmanEncoder(encoderState, bitWriter));
        }

        encoderState.GetQuantizationTable().SetBitDepth(encoderState
            .GetRestartInterval().BitsPerChannel);
        encoderState.GetQuantizationTable().SetWidth((ushort) bounds.Width);
        encoderState.GetQuantizationTable().SetHeight((ushort) bounds.Height);

        // Origin X and row stride only grow, to the largest NibblesHigh and NibblesLow over all
        // channels; for example, channel values (2,2), (1,1) and (1,1) leave both at 2 when they
        // start lower.
        foreach (NibbleRecord channel in encoderState.GetQuantizationTable()
            .GetChannels())
        {
            if (encoderState.GetQuantizationTable().GetOriginX() < channel.NibblesHigh())
                encoderState.GetQuantizationTable().SetOriginX(channel.NibblesHigh());

            if (encoderState.GetQuantizationTable().GetRowStride() < channel.NibblesLow())
                encoderState.GetQuantizationTable().SetRowStride(channel.NibblesLow());
        }

        // With several channels, MathHelper.aail derives both counts from the frame size and those
        // largest values; a single channel uses the width and height directly.
        if (encoderState.GetQuantizationTable().GetChannels().Length > 1)
        {
            encoderState.SetMaxComponents(
                MathHelper.aail(encoderState.GetQuantizationTable().GetWidth(),
                    encoderState.GetQuantizationTable().GetOriginX()));
            encoderState.SetComponentCount(
                MathHelper.aail(encoderState.GetQuantizationTable().GetHeight(),
                    encoderState.GetQuantizationTable().GetRowStride()));
        }
        else
        {
            encoderState.SetMaxComponents(encoderState.GetQuantizationTable()
                .GetWidth());
            encoderState.SetComponentCount(encoderState.GetQuantizationTable()
                .GetHeight());
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Writers and containers are disposed only if still open; bit writers and Huffman encoders
        // are just dropped from their lists.
        for (var scanOrder = 0;
            scanOrder < encoderState.GetScans().Count;
            scanOrder++)
        {
            BigEndianWriter3 writer = scanWriters[scanOrder];
            if (writer != null && !writer.Disposed)
            {
                writer.Dispose();
            }

            StreamContainer container = scanContainers[scanOrder];
            if (container != null && !container.Disposed)
            {
                container.Dispose();
            }
        }

        // Assumes componentBuffers holds an entry for every coefficient list.
        int componentCount = coefficients.GetLength(0);
        for (int index = 0; index < componentCount; index++)
        {
            coefficients[index] = null;
            componentBuffers[index].Dispose();
            componentBuffers[index] = null;
        }

        bitWriters.Clear();
        scanWriters.Clear();
        scanContainers.Clear();
        huffmanEncoders.Clear();
        bitWriters = null;
        scanContainers = null;
        scanWriters = null;
        coefficients = null;
        componentBuffers = null;
        encoderState = null;
        huffmanEncoders = null;

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Each scan creator below builds one scan over every component index, 0 to n-1, with the same
    /// abno and abnn values; only the number of indices differs (1, 3, 3 and 4).
    /// </summary>
    private static List<JpegScanHeader> CreateGrayscaleScans()
    {
        JpegScanHeader scan = new JpegScanHeader();
        scan.componentIds = new int[1];
        scan.abno = 7;
        scan.abnn = 0;
        return new List<JpegScanHeader>() {scan};
    }

    private static List<JpegScanHeader> CreateYCbCrScans()
    {
        JpegScanHeader scan = new JpegScanHeader();
        scan.componentIds = new int[] {0, 1, 2};
        scan.abno = 7;
        scan.abnn = 0;
        return new List<JpegScanHeader>() {scan};
    }

    private static List<JpegScanHeader> CreateRgbScans()
    {
        JpegScanHeader scan = new JpegScanHeader();
        scan.componentIds = new int[] {0, 1, 2};
        scan.abno = 7;
        scan.abnn = 0;
        return new List<JpegScanHeader>() {scan};
    }

    private static List<JpegScanHeader> CreateCmykScans()
    {
        JpegScanHeader scan = new JpegScanHeader();
        scan.componentIds = new int[] {0, 1, 2, 3};
        scan.abno = 7;
        scan.abnn = 0;
        return new List<JpegScanHeader>() {scan};
    }

    /// <summary>
    /// The component records below share all values except the id, which runs from 1 to n, and the
    /// fifth argument, which runs from 0 to n-1; the RGB and YCbCr lists are identical.
    /// </summary>
    private static NibbleRecord[]
        CreateGrayscaleComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(1, 1, 1, 0, 0, 0),
        };
    }

    private static NibbleRecord[]
        CreateYCbCrComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(1, 1, 1, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 0, 1, 0),
            new NibbleRecord(3, 1, 1, 0, 2, 0),
        };
    }

    private static NibbleRecord[]
        CreateRgbComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(1, 1, 1, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 0, 1, 0),
            new NibbleRecord(3, 1, 1, 0, 2, 0),
        };
    }

    private static NibbleRecord[]
        CreateCmykComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(1, 1, 1, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 0, 1, 0),
            new NibbleRecord(3, 1, 1, 0, 2, 0),
            new NibbleRecord(4, 1, 1, 0, 3, 0),
        };
    }

    /// <summary>
    /// Each per-scan stream is rewound to 0 before it is passed along with the main output writer,
    /// so it is read from its start.
    /// </summary>
    private void WriteScansToOutput()
    {
        BigEndianWriter3 output = encoderState.GetScanHeader().GetOutput();

        for (var scanOrder = 0;
            scanOrder < encoderState.GetScans().Count;
            scanOrder++)
        {
            Stream stream = scanWriters[scanOrder].Stream;
            stream.Position = 0;

            StreamTextReader.SetStreamSource(stream, output);
        }
    }

    /// <summary>
    /// Gathers one MCU: for each scan component, Spacing rows of Depth samples starting at that
    /// MCU's offset, joined in scan order, so the length equals the precision set by
    /// PrepareScanLayout.
    /// </summary>
    private short[] GetMcuBlock(int mcuCol, int mcuRow, IList<short>[] componentData, BufferPool2<short> pool, out int length)
    {
        length = encoderState.GetPrecision();

        NibbleRecord component;
        int componentIndex, column, row, offset;

        short[] block = pool.CreateBuffer(length);

        JpegScanHeader scan = encoderState.GetScans()[encoderState.blla];
        int maxComponents = encoderState.GetMaxComponents();
        int position = 0;
        for (componentIndex = 0; componentIndex < scan.componentIds.Length; componentIndex++)
        {
            int componentId = scan.componentIds[componentIndex];
            component = encoderState.GetQuantizationTable().GetChannels()[componentId];

            int columnOffset = mcuCol * component.Depth();
            // Scales the full width by this component's share of the largest NibblesHigh:
            // maxComponents 640, NibblesHigh 1 and origin X 2 give 320.
            int lineWidth = maxComponents * component.NibblesHigh() / encoderState.GetQuantizationTable().GetOriginX();
            // Example: Depth 2, Spacing 2, lineWidth 640, mcuRow 3 and mcuCol 5 give offset
            // 3*2*640+10 = 3850, copying samples 3850-3851 and then 4490-4491.
            offset = mcuRow * component.Spacing() * lineWidth + columnOffset;
            for (row = 0; row < component.Spacing(); row++)
            {
                for (column = 0; column < component.Depth(); column++)
                {
                    block[position++] = componentData[componentId][offset + column];
                }

                // Moves to the next sample line, which is the component's scaled line width.
                offset += lineWidth;
            }
        }

        return block;
    }

    /// <summary>
    /// Steps rows by row stride up to the component count and columns by origin X up to the max
    /// components, calling the component's reader once per MCU position.
    /// </summary>
    private void SampleComponents(JpegUpsamplerFactory factory)
    {
        int componentIndex, row, column;
        JpegScanHeader scan = encoderState.GetScans()[encoderState.blla];

        for (componentIndex = 0; componentIndex < scan.componentIds.Length; componentIndex++)
        {
            int componentId = scan.componentIds[componentIndex];
            NibbleRecord component = encoderState.GetQuantizationTable().GetChannels()[componentId];
            IList<short> data = coefficients[componentId];

            IShortReader reader = factory.GetDecoder(component.ColorIndex());
            for (row = 0; row < encoderState.GetComponentCount();
                row += encoderState.GetQuantizationTable().GetRowStride())
            {
                for (column = 0; column < encoderState.GetMaxComponents();
                    column += encoderState.GetQuantizationTable().GetOriginX())
                {
                    reader.Read(data, column, row);
                }
            }
        }
    }

    /// <summary>
    /// A single-component scan uses a 1x1 layout over the whole frame; otherwise each component
    /// takes Depth = NibblesHigh and Spacing = NibblesLow, and its id is appended to the predictors
    /// once per sample, so ids 0, 1, 2 at 2x2, 1x1, 1x1 give [0,0,0,0,1,2] and precision 6.
    /// </summary>
    private void PrepareScanLayout()
    {
        JpegScanHeader scan = encoderState.GetScans()[encoderState.blla];
        if (scan.componentIds.Length == 1)
        {
            encoderState.GetQuantizationTable()
                .SetOriginY(encoderState.GetQuantizationTable().GetWidth());
            encoderState.SetSampleWidth(encoderState.GetQuantizationTable().GetHeight());
            encoderState.GetQuantizationTable()
                .GetChannels()[scan.componentIds[0]].SetDepth(1);
            encoderState.GetQuantizationTable()
                .GetChannels()[scan.componentIds[0]].SetSpacing(1);

            // Only this path replaces the predictors array; the interleaved path writes into the
            // existing one, which must hold the total of every Depth times Spacing.
            scan.SetPredictors(new int[1]);
            scan.GetPredictors()[0] = scan.componentIds[0];
            encoderState.SetPrecision(1);
            return;
        }

        encoderState.GetQuantizationTable().SetOriginY(MathHelper.aaij(
            encoderState.GetQuantizationTable().GetWidth(),
            encoderState.GetQuantizationTable().GetOriginX()));
        encoderState.SetSampleWidth(
            MathHelper.aaij(encoderState.GetQuantizationTable().GetHeight(),
                encoderState.GetQuantizationTable().GetRowStride()));
        // Precision restarts at 0 and then counts entries as the predictors are filled.
        encoderState.SetPrecision(0);

        for (var ordinal = 0; ordinal < scan.componentIds.Length; ordinal++)
        {
            NibbleRecord component = encoderState.GetQuantizationTable()
                .GetChannels()[scan.componentIds[ordinal]];
            component.SetDepth(component.NibblesHigh());
            component.SetSpacing(component.NibblesLow());
            component.SetLengthValue(component.Spacing() * component.Depth());
            int count = component.LengthValue();
            while (count-- > 0)
            {
                int[] predictors = scan.GetPredictors();
                int precision =
                    encoderState.GetPrecision();
                encoderState.SetPrecision(precision + 1);
                predictors[precision] = scan.componentIds[ordinal];
            }
        }
    }

    /// <summary>
    /// Counts frequencies over exactly the blocks or values EncodeScan encodes, in the same order,
    /// then builds the tables from those counts.
    /// </summary>
    private EntropyTable[] BuildEntropyTables(IList<short>[] componentData)
    {
        HuffmanEncoder encoder = huffmanEncoders[encoderState.blla];
        encoder.CountFrequencies();
        if (encoderState.GetCurrentScan().componentIds.Length > 1)
        {
            int mcuRow, mcuCol;
            int mcuRows = MathHelper.aaij(
                encoderState.GetQuantizationTable().GetHeight(),
                encoderState.GetQuantizationTable().GetRowStride());
            int mcuCols = MathHelper.aaij(
                encoderState.GetQuantizationTable().GetWidth(),
                encoderState.GetQuantizationTable().GetOriginX());

            BufferPool2<short> pool = BufferFactory<short>.Create(BufferSizePolicy.ExactOrGreaterSize);
            for (mcuRow = 0; mcuRow < mcuRows; mcuRow++)
            {
                for (mcuCol = 0; mcuCol < mcuCols; mcuCol++)
                {
                    short[] block;
                    int length;
                    block = GetMcuBlock(mcuCol, mcuRow, componentData,
                        pool, out length);
                    encoder.CollectFrequencies(block);
                }
            }
        }
        else
        {
            foreach (short value in componentData[0])
            {
                encoder.CollectDcFrequency(value);
            }
        }

        return encoder.BuildEntropyTables();
    }

    /// <summary>
    /// Keys 0 to 3 exist from the start with null values; EncodeScan fills those it builds tables
    /// for.
    /// </summary>
    private void InitializeEntropyTables()
    {
        encoderState.SetEntropyTables(
            new Dictionary<byte, EntropyTable>());

        encoderState.GetEntropyTables()[0] = null;
        encoderState.GetEntropyTables()[1] = null;
        encoderState.GetEntropyTables()[2] = null;
        encoderState.GetEntropyTables()[3] = null;
    }

    /// <summary>
    /// For each scan, chains a container from Cache.djss(0), a BigEndianWriter3 on its stream and a
    /// BitWriter3 on that writer, adding each to its list at the scan's index.
    /// </summary>
    private void CreateScanStreams(int scanCount)
    {
        for (var scanOrder = 0; scanOrder < scanCount; scanOrder++)
        {
            StreamContainer container =
                Cache.djss(0);
            scanContainers.Add(container);

            BigEndianWriter3 writer =
                new BigEndianWriter3(container.Stream);
            scanWriters.Add(writer);

            BitWriter3 bitWriter =
                new BitWriter3(writer);
            bitWriters.Add(bitWriter);
        }
    }
}
