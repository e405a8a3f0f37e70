/*
 * Encodes a pixel list into a chunked bitstream on the output stream. EncodeImage checks the size,
 * builds the source picture and sets up the per-macroblock buffers. It then runs StatLoop's tuning
 * passes and EncodeFrame's final pass, codes alpha with ImageCompressor, and calls WriteOutput.
 * Each RunPass applies a LevelController quality through SetupQuality (segment quantizers, filter
 * strengths, matrices, segment-map probabilities) and measures size or PSNR over a block budget.
 * PredictionTables is shared by every stage: it holds packed token counts, coefficient
 * probabilities, a skip counter and level costs. The public getters and setters expose buffers to
 * the FrameCoder helpers built from this encoder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed class BlockEncoder : DisposableObject
{
    /// <summary>
    /// Chooses in CreateMacroblocks between a plain array and a PackedEntryList; it is also handed
    /// to GammaLut and ImageCompressor.
    /// </summary>
    readonly MemoryTracker memoryTracker;
    /// <summary>
    /// Filled by ImageCompressor.Encode in EncodeImage. The size goes into the alpha chunk header,
    /// and an odd size adds one padding byte.
    /// </summary>
    private byte[] alphaData;
    private long alphaDataSize;
    /// <summary>
    /// Segment 0's quantizer after SetupSegmentQuantizers; WriteQuantizers emits it as the 7-bit
    /// base value.
    /// </summary>
    private int baseQuantizer;
    private ArithmeticEncoder headerWriter;
    private int[] reservedTable;
    private int reservedValue;
    private EncoderOptions2 options;
    private bool rateControlEnabled;
    /// <summary>
    /// Deltas written by WriteQuantizers and added to each segment's quantizer in SetupMatrices.
    /// SetupSegmentQuantizers sets only the two chroma deltas; the three luma deltas stay zero.
    /// </summary>
    private int dcDeltaUv;
    private int acDeltaUv;
    private int dcDeltaY;
    private int dcDeltaY2;
    private int acDeltaY2;
    private bool hasAlpha;
    private int height;
    private int profile;
    /// <summary>
    /// Chosen by ConfigureMethod from the method level and used for every block in EncodeFrame's
    /// final pass.
    /// </summary>
    private EncodeMode encodeMode;
    private int[][] reservedMatrix;
    /// <summary>
    /// Row count is how many segments are in use. IsInterlaced tells whether the per-macroblock
    /// segment map is coded, and ColumnCount holds that map's estimated cost, which RunPass adds to
    /// its size total.
    /// </summary>
    private ScanState3 segmentHeader;
    private ulong[] distortionStats;
    private ulong totalDistortion;
    private Stream output;
    /// <summary>
    /// When true, EncodeImage skips EncodeFrame; ConfigureMethod sets it to false when Dither is
    /// off.
    /// </summary>
    private bool skipEncoding;
    private int width;
    private int encodingMethod;
    private int alphaLevel;
    private int brightness;
    private PredictionTables probabilities;
    private DecodingState sourcePicture;
    private QuantizerParams alphaParams;
    private int mbColumns;
    private int mbRows;
    private int topStride;
    private int partitionCount;
    private IList<DrawingState2> macroblocks;
    /// <summary>
    /// Grid with four entries per macroblock in each direction plus one leading column and row.
    /// Rows are topStride bytes long, so WriteModes reads the left neighbour at x - 1 and the upper
    /// one at x - topStride.
    /// </summary>
    private byte[] boundaryBuffer;
    private long[] partitionBytes;
    private byte[] chromaBoundary;
    private byte[] chromaScratch;
    private double[][] transformBuffers;
    private NativeCodec tokenSink;
    private Vp8Reconstructor modeStatistics;
    /// <summary>
    /// Derived from Noise in ConfigureMethod and halved by StatLoop when a pass result exceeds its
    /// limit. A zero value makes every StatLoop pass count as converged.
    /// </summary>
    private int targetBitrate;
    private ScanState[] segments;
    private ArithmeticEncoder[] partitionWriters;
    private int searchResult;

    /// <summary>
    /// Options start from FillMode3.None with Scale set to b. Scale only matters when flag value 2
    /// is set, where it shapes the value passed to GammaLut.
    /// </summary>
    public BlockEncoder(Stream a, float b, MemoryTracker c)
    {
        memoryTracker = c;
        options = new EncoderOptions2(FillMode3.None) { Scale = b };
        Initialize(a, options);
    }

    public int GetEncodingMethod()
    {
        return encodingMethod;
    }

    public void SetEncodingMethod(int a)
    {
        encodingMethod = a;
    }

    public int GetAlphaLevel()
    {
        return alphaLevel;
    }

    public void SetAlphaLevel(int a)
    {
        alphaLevel = a;
    }

    public int GetBrightness()
    {
        return brightness;
    }

    public void SetBrightness(int a)
    {
        brightness = a;
    }

    public PredictionTables GetProbabilities()
    {
        return probabilities;
    }

    public void SetProbabilities(PredictionTables a)
    {
        probabilities = a;
    }

    public DecodingState GetSourcePicture()
    {
        return sourcePicture;
    }

    private void SetSourcePicture(DecodingState a)
    {
        sourcePicture = a;
    }

    public QuantizerParams GetAlphaParams()
    {
        return alphaParams;
    }

    private void SetAlphaParams(QuantizerParams a)
    {
        alphaParams = a;
    }

    public int GetMbColumns()
    {
        return mbColumns;
    }

    public void SetMbColumns(int a)
    {
        mbColumns = a;
    }

    public int GetMbRows()
    {
        return mbRows;
    }

    public void SetMbRows(int a)
    {
        mbRows = a;
    }

    public int GetTopStride()
    {
        return topStride;
    }

    public void SetTopStride(int a)
    {
        topStride = a;
    }

    public int GetPartitionCount()
    {
        return partitionCount;
    }

    public void SetPartitionCount(int a)
    {
        partitionCount = a;
    }

    public IList<DrawingState2> GetMacroblocks()
    {
        return macroblocks;
    }

    private void SetMacroblocks(IList<DrawingState2> a)
    {
        macroblocks = a;
    }

    public byte[] GetBoundaryBuffer()
    {
        return boundaryBuffer;
    }

    public void SetBoundaryBuffer(byte[] a)
    {
        boundaryBuffer = a;
    }

    public long[] GetPartitionBytes()
    {
        return partitionBytes;
    }

    public void SetPartitionBytes(long[] a)
    {
        partitionBytes = a;
    }

    public byte[] GetChromaBoundary()
    {
        return chromaBoundary;
    }

    public void SetChromaBoundary(byte[] a)
    {
        chromaBoundary = a;
    }

    public byte[] GetChromaScratch()
    {
        return chromaScratch;
    }

    public void SetChromaScratch(byte[] a)
    {
        chromaScratch = a;
    }

    public double[][] GetTransformBuffers()
    {
        return transformBuffers;
    }

    private void SetTransformBuffers(double[][] a)
    {
        transformBuffers = a;
    }

    public NativeCodec GetTokenSink()
    {
        return tokenSink;
    }

    public void SetTokenSink(NativeCodec a)
    {
        tokenSink = a;
    }

    public Vp8Reconstructor GetModeStatistics()
    {
        return modeStatistics;
    }

    private void SetModeStatistics(Vp8Reconstructor a)
    {
        modeStatistics = a;
    }

    public int GetTargetBitrate()
    {
        return targetBitrate;
    }

    public void SetTargetBitrate(int a)
    {
        targetBitrate = a;
    }

    public int GetSpatialFilterLevel()
    {
        return options.Sharpness;
    }

    public ScanState[] GetSegments()
    {
        return segments;
    }

    private void SetSegments(ScanState[] a)
    {
        segments = a;
    }

    public ArithmeticEncoder[] GetPartitionWriters()
    {
        return partitionWriters;
    }

    private void SetPartitionWriters(ArithmeticEncoder[] a)
    {
        partitionWriters = a;
    }

    public int GetSearchResult()
    {
        return searchResult;
    }

    public void SetSearchResult(int a)
    {
        searchResult = a;
    }

    /// <summary>
    /// Pipeline order matters: InitializeEncoder must run before PatternEncoder and EncodeFrame,
    /// because they read the buffers, segments and probabilities it creates. WriteOutput needs both
    /// the partition writers and the alpha data in place. g controls whether WriteAlphaChunks emits
    /// the extra 10-byte chunk before the alpha data.
    /// </summary>
    public void EncodeImage(IList<int> a, int b, int c, bool g)
    {
        options.Validate();
        // Each dimension must lie in 1..16383; anything else throws before any state changes.
        if (b <= 0 || c <= 0 || c > 16383 || b > 16383)
        {
            throw new CompressorException(StringTable.GetString(1522766860));
        }

        width = b;
        height = c;
        // When dhde is set, only width and height are stored and nothing is encoded or written.
        if (options.dhde)
        {
            return;
        }

        // With flag value 4 set, the source picture is built with a zero parameter and the method
        // stops there; no encoding or output follows in that branch.
        if ((options.Flags & 4) != 0)
        {
            SetSourcePicture(GammaLut.ProcessBlock(a, b, c, 0f, memoryTracker));
            if (GetSourcePicture() == null)
            {
                throw new CompressorException(StringTable.GetString(1522767077));
            }
        }
        else
        {
            // With flag value 2 set, l = 1 - 0.5 * (Scale/100)^4. Scale 50 gives o = 0.5, q = 0.25
            // and l = 0.96875; Scale 100 gives 0.5. Otherwise l stays 0.
            float l = 0f;
            if ((options.Flags & 2) != 0)
            {
                float o = (float)(options.Scale / 100d);
                float q = o * o;
                l = 1f + (-0.5f * q * q);
            }

            SetSourcePicture(GammaLut.ProcessBlock(a, b, c, l, memoryTracker));
            if (GetSourcePicture() == null)
            {
                throw new CompressorException(StringTable.GetString(1522767077));
            }

            // This result is kept as hasAlpha. It decides whether WriteAlphaChunks writes anything
            // and whether ImageCompressor codes alpha.
            hasAlpha = GetSourcePicture().cqmq();
            InitializeEncoder();
            PatternEncoder.CompressImage(options, segmentHeader, this);
            if (!skipEncoding)
            {
                EncodeFrame();
            }

            ImageCompressor s = new ImageCompressor(options, GetSourcePicture(), memoryTracker);
            s.Encode(hasAlpha, out alphaDataSize, out alphaData);
            WriteOutput(g);
        }
    }

    public void EncodeImage(IList<int> a, int b, int c)
    {
        EncodeImage(a, b, c, true);
    }

    /// <summary>
    /// PredictorMode 0 or less passes a through unchanged. Modes 1-4 halve it and higher modes
    /// quarter it, and both are capped at 9 - mode; the result never drops below 1. Example: a = 20
    /// with mode 2 gives 10, capped to 7; with mode 6 it gives 5, capped to 3.
    /// </summary>
    public int ComputeLoopFilterLevel(int a)
    {
        int b;
        if (options.PredictorMode <= 0)
        {
            b = a;
        }
        else
        {
            b = options.PredictorMode > 4 ? a >> 2 : a >> 1;
            if (b > 9 - options.PredictorMode)
            {
                b = 9 - options.PredictorMode;
            }
        }

        if (b < 1)
        {
            b = 1;
        }

        return b;
    }

    /// <summary>
    /// Macroblocks are disposed only when the list implements IDisposable; a plain array is left to
    /// the garbage collector.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        IDisposable d = GetMacroblocks() as IDisposable;
        if (d != null)
        {
            d.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Estimated cost of coding b binary events with probability c, where a of them take the true
    /// branch: a * cost(true, c) + (b - a) * cost(false, c).
    /// </summary>
    private static int BranchCost(int a, int b, byte c)
    {
        return (a * BinaryHelpers2.GetTableValue(true, c)) + ((b - a) * BinaryHelpers2.GetTableValue(false, c));
    }

    /// <summary>
    /// Returns 255 when b is zero; otherwise (b - a) * 255 / b. Example: a = 30 and b = 120 gives
    /// 90 * 255 / 120 = 191.
    /// </summary>
    private static int ComputeSkipProbability(ulong a, ulong b)
    {
        return (int)(b != 0U ? ((b - a) * 255U / b) : 255);
    }

    /// <summary>
    /// Zero counts give 255; otherwise the result is 255 - a * 255 / b. Example: a = 10 and b = 40
    /// gives 255 - 63 = 192.
    /// </summary>
    private static int ComputeProbability(int a, int b)
    {
        if (a == 0)
        {
            return 255;
        }

        return 255 - (a * 255 / b);
    }

    /// <summary>
    /// Does nothing unless the tables are flagged ready, and it clears the flag at the end. Repeat
    /// calls therefore cost nothing until FinalizeTokenProbabilities marks a probability change.
    /// </summary>
    private static void UpdateLevelCosts(PredictionTables a)
    {
        if (!a.GetIsReady())
        {
            return;
        }

        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 8; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    byte[] of = a.GetCoefficientBytes()[j][i][k];
                    int[] sf = a.GetIntTableA()[j][i][k];
                    // Only contexts k > 0 pay the cost of the first branch (probability of[0]).
                    // Entry 0 is then the cost of the false branch at of[1], and entries 1..67 add
                    // the cost of the true branch at of[1] plus VariableLevelCost.
                    int x = k > 0 ? BinaryHelpers2.GetTableValue(true, of[0]) : 0;
                    int y = BinaryHelpers2.GetTableValue(true, of[1]) + x;
                    // Each cost is cut to 16 bits by the short cast before being stored.
                    sf[0] = (short)(BinaryHelpers2.GetTableValue(false, of[1]) + x);
                    for (int l = 1; l <= 67; l++)
                    {
                        sf[l] = (short)(y + VariableLevelCost(l, of));
                    }
                }
            }

            // Table B stores references to table A's rows, picked through fqf.bktq for each of 16
            // positions. Later writes into those rows therefore show through both tables.
            for (int j8 = 0; j8 < 16; j8++)
            {
                for (int k = 0; k < 3; k++)
                {
                    a.GetIntTableB()[j][j8][k] = a.GetIntTableA()[j][fqf.bktq[j8]][k];
                }
            }
        }

        a.SetIsReady(false);
    }

    /// <summary>
    /// Header modes follow the block order of a fresh FrameCoder. Each block writes, in order: an
    /// optional segment id, an optional skip flag, then either one whole-block value or sixteen 4x4
    /// values, and finally a size class.
    /// </summary>
    private void WriteModes()
    {
        FrameCoder a;
        int x;
        DrawingState2 j;
        a = new FrameCoder(this);
        do
        {
            j = GetMacroblocks()[a.GetRowIndex()];
            x = a.GetPixelIndex();
            // The segment id is coded only when the segment map is in use, with the three tree
            // probabilities from the scratch buffer.
            if (segmentHeader.GetIsInterlaced())
            {
                headerWriter.EncodeTwoBits(j.GetLineJoin(), GetProbabilities().GetScratchBuffer());
            }

            // The skip flag is written only when FinalizeSkipProbability found the skip
            // probability worth using.
            if (GetProbabilities().GetIsInitialized())
            {
                headerWriter.EncodeBit(j.GetEnabled(), GetProbabilities().GetFillValue());
            }

            // A nonzero SampleCount selects one whole-block code from boundary[x]. Otherwise all
            // four rows of four sub-block values are coded.
            if (headerWriter.EncodeBit(j.GetSampleCount() != 0, 145))
            {
                headerWriter.EncodeSegment(GetBoundaryBuffer()[x]);
            }
            else
            {
                // l starts at the row above the block. Each sub-block's table is picked by its
                // upper neighbour and by the value EncodeClass returned for its left neighbour.
                // After each row, l moves onto that row and x moves down one stride.
                int l = x - GetTopStride();
                for (int k = 0; k < 4; k++)
                {
                    int i = GetBoundaryBuffer()[x - 1];
                    for (int j_1 = 0; j_1 < 4; j_1++)
                    {
                        byte[] s = fqf.bkug[(int)GetBoundaryBuffer()[l + j_1]][i];
                        i = headerWriter.EncodeClass(GetBoundaryBuffer()[x + j_1], s);
                    }

                    l = x;
                    x += GetTopStride();
                }
            }

            headerWriter.EncodeSizeClass(j.GetSampleIndex());
        } while (a.AdvanceBlock());
    }

    /// <summary>
    /// Every partition except the last gets a 3-byte little-endian size. The 21-byte buffer holds
    /// the seven sizes needed for eight partitions, and a single partition writes nothing.
    /// </summary>
    private void WritePartitionSizes()
    {
        byte[] bytes = new byte[21];
        int i;
        for (i = 0; i < GetPartitionCount() - 1; i++)
        {
            long l = GetPartitionWriters()[i].GetByteCount();
            // Sizes of 2^24 bytes or more cannot fit in three bytes and throw.
            if (l >= 16777216L)
            {
                throw new CompressorException(StringTable.GetString(1522767067));
            }

            // Example: 70000 bytes (0x011170) is stored as 0x70, 0x11, 0x01.
            bytes[3 * i] = (byte)l;
            bytes[(3 * i) + 1] = (byte)(l >> 8);
            bytes[(3 * i) + 2] = (byte)(l >> 16);
        }

        output.Write(bytes, 0, 3 * i);
    }

    /// <summary>
    /// InitPartitions must create the writers before StatLoop tunes the quantizers and
    /// probabilities. The loop then codes every block with those settings, and PostLoopFinalize
    /// flushes the partitions. The method always returns true, and EncodeImage ignores the result.
    /// </summary>
    private bool EncodeFrame()
    {
        FrameCoder frameCoder;
        ModeSelector modeSelector;
        BlockState blockState;
        IInterruptMonitor iim = InterruptMonitor.ThreadLocalInstance;
        InitPartitions();
        StatLoop();
        frameCoder = new FrameCoder(this, 8);
        modeSelector = new ModeSelector(frameCoder);
        BlockEncoder3 blockEncoder = new BlockEncoder3(frameCoder);
        modeSelector.ResetCosts();
        blockState = new BlockState();
        do
        {
            if (iim != null && iim.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }

            // Coefficients are coded when Encode returns false or when skip flags are not written.
            // A block is left uncoded (flags reset) only when Encode returns true and skip flags
            // are in use.
            bool c = !GetProbabilities().GetIsInitialized();
            EncodeMode e = encodeMode;
            frameCoder.ccnq(null);
            blockState.Reset(false);
            if (!blockEncoder.Encode(blockState, e) || c)
            {
                CoefficientCoder.EncodeBlock(blockState, frameCoder);
            }
            else
            {
                frameCoder.ResetBlockFlags();
            }

            modeSelector.AccumulateCosts();
            frameCoder.EmitBlockPlanes(options.Reversible);
            frameCoder.ComputeLevel(20);
            frameCoder.SaveEdges();
        } while (frameCoder.AdvanceBlock());
        // Passing true makes PostLoopFinalize flush every partition writer and choose intra modes.
        return PostLoopFinalize(modeSelector, true);
    }

    /// <summary>
    /// Uses the CurrentIndex counter that RunPass raised for each block Encode returned true on,
    /// out of cols * rows macroblocks. Example: 100 macroblocks with 40 counted gives 60 * 255 /
    /// 100 = 153, which is below 250, so skip flags are used.
    /// </summary>
    private int FinalizeSkipProbability()
    {
        int i = GetMbColumns() * GetMbRows();
        int j = GetProbabilities().GetCurrentIndex();
        GetProbabilities().SetFillValue((byte)ComputeSkipProbability((ulong)j, (ulong)i));
        // Skip flags are written only when the probability is below 250.
        GetProbabilities().SetIsInitialized((GetProbabilities().GetFillValue() < 250));
        // The returned cost is 256, plus the flag cost and 2048 when flags are in use; RunPass
        // adds it to its size estimate.
        int x = 256;
        if (GetProbabilities().GetIsInitialized())
        {
            x += (j * BinaryHelpers2.GetTableValue(true, GetProbabilities().GetFillValue())) + ((i - j) * BinaryHelpers2.GetTableValue(false, GetProbabilities().GetFillValue()));
            x += 2048;
        }

        return x;
    }

    /// <summary>
    /// Decides for each of the 4*8*3*11 coefficient probabilities whether to keep the default from
    /// fqf.bksd or send the one measured from counts. It stores the choice and returns the total
    /// cost of the update flags plus sent values.
    /// </summary>
    private static int FinalizeTokenProbabilities(PredictionTables a)
    {
        bool b = false;
        int x = 0;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 11; l++)
                    {
                        long dx = a.GetLongTable()[i][j][k][l];
                        // Each packed entry holds one count in bits 0-15 and the total in bits
                        // 16-31.
                        long s = dx & 0xFFFF;
                        long x1 = (dx >> 16) & 0xFFFF;
                        int y = fqf.bksa[i][j][k][l];
                        int v = fqf.bksd[i][j][k][l];
                        int xx = ComputeProbability((int)s, (int)x1);
                        int actual = BranchCost((int)s, (int)x1, (byte)v) + BinaryHelpers2.GetTableValue(false, (byte)y);
                        int altadd = BranchCost((int)s, (int)x1, (byte)xx) + BinaryHelpers2.GetTableValue(true, (byte)y) + 2048;
                        // The measured probability is chosen only when its branch cost, plus the
                        // update flag and a fixed 2048, is below the default's cost plus the
                        // no-update flag.
                        bool alt = actual > altadd;
                        x += BinaryHelpers2.GetTableValue(alt, (byte)y);
                        if (alt)
                        {
                            a.GetCoefficientBytes()[i][j][k][l] = (byte)xx;
                            // The ready flag tracks whether any sent value differs from its
                            // default. UpdateLevelCosts only rebuilds costs when it is set.
                            b = b || xx != v;
                            x += 2048;
                        }
                        else
                        {
                            a.GetCoefficientBytes()[i][j][k][l] = (byte)v;
                        }
                    }
                }
            }
        }

        a.SetIsReady(b);
        return x;
    }

    /// <summary>
    /// Builds the header partition in a fresh writer: two zero bits, segment header, filter header,
    /// partition count, quantizers, one zero bit, probability table and per-block modes. It is
    /// flushed before WriteOutput reads its size, and the method always returns true.
    /// </summary>
    private bool WriteFrameHeader()
    {
        GetMbColumns();
        GetMbRows();
        headerWriter = new ArithmeticEncoder();
        headerWriter.GetBitCount();
        headerWriter.EncodeDirectBit(false);
        headerWriter.EncodeDirectBit(false);
        WriteSegmentHeader();
        WriteFilterHeader();
        // Partition counts 8, 4 and 2 are written as 3, 2 and 1 in two bits; any other count is
        // written as 0.
        headerWriter.EncodeBits(GetPartitionCount() == 8 ? 3 : GetPartitionCount() == 4 ? 2 : GetPartitionCount() == 2 ? 1 : 0, 2);
        WriteQuantizers();
        headerWriter.EncodeDirectBit(false);
        headerWriter.EncodeTable(GetProbabilities());
        headerWriter.GetBitCount();
        WriteModes();
        headerWriter.Flush();
        headerWriter.GetBitCount();
        return true;
    }

    /// <summary>
    /// Rounded 255 * a / (a + b), or 255 when both are zero. Example: a = 3 and b = 1 gives (765 +
    /// 2) / 4 = 191.
    /// </summary>
    private static byte GetProbability(int a, int b)
    {
        int c = a + b;
        return (byte)(c == 0 ? 255 : ((255 * a) + (c / 2)) / c);
    }

    /// <summary>
    /// a is a squared-error sum and b a sample count; either being zero gives 99. 65025 is 255
    /// squared. Example: b = 384 and a = 9600 gives 10 * log10(2601), about 34.2.
    /// </summary>
    private double GetPsnr(ulong a, ulong b)
    {
        if (a <= 0U || b <= 0U)
        {
            return 99.0;
        }

        return 10.0 * Math.Log10(65025.0 * b / a);
    }

    /// <summary>
    /// Level sets the encoding method, which maps to a mode: below 3 gives 0, 3-4 gives 1, 5 gives
    /// 2, and 6 or more gives 3.
    /// </summary>
    private void ConfigureMethod()
    {
        int r = 100 - options.Noise;
        SetEncodingMethod(options.Level);
        encodeMode = (EncodeMode)(GetEncodingMethod() < 6 ? (GetEncodingMethod() < 5 ? (GetEncodingMethod() < 3 ? 0 : 1) : 2) : 3);
        // Target = 65536 * r² / 10000 with r = 100 - Noise. Noise 0 gives 65536; Noise 50 gives
        // 16384.
        SetTargetBitrate(65536 * r * r / 10000);
        // Rate control turns on when either Offset or Tolerance is positive; StatLoop then uses
        // the controller's convergence test.
        rateControlEnabled = options.Offset > 0 || options.Tolerance > 0.0f;
        if (!options.Dither)
        {
            skipEncoding = false;
        }
    }

    /// <summary>
    /// Codes up to b blocks at the controller's current level without writing output and returns
    /// the accumulated XStep total plus the segment-map cost. Zero means the early stop at c == 0
    /// fired. It also feeds the controller either a size estimate or a PSNR.
    /// </summary>
    private ulong RunPass(EncodeMode a, int b, int c, LevelController d)
    {
        FrameCoder frameCoder;
        ulong j;
        IInterruptMonitor iim = InterruptMonitor.ThreadLocalInstance;
        frameCoder = new FrameCoder(this, 8);
        BlockEncoder3 blockEncoder = new BlockEncoder3(frameCoder);
        j = 0U;
        ulong l = 0U;
        ulong k = 0U;
        // Each block contributes 384 samples to the PSNR denominator.
        ulong i = (ulong)b * 384U;
        SetupQuality(d.Level());
        BlockState blockState = new BlockState();
        do
        {
            if (iim != null && iim.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }

            frameCoder.ccnq(null);
            blockState.Reset(false);
            // Blocks where Encode returns true raise the skip counter that FinalizeSkipProbability
            // reads.
            if (blockEncoder.Encode(blockState, a))
            {
                PredictionTables u;
                int r;
                u = GetProbabilities();
                r = u.GetCurrentIndex();
                u.SetCurrentIndex(r + 1);
            }

            CoefficientCoder.DecodeBlock(blockState, frameCoder);
            j += (ulong)(blockState.GetYStep() + blockState.GetXStep());
            l += (ulong)blockState.GetXStep();
            k += (ulong)blockState.GetXOffset();
            // Only c == 0 can trigger this early exit. StatLoop passes c = 0 when Window is 41 or
            // more.
            if (c == 0 && frameCoder.ComputeLevel(c) == 0)
            {
                return 0U;
            }

            frameCoder.SaveEdges();
            if (!frameCoder.AdvanceBlock())
            {
                break;
            }

            --b;
        } while (b > 0);

        // Adding ColumnCount here charges the segment-map cost to every pass.
        l += (ulong)segmentHeader.GetColumnCount();
        if (d.IsEnabled())
        {
            j += (ulong)FinalizeSkipProbability();
            j += (ulong)FinalizeTokenProbabilities(GetProbabilities());
            // Shift binds looser than addition, so this is ((j + l + 1024) >> 11) + 30. Example: j
            // + l = 40960 gives 20 + 30 = 50.
            j = (j + l + 1024U >> 11) + 30U;
            d.SetInput(j);
        }
        else
        {
            // Without the size estimate, the controller receives the PSNR of the block errors.
            d.SetInput(GetPsnr(k, i));
        }

        return l;
    }

    /// <summary>
    /// When b is true, all partition writers are flushed before intra modes are chosen. When b is
    /// false, nothing happens and false is returned.
    /// </summary>
    private bool PostLoopFinalize(ModeSelector a, bool b)
    {
        if (b)
        {
            for (int i = 0; i < GetPartitionCount(); i++)
            {
                GetPartitionWriters()[i].Flush();
                b = true;
            }
        }

        if (b)
        {
            a.ChooseIntraModes();
        }

        return b;
    }

    /// <summary>
    /// Each of the partitionCount slots gets a new empty writer. Slots beyond that count in the
    /// 8-entry array stay as they were.
    /// </summary>
    private void InitPartitions()
    {
        int b = fqf.bktn[baseQuantizer >> 4];
        _ = GetMbColumns() * GetMbRows() * b / GetPartitionCount();
        for (int i = 0; i < GetPartitionCount(); i++)
        {
            GetPartitionWriters()[i] = new ArithmeticEncoder();
        }
    }

    /// <summary>
    /// Buffers are sized from the macroblock grid before ConfigureMethod, the probability tables
    /// and the headers are set up. ResetBoundary runs last because it writes into the boundary and
    /// partition-byte arrays allocated here.
    /// </summary>
    private void InitializeEncoder()
    {
        bool b = options.Sharpness > 0 || options.OptimizeHuffman;
        SetPartitionWriters(new ArithmeticEncoder[8]);
        SetModeStatistics(new Vp8Reconstructor());
        SetSegments(new ScanState[4]);
        MathUtils.FillArray<ScanState>(GetSegments(), null, true);
        distortionStats = new ulong[4];
        // Channel is a power-of-two exponent: 0 gives 1 partition and 3 gives 8, the size of the
        // writer array.
        SetPartitionCount(1 << options.Channel);
        // Dimensions round up to whole 16-pixel macroblocks. For width 100, (100 + 15) >> 4 = 7
        // columns, which gives a top stride of 29.
        SetMbColumns((width + 15) >> 4);
        SetMbRows((height + 15) >> 4);
        int j = GetMbColumns() * 16;
        SetTopStride((4 * GetMbColumns()) + 1);
        int i = (4 * GetMbRows()) + 1;
        // The list holds one macroblock more per row than there are columns; loops in this class
        // walk only the first cols * rows entries.
        SetMacroblocks(CreateMacroblocks((GetMbColumns() + 1) * GetMbRows()));
        SetBoundaryBuffer(new byte[GetTopStride() * i]);
        SetPartitionBytes(new long[GetMbColumns() + 1]);
        if (options.OptimizeHuffman)
        {
            SetTransformBuffers(new double[4][]);
            for (int k = 0; k < GetTransformBuffers().Length; k++)
            {
                GetTransformBuffers()[k] = new double[64];
            }
        }

        SetChromaBoundary(new byte[2 * j]);
        SetChromaScratch(new byte[j]);
        // Profile is 2 when neither Sharpness nor OptimizeHuffman is set. Otherwise it is 0 if
        // UseMedian is set and 1 if not. WriteFrameHeaderBytes packs it into the first byte.
        profile = !b ? 2 : !options.UseMedian ? 1 : 0;
        SetSearchResult(0);
        ConfigureMethod();
        SetTokenSink(new NativeCodec());
        SetProbabilities(new PredictionTables());
        InitSegmentHeader();
        InitFilterHeader();
        ResetBoundary();
    }

    /// <summary>
    /// A limited tracker always gets the packed list. Otherwise a plain array is tried first, and
    /// the packed list is used if that allocation throws OutOfMemoryException.
    /// </summary>
    private IList<DrawingState2> CreateMacroblocks(int a)
    {
        if (memoryTracker.IsLimited())
        {
            return new PackedEntryList(a, memoryTracker);
        }

        try
        {
            DrawingState2[] c = new DrawingState2[a];
            MathUtils.FillArray<DrawingState2>(c, null, true);
            return c;
        }
        catch (OutOfMemoryException)
        {
            return new PackedEntryList(a, memoryTracker);
        }
    }

    /// <summary>
    /// Writes a flag, a 6-bit value and a 3-bit value. Further fields follow only when cabc() is
    /// nonzero: the same test again, four zero bits, cabc() as signed 6 bits, and three zero bits.
    /// </summary>
    private void WriteFilterHeader()
    {
        bool a = GetAlphaParams().cabc() != 0;
        headerWriter.EncodeDirectBit(GetAlphaParams().caaw());
        headerWriter.EncodeBits(GetAlphaParams().caay(), 6);
        headerWriter.EncodeBits(GetAlphaParams().caba(), 3);
        if (!headerWriter.EncodeDirectBit(a))
        {
            return;
        }

        bool b = GetAlphaParams().cabc() != 0;
        if (headerWriter.EncodeDirectBit(b))
        {
            headerWriter.EncodeBits(0, 4);
            headerWriter.EncodeSignedValue(GetAlphaParams().cabc(), 6);
            headerWriter.EncodeBits(0, 3);
        }
    }

    /// <summary>
    /// The base quantizer takes 7 bits; each delta is signed in 4 bits, in the order dcY, dcY2,
    /// acY2, dcUv, acUv.
    /// </summary>
    private void WriteQuantizers()
    {
        headerWriter.EncodeBits(baseQuantizer, 7);
        headerWriter.EncodeSignedValue(dcDeltaY, 4);
        headerWriter.EncodeSignedValue(dcDeltaY2, 4);
        headerWriter.EncodeSignedValue(acDeltaY2, 4);
        headerWriter.EncodeSignedValue(dcDeltaUv, 4);
        headerWriter.EncodeSignedValue(acDeltaUv, 4);
    }

    /// <summary>
    /// A single segment writes just one false bit. Otherwise it writes the map flag, two true
    /// flags, four signed 7-bit quantizers and four signed 6-bit filter levels. When the map is on,
    /// each of the three tree probabilities is sent only if it is not 255.
    /// </summary>
    private void WriteSegmentHeader()
    {
        int i;
        if (!headerWriter.EncodeDirectBit(segmentHeader.GetRowCount() > 1))
        {
            return;
        }

        headerWriter.EncodeDirectBit(segmentHeader.GetIsInterlaced());
        if (headerWriter.EncodeDirectBit(true))
        {
            headerWriter.EncodeDirectBit(true);
            for (i = 0; i < 4; i++)
            {
                headerWriter.EncodeSignedValue(GetSegments()[i].GetBlockSize(), 7);
            }

            for (i = 0; i < 4; i++)
            {
                headerWriter.EncodeSignedValue(GetSegments()[i].GetQuality(), 6);
            }
        }

        if (!segmentHeader.GetIsInterlaced())
        {
            return;
        }

        for (i = 0; i < 3; i++)
        {
            if (headerWriter.EncodeDirectBit(GetProbabilities().GetScratchBuffer()[i] != 255))
            {
                headerWriter.EncodeBits(GetProbabilities().GetScratchBuffer()[i], 8);
            }
        }
    }

    /// <summary>
    /// Maps quality 0..1 to a base for the per-segment power in SetupSegmentQuantizers. Below 0.75
    /// it uses (2a/3)^(1/3), otherwise (2a - 1)^(1/3); both branches give about 0.794 at 0.75.
    /// Example: 0.5 gives about 0.693.
    /// </summary>
    private double QualityToCompression(double a)
    {
        return Math.Pow(a < 0.75 ? a * (2.0 / 3.0) : (2.0 * a) - 1.0, 1.0 / 3.0);
    }

    private double QualityToJpegCompression(double a, double b)
    {
        // The exponent falls linearly from 0.9 at b = 0.3 to 0.4 at b = 0.85 (0.909… is 1/1.1) and
        // stays at those values outside the range.
        double c = b > 0.85 ? 0.4 : b < 0.3 ? 0.9 : 0.9 - (0.9090909090909091 * (b - 0.3));
        return Math.Pow(a, c);
    }

    /// <summary>
    /// With stride s, this clears index s-1 and the first 4 * mbColumns entries of row 1, then
    /// column 1 of the first 4 * mbRows rows. For 7 columns (s = 29) that is indices 28..56 and 1,
    /// 30, 59, and so on.
    /// </summary>
    private void ResetBoundary()
    {
        int v = GetTopStride() + 1;
        int i = v - 1;
        int j = v - GetTopStride();
        for (int k = -1; k < (4 * GetMbColumns()); k++)
        {
            GetBoundaryBuffer()[i + k] = 0;
        }

        for (int k = 0; k < (4 * GetMbRows()); k++)
        {
            GetBoundaryBuffer()[j + (k * GetTopStride())] = 0;
        }

        GetPartitionBytes()[0] = 0L;
    }

    private void InitFilterHeader()
    {
        QuantizerParams a = new QuantizerParams();
        a.caax(true);
        a.caaz(0);
        a.cabb(0);
        a.cabd(0);
        SetAlphaParams(a);
    }

    /// <summary>
    /// Stages sets the starting segment count. SimplifySegments may later lower it, and
    /// SetupSegmentProbabilities overwrites the map flag and cost.
    /// </summary>
    private void InitSegmentHeader()
    {
        segmentHeader = new ScanState3();
        segmentHeader.SetRowCount(options.Stages);
        segmentHeader.SetColumnCount(0);
        segmentHeader.SetIsInterlaced(segmentHeader.GetRowCount() > 1);
    }

    private void ResetStats()
    {
        distortionStats[0] = 0U;
        distortionStats[1] = 0U;
        distortionStats[2] = 0U;
        totalDistortion = 0U;
    }

    /// <summary>
    /// Level costs are rebuilt only if the probabilities changed, and the skip counter restarts at
    /// zero for the next pass.
    /// </summary>
    private void ResetTokenStatistics()
    {
        PredictionTables a = GetProbabilities();
        UpdateLevelCosts(a);
        a.SetCurrentIndex(0);
    }

    /// <summary>
    /// Zeroes every packed count so the tuning passes in StatLoop start from empty statistics.
    /// </summary>
    private void ClearTokenStatistics()
    {
        for (int i = 0; i < GetProbabilities().GetLongTable().Length; i++)
        {
            for (int j = 0; j < GetProbabilities().GetLongTable()[i].Length; j++)
            {
                for (int k = 0; k < GetProbabilities().GetLongTable()[i][j].Length; k++)
                {
                    MathUtils.FillArray<long>(GetProbabilities().GetLongTable()[i][j][k], 0L);
                }
            }
        }
    }

    /// <summary>
    /// Segments with equal quantizer and filter level are merged by SimplifySegments.
    /// </summary>
    private static bool SegmentsEqual(ScanState a, ScanState b)
    {
        return a.GetBlockSize() == b.GetBlockSize() && a.GetQuality() == b.GetQuality();
    }

    /// <summary>
    /// Quality is clamped to 0..100. Quantizers and filter levels must come before the segment
    /// probabilities, because SimplifySegments may renumber macroblock segment ids before they are
    /// counted.
    /// </summary>
    private void SetupQuality(double a)
    {
        a = MathUtils.Clamp(a, 0.0, 100.0);
        SetupSegmentQuantizers(a);
        SetupSegmentProbabilities();
        ResetTokenStatistics();
        ResetStats();
    }

    private void SetupSegmentQuantizers(double a)
    {
        int j;
        int m;
        int g;
        int l = segmentHeader.GetRowCount();
        int y;
        // b scales each segment's SampleRate. Strength 50 gives b = 0.9 * 0.5 / 128, about
        // 0.00352.
        double b = 0.9 * options.Strength / 100.0 / 128.0;
        double c = a / 100.0;
        double k = options.Progressive ? QualityToJpegCompression(c, GetAlphaLevel() / 255.0) : QualityToCompression(c);
        for (j = 0; j < l; j++)
        {
            // The exponent s = 1 - b * SampleRate makes segments with a higher SampleRate get a
            // lower quantizer. Example: quality 75 gives k ≈ 0.794. SampleRate 0 gives (int)(127 *
            // 0.206) = 26; SampleRate 64 gives s ≈ 0.775, w ≈ 0.836 and a quantizer of 20.
            double s = 1.0 - (b * GetSegments()[j].GetSampleRate());
            double w = Math.Pow(k, s);
            int dx = (int)(127.0 * (1.0 - w));
            GetSegments()[j].SetBlockSize(MathUtils.Clamp(dx, 0, 127));
        }

        baseQuantizer = GetSegments()[0].GetBlockSize();
        // Unused segment slots copy the base quantizer so later table lookups stay in range.
        for (g = l; g < 4; g++)
        {
            GetSegments()[g].SetBlockSize(baseQuantizer);
        }

        // The chroma AC delta follows Brightness scaled by Strength and is clamped to -4..6.
        // Example: Brightness 134 and Strength 50 give 10, then 5. The chroma DC delta is -4 *
        // Strength / 100, clamped to -15..15, so -2 here.
        m = ((GetBrightness() - 64) * 10) / 70;
        m = (m * options.Strength) / 100;
        m = MathUtils.Clamp(m, -4, 6);
        y = (-4 * options.Strength) / 100;
        y = MathUtils.Clamp(y, -15, 15);
        dcDeltaY = 0;
        dcDeltaY2 = 0;
        acDeltaY2 = 0;
        dcDeltaUv = y;
        acDeltaUv = m;
        SetupFilterStrength();
        if (l > 1)
        {
            SimplifySegments();
        }

        SetupMatrices();
    }

    /// <summary>
    /// Counts macroblocks per segment id. For more than one segment, it derives three tree
    /// probabilities and the total cost of coding every id with them.
    /// </summary>
    private void SetupSegmentProbabilities()
    {
        int[] a = new int[4];
        for (int i = 0; i < GetMbColumns() * GetMbRows(); i++)
        {
            DrawingState2 b = GetMacroblocks()[i];
            a[(int)b.GetLineJoin()]++;
        }

        if (segmentHeader.GetRowCount() > 1)
        {
            byte[] g = GetProbabilities().GetScratchBuffer();
            // g0 splits ids {0,1} from {2,3}, g1 splits 0 from 1, and g2 splits 2 from 3. Example:
            // counts [3,1,0,0] give g0 = 255, g1 = 191 and g2 = 255.
            g[0] = GetProbability(a[0] + a[1], a[2] + a[3]);
            g[1] = GetProbability(a[0], a[1]);
            g[2] = GetProbability(a[2], a[3]);
            // The map is coded only if some split is not 255. With all ids in a single group,
            // every value is 255 and the map is dropped.
            segmentHeader.SetIsInterlaced(g[0] != 255 || g[1] != 255 || g[2] != 255);
            segmentHeader.SetColumnCount((a[0] * (BinaryHelpers2.GetTableValue(false, g[0]) + BinaryHelpers2.GetTableValue(false, g[1]))) + (a[1] * (BinaryHelpers2.GetTableValue(false, g[0]) + BinaryHelpers2.GetTableValue(true, g[1]))) + (a[2] * (BinaryHelpers2.GetTableValue(true, g[0]) + BinaryHelpers2.GetTableValue(false, g[2]))) + (a[3] * (BinaryHelpers2.GetTableValue(true, g[0]) + BinaryHelpers2.GetTableValue(true, g[2]))));
            return;
        }

        segmentHeader.SetIsInterlaced(false);
        segmentHeader.SetColumnCount(0);
    }

    /// <summary>
    /// Each segment's filter level is LookupRate(...) * 5 * Sharpness / (256 + ChannelCount).
    /// Values below 2 become 0 and values above 63 are capped. Sharpness 0 therefore gives level 0
    /// everywhere.
    /// </summary>
    private void SetupFilterStrength()
    {
        int i;
        int k;
        int j;
        int l = 5 * options.Sharpness;
        for (i = 0; i < 4; i++)
        {
            ScanState a = GetSegments()[i];
            j = fqf.bkry[MathUtils.Clamp(a.GetBlockSize(), 0, 127)] >> 2;
            k = ModeSelector.LookupRate(GetAlphaParams().caba(), j) * l / (256 + a.GetChannelCount());
            a.SetQuality(k < 2 ? 0 : (k > 63 ? 63 : k));
        }

        // The frame-level filter fields take segment 0's level, the inverse of UseMedian and
        // PredictorMode.
        GetAlphaParams().caaz((byte)GetSegments()[0].GetQuality());
        GetAlphaParams().caax(!options.UseMedian);
        GetAlphaParams().cabb((byte)options.PredictorMode);
    }

    /// <summary>
    /// Fills each active segment's three quantizer tables from the fqf lookups, indexed by the
    /// clamped quantizer plus its delta. It then derives the per-segment weights from the first
    /// value of each table.
    /// </summary>
    private void SetupMatrices()
    {
        int a = GetEncodingMethod() >= 4 ? options.Strength : 0;
        int c = segmentHeader.GetRowCount();
        for (int b = 0; b < c; b++)
        {
            ScanState g = GetSegments()[b];
            int l = g.GetBlockSize();
            g.GetPrimaryTable().cbdh()[0] = fqf.bkrx[MathUtils.Clamp(l + dcDeltaY, 0, 127)];
            g.GetPrimaryTable().cbdh()[1] = fqf.bkry[MathUtils.Clamp(l, 0, 127)];
            // The first AC-table entry is doubled after the lookup.
            g.GetAcTable().cbdh()[0] = (short)(fqf.bkrx[MathUtils.Clamp(l + dcDeltaY2, 0, 127)] * 2);
            g.GetAcTable().cbdh()[1] = fqf.bkrz[MathUtils.Clamp(l + acDeltaY2, 0, 127)];
            g.GetDcTable().cbdh()[0] = fqf.bkrx[MathUtils.Clamp(l + dcDeltaUv, 0, 117)];
            g.GetDcTable().cbdh()[1] = fqf.bkry[MathUtils.Clamp(l + acDeltaUv, 0, 127)];
            int j = g.GetPrimaryTable().cbdr(0);
            int i = g.GetAcTable().cbdr(1);
            int k = g.GetDcTable().cbdr(2);
            // Example: j = 10 gives 300 >> 7 = 2 here, StartSpectral 0 and McuHeight 87. i = 20
            // gives 1200 and McuWidth 100. k = 8 gives Precision 3 and ScanCount 128.
            g.SetMaxSamplingV(3 * j * j >> 7);
            g.SetMaxSamplingH(3 * i * i);
            g.SetPrecision(3 * k * k >> 6);
            g.SetStartSpectral(j * j >> 7);
            g.SetMcuHeight(7 * j * j >> 3);
            g.SetMcuWidth(i * i >> 2);
            g.SetScanCount(k * k << 1);
            g.SetSuccessiveApprox(a * j >> 5);
            g.SetComponentCount(10 * g.GetPrimaryTable().cbdh()[0]);
            g.SetRestartInterval(0);
        }
    }

    /// <summary>
    /// Merges segments whose quantizer and filter level match. Distinct ones move to the front, n
    /// records each old index's new index, and macroblock ids are remapped. Example: [A,B,A,C]
    /// becomes [A,B,C,C], with n = {0,1,0,2} and the count set to 3.
    /// </summary>
    private void SimplifySegments()
    {
        int[] n = new int[4] { 0, 1, 2, 3 };
        int l = segmentHeader.GetRowCount();
        int i = 1;
        for (int j = 1; j < l; j++)
        {
            ScanState a = GetSegments()[j];
            bool b = false;
            int g;
            for (g = 0; g < i; g++)
            {
                ScanState k = GetSegments()[g];
                if (SegmentsEqual(a, k))
                {
                    b = true;
                    break;
                }
            }

            // When no match is found, the search ends at g == i, which is the slot the segment is
            // about to move into.
            n[j] = g;
            if (!b)
            {
                if (i != j)
                {
                    ScanState t = GetSegments()[i];
                    GetSegments()[i] = GetSegments()[j];
                    GetSegments()[j] = t;
                }

                i++;
            }
        }

        // Remapping and count changes happen only when some segment was merged. Trailing slots
        // copy the last distinct segment's values.
        if (i < l)
        {
            int m = GetMbColumns() * GetMbRows();
            while (m-- > 0)
            {
                GetMacroblocks()[m].SetLineJoin((byte)n[GetMacroblocks()[m].GetLineJoin()]);
            }

            segmentHeader.SetRowCount(i);
            m = i;
            while (m < l)
            {
                GetSegments()[m].SetBlockSize(GetSegments()[i - 1].GetBlockSize());
                GetSegments()[m].SetQuality(GetSegments()[i - 1].GetQuality());
                ++m;
            }
        }
    }

    /// <summary>
    /// Runs up to Window tuning passes through RunPass with a shared LevelController. It stops on
    /// convergence, on the last pass or on a zero result. Afterwards the probabilities are fixed
    /// and level costs rebuilt for EncodeFrame.
    /// </summary>
    private int StatLoop()
    {
        bool o = (GetEncodingMethod() == 0 || GetEncodingMethod() == 3) && !rateControlEnabled;
        int a = options.Window;
        int b;
        LevelController c;
        ulong g;
        // c is 20 / Window rounded to nearest, and RunPass uses it. Window 6 gives (20 + 3) / 6 =
        // 3.
        int l = (20 + (a / 2)) / a;
        GetSearchResult();
        EncodeMode mode = (EncodeMode)(GetEncodingMethod() >= 3 || rateControlEnabled ? 1 : 0);
        b = GetMbColumns() * GetMbRows();
        c = new LevelController();
        c.Initialize(options);
        ClearTokenStatistics();
        // Methods 0 and 3 without rate control test fewer blocks. Method 3 uses half the
        // macroblocks (100 if there are 200 or fewer); method 0 uses a quarter (50 if there are
        // 200 or fewer).
        if (o)
        {
            if (GetEncodingMethod() == 3)
            {
                b = (b > 200) ? (b >> 1) : 100;
            }
            else
            {
                b = (b > 200) ? (b >> 2) : 50;
            }
        }

        while (a-- > 0)
        {
            // Convergence is judged before the pass, so the pass that follows a settled controller
            // is the last one.
            bool n = Math.Abs(c.Velocity()) <= 0.4 || a == 0 || GetTargetBitrate() == 0;
            g = RunPass(mode, b, l, c);
            if (g == 0)
            {
                return 0;
            }

            // An oversized result does not use up a pass: the counter goes back up and the target
            // halves. Example: 65536 becomes 32768.
            if (GetTargetBitrate() > 0 && g > 1069547520UL)
            {
                ++a;
                SetTargetBitrate(GetTargetBitrate() >> 1);
            }
            else
            {
                if (n)
                {
                    break;
                }

                if (rateControlEnabled)
                {
                    c.Update();
                    if (Math.Abs(c.Velocity()) <= 0.4)
                    {
                        break;
                    }
                }
            }
        }

        // With rate control on and the controller enabled, RunPass has already finalized the
        // probabilities in its last pass.
        if (!rateControlEnabled || !c.IsEnabled())
        {
            FinalizeSkipProbability();
            FinalizeTokenProbabilities(GetProbabilities());
        }

        UpdateLevelCosts(GetProbabilities());
        return GetSearchResult();
    }

    /// <summary>
    /// Walks the set bits of mask c from bit 0, reading probabilities from b[2] onward. Example: c
    /// = 0b101 and x = 0b001 give cost(true, b[2]) + cost(false, b[4]). a must be at least 1.
    /// </summary>
    private static int VariableLevelCost(int a, byte[] b)
    {
        int c = fqf.bkud[a - 1][0];
        int x = fqf.bkud[a - 1][1];
        int l = 0;
        int k = 2;
        while (c != 0)
        {
            if ((c & 1) != 0)
            {
                l += BinaryHelpers2.GetTableValue((x & 1) != 0, b[k]);
            }

            x >>= 1;
            c >>= 1;
            ++k;
        }

        return l;
    }

    private void Initialize(Stream a, EncoderOptions2 b)
    {
        output = a;
        options = b;
    }

    /// <summary>
    /// Writes the frame header first so its byte count is known. The chunk size counts 10 fixed
    /// header bytes, the header partition, 3 bytes per extra partition and all partition data.
    /// Example: header 40 with partitions 1000 and 501 gives 1554. The method always returns 1.
    /// </summary>
    private int WriteOutput(bool a)
    {
        WriteFrameHeader();
        long b = (10 + headerWriter.GetByteCount()) + (3 * (GetPartitionCount() - 1));
        for (int i = 0; i < GetPartitionCount(); i++)
        {
            b += GetPartitionWriters()[i].GetByteCount();
        }

        // An odd total is rounded up to even, and the matching zero byte is written after the last
        // partition.
        long l = b & 1;
        b += l;
        // Alpha chunks, if any, come before the main tag and size.
        WriteAlphaChunks(a);
        output.Write(BinaryHelpers2.ToBigEndianBytes(1448097824), 0, 4);
        output.Write(BinaryHelpers2.ToLittleEndianBytes((int)b), 0, 4);
        byte[] c = headerWriter.ToByteArray();
        WriteFrameHeaderBytes(c.Length);
        output.Write(c, 0, c.Length);
        WritePartitionSizes();
        // Empty partitions add no bytes.
        for (int i = 0; i < GetPartitionCount(); i++)
        {
            byte[] g = GetPartitionWriters()[i].ToByteArray();
            int j = g.Length;
            if (j == 0)
            {
                continue;
            }

            output.Write(g, 0, j);
        }

        if (l != 0)
        {
            output.Write(new byte[1], 0, 1);
        }

        return 1;
    }

    /// <summary>
    /// Writes nothing when the picture has no alpha. When a is true, a 10-byte chunk comes first: a
    /// 4-byte value of 16, then current row minus 1 and current column minus 1 as 3 bytes each. The
    /// alpha chunk follows, padded to an even length.
    /// </summary>
    private void WriteAlphaChunks(bool a)
    {
        if (!hasAlpha)
        {
            return;
        }

        int g = 16;
        if (a)
        {
            output.Write(BinaryHelpers2.ToBigEndianBytes(1448097880), 0, 4);
            output.Write(BinaryHelpers2.ToLittleEndianBytes(10), 0, 4);
            output.Write(BinaryHelpers2.ToLittleEndianBytes(g), 0, 4);
            output.Write(BinaryHelpers2.ToLittleEndianBytes(GetSourcePicture().GetCurrentRow() - 1), 0, 3);
            output.Write(BinaryHelpers2.ToLittleEndianBytes(GetSourcePicture().GetCurrentColumn() - 1), 0, 3);
        }

        output.Write(BinaryHelpers2.ToBigEndianBytes(1095520328), 0, 4);
        output.Write(BinaryHelpers2.ToLittleEndianBytes((int)alphaDataSize), 0, 4);
        output.Write(alphaData, 0, alphaData.Length);
        if ((alphaDataSize & 1) != 0)
        {
            output.Write(new byte[1], 0, 1);
        }
    }

    /// <summary>
    /// Byte 0-2 pack profile &lt;&lt; 1, bit 4 set and the header length from bit 5 upward.
    /// Example: profile 2 and length 40 give 1300, written as 0x14, 0x05, 0x00. Three fixed bytes
    /// follow, then the current row and column as 16-bit little-endian values.
    /// </summary>
    private void WriteFrameHeaderBytes(long a)
    {
        byte[] b = new byte[10];
        long c = (profile << 1) | 16 | (a << 5);
        b[0] = (byte)c;
        b[1] = (byte)(c >> 8);
        b[2] = (byte)(c >> 16);
        b[3] = 157;
        b[4] = 1;
        b[5] = 42;
        b[6] = (byte)GetSourcePicture().GetCurrentRow();
        b[7] = (byte)(GetSourcePicture().GetCurrentRow() >> 8);
        b[8] = (byte)GetSourcePicture().GetCurrentColumn();
        b[9] = (byte)(GetSourcePicture().GetCurrentColumn() >> 8);
        output.Write(b, 0, b.Length);
    }
}
