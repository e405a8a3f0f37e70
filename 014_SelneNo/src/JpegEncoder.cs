using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.RdOptimizer;
using SelneNo.ImageOptions;
using SelneNo.Multithreading;

/// <summary>
/// Holds per-channel strip buffers, the frame description and per-scan encoding state. It creates
/// its scan streams and writers itself and disposes them in ReleaseManagedResources.
/// </summary>
internal sealed class JpegEncoder : DisposableObject, IPartialLoadState, IRegionLoader, IPartialRawDataLoader
{
    /// <summary>
    /// Only Width and Height are used, as the frame size. It is assigned before ConfigureFrame runs
    /// because ConfigureFrame reads it through GetBounds.
    /// </summary>
    private readonly Rectangle rectangle;

    /// <summary>
    /// True when Huffman tables must come from a statistics pass. It is false only for 8-bit
    /// baseline grayscale or YCbCr, which get the standard tables. It decides whether the
    /// CollectingStatistics state costs a full pass over the rows.
    /// </summary>
    private bool needsTableCapture;

    /// <summary>
    /// Options given to the constructor; RdOptSettings on them turns on the quantization optimizer
    /// pass.
    /// </summary>
    private JpegOptions options;

    /// <summary>
    /// Frame-wide state: header, scans, table dictionaries, block-grid sizes and the current scan
    /// index that all per-scan methods read.
    /// </summary>
    private JpegScanState2 frame;

    /// <summary>
    /// Height divided by eight times RowStride, rounded up; for height 100 and RowStride 2 that is
    /// 7. Interleaved scans stop advancing at this count.
    /// </summary>
    private int mcuRowCount;

    /// <summary>
    /// Created on the first OptimizeQuantTables call and reused for every later strip, so the
    /// optimizer sees the whole image.
    /// </summary>
    private RdOptimizerContext optimizerContext;

    /// <summary>
    /// Samples the optimizer has already moved past; CopyBlock subtracts it so that absolute block
    /// positions index into the reused strip buffers.
    /// </summary>
    private int optimizerOffset;

    /// <summary>
    /// Block rows fed to the optimizer so far; the optimizer pass is complete when this reaches the
    /// frame's component count.
    /// </summary>
    private int optimizerRowsDone;

    /// <summary>
    /// Becomes true after the first EncodeNextRows call that runs in Encoding. Until then each scan
    /// writes its Huffman tables and scan header before its first rows. It stays false through the
    /// statistics pass because it is set before that pass switches the state.
    /// </summary>
    private bool scanHeadersWritten;

    private EncodeState state;

    /// <summary>
    /// One sample buffer per channel, each holding a single strip of blockRowStep block rows across
    /// all block columns, at 64 samples per block. GetBlocks indexes it by the component index a
    /// scan names, so the channel count must cover every such index.
    /// </summary>
    private short[][] componentBlocks;

    /// <summary>
    /// Set only by FinishEncoding.
    /// </summary>
    private bool finished;

    /// <summary>
    /// Read and written only through IsComplete and SetComplete; nothing in this class changes it.
    /// </summary>
    private bool complete;

    /// <summary>
    /// One decoder and one encoder per scan, in scan-list order. Baseline branches add
    /// JpegHuffmanEncoder2 and progressive branches add JpegHuffmanEncoder.
    /// </summary>
    private readonly List<JpegDecoder2> decoders = new List<JpegDecoder2>();
    private List<JpegEncoderBase2> encoders = new List<JpegEncoderBase2>();

    /// <summary>
    /// Block rows per strip, set in the constructor to RowStride times mcuRowStep, so each strip is
    /// exactly one MCU row tall.
    /// </summary>
    private readonly int blockRowStep = 1;
    private readonly int mcuRowStep = 1;

    /// <summary>
    /// Per-scan output chain made by CreateScanStreams: a MemoryStream with initial capacity 65536
    /// inside a StreamContainer, a BigEndianWriter3 over it and a BitWriter3 over that writer.
    /// Entry i of each list belongs to scan i.
    /// </summary>
    private List<BigEndianWriter3> scanWriters = new List<BigEndianWriter3>();
    private List<StreamContainer> scanStreams = new List<StreamContainer>();
    private List<BitWriter3> scanBitWriters = new List<BitWriter3>();
    /// <summary>
    /// Per-scan progress counters, created in ConfigureFrame after the scans exist.
    /// </summary>
    private List<ScanState> scanStates = new List<ScanState>();

    /// <summary>
    /// GetBlocks takes one array per call, sized by the frame's precision value, which PrepareScan
    /// sets to the number of blocks in a unit; each element comes from the factory delegate as a
    /// short[64].
    /// </summary>
    private readonly BufferPool2<short[]> blockPool = BufferFactory<short[]>.Create(BufferSizePolicy.ExactSize, () => new short[64]);
    /// <summary>
    /// GetBlocks reads and writes only the first sampleCount entries of each buffer it takes, so a
    /// longer buffer behaves the same.
    /// </summary>
    private readonly BufferPool2<short> samplePool = BufferFactory<short>.Create(BufferSizePolicy.ExactOrGreaterSize);

    /// <summary>
    /// ConfigureFrame must run first, because the strip size below needs the RowStride and
    /// block-column count it computes. Each channel gets blockRowStep * MaxComponents * 64 samples;
    /// for a 100-pixel-wide frame with OriginX 2 and RowStride 2 that is 2 * 14 * 64 = 1792, which
    /// is 16 lines of 112 samples.
    /// </summary>
    public JpegEncoder(Rectangle rectangle, JpegOptions options, BigEndianWriter3 writer, PixelDataFormat dataFormat)
    {
        this.rectangle = rectangle;
        this.ConfigureFrame(options, null);

        this.SetComponentBlocks(new short[dataFormat.ChannelsCount][]);

        this.mcuRowStep = 1;

        this.blockRowStep = this.frame.GetQuantizationTable().GetRowStride() * this.mcuRowStep;

        // one strip of block rows per channel
        int bufferLength = this.blockRowStep * this.GetFrame().GetMaxComponents() * 64;

        try
        {
            for (int i = 0; i < dataFormat.ChannelsCount; i++)
            {
                this.GetComponentBlocks()[i] = new short[bufferLength];
            }
        }
        catch (OutOfMemoryException ex)
        {
            // An allocation failure is rethrown as FrameworkException, with the original exception
            // as the inner one.
            throw new FrameworkException(StringTable.GetString(1522710923), ex);
        }

        // The caller's writer becomes the frame's scan header writer. TryWriteQuantTables writes
        // tables and the frame header to its output, and FinishEncoding passes that same output
        // along with the scan streams.
        this.frame.SetScanHeader(new BitWriter3(writer));
    }

    public EncodeState GetState()
    {
        return this.state;
    }

    public void SetState(EncodeState value)
    {
        this.state = value;
    }

    public int GetBlockRowStep()
    {
        return this.blockRowStep;
    }

    public JpegScanState2 GetFrame()
    {
        return this.frame;
    }

    public bool HasOptimizerSettings()
    {
        return this.options.RdOptSettings != null;
    }

    public bool GetNeedsTableCapture()
    {
        return this.needsTableCapture;
    }

    public short[][] GetComponentBlocks()
    {
        return this.componentBlocks;
    }

    private void SetComponentBlocks(short[][] value)
    {
        this.componentBlocks = value;
    }

    public JpegOptions GetOptions()
    {
        return this.options;
    }

    public bool IsFinished()
    {
        return this.finished;
    }

    private void SetFinished(bool value)
    {
        this.finished = value;
    }

    /// <summary>
    /// Counts the passes over the image rows this encoder makes: the encoding pass, plus an
    /// optimizer pass when RdOptSettings is set, plus a statistics pass when Huffman tables are
    /// captured. For 8-bit baseline YCbCr with optimizer settings the result is 2.
    /// </summary>
    public int GetLoadedCount()
    {
        return 1 + (this.HasOptimizerSettings() ? 1 : 0) + (this.GetNeedsTableCapture() ? 1 : 0);
    }

    public bool IsComplete()
    {
        return this.complete;
    }

    public void SetComplete(bool value)
    {
        this.complete = value;
    }

    /// <summary>
    /// Gets the rectangle of loading image data.
    /// </summary>
    public Rectangle GetBounds()
    {
        return this.rectangle;
    }

    /// <summary>
    /// Row data is not accepted through this interface, because the encoder reads from its
    /// component buffers, so both overloads throw NotSupportedException.
    /// </summary>
    public void Process(Rectangle imageRectangle, byte[] rowData, Point tileDataFragmentLocation, Point tileDataFragmentSize)
    {
        throw new NotSupportedException();
    }

    public void Process(Rectangle imageRectangle, byte[] rowData, Point tileDataFragmentLocation, Point tileDataFragmentSize, LoadOptions loadOptions)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Encodes the next strip of rows for every scan.
    /// </summary>
    public void EncodeNextRows()
    {
        // Nothing is encoded before TryWriteQuantTables has written the tables and moved the state
        // on.
        if (this.GetState() == EncodeState.WaitingForTables)
        {
            return;
        }

        JpegScanState2 jpegState = this.frame;
        ScanState scanState;
        // Block rows of the real image height, not of the padded grid: height 100 gives 13, while
        // the frame's component count is 14 when RowStride is 2.
        int blockRows = MathHelper.DivideRoundUp(jpegState.GetQuantizationTable().GetHeight(), 8);
        List<ScanState> states = this.scanStates;

        // Every scan is visited on each call, so all scans move through the same strip together;
        // the shared CurrentScanIndex tells PrepareScan and GetBlocks which scan is active.
        jpegState.CurrentScanIndex = 0;
        while (jpegState.CurrentScanIndex < jpegState.GetScans().Count)
        {
            // PrepareScan can change the state. In a statistics pass with table capture it does
            // this scan's statistics work itself, and without capture it switches to Encoding, so
            // the check below sees the new state.
            this.PrepareScan();
            if (this.GetState() == EncodeState.Encoding)
            {
                JpegScanHeader scan = jpegState.GetScans()[jpegState.CurrentScanIndex];
                JpegDecoder2 decoder = this.decoders[jpegState.CurrentScanIndex];
                JpegEncoderBase2 encoder = this.encoders[jpegState.CurrentScanIndex];
                // On the first strip of the encoding pass, each scan stream already has the
                // Huffman tables PrepareScan wrote. Its decoder is initialized, Finish is called
                // on its encoder and its scan header is written.
                if (!this.scanHeadersWritten)
                {
                    decoder.Initialize();
                    encoder.Finish();
                    JpegScanHeader.WriteScanHeader(
                        this.scanWriters[jpegState.CurrentScanIndex],
                        this.GetFrame().GetQuantizationTable(),
                        this.GetFrame().GetScans()[jpegState.CurrentScanIndex]);
                }

                scanState = states[jpegState.CurrentScanIndex];
                // Clamps the step to what remains. With mcuRowCount 7, after 6 MCU rows 6 + 1 is
                // not above 7, so one is taken; once all 7 are done the result is 0.
                int mcuRows = scanState.BlockRowsDone + this.mcuRowStep > this.mcuRowCount ? this.mcuRowCount - scanState.BlockRowsDone : this.mcuRowStep;
                // The same clamp in block rows: with 13 block rows and a step of 2, the seventh
                // call sees 12 + 2 > 13 and takes 1.
                int rows = scanState.RowsDone + this.blockRowStep > blockRows ? blockRows - scanState.RowsDone : this.blockRowStep;
                bool interleaved = scan.componentIds.Length > 1;

                // On an indexed-type frame, a single-component scan is walked by MCU rows, like an
                // interleaved scan, when the frame's component count divided by the component's
                // WidthValue, in integer division, is at least 2.
                if (!interleaved && jpegState.GetQuantizationTable().IsIndexedType())
                {
                    NibbleRecord component = jpegState.GetQuantizationTable().GetChannels()[scan.componentIds[0]];
                    _ = jpegState.GetMaxComponents() / component.Code;
                    if (jpegState.GetComponentCount() / component.WidthValue() > 1)
                    {
                        interleaved = true;
                    }
                }

                // Interleaved scans count rows in MCU rows and others in block rows. Both counters
                // advance on every call, so either choice stays in step with the strip buffers.
                int startRow = interleaved ? scanState.BlockRowsDone : scanState.RowsDone;
                int endRow = interleaved ? startRow + mcuRows : startRow + rows;
                IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
                // PrepareScan set OriginY to this scan's column count: the component's own block
                // columns for a single-component scan, MCUs across for an interleaved one.
                int columns = jpegState.GetQuantizationTable().GetOriginY();
                for (int row = startRow; row < endRow; row++)
                {
                    // The thread-local monitor is checked once per row. Throwing here leaves this
                    // scan's counters unchanged for the strip, because they advance only after the
                    // loop.
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1523010674));
                    }

                    for (int column = 0; column < columns; column++)
                    {
                        // Each unit is cut from the strip buffers, passed through the scan's
                        // decoder and then given to the encoder bound to this scan's bit writer.
                        short[][] blocks = this.GetBlocks(column, row);
                        short[][] coefficients = decoder.DecodeBlocks(blocks);
                        encoder.EncodeBlocks(coefficients);
                    }
                }

                // Grows by one strip of samples (rows * 8 lines * 8 * MaxComponents), so on the
                // next call absolute positions map back to index 0 of the reused buffers. With 14
                // block columns and 2 rows that is 1792.
                scanState.CoefficientOffset += rows * this.GetFrame().GetMaxComponents() * 64;
                scanState.BlockRowsDone += mcuRows;
                scanState.RowsDone += rows;
                // The encoder is reset once its scan has covered every block row.
                if (scanState.RowsDone == blockRows)
                {
                    encoder.Reset();
                }
            }

            jpegState.CurrentScanIndex++;
        }

        // Set from the state after the loop. It is true after the first encoding strip, so tables
        // and headers are written only once, and it stays false during the statistics pass.
        this.scanHeadersWritten = this.GetState() == EncodeState.Encoding;

        // The first scan stands for all of them, since every scan's RowsDone grows by the same
        // amount on every call.
        if (states[0].RowsDone == blockRows)
        {
            if (this.GetState() == EncodeState.CollectingStatistics)
            {
                // At the end of the statistics pass the counters are cleared for the encoding
                // pass. Reset keeps the collected EntropyTables, which PrepareScan writes out on
                // the next call.
                this.scanStates.ForEach(a => a.Reset());
                this.SetState(EncodeState.Encoding);
                return;
            }

            this.FinishEncoding();
        }
    }

    /// <summary>
    /// Returns false when not in WaitingForTables, and also while the optimizer still needs strips;
    /// each such call consumes the strip currently in the component buffers. Once tables are ready
    /// it writes every quantization table and then the frame header to the main output, and moves
    /// to CollectingStatistics.
    /// </summary>
    public bool TryWriteQuantTables()
    {
        if (this.GetState() != EncodeState.WaitingForTables)
        {
            return false;
        }

        Dictionary<byte, QuantizationTable> tableDictionary = this.frame.GetHuffmanTables();
        bool optimized = false;

        if (this.HasOptimizerSettings())
        {
            // Null until the optimizer has seen every block row; until then the caller fills the
            // next strip and calls again.
            OptimizedQTables optimizedQTable = this.OptimizeQuantTables();

            if (optimizedQTable != null)
            {
                optimized = true;
                // Optimized tables replace every existing entry. They are numbered from 0 and
                // created at quality 50 with the flag set to true.
                tableDictionary.Clear();

                for (byte i = 0; i < optimizedQTable.GetQTableCount(); i++)
                {
                    tableDictionary[i] = QuantizationTable.Create(i, optimizedQTable.GetQTableBytes(i), 50, true);
                }
            }
        }
        else
        {
            // Without optimizer settings, the tables ConfigureFrame prepared are written at once
            // on the first call.
            optimized = true;
        }

        if (optimized)
        {
            foreach (QuantizationTable table in tableDictionary.Values)
            {
                // Tables are written one per call, in dictionary enumeration order, before the
                // frame header.
                QuantizationTable.WriteTables(this.frame.GetScanHeader().GetOutput(), new[] { table });
            }

            PixelInfo.Write(this.frame.GetScanHeader().GetOutput(), this.frame.GetQuantizationTable());
            this.SetState(EncodeState.CollectingStatistics);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Feeds one strip of every channel to the rate-distortion context and asks it for tables after
    /// the last block row. Rows run up to the frame's component count, which is the padded grid, so
    /// the buffers are read for padded rows too. For example, 14 rows at 2 per call take 7 calls,
    /// and Optimize gets 14 * MaxComponents blocks and 64 times as many samples.
    /// </summary>
    private OptimizedQTables OptimizeQuantTables()
    {
        int channelCount = this.GetComponentBlocks().GetLength(0);
        JpegScanState2 jpegState = this.frame;
        // The channel count comes from the number of buffers. It is set before the context is
        // first created, because the context is built from these same settings.
        jpegState.GetRestartInterval().RdOptSettings.SetChannelCount(channelCount);
        if (this.optimizerContext == null)
        {
            this.optimizerContext = new RdOptimizerContext(jpegState.GetRestartInterval().RdOptSettings);
        }

        int rows = this.optimizerRowsDone + this.blockRowStep > jpegState.GetComponentCount() ? jpegState.GetComponentCount() - this.optimizerRowsDone : this.blockRowStep;
        int endRow = this.optimizerRowsDone + rows;
        int startRow = this.optimizerRowsDone;
        // One block array and one transform array are reused for every block.
        short[] block = new short[64];
        double[] transformed = new double[64];

        for (int channel = 0; channel < jpegState.GetRestartInterval().RdOptSettings.GetChannelCount(); channel++)
        {
            for (int row = startRow; row < endRow; row++)
            {
                int y = row * 8;
                for (int column = 0; column < jpegState.GetMaxComponents(); column++)
                {
                    int x = column * 8;
                    // CopyBlock subtracts optimizerOffset, so x and y can stay absolute.
                    this.CopyBlock(channel, x, y, block);
                    InverseDct.Transform(block, transformed);
                    this.optimizerContext.AddComponentData(channel, transformed);
                }
            }
        }

        // Both counters advance by the strip just read; the offset grows by eight lines of
        // MaxComponents * 8 samples per row.
        this.optimizerOffset += rows * jpegState.GetMaxComponents() * 64;
        this.optimizerRowsDone += rows;
        if (this.optimizerRowsDone == jpegState.GetComponentCount())
        {
            int blockCount = jpegState.GetMaxComponents() * jpegState.GetComponentCount();
            return this.optimizerContext.Optimize(blockCount, blockCount * 64);
        }

        return null;
    }

    /// <summary>
    /// Builds the frame for the chosen color and compression modes, then derives block-grid sizes
    /// from the bounds and creates one decoder and one ScanState per scan. Each branch sets the
    /// table dictionaries, frame header, scans and scan streams, and then adds one encoder per scan
    /// in that order, because the encoders are bound to the bit writers CreateScanStreams makes.
    /// Unsupported bit depths throw NotSupportedException and unknown modes throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void ConfigureFrame(JpegOptions imageOptions, IList<EntropyTable[]> entropyTables)
    {
        this.options = imageOptions;

        JpegScanState2 jpegState = new JpegScanState2();
        // When the options object already is a JpegTableOptions it is stored as is, otherwise a
        // new one is built from it. ReleaseManagedResources disposes whichever object is stored.
        jpegState.SetRestartInterval((object)this.options as JpegTableOptions ?? new JpegTableOptions(this.options));
        this.frame = jpegState;

        // RGB with JFIF settings is encoded as YCbCr, and Auto also becomes YCbCr.
        JpegCompressionColorMode colorMode = imageOptions.ColorType == JpegCompressionColorMode.Rgb && imageOptions.Jfif != null ? JpegCompressionColorMode.YCbCr : imageOptions.ColorType;
        colorMode = colorMode == JpegCompressionColorMode.Auto ? JpegCompressionColorMode.YCbCr : colorMode;

        JpegCompressionMode jpegType;
        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                jpegType = this.options.CompressionType;
                switch (jpegType)
                {
                    case JpegCompressionMode.Baseline:
                        // The quantization tables come first, because this call creates the
                        // entropy dictionary that InitStandardHuffmanTables fills.
                        this.InitStandardQuantTables(true);
                        if (imageOptions.BitsPerChannel == 8)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Baseline, CreateGrayscaleComponents()));
                            // Only this case and its YCbCr twin get the standard Huffman tables,
                            // and they skip table capture.
                            this.InitStandardHuffmanTables();
                            this.needsTableCapture = false;
                        }
                        else if (imageOptions.BitsPerChannel == 12)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.ExtendedSequential, CreateGrayscaleComponents()));
                            // The 12-bit header gets no standard Huffman tables, so its tables
                            // come from the statistics pass.
                            this.needsTableCapture = true;
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.GetString(1522710973));
                        }

                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateGrayscaleScans());
                        this.CreateScanStreams(this.frame.GetScans().Count);

                        for (int i = 0; i < this.frame.GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder2(this.GetFrame(), bitWriter));
                        }

                        break;
                    case JpegCompressionMode.Progressive:
                        // Progressive mode passes false as writeThemToOutput, where baseline
                        // passes true.
                        this.InitStandardQuantTables(false);
                        this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Progressive, CreateGrayscaleComponents()));
                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateGrayscaleProgressiveScans());
                        this.needsTableCapture = true;
                        this.CreateScanStreams(this.frame.GetScans().Count);

                        for (int i = 0; i < this.frame.GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder(this.frame, bitWriter));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException(StringTable.GetString(1522710617));
                }

                break;
            case JpegCompressionColorMode.YCbCr:
                jpegType = this.options.CompressionType;
                switch (jpegType)
                {
                    case JpegCompressionMode.Baseline:
                        this.InitStandardQuantTables(true);
                        if (imageOptions.BitsPerChannel == 8)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Baseline, CreateYCbCrComponents()));
                            this.InitStandardHuffmanTables();
                            this.needsTableCapture = false;
                        }
                        else if (imageOptions.BitsPerChannel == 12)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.ExtendedSequential, CreateYCbCrComponents()));
                            this.needsTableCapture = true;
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.GetString(1522710973));
                        }

                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateYCbCrScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder2(this.GetFrame(), bitWriter));
                        }

                        break;
                    case JpegCompressionMode.Progressive:
                        this.InitStandardQuantTables(false);
                        this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Progressive, CreateYCbCrComponents()));
                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateYCbCrProgressiveScans());
                        this.needsTableCapture = true;
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder(this.GetFrame(), bitWriter));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException(StringTable.GetString(1522710617));
                }

                break;
            case JpegCompressionColorMode.Ycck:
                // YCCK needs both color profiles; if either is missing it throws ArgumentException
                // before any table is built.
                if (this.options.RgbColorProfile == null || this.options.CmykColorProfile == null)
                {
                    throw new ArgumentException(StringTable.GetString(1522710583));
                }

                // YCCK, CMYK and RGB never get standard Huffman tables, so they always capture
                // tables from a statistics pass.
                this.InitYcckTables();
                this.needsTableCapture = true;
                jpegType = this.options.CompressionType;
                switch (jpegType)
                {
                    case JpegCompressionMode.Baseline:
                        if (imageOptions.BitsPerChannel == 8)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Baseline, CreateFourComponents()));
                        }
                        else if (imageOptions.BitsPerChannel == 12)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.ExtendedSequential, CreateFourComponents()));
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.GetString(1522710973));
                        }

                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateFourComponentScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder2(this.GetFrame(), bitWriter));
                        }

                        break;
                    case JpegCompressionMode.Progressive:
                        this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Progressive, CreateFourComponents()));
                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateFourComponentProgressiveScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder(this.GetFrame(), bitWriter));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException(StringTable.GetString(1522710617));
                }

                break;
            case JpegCompressionColorMode.Cmyk:
                this.InitCmykTables();
                this.needsTableCapture = true;
                jpegType = this.options.CompressionType;
                switch (jpegType)
                {
                    case JpegCompressionMode.Baseline:
                        if (imageOptions.BitsPerChannel == 8)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Baseline, CreateFourComponents()));
                        }
                        else if (imageOptions.BitsPerChannel == 12)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.ExtendedSequential, CreateFourComponents()));
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.GetString(1522710973));
                        }

                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateFourComponentScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder2(this.GetFrame(), bitWriter));
                        }

                        break;
                    case JpegCompressionMode.Progressive:
                        this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Progressive, CreateFourComponents()));
                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateFourComponentProgressiveScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder(this.GetFrame(), bitWriter));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException(StringTable.GetString(1522710617));
                }

                break;
            case JpegCompressionColorMode.Rgb:
                this.InitRgbTables();
                this.needsTableCapture = true;
                jpegType = this.options.CompressionType;
                switch (jpegType)
                {
                    case JpegCompressionMode.Baseline:
                        if (imageOptions.BitsPerChannel == 8)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Baseline, CreateRgbComponents()));
                        }
                        else if (imageOptions.BitsPerChannel == 12)
                        {
                            this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.ExtendedSequential, CreateRgbComponents()));
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.GetString(1522710973));
                        }

                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateRgbScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder2(this.GetFrame(), bitWriter));
                        }

                        break;
                    case JpegCompressionMode.Progressive:
                        this.frame.SetQuantizationTable(new PixelInfo(FrameMarker2.Progressive, CreateRgbComponents()));
                        this.frame.GetQuantizationTable().SetBitDepth(imageOptions.BitsPerChannel);
                        this.frame.SetScans(this.CreateThreeComponentProgressiveScans());
                        this.CreateScanStreams(this.GetFrame().GetScans().Count);

                        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
                        {
                            BitWriter3 bitWriter = this.scanBitWriters[i];
                            this.encoders.Add(new JpegHuffmanEncoder(this.GetFrame(), bitWriter));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException(StringTable.GetString(1522710617));
                }

                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522710539));
        }

        PixelInfo info = this.frame.GetQuantizationTable();
        // Width and height are stored as 16-bit values, so bounds must stay within 65535 to be
        // kept exactly.
        info.SetWidth((ushort)this.GetBounds().Width);
        info.SetHeight((ushort)this.GetBounds().Height);

        // OriginX and RowStride become the largest NibblesHigh and NibblesLow over all components.
        foreach (NibbleRecord component in info.GetChannels())
        {
            info.SetOriginX(Math.Max(info.GetOriginX(), (int)component.NibblesHigh()));
            info.SetRowStride(Math.Max(info.GetRowStride(), (int)component.NibblesLow()));
        }

        foreach (NibbleRecord component in info.GetChannels())
        {
            // Per-component block counts are ceil(width * NibblesHigh / (OriginX * 8)) and the
            // same for height. With width 100 and OriginX 2, NibblesHigh 1 gives ceil(100 / 16) =
            // 7 and NibblesHigh 2 gives ceil(200 / 16) = 13.
            component.Code = MathHelper.DivideRoundUp(info.GetWidth() * component.NibblesHigh(), info.GetOriginX() * 8);
            component.SetWidthValue(MathHelper.DivideRoundUp(info.GetHeight() * component.NibblesLow(), info.GetRowStride() * 8));
        }

        this.mcuRowCount = MathHelper.DivideRoundUp(info.GetHeight(), info.GetRowStride() * 8);

        // The grid is padded to whole MCUs: height 100 with RowStride 2 rounds up to 112, giving a
        // component count of 14 block rows. MaxComponents is the padded width in block columns.
        int alignedHeight = MathHelper.RoundUpToMultiple(info.GetHeight(), info.GetRowStride() * 8);
        int alignedWidth = MathHelper.RoundUpToMultiple(info.GetWidth(), info.GetOriginX() * 8);
        this.frame.SetComponentCount(alignedHeight / 8);
        this.frame.SetMaxComponents(alignedWidth / 8);

        for (int i = 0; i < this.frame.GetScans().Count; i++)
        {
            this.decoders.Add(new JpegDecoder2(this.GetFrame()));

            EntropyTable[] tables = null;
            // Supplied tables are used only when there is exactly one array per scan; otherwise
            // every ScanState starts with none, as it does for the constructor's null argument.
            if (entropyTables != null && entropyTables.Count == this.frame.GetScans().Count)
            {
                tables = entropyTables[i];
            }

            this.scanStates.Add(new ScanState(tables));
        }
    }

    /// <summary>
    /// Mirrors the branching in ConfigureFrame without building anything. It returns true whenever
    /// Huffman tables cannot be the standard baseline set. Auto is treated as YCbCr.
    /// </summary>
    public static bool IsExtendedOrProgressive(JpegOptions imageOptions)
    {
        // The result equals the needsTableCapture value ConfigureFrame would choose. Unlike
        // ConfigureFrame, it does not check bit depth for CMYK, YCCK and RGB or check the YCCK
        // profiles, and an unknown mode gives false instead of throwing.
        bool result = false;
        JpegCompressionColorMode colorMode = imageOptions.ColorType == JpegCompressionColorMode.Rgb && imageOptions.Jfif != null ? JpegCompressionColorMode.YCbCr : imageOptions.ColorType;
        switch (colorMode)
        {
            case JpegCompressionColorMode.Auto:
            case JpegCompressionColorMode.Grayscale:
            case JpegCompressionColorMode.YCbCr:
                switch (imageOptions.CompressionType)
                {
                    case JpegCompressionMode.Baseline:
                        if (imageOptions.BitsPerChannel == 8)
                        {
                            result = false;
                        }
                        else if (imageOptions.BitsPerChannel == 12)
                        {
                            result = true;
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.GetString(1522710973));
                        }

                        break;
                    case JpegCompressionMode.Progressive:
                        result = true;
                        break;
                }

                break;
            case JpegCompressionColorMode.Cmyk:
            case JpegCompressionColorMode.Ycck:
            case JpegCompressionColorMode.Rgb:
                result = true;
                break;
        }

        return result;
    }

    /// <summary>
    /// Releases the managed resources. Called from <see cref="DisposableObject.Dispose()"/>
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Scan writers and streams are disposed only if not already disposed. The loop bound is
        // the scan count, so the frame must still be set when this runs.
        for (int i = 0; i < this.GetFrame().GetScans().Count; i++)
        {
            BigEndianWriter3 writer = this.scanWriters[i];
            if (writer != null && !writer.Disposed)
            {
                writer.Dispose();
            }

            StreamContainer streamContainer = this.scanStreams[i];
            if (streamContainer != null && !streamContainer.Disposed)
            {
                streamContainer.Dispose();
            }
        }

        int channelCount = this.GetComponentBlocks().GetLength(0);
        for (int i = 0; i < channelCount; i++)
        {
            this.GetComponentBlocks()[i] = null;
        }

        // This is the JpegTableOptions chosen in ConfigureFrame, which may be the very options
        // object passed to the constructor.
        if (this.frame.GetRestartInterval() != null)
        {
            this.frame.GetRestartInterval().Dispose();
            this.frame.SetRestartInterval(null);
        }

        this.scanBitWriters.Clear();
        this.scanWriters.Clear();
        this.scanStreams.Clear();
        this.scanStates.Clear();
        this.encoders.Clear();

        // After the lists and buffers are dropped, any later call that goes through the frame or
        // the per-scan lists meets null.
        this.scanBitWriters = null;
        this.scanStreams = null;
        this.scanWriters = null;
        this.SetComponentBlocks(null);
        this.frame = null;
        this.scanStates = null;
        this.encoders = null;
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Returns new records on every call. ConfigureFrame and PrepareScan write per-scan values into
    /// them, so no two frames share records.
    /// </summary>
    private static NibbleRecord[] CreateFourComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(1, 1, 1, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 0, 1, 1),
            new NibbleRecord(3, 1, 1, 0, 1, 1),
            new NibbleRecord(4, 1, 1, 0, 0, 0)
        };
    }

    private static NibbleRecord[] CreateRgbComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(0, 1, 1, 0, 0, 0),
            new NibbleRecord(1, 1, 1, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 0, 0, 0)
        };
    }

    private static NibbleRecord[] CreateYCbCrComponents()
    {
        return new NibbleRecord[]
        {
            new NibbleRecord(1, 2, 2, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 1, 1, 1),
            new NibbleRecord(3, 1, 1, 1, 1, 1)
        };
    }

    private static NibbleRecord[] CreateGrayscaleComponents()
    {
        return new NibbleRecord[] { new NibbleRecord(1, 1, 1, 0, 0, 0) };
    }

    /// <summary>
    /// Cuts one unit of the current scan out of the strip buffers and returns it as 8x8 blocks,
    /// component by component, in the same order in which PrepareScan filled the scan's predictors.
    /// For a single-component scan the area read is widened by MaxComponents / Code across and
    /// ComponentCount / WidthValue down. A component with half as many block columns therefore
    /// reads 16 samples across, and one block is cut from that area.
    /// </summary>
    private short[][] GetBlocks(int column, int row)
    {
        JpegScanHeader scan = this.frame.GetScans()[this.frame.CurrentScanIndex];
        // For interleaved scans these are the largest sampling values, set by PrepareScan. For a
        // single-component scan they are 1 until replaced inside the loop.
        int horizontalFactor = scan.GetDcPredictor();
        int verticalFactor = scan.GetAcPredictor();
        int coefficientOffset = this.scanStates[this.frame.CurrentScanIndex].CoefficientOffset;
        int blockIndex = 0;
        bool interleaved = scan.componentIds.Length != 1;
        int lineLength = this.frame.GetMaxComponents() * 8;
        // Precision is the block count per unit: 1 for a single-component scan and the sum of
        // Depth * Spacing for an interleaved one, for example 4 + 1 + 1 = 6 when the first
        // component is 2 by 2 and the others are 1 by 1.
        short[][] blocks = this.blockPool.CreateBuffer(this.frame.GetPrecision());

        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            int targetOffset = 0;
            int componentId = scan.componentIds[i];
            NibbleRecord component = this.frame.GetQuantizationTable().GetChannels()[componentId];
            IShortWriter writer = scan.GetQuantizer().GetDecoder(i);
            if (!interleaved)
            {
                horizontalFactor = this.frame.GetMaxComponents() / component.Code;
                verticalFactor = this.frame.GetComponentCount() / component.WidthValue();
            }

            int height = 8 * verticalFactor;
            int width = 8 * horizontalFactor;
            // Start of the unit in the strip: absolute line times line length, plus the column
            // offset, minus the samples of earlier strips. With MCU row 3, height 16 and line
            // length 112 that is 5376, and after three strips of 1792 the offset is also 5376, so
            // the unit starts at column * 16.
            int sourceOffset = (row * height * lineLength) + (column * width) - coefficientOffset;
            int sampleCount = horizontalFactor * verticalFactor * 64;
            short[] samples = this.samplePool.CreateBuffer(sampleCount);

            for (int line = 0; line < height; line++)
            {
                Array.Copy(this.GetComponentBlocks()[componentId], sourceOffset, samples, targetOffset, width);
                targetOffset += width;
                sourceOffset += lineLength;
            }

            // A 1 by 1 area is already one block and does not go through the writer.
            if (horizontalFactor == 1 && verticalFactor == 1)
            {
                Array.Copy(samples, blocks[blockIndex++], 64);
            }
            else
            {
                int stride = horizontalFactor * 8;
                // The writer from the scan's ComponentDecoders gets the whole area, with the
                // area's width as stride, before any block is cut.
                writer.Write(samples, 0, sampleCount, stride);
                // Only Spacing by Depth blocks are cut, starting at the area's top-left. When a
                // component's values are below the scan's maxima, the rest of the area is not
                // turned into blocks.
                int blockHeight = component.Spacing() * 8;
                int blockWidth = component.Depth() * 8;
                for (int y = 0; y < blockHeight; y += 8)
                {
                    for (int x = 0; x < blockWidth; x += 8)
                    {
                        short[] block = blocks[blockIndex++];
                        int source = (stride * y) + x;
                        int target = 0;

                        // copy an 8x8 block
                        for (int k = 0; k < 8; k++)
                        {
                            Array.Copy(samples, source, block, target, 8);
                            source += stride;
                            target += 8;
                        }
                    }
                }
            }
        }

        return blocks;
    }

    /// <summary>
    /// Runs only in Encoding. Each scan stream is rewound to position 0 and passed with the main
    /// output to StreamTextReader.SetStreamSource in scan-list order, and the encoder is then
    /// marked finished.
    /// </summary>
    private void FinishEncoding()
    {
        if (this.GetState() == EncodeState.Encoding)
        {
            BigEndianWriter3 output = this.GetFrame().GetScanHeader().GetOutput();
            for (int i = 0; i < this.frame.GetScans().Count; i++)
            {
                Stream stream = this.scanWriters[i].Stream;
                stream.Position = 0L;
                StreamTextReader.SetStreamSource(stream, output);
            }

            this.SetFinished(true);
        }
    }

    /// <summary>
    /// Runs one strip of the statistics pass for the current scan, with the same row clamping and
    /// interleave rule as EncodeNextRows, but it calls EncodeDcBlocks instead of EncodeBlocks. It
    /// advances the scan's counters itself. It returns the encoder's entropy tables only on the
    /// strip that completes the scan and null on every other call, and PrepareScan stores each
    /// result over the previous one.
    /// </summary>
    private EntropyTable[] CollectEntropyTables()
    {
        JpegDecoder2 decoder = this.decoders[this.frame.CurrentScanIndex];
        JpegEncoderBase2 encoder = this.encoders[this.frame.CurrentScanIndex];
        // Decoder initialization and WriteTrailer happen once per scan, guarded by the objects'
        // own flags.
        if (!decoder.IsInitialized())
        {
            decoder.Initialize();
        }

        if (!encoder.IsFinished())
        {
            encoder.WriteTrailer();
        }

        JpegScanHeader scan = this.frame.GetCurrentScan();
        ScanState scanState = this.scanStates[this.frame.CurrentScanIndex];
        int blockRows = MathHelper.DivideRoundUp(this.frame.GetQuantizationTable().GetHeight(), 8);
        int mcuRows = scanState.BlockRowsDone + this.mcuRowStep > this.mcuRowCount ? this.mcuRowCount - scanState.BlockRowsDone : this.mcuRowStep;
        int rows = scanState.RowsDone + this.blockRowStep > blockRows ? blockRows - scanState.RowsDone : this.blockRowStep;
        bool interleaved = scan.componentIds.Length > 1;

        if (!interleaved && this.frame.GetQuantizationTable().IsIndexedType())
        {
            NibbleRecord component = this.frame.GetQuantizationTable().GetChannels()[scan.componentIds[0]];
            _ = this.frame.GetMaxComponents() / component.Code;
            if (this.frame.GetComponentCount() / component.WidthValue() > 1)
            {
                interleaved = true;
            }
        }

        int startRow = interleaved ? scanState.BlockRowsDone : scanState.RowsDone;
        int endRow = interleaved ? startRow + mcuRows : startRow + rows;
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        for (int row = startRow; row < endRow; row++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }

            for (int column = 0; column < this.frame.GetQuantizationTable().GetOriginY(); column++)
            {
                short[][] blocks = this.GetBlocks(column, row);
                short[][] coefficients = decoder.DecodeBlocks(blocks);
                encoder.EncodeDcBlocks(coefficients);
            }
        }

        scanState.CoefficientOffset += rows * this.GetFrame().GetMaxComponents() * 64;
        scanState.BlockRowsDone += mcuRows;
        scanState.RowsDone += rows;
        if (scanState.RowsDone == blockRows)
        {
            return encoder.GetEntropyTables();
        }

        return null;
    }

    /// <summary>
    /// Baseline four-component frames use a single scan with components 0 to 3 together.
    /// </summary>
    private List<JpegScanHeader> CreateFourComponentScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        JpegScanHeader curScan = new JpegScanHeader();
        curScan.componentIds = new int[] { 0, 1, 2, 3 };
        list.Add(curScan);
        return list;
    }

    /// <summary>
    /// Baseline RGB uses a single scan with components 0 to 2 together.
    /// </summary>
    private List<JpegScanHeader> CreateRgbScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        JpegScanHeader curScan = new JpegScanHeader();
        curScan.componentIds = new int[] { 0, 1, 2 };
        list.Add(curScan);
        return list;
    }

    /// <summary>
    /// Builds 24 single-component scans. Each of the six parameter sets runs over components 0 to 3
    /// before the next set starts.
    /// </summary>
    private List<JpegScanHeader> CreateFourComponentProgressiveScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        for (int i = 0; i < 4; i++)
        {
            JpegScanHeader componentScan = new JpegScanHeader(0, 0, 0, 1, 1);
            componentScan.componentIds = new int[] { i };
            list.Add(componentScan);
        }

        for (int i = 0; i < 4; i++)
        {
            JpegScanHeader componentScan = new JpegScanHeader(1, 5, 0, 2, 1);
            componentScan.componentIds = new int[] { i };
            list.Add(componentScan);
        }

        for (int i = 0; i < 4; i++)
        {
            JpegScanHeader componentScan = new JpegScanHeader(6, 63, 0, 2, 1);
            componentScan.componentIds = new int[] { i };
            list.Add(componentScan);
        }

        for (int i = 0; i < 4; i++)
        {
            JpegScanHeader componentScan = new JpegScanHeader(1, 63, 2, 1, 1);
            componentScan.componentIds = new int[] { i };
            list.Add(componentScan);
        }

        for (int i = 0; i < 4; i++)
        {
            JpegScanHeader componentScan = new JpegScanHeader(0, 0, 1, 0, 1);
            componentScan.componentIds = new int[] { i };
            list.Add(componentScan);
        }

        for (int i = 0; i < 4; i++)
        {
            JpegScanHeader componentScan = new JpegScanHeader(1, 63, 1, 0, 1);
            componentScan.componentIds = new int[] { i };
            list.Add(componentScan);
        }

        return list;
    }

    /// <summary>
    /// Builds 18 single-component scans from the same six parameter sets, each run over components
    /// 0 to 2 in turn.
    /// </summary>
    private List<JpegScanHeader> CreateThreeComponentProgressiveScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        for (int i = 0; i < 3; i++)
        {
            JpegScanHeader scanDetails = new JpegScanHeader(0, 0, 0, 1, 1);
            scanDetails.componentIds = new int[] { i };
            list.Add(scanDetails);
        }

        for (int i = 0; i < 3; i++)
        {
            JpegScanHeader scanDetails = new JpegScanHeader(1, 5, 0, 2, 1);
            scanDetails.componentIds = new int[] { i };
            list.Add(scanDetails);
        }

        for (int i = 0; i < 3; i++)
        {
            JpegScanHeader scanDetails = new JpegScanHeader(6, 63, 0, 2, 1);
            scanDetails.componentIds = new int[] { i };
            list.Add(scanDetails);
        }

        for (int i = 0; i < 3; i++)
        {
            JpegScanHeader scanDetails = new JpegScanHeader(1, 63, 2, 1, 1);
            scanDetails.componentIds = new int[] { i };
            list.Add(scanDetails);
        }

        for (int i = 0; i < 3; i++)
        {
            JpegScanHeader scanDetails = new JpegScanHeader(0, 0, 1, 0, 1);
            scanDetails.componentIds = new int[] { i };
            list.Add(scanDetails);
        }

        for (int i = 0; i < 3; i++)
        {
            JpegScanHeader scanDetails = new JpegScanHeader(1, 63, 1, 0, 1);
            scanDetails.componentIds = new int[] { i };
            list.Add(scanDetails);
        }

        return list;
    }

    /// <summary>
    /// Replaces both table dictionaries and creates only quantization table 0, from the luminance
    /// array. No Huffman tables are added, so RGB depends on captured tables.
    /// </summary>
    private void InitRgbTables()
    {
        this.GetFrame().SetHuffmanTables(new Dictionary<byte, QuantizationTable>());
        this.GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>());
        this.GetFrame().GetHuffmanTables()[0] = QuantizationTable.Create(0, StandardQuantTables.LuminanceQuantTable, this.options.ScaledQuality, true);
    }

    /// <summary>
    /// Each key combines the two leading constructor arguments as hex digits, so 0x10 is built from
    /// (0x0, 0x1). This must run after a table initializer has created the entropy dictionary.
    /// </summary>
    private void InitStandardHuffmanTables()
    {
        this.GetFrame().GetEntropyTables()[0x00] = new EntropyTable(0x0, 0x0, StandardQuantTables.LuminanceDcBits, StandardQuantTables.LuminanceDcValues);
        this.GetFrame().GetEntropyTables()[0x01] = new EntropyTable(0x1, 0x0, StandardQuantTables.LuminanceAcBits, StandardQuantTables.LuminanceAcValues);
        this.GetFrame().GetEntropyTables()[0x10] = new EntropyTable(0x0, 0x1, StandardQuantTables.ChrominanceDcBits, StandardQuantTables.ChrominanceDcValues);
        this.GetFrame().GetEntropyTables()[0x11] = new EntropyTable(0x1, 0x1, StandardQuantTables.ChrominanceAcBits, StandardQuantTables.ChrominanceAcValues);
    }

    private List<JpegScanHeader> CreateYCbCrScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        JpegScanHeader curScan = new JpegScanHeader();
        curScan.componentIds = new int[] { 0, 1, 2 };
        list.Add(curScan);
        return list;
    }

    /// <summary>
    /// Replaces both dictionaries and creates quantization tables 0 and 1 from the two
    /// CodeLengthTables arrays at ScaledQuality, with no Huffman tables.
    /// </summary>
    private void InitCmykTables()
    {
        this.GetFrame().SetHuffmanTables(new Dictionary<byte, QuantizationTable>());
        this.GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>());
        this.GetFrame().GetHuffmanTables()[0] = QuantizationTable.Create(0, CodeLengthTables.PrimaryBitLengths, this.options.ScaledQuality, true);
        this.GetFrame().GetHuffmanTables()[1] = QuantizationTable.Create(1, CodeLengthTables.SecondaryBitLengths, this.options.ScaledQuality, true);
    }

    /// <summary>
    /// Like InitCmykTables, but tables 0 and 1 come from the two LookupTables arrays.
    /// </summary>
    private void InitYcckTables()
    {
        this.GetFrame().SetHuffmanTables(new Dictionary<byte, QuantizationTable>());
        this.GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>());
        this.GetFrame().GetHuffmanTables()[0] = QuantizationTable.Create(0, LookupTables.QuantTable0, this.options.ScaledQuality, true);
        this.GetFrame().GetHuffmanTables()[1] = QuantizationTable.Create(1, LookupTables.QuantTable1, this.options.ScaledQuality, true);
    }

    /// <summary>
    /// One scan on component index 0, since a new int[1] holds zero.
    /// </summary>
    private List<JpegScanHeader> CreateGrayscaleScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        JpegScanHeader scan = new JpegScanHeader();
        scan.componentIds = new int[1];
        list.Add(scan);
        return list;
    }

    /// <summary>
    /// Six scans, all on component index 0, using the same six parameter sets as the
    /// multi-component progressive lists.
    /// </summary>
    private List<JpegScanHeader> CreateGrayscaleProgressiveScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>();
        JpegScanHeader firstScan = new JpegScanHeader(0, 0, 0, 1, new int[1]);
        list.Add(firstScan);
        list.Add(new JpegScanHeader(1, 5, 0, 2, new int[1]));
        list.Add(new JpegScanHeader(6, 63, 0, 2, new int[1]));
        list.Add(new JpegScanHeader(1, 63, 2, 1, new int[1]));
        list.Add(new JpegScanHeader(0, 0, 1, 0, new int[1]));
        list.Add(new JpegScanHeader(1, 63, 1, 0, new int[1]));
        return list;
    }

    /// <summary>
    /// Creates tables 0 and 1 from the standard luminance and chrominance arrays scaled by
    /// ScaledQuality, passing writeThemToOutput to both; the entropy dictionary starts empty.
    /// </summary>
    private void InitStandardQuantTables(bool writeThemToOutput)
    {
        this.GetFrame().SetHuffmanTables(new Dictionary<byte, QuantizationTable>());
        this.GetFrame().SetEntropyTables(new Dictionary<byte, EntropyTable>());
        this.GetFrame().GetHuffmanTables()[0] = QuantizationTable.Create(0, StandardQuantTables.LuminanceQuantTable, this.options.ScaledQuality, writeThemToOutput);
        this.GetFrame().GetHuffmanTables()[1] = QuantizationTable.Create(1, StandardQuantTables.ChrominanceQuantTable, this.options.ScaledQuality, writeThemToOutput);
    }

    /// <summary>
    /// Ten scans: the first and seventh cover all three components together, and each of the others
    /// covers one component.
    /// </summary>
    private List<JpegScanHeader> CreateYCbCrProgressiveScans()
    {
        List<JpegScanHeader> list = new List<JpegScanHeader>(10);
        list.Add(new JpegScanHeader(0, 0, 0, 1, new int[] { 0, 1, 2 }));
        list.Add(new JpegScanHeader(1, 5, 0, 2, new int[] { 0 }));

        list.Add(new JpegScanHeader(1, 63, 0, 1, new int[] { 2 }));
        list.Add(new JpegScanHeader(1, 63, 0, 1, new int[] { 1 }));

        list.Add(new JpegScanHeader(6, 63, 0, 2, new int[] { 0 }));
        list.Add(new JpegScanHeader(1, 63, 2, 1, new int[] { 0 }));

        list.Add(new JpegScanHeader(0, 0, 1, 0, new int[] { 0, 1, 2 }));
        list.Add(new JpegScanHeader(1, 63, 1, 0, new int[] { 2 }));
        list.Add(new JpegScanHeader(1, 63, 1, 0, new int[] { 1 }));
        list.Add(new JpegScanHeader(1, 63, 1, 0, new int[] { 0 }));

        return list;
    }

    /// <summary>
    /// Sets the frame and component fields the current scan needs, then does the table work the
    /// state calls for. It runs for every scan on every EncodeNextRows call, so these fields are
    /// rewritten each time, while the ComponentDecoders object is created only once per scan.
    /// </summary>
    private void PrepareScan()
    {
        JpegScanState2 jpegState = this.frame;
        JpegScanHeader scan = jpegState.GetScans()[jpegState.CurrentScanIndex];
        ScanState scanState = this.scanStates[jpegState.CurrentScanIndex];

        // A single-component scan walks that component's own grid, one block per unit, with a
        // predictors array holding only that component index.
        if (scan.componentIds.Length == 1)
        {
            NibbleRecord component = jpegState.GetQuantizationTable().GetChannels()[scan.componentIds[0]];
            jpegState.GetQuantizationTable().SetOriginY(component.Code);
            jpegState.SetSampleWidth(component.WidthValue());
            component.SetDepth(1);
            component.SetSpacing(1);
            component.SetLengthValue(1);
            component.SetMarginLeft(component.NibblesLow());
            component.SetStartOffset(1);
            component.SetEndOffset(1);
            scan.SetPredictors(new int[1]);
            scan.GetPredictors()[0] = scan.componentIds[0];
            jpegState.SetPrecision(1);
            scan.SetDcPredictor(1);
            scan.SetAcPredictor(1);
        }
        else
        {
            // Interleaved scans count columns and rows in MCUs, and Precision is reset to 0 so the
            // loop below can count the unit's blocks.
            jpegState.GetQuantizationTable().SetOriginY(MathHelper.DivideRoundUp(jpegState.GetQuantizationTable().GetWidth(), jpegState.GetQuantizationTable().GetOriginX() * 8));
            jpegState.SetSampleWidth(MathHelper.DivideRoundUp(jpegState.GetQuantizationTable().GetHeight(), jpegState.GetQuantizationTable().GetRowStride() * 8));
            jpegState.SetPrecision(0);
            scan.SetDcPredictor(0);
            scan.SetAcPredictor(0);

            for (int i = 0; i < scan.componentIds.Length; i++)
            {
                NibbleRecord component = jpegState.GetQuantizationTable().GetChannels()[scan.componentIds[i]];
                component.SetDepth(component.NibblesHigh());
                component.SetSpacing(component.NibblesLow());
                scan.SetDcPredictor(Math.Max(scan.GetDcPredictor(), (int)component.NibblesHigh()));
                scan.SetAcPredictor(Math.Max(scan.GetAcPredictor(), (int)component.NibblesLow()));
                component.SetLengthValue(component.Spacing() * component.Depth());
                component.Code = MathHelper.DivideRoundUp(jpegState.GetQuantizationTable().GetWidth() * component.NibblesHigh(), jpegState.GetQuantizationTable().GetOriginX() * 8);
                component.SetWidthValue(MathHelper.DivideRoundUp(jpegState.GetQuantizationTable().GetHeight() * component.NibblesLow(), jpegState.GetQuantizationTable().GetRowStride() * 8));

                // Blocks in the last, partial MCU column are Code % Depth, or Depth when the
                // division is exact: 7 block columns with Depth 2 give 1, and 8 give 2. EndOffset
                // does the same for rows, using WidthValue and Spacing.
                int remainder = component.Code % component.Depth();
                if (remainder == 0)
                {
                    remainder = component.Depth();
                }

                component.SetStartOffset(remainder);

                remainder = component.WidthValue() % component.Spacing();
                if (remainder == 0)
                {
                    remainder = component.Spacing();
                }

                component.SetEndOffset(remainder);

                // Appends the component index once for each of its blocks in a unit. This writes
                // into the predictors array the scan already holds, which needs room for every
                // Precision entry.
                int blockCount = component.LengthValue();
                while (blockCount-- > 0)
                {
                    int[] predictors = scan.GetPredictors();
                    int position = jpegState.GetPrecision();
                    jpegState.SetPrecision(position + 1);
                    predictors[position] = scan.componentIds[i];
                }
            }
        }

        if (scan.GetQuantizer() == null)
        {
            scan.SetQuantizer(new ComponentDecoders(jpegState.GetCurrentScan().componentIds, jpegState.GetQuantizationTable()));
        }

        // In a statistics pass with capture, this scan's statistics strip is done here. Without
        // capture the pass is skipped by switching straight to Encoding, so the same
        // EncodeNextRows call goes on to encode.
        if (this.GetState() == EncodeState.CollectingStatistics)
        {
            // optimized Huffman codes required
            if (this.needsTableCapture)
            {
                scanState.EntropyTables = this.CollectEntropyTables();
            }
            else
            {
                this.SetState(EncodeState.Encoding);
            }
        }

        if (this.GetState() == EncodeState.Encoding && !this.scanHeadersWritten)
        {
            // Captured tables are merged into the frame's dictionary by Ti, replacing any entry
            // with the same key. All non-empty entries are then written to this scan's stream,
            // including tables merged by earlier scans.
            if (this.needsTableCapture && scanState.EntropyTables != null)
            {
                foreach (EntropyTable entropyTable in scanState.EntropyTables)
                {
                    jpegState.GetEntropyTables()[entropyTable.Ti] = entropyTable;
                }
            }

            foreach (EntropyTable huffmanTable in jpegState.GetEntropyTables().Values)
            {
                if (!huffmanTable.IsEmpty())
                {
                    EntropyTable.WriteDefinitions(this.scanBitWriters[jpegState.CurrentScanIndex].GetOutput(), new[] { huffmanTable });
                }
            }
        }
    }

    /// <summary>
    /// Copies the 8x8 block whose top-left sample is at absolute (x, y) from one channel buffer,
    /// subtracting optimizerOffset to land in the current strip. A block array whose length is not
    /// 64 throws ArgumentOutOfRangeException.
    /// </summary>
    private void CopyBlock(int channel, int x, int y, short[] block)
    {
        if (block.Length != 64)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522710779), string.Format(StringTable.GetString(1522710764), 64));
        }

        short[] source = this.GetComponentBlocks()[channel];
        int lineLength = this.frame.GetMaxComponents() * 8;
        int line = y;
        for (int i = 0; i < 8; i++)
        {
            int sourceOffset = (line * lineLength) + x - this.optimizerOffset;
            int targetOffset = i * 8;
            Array.Copy(source, sourceOffset, block, targetOffset, 8);
            line++;
        }
    }

    /// <summary>
    /// Appends one stream, writer and bit writer per scan, so the three lists stay aligned by scan
    /// index. ConfigureFrame calls it before creating the encoders that take these bit writers.
    /// </summary>
    private void CreateScanStreams(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StreamContainer streamContainer = new StreamContainer(new MemoryStream(65536));
            this.scanStreams.Add(streamContainer);
            BigEndianWriter3 writer = new BigEndianWriter3(streamContainer.Stream);
            this.scanWriters.Add(writer);
            BitWriter3 bitWriter = new BitWriter3(writer);
            this.scanBitWriters.Add(bitWriter);
        }
    }

    /// <summary>
    /// Progress of one scan within the current pass, kept across EncodeNextRows calls.
    /// </summary>
    internal sealed class ScanState
    {
        /// <summary>
        /// Samples of earlier strips, which GetBlocks subtracts to index the reused buffers.
        /// </summary>
        public int CoefficientOffset;

        /// <summary>
        /// Counted in block rows and compared with the image's block-row count to detect the end of
        /// the pass.
        /// </summary>
        public int RowsDone;

        /// <summary>
        /// Counted in MCU rows, bounded by mcuRowCount, and used as the row position of interleaved
        /// scans.
        /// </summary>
        public int BlockRowsDone;

        /// <summary>
        /// Tables captured in the statistics pass or passed to ConfigureFrame. During capture it is
        /// null until the scan's last statistics strip.
        /// </summary>
        public EntropyTable[] EntropyTables;

        public ScanState(EntropyTable[] entropyTables)
        {
            this.EntropyTables = entropyTables;
        }

        /// <summary>
        /// Clears progress only; EntropyTables are kept for the encoding pass.
        /// </summary>
        public void Reset()
        {
            this.CoefficientOffset = 0;
            this.RowsDone = 0;
            this.BlockRowsDone = 0;
        }
    }
}
