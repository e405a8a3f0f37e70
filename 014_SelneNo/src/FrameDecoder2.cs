/*
 * Decodes one block-coded lossy image frame from a bit stream into a frame buffer, working in
 * 16x16 macroblocks with 8x8 chroma. The Read* methods fill the segmentation, quantizer,
 * filter-delta, probability and partition state from the header decoder, and they must run before
 * DecodeFrame reaches DecodeRows, which reads that state. DecodeRows runs one macroblock row at a
 * time: DecodeMacroblockRow decodes each macroblock's modes, reads residual tokens from that row's
 * partition decoder, predicts, adds residuals and stores per-column filter parameters, and
 * FilterMacroblockRow then filters the finished row. Motion vector limits, left and above context
 * arrays and the codecTables scratch are shared by these steps, and each row or column step shifts
 * or resets them.
 */
using System;
using System.Collections.Generic;

using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed partial class FrameDecoder2 : IDisposable
{
    /// <summary>
    /// The collaborators and the current decoding state are created before Initialize runs, so
    /// Initialize can use them.
    /// </summary>
    public FrameDecoder2(BitStreamReader3 reader, WebpFileInfo fileInfo, MemoryTracker tracker)
    {
        memoryTracker = tracker;
        reconstructor = new Vp8Reconstructor();
        currentFrame = new DecodingState(tracker);
        Initialize(fileInfo, reader);
    }

    /// <summary>
    /// One arithmetic decoder per token partition; ReadPartitions fills the first partitionCount
    /// slots, and 8 is the most the 2-bit partition count can ask for.
    /// </summary>
    private readonly ArithmeticDecoder[] partitionDecoders = new ArithmeticDecoder[8];

    private readonly QuantizerParams quantizerParams = new QuantizerParams();

    /// <summary>
    /// Slot 0 holds the frame being produced; slots 1 to 3 are the reference frames that a non-key
    /// frame requires.
    /// </summary>
    private readonly DecodingState[] referenceFrames = new DecodingState[4];

    /// <summary>
    /// Pool of five frame buffers; FindFreeBuffer hands out one that no reference slot points to.
    /// </summary>
    private readonly DecodingState[] frameBuffers = new DecodingState[5];

    /// <summary>
    /// Four sub-block modes from the macroblock to the left, one per 4x4 row, used as context when
    /// key-frame sub-block modes are decoded.
    /// </summary>
    private readonly byte[] leftSubModes = new byte[4];

    private readonly ChunkState filterDeltas = new ChunkState();

    /// <summary>
    /// References used for the current frame: slot 0 is the current state, slot 1 is the last
    /// frame, slot 2 the golden frame and slot 3 the alternate frame, after the copy flags are
    /// applied.
    /// </summary>
    private readonly DecodingState[] activeReferences = new DecodingState[4];

    private readonly LzmaState[] probabilities = new LzmaState[2];

    private readonly QuantizerSet[] segmentQuantizers = new QuantizerSet[4];

    /// <summary>
    /// Number of inter macroblocks per reference kind (index = reference level - 1), counted while
    /// headers are decoded and checked by ClearReferenceRegion.
    /// </summary>
    private readonly int[] referenceCounts = new int[3];

    private readonly ScanState3 segmentation = new ScanState3();

    /// <summary>
    /// Sign bias per reference level; a neighbour vector from a reference with a different bias is
    /// negated before it is counted.
    /// </summary>
    private readonly sbyte[] signBias = new sbyte[4];

    /// <summary>
    /// Upper motion vector limit. It moves by 64 per macroblock step, so at every macroblock it is
    /// measured from that macroblock's own position.
    /// </summary>
    private MotionVector vectorMax = MotionVector.Zero();

    private MotionVector vectorMin = MotionVector.Zero();

    private readonly MemoryTracker memoryTracker;

    private readonly Vp8Reconstructor reconstructor;

    private BitStreamReader3 reader;

    private byte colorSpace;

    private DecodingState currentFrame;

    private bool filterEnabled;

    private bool showFrame;

    private int frameHeight;

    private WebpFileInfo fileInfo;

    private short[][] coefficientRows;

    /// <summary>
    /// Four sub-block modes per macroblock column from the row above, used as key-frame mode
    /// context in the single-partition layout.
    /// </summary>
    private byte[] aboveSubModes;

    private bool clampRequired;

    private bool isKeyFrame;

    private int lumaStride;

    private IList<DrawingState2> macroblockView;

    private IList<DrawingState2> macroblocks;

    private short macroblockRows;

    private bool multiPartition;

    private bool skipEnabled;

    private short macroblockColumns;

    private int partitionCount;

    private Vp8MacroblockDecoder macroblockDecoder;

    private DecodingState previousFrame;

    private byte refreshProbabilities;

    private ArithmeticDecoder headerDecoder;

    /// <summary>
    /// Unfiltered bottom edges of each column (16 luma bytes, then 8 for each chroma plane), saved
    /// just before the loop filter runs; index 0 is left for the column before the first.
    /// </summary>
    private byte[][] filterEdges;

    /// <summary>
    /// Per column non-zero flags from the row above: entries 0 to 3 for the luma columns, 4 to 7
    /// for chroma and 8 for the second-order block.
    /// </summary>
    private byte[][] aboveContexts;

    /// <summary>
    /// Source for the alternate reference as a PassKind value read by ReadCopyMode; -1 keeps
    /// referenceFrames[3].
    /// </summary>
    private int altRefSource;

    private int goldenSource;

    private int refreshLast;

    private int frameIndex;

    private int chromaStride;

    private int frameWidth;

    private CodecTables codecTables;

    /// <summary>
    /// Packs X into the low two bytes and Y into the high two bytes on a little-endian machine, so
    /// two vectors can be compared as one int. Example: X = 3, Y = -1 gives 0xFFFF0003.
    /// UnpackVector reverses this.
    /// </summary>
    public static int PackVector(MotionVector vector)
    {
        byte[] array = BitConverter.GetBytes(vector.GetX());
        byte[] array2 = BitConverter.GetBytes(vector.GetY());
        array[2] = array2[0];
        array[3] = array2[1];
        return BitConverter.ToInt32(array, 0);
    }

    public void Dispose()
    {
        // The macroblock lists may be plain arrays or tracked lists, so each is disposed only when
        // it implements IDisposable.
        if (macroblockView is IDisposable)
        {
            ((IDisposable)(object)macroblockView).Dispose();
        }
        if (macroblocks is IDisposable)
        {
            ((IDisposable)(object)macroblocks).Dispose();
        }
        headerDecoder.Dispose();
        // Only the first partitionCount decoders were created by ReadPartitions; later slots may
        // be null.
        for (int i = 0; i < partitionCount; i++)
        {
            partitionDecoders[i].Dispose();
        }
    }

    /// <summary>
    /// A length of 0 means the frame runs to the end of the stream; otherwise it ends length bytes
    /// past the current position. With a null target, a free pool buffer becomes the output and is
    /// stored in referenceFrames[0].
    /// </summary>
    public DecodingState DecodeFrame(long length, DecodingState target)
    {
        DecodingState frame;
        long end = reader.GetStream().Length;
        if (length != 0L)
        {
            end = reader.GetStream().Position + length;
        }
        ParseFrameHeader(end);
        // The old slot-0 frame is kept so it can become previousFrame after this frame is set up.
        DecodingState previous = referenceFrames[0];
        // Small is chosen only when the last frame is not refreshed and both golden and alternate
        // sources are non-zero; otherwise key frames get Large and others Medium. The loop filter
        // then runs only when the filter level is non-zero and the chosen size's numeric value
        // exceeds 1.
        PartitionSize size = !(refreshLast != 0 || goldenSource == 0 || altRefSource == 0) ? PartitionSize.Small : ((!isKeyFrame) ? PartitionSize.Medium : PartitionSize.Large);
        filterEnabled = quantizerParams.GetFilterLevel() != 0 && 1 < (int)size;
        macroblockDecoder.SetFilterEnabled(filterEnabled);
        if (target != null)
        {
            frame = target;
        }
        else
        {
            DecodingState free = FindFreeBuffer();
            referenceFrames[0] = free;
            frame = free;
        }
        frame.Begin(frameWidth, frameHeight, FrameFlag.Primary);
        // The first two offsets of the frame give the luma and chroma row strides that all later
        // offset arithmetic uses.
        lumaStride = frame.GetOffsets()[0];
        chromaStride = frame.GetOffsets()[1];
        // Inter frames predict from the last, golden and alternate frames, so all three must exist
        // before any macroblock is decoded.
        if (!isKeyFrame)
        {
            if (referenceFrames[1] == null || referenceFrames[2] == null || referenceFrames[3] == null)
            {
                throw new CompressorException(StringTable.GetString(1522768692));
            }
        }
        // One byte per macroblock holds its segment id, so that the next frame can copy segment
        // ids when the map is not updated.
        frame.SetData(new byte[macroblockColumns * macroblockRows]);
        // A source of -1 means no copy, so the existing slot is kept; any other value picks the
        // reference that ReadCopyMode selected.
        activeReferences[3] = (altRefSource != -1) ? referenceFrames[altRefSource] : referenceFrames[3];
        activeReferences[2] = (goldenSource != -1) ? referenceFrames[goldenSource] : referenceFrames[2];
        activeReferences[1] = (refreshLast != 0) ? currentFrame : referenceFrames[1];
        activeReferences[0] = currentFrame;
        if (!multiPartition)
        {
            MathUtils.FillList<DrawingState2>(macroblockView, null, true, macroblockRows * 2 - 1, macroblockColumns);
        }
        if (!multiPartition && isKeyFrame)
        {
            MathUtils.FillArray<byte>(aboveSubModes, 2);
        }
        // In the multi-partition layout every macroblock header is decoded before any residuals,
        // using the previous frame's segment map.
        if (multiPartition)
        {
            DecodeMacroblockHeaders(frame, previousFrame);
        }
        currentFrame = frame;
        previousFrame = previous;
        // Vertical limits start for row 0: with 10 rows, Min Y is -64 and Max Y is 9 * 64 + 64 =
        // 640; DecodeRows then lowers both by 64 per row.
        vectorMin.SetY(-64);
        vectorMax.SetY((macroblockRows - 1 << 6) + 64);
        DecodeRows();
        return currentFrame;
    }

    /// <summary>
    /// A set refresh flag means the current frame is used. Otherwise two bits choose: 1 gives the
    /// last frame, 2 gives the other long-term reference (golden asks for alternate, alternate asks
    /// for golden), and 0 or 3 give Invalid.
    /// </summary>
    private PassKind ReadCopyMode(int refreshFlag, PassKind alternative)
    {
        if (refreshFlag != 0)
        {
            return PassKind.Current;
        }
        switch (headerDecoder.DecodeFixedBits(2))
        {
            case 1:
                return PassKind.Previous;
            case 2:
                if (alternative != PassKind.Golden)
                {
                    return PassKind.Golden;
                }
                return PassKind.Alternate;
            default:
                return PassKind.Invalid;
        }
    }

    /// <summary>
    /// Copies the bottom pixel row of a macroblock: luma row 15 into edges 0 to 15, and chroma row
    /// 7 of each plane into 16 to 23 and 24 to 31. When lumaOnly is set, the chroma offsets are
    /// never read.
    /// </summary>
    private void SaveFilterEdges(byte[] edges, int lumaOffset, int firstChromaOffset, int secondChromaOffset, bool lumaOnly)
    {
        ArrayCopier.CopyList<byte>(currentFrame.GetBuffers()[0], lumaOffset + 15 * lumaStride, edges, 0L, 16L);
        if (lumaOnly)
        {
            return;
        }
        ArrayCopier.CopyList<byte>(currentFrame.GetBuffers()[1], firstChromaOffset + 7 * chromaStride, edges, 16L, 8L);
        ArrayCopier.CopyList<byte>(currentFrame.GetBuffers()[2], secondChromaOffset + 7 * chromaStride, edges, 24L, 8L);
    }

    /// <summary>
    /// Clamps each component of the source into the current vectorMin/vectorMax window and writes
    /// it into target, so the predicted block stays near the frame.
    /// </summary>
    private void ClampVector(MotionVector target, MotionVector source)
    {
        target.SetX(MathUtils.Clamp((double)source.GetX(), vectorMin.GetX(), vectorMax.GetX()));
        target.SetY(MathUtils.Clamp((double)source.GetY(), vectorMin.GetY(), vectorMax.GetY()));
    }

    /// <summary>
    /// probs[0] at the start position is the end-of-block test; a zero bit means the block has no
    /// coefficients and 0 is returned. Otherwise the run is decoded, and its result is one past the
    /// last coefficient written (16 at most).
    /// </summary>
    private int DecodeCoefficients(ArithmeticDecoder decoder, short[] coefficients, byte[][][] bands, int start, int context, short[] factors, byte[] order)
    {
        byte[] probs = bands[start][context];
        if (decoder.TryDecodeBit(probs[0]) != 0)
        {
            return DecodeCoefficientRun(decoder, coefficients, bands, start, probs, factors, ArithmeticTables.ZigZag);
        }
        return 0;
    }

    /// <summary>
    /// The first token skips the end-of-block test because DecodeCoefficients has just read it;
    /// each later token reads it again with the probabilities left by the previous token. The loop
    /// stops at 16 positions or when DecodeToken reports that only zeros remained.
    /// </summary>
    private int DecodeCoefficientRun(ArithmeticDecoder decoder, short[] coefficients, byte[][][] bands, int index, byte[] probs, short[] factors, byte[] order)
    {
        bool first = true;
        int next;
        do
        {
            if (first)
            {
                first = false;
                if (!DecodeToken(decoder, coefficients, bands, ref index, ref probs, factors, order))
                {
                    break;
                }
            }
            else
            {
                if (decoder.TryDecodeBit(probs[0]) == 0 || !DecodeToken(decoder, coefficients, bands, ref index, ref probs, factors, order))
                {
                    break;
                }
            }
            next = index + 1;
            index = next;
        }
        while (next < 16);
        return index;
    }

    /// <summary>
    /// Zero tokens move the position forward and switch to context 0 of the next position; reaching
    /// 16 this way ends the block with nothing written. Value ranges: 1; 2 to 4; 5 to 6; 7 to 10;
    /// then categories 0 to 3 starting at 3 + (8 &lt;&lt; category), that is 11, 19, 35 and 67,
    /// plus extra bits.
    /// </summary>
    private bool DecodeToken(ArithmeticDecoder decoder, short[] coefficients, byte[][][] bands, ref int index, ref byte[] probs, short[] factors, byte[] order)
    {
        int value;
        while (decoder.TryDecodeBit(probs[1]) == 0)
        {
            index++;
            if (index == 16)
            {
                return false;
            }
            probs = bands[index][0];
        }
        if (decoder.TryDecodeBit(probs[2]) == 0)
        {
            value = 1;
            // After a one, the next position uses context 1; the guard stops the lookup from
            // running past the last position.
            if (index < bands.Length - 1)
            {
                probs = bands[index + 1][1];
            }
        }
        else
        {
            if (decoder.TryDecodeBit(probs[3]) == 0)
            {
                value = decoder.TryDecodeBit(probs[4]);
                if (value != 0)
                {
                    value += decoder.DecodeBit(probs[5]);
                }
                value += 2;
            }
            else if (decoder.TryDecodeBit(probs[6]) == 0)
            {
                if (decoder.TryDecodeBit(probs[7]) == 0)
                {
                    value = 5 + decoder.DecodeBit(ArithmeticTables.Category1Probs[0]);
                }
                else
                {
                    value = 7;
                    value += decoder.DecodeBit(ArithmeticTables.Category2Probs[0]) << 1;
                    value += decoder.DecodeBit(ArithmeticTables.Category2Probs[1]);
                }
            }
            else
            {
                int high = decoder.DecodeBit(probs[8]);
                int low = decoder.DecodeBit(probs[9 + high]);
                int category = (high << 1) + low;
                value = 3 + (8 << category);
                value += decoder.DecodeSymbolBits(ArithmeticTables.CategoryProbs[category]);
            }
            // After any value above one, the next position uses context 2.
            if (index < bands.Length - 1)
            {
                probs = bands[index + 1][2];
            }
        }
        // A sign bit follows, and the value is scaled by factors[0] at position 0 and factors[1]
        // elsewhere, then stored at its scan-order slot. Example: value 3, negative, AC factor 20
        // gives -60.
        coefficients[(int)order[index]] = (short)(((decoder.DecodeBit() != 0) ? (-value) : value) * factors[(int)Convert.ToInt16(index != 0)]);
        return true;
    }

    /// <summary>
    /// Sub-block modes for a split-predicted macroblock. In header mode 1, the block first takes
    /// the above block's mode table (row stride is columns + 1). Key frames decode each of the 16
    /// modes with probabilities chosen by the modes above and to the left, and they update both
    /// contexts at once. Other frames use fixed probabilities with no context.
    /// </summary>
    private void DecodeSubBlockModes(IList<DrawingState2> blocks, int index, int column, int headerMode)
    {
        int entry = 0;
        byte[] left;
        byte[] above;
        int offset;
        if (headerMode == 1)
        {
            int aboveIndex = index - macroblockColumns - 1;
            blocks[index].CopyShortTableFrom(blocks[aboveIndex]);
        }
        if (isKeyFrame)
        {
            left = leftSubModes;
            offset = 0;
            if (headerMode == 1)
            {
                above = blocks[index].GetShortTable();
            }
            else
            {
                offset = 4 * column;
                above = aboveSubModes;
            }
            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    byte[] probs = ArithmeticTables.KeyFrameSubBlockProbs[(int)above[offset + x]][(int)left[y]];
                    blocks[index].SetTableEntry(entry, (byte)headerDecoder.DecodeTree(ArithmeticTables.SubBlockModeTree, probs));
                    // The new mode becomes the left context for the next column in this row and
                    // the above context for the same column in the next row.
                    left[y] = (above[offset + x] = blocks[index].GetTable()[entry]);
                    entry++;
                }
            }
            return;
        }
        for (int i = 0; i < 16; i++)
        {
            blocks[index].SetTableEntry(i, (byte)headerDecoder.DecodeTree(ArithmeticTables.SubBlockModeTree, ArithmeticTables.SubBlockModeProbs));
        }
    }

    /// <summary>
    /// Reads all residual tokens of one macroblock. Luma blocks use entries 0 to 3 of the contexts,
    /// chroma uses 4 to 7 and the second-order block uses 8, and each context is 0 or 1 for none or
    /// some coefficients. The probability plane is 3 for luma with DC, 0 for luma without DC, 1 for
    /// second order and 2 for chroma.
    /// </summary>
    private void DecodeResiduals(ArithmeticDecoder decoder, IList<DrawingState2> blocks, int index, byte[] above, byte[] left)
    {
        int firstCoefficient = 0;
        int plane = 3;
        int count = 0;
        int total = 0;
        int segment = blocks[index].GetLineJoin();
        int dcOffset = 0;
        // Modes other than split prediction carry a second-order block of the 16 luma DC values.
        // It is decoded first and inverse-transformed into the luma blocks, and those luma blocks
        // then start at coefficient 1.
        if (blocks[index].GetColorValue() != PredictionMode.BPred && blocks[index].GetColorValue() != PredictionMode.SplitMv)
        {
            int context = above[8] + left[8];
            count = DecodeCoefficients(decoder, codecTables.GetShortTable(), probabilities[0].GetPosSlotProbs()[1], 0, context, segmentQuantizers[segment].GetSecondOrderFactors(), ArithmeticTables.ZigZag);
            left[8] = (above[8] = Convert.ToByte(count != 0));
            if (count != 0)
            {
                total += count;
                dcOffset = 1;
                // With only the first coefficient present, the cheaper DC-only transform gives the
                // same result.
                if (count == 1)
                {
                    QuantizerParams.InverseWalshDcOnly(codecTables.GetTripleTable(), codecTables.GetShortTable());
                }
                else
                {
                    QuantizerParams.InverseWalsh(codecTables.GetTripleTable(), codecTables.GetShortTable());
                }
            }
            firstCoefficient = 1;
            plane = 0;
        }
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                int context = left[i] + above[j];
                count = DecodeCoefficients(decoder, codecTables.GetTripleTable()[i][j], probabilities[0].GetPosSlotProbs()[plane], firstCoefficient, context, segmentQuantizers[segment].GetLumaFactors(), probabilities[0].GetMatchProbs());
                // The stored count gets +1 when the luma DC came from the second-order block, so
                // ReconstructResiduals still treats a block as having content when its own tokens
                // were empty.
                codecTables.GetLookupRows()[i][j] = (byte)(count + dcOffset);
                left[i] = Convert.ToByte(count != 0);
                above[j] = Convert.ToByte(count != 0);
                total += count;
            }
        }
        for (int k = 4; k < 6; k++)
        {
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    // The U plane (k = 4) uses context slots 4 and 6 and the V plane (k = 5) uses
                    // 5 and 7; each 2x2 position takes its left and above flags from those slots.
                    int context = left[k + 2 * y] + above[k + 2 * x];
                    count = DecodeCoefficients(decoder, codecTables.GetTripleTable()[k][(y << 1) + x], probabilities[0].GetPosSlotProbs()[2], 0, context, segmentQuantizers[segment].GetChromaFactors(), probabilities[0].GetMatchProbs());
                    codecTables.GetLookupRows()[k][(y << 1) + x] = (byte)count;
                    above[k + 2 * x] = Convert.ToByte(count != 0);
                    left[k + 2 * y] = Convert.ToByte(count != 0);
                    total += count;
                }
            }
        }
        // A macroblock with no coefficients at all is marked the same way as one coded as skipped,
        // so reconstruction is bypassed and its contexts are cleared.
        if (total == 0)
        {
            blocks[index].SetEnabled(true);
        }
    }

    /// <summary>
    /// Decodes one macroblock's segment id, skip flag, reference level, prediction modes and motion
    /// vectors from the header decoder. Header mode 0 is the single-partition layout, which keeps
    /// mode contexts in aboveSubModes; mode 1 is the multi-partition layout, which keeps them in
    /// each block.
    /// </summary>
    private void DecodeMacroblockHeader(DecodingState frame, IList<DrawingState2> blocks, int index, int column, int row, int position, int previousPosition, int headerMode)
    {
        ArithmeticDecoder decoder = headerDecoder;
        LzmaState[] probs = probabilities;
        // When the segment map is updated, a two-level tree gives ids 0 to 3: for example a high
        // bit 1 and a second bit 0 give 2. Otherwise ids are copied from the previous frame when
        // one exists, or the existing byte is kept.
        if (segmentation.GetIsInterlaced())
        {
            byte high = decoder.DecodeBit(probs[0].GetHeaderBytes()[0]);
            frame.GetData()[position] = (byte)(decoder.DecodeBit(probs[0].GetHeaderBytes()[1 + high]) + 2 * high);
        }
        else if (segmentation.GetHasHeader())
        {
            frame.GetData()[position] = ((previousPosition != -1 && previousFrame != null && previousFrame.GetData() != null) ? previousFrame.GetData()[previousPosition] : frame.GetData()[position]);
        }
        DrawingState2 block = blocks[index];
        block.SetLineJoin(frame.GetData()[position]);
        int skip;
        // Without the skip flag in the header, every macroblock is treated as having coefficients.
        if (!skipEnabled)
        {
            skip = 0;
        }
        else
        {
            skip = decoder.DecodeBit(probs[0].GetLc());
        }
        block.SetEnabled(skip != 0);
        if (isKeyFrame)
        {
            block.SetColorValue((PredictionMode)decoder.DecodeTree(ArithmeticTables.KeyFrameYModeTree, ArithmeticTables.KeyFrameYModeProbs));
            if (block.GetColorValue() == PredictionMode.BPred)
            {
                DecodeSubBlockModes(blocks, index, column, headerMode);
            }
            else
            {
                // Multiplying by 16843009 (0x01010101) repeats the derived sub-block mode in all
                // four bytes, so one write sets four neighbouring mode contexts at once.
                int fill = ArithmeticTables.YModeToSubBlockMode[(int)block.GetColorValue()] * 16843009;
                if (multiPartition)
                {
                    block.FillShortTable(fill);
                }
                else
                {
                    BinaryHelpers2.WriteBigEndianInt32(aboveSubModes, fill, 4 * column);
                }
                BinaryHelpers2.WriteBigEndianInt32(leftSubModes, fill, 0);
            }
            block.SetLineCap((byte)decoder.DecodeTree(ArithmeticTables.UvModeTree, ArithmeticTables.KeyFrameUvModeProbs));
            // Reference level 0 marks an intra macroblock; inter macroblocks get 1 for last, 2 for
            // golden and 3 for alternate.
            block.SetAlphaLevel(0);
            return;
        }
        if (decoder.TryDecodeBit(probs[0].GetLp()) != 0)
        {
            if (decoder.TryDecodeBit(probs[0].GetPb()) != 0)
            {
                block.SetAlphaLevel((decoder.DecodeBit(probs[0].GetState()) != 0) ? ((byte)3) : ((byte)2));
            }
            else
            {
                block.SetAlphaLevel(1);
            }
            // The count for the chosen reference rises here; ClearReferenceRegion reads these
            // counts.
            referenceCounts[block.GetAlphaLevel() - 1]++;
            DecodeInterModes(blocks, index, column, row, headerMode);
            return;
        }
        block.SetColorValue((PredictionMode)decoder.DecodeTree(ArithmeticTables.YModeTree, probs[0].GetLenProbs()));
        if (block.GetColorValue() == PredictionMode.BPred)
        {
            DecodeSubBlockModes(blocks, index, column, headerMode);
        }
        block.SetLineCap((byte)decoder.DecodeTree(ArithmeticTables.UvModeTree, probs[0].GetRepLenProbs()));
        block.SetAlphaLevel(0);
        // Intra macroblocks in inter frames keep a zero vector so that later neighbours counting
        // them see an intra block and no motion.
        block.SetPattern(BlockKind2.None);
        block.SetPathCacheEntry(0, MotionVector.Zero());
    }

    /// <summary>
    /// Decodes, predicts and reconstructs one macroblock row. The row number is carried in the
    /// upper 16 bits of the codecTables node count, which DecodeRows sets before each call.
    /// </summary>
    private void DecodeMacroblockRow()
    {
        int row = codecTables.GetNodeCount() >> 16;
        int position = row * macroblockColumns;
        // partitionCount is 1, 2, 4 or 8, so the mask gives row modulo the count: with 4
        // partitions, row 5 reads from decoder 1.
        ArithmeticDecoder decoder = partitionDecoders[row & (partitionCount - 1)];
        // Luma moves 16 pixel rows per macroblock row and each chroma plane moves 8; both chroma
        // planes share one stride.
        int[] offsets = new int[3]
        {
            16 * row * lumaStride,
            8 * row * chromaStride,
            8 * row * chromaStride
        };
        IList<DrawingState2> list;
        int index;
        if (multiPartition)
        {
            list = macroblocks;
            index = (macroblockColumns + 1) * (row + 1) + 1;
        }
        else
        {
            list = macroblockView;
            // In the single-partition layout two list slots are used per row, counted from the
            // end. The slot before this row's start is reset to a fresh block.
            index = (macroblockRows - row - 1) * 2;
            if (index > 0)
            {
                list[index - 1] = new DrawingState2();
            }
            // 33686018 is 0x02020202, four bytes of 2, which sets the left sub-block mode context
            // at the left frame edge.
            BinaryHelpers2.WriteBigEndianInt32(leftSubModes, 33686018, 0);
        }
        // Left residual contexts start at zero at the beginning of every row.
        MathUtils.FillArray<byte>(codecTables.GetByteBuffer(), 0);
        // Horizontal vector limits restart per row and then shift by 64 per column, like the
        // vertical limits per row.
        vectorMin.SetX(-64);
        vectorMax.SetX((macroblockColumns - 1 << 6) + 64);
        for (int column = 0; column < macroblockColumns; column++)
        {
            ImageBlitter.ClearRegion(currentFrame.GetBuffers()[0], lumaStride, 4, offsets[0] + (column & 3) * 4 * lumaStride + 64);
            ImageBlitter.ClearRegion(currentFrame.GetBuffers()[1], offsets[2] - offsets[1], 2, offsets[1] + (column & 7) * chromaStride + 64);
            if (!multiPartition)
            {
                DecodeMacroblockHeader(currentFrame, list, index, column, row, position, position, 0);
            }
            // Reference regions are touched at three points per macroblock (before prediction,
            // after prediction, after filter setup), each with its own pass kind.
            ClearReferenceRegion(list, index, column, row, position, PassKind.Previous);
            DrawingState2 block = list[index];
            // The enabled flag marks a macroblock without coefficients, so residuals are read only
            // when it is clear.
            if (!block.GetEnabled())
            {
                DecodeResiduals(decoder, list, index, aboveContexts[column], codecTables.GetByteBuffer());
            }
            // Mode values up to BPred are intra modes; the higher ones are inter modes that
            // predict from a reference frame.
            if (block.GetColorValue() <= PredictionMode.BPred)
            {
                macroblockDecoder.PredictIntraMacroblock(currentFrame, offsets, list, index, column, row);
            }
            else
            {
                macroblockDecoder.PredictMacroblock(currentFrame, offsets, list, index, column, row);
            }
            ClearReferenceRegion(list, index, column, row, position, PassKind.Golden);
            if (!block.GetEnabled())
            {
                ReconstructResiduals(offsets, list, index);
            }
            else
            {
                // A macroblock without coefficients still has to clear its luma and chroma context
                // entries so its neighbours see no coefficients. Entry 8 is cleared only for modes
                // that carry a second-order block; otherwise the last second-order context is
                // kept.
                MathUtils.FillArray<byte>(codecTables.GetByteBuffer(), 0, false, 0, 8);
                MathUtils.FillArray<byte>(aboveContexts[column], 0, false, 0, 8);
                if (block.GetColorValue() != PredictionMode.BPred && block.GetColorValue() != PredictionMode.SplitMv)
                {
                    codecTables.GetByteBuffer()[8] = 0;
                    aboveContexts[column][8] = 0;
                }
            }
            if (filterEnabled)
            {
                // Filter parameters are stored per column and used by FilterMacroblockRow once the
                // whole row has been reconstructed.
                ComputeFilterParams(list, index, codecTables.GetDecoderNodes()[column]);
            }
            ClearReferenceRegion(list, index, column, row, position, PassKind.Alternate);
            offsets[0] += 16;
            offsets[1] += 8;
            offsets[2] += 8;
            vectorMin.SetX(vectorMin.GetX() - 64);
            vectorMax.SetX(vectorMax.GetX() - 64);
            position++;
            index++;
        }
    }

    /// <summary>
    /// Rows are decoded in order, and each row is loop-filtered as soon as it is complete. The
    /// thread's interrupt monitor is checked before each row, so a long decode can stop between
    /// rows with an exception.
    /// </summary>
    private void DecodeRows()
    {
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        for (int i = 0; i < macroblockRows; i++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }
            codecTables.SetNodeCount(i << 16);
            DecodeMacroblockRow();
            if (filterEnabled)
            {
                FilterMacroblockRow();
            }
            vectorMin.SetY(vectorMin.GetY() - 64);
            vectorMax.SetY(vectorMax.GetY() - 64);
        }
    }

    /// <summary>
    /// Decodes the headers of all macroblocks ahead of residual decoding. The list has a border row
    /// and column, so row i starts at index (columns + 1) * (i + 1) + 1, and the left and above
    /// neighbours are at index - 1 and index - columns - 1.
    /// </summary>
    private void DecodeMacroblockHeaders(DecodingState frame, DecodingState previous)
    {
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        vectorMin.SetY(-64);
        vectorMax.SetY((short)((macroblockRows - 1 << 6) + 64));
        IList<DrawingState2> list = macroblocks;
        for (int i = 0; i < macroblockRows; i++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }
            int index = (macroblockColumns + 1) * (i + 1) + 1;
            int position = i * macroblockColumns;
            // The left sub-block mode context is reset to four bytes of 2 at the start of each
            // row.
            byte[] bytes = BitConverter.GetBytes(33686018);
            leftSubModes[0] = bytes[0];
            leftSubModes[1] = bytes[1];
            leftSubModes[2] = bytes[2];
            leftSubModes[3] = bytes[3];
            vectorMin.SetX(-64);
            vectorMax.SetX((macroblockColumns - 1 << 6) + 64);
            for (int j = 0; j < macroblockColumns; j++)
            {
                // On the first row, the border entry above each column gets every mode byte set to
                // 2, which is the context at the top edge.
                if (i == 0)
                {
                    list[index - macroblockColumns - 1].FillShortTable(33686018);
                }
                // Without a previous frame, -1 as the previous position keeps the segment id
                // already stored.
                DecodeMacroblockHeader(frame, list, index, j, i, position, (previous != null) ? position : (-1), 1);
                vectorMin.SetX(vectorMin.GetX() - 64);
                vectorMax.SetX(vectorMax.GetX() - 64);
                position++;
                index++;
            }
            vectorMin.SetY(vectorMin.GetY() - 64);
            vectorMax.SetY(vectorMax.GetY() - 64);
        }
    }

    /// <summary>
    /// Decodes an inter macroblock's mode and vector. It collects candidate vectors from the above,
    /// left and above-left neighbours, with weight 2 for above and left and 1 for above-left, and
    /// the candidate weights pick the probabilities for each tree bit.
    /// </summary>
    private void DecodeInterModes(IList<DrawingState2> blocks, int index, int column, int row, int headerMode)
    {
        DrawingState2[] neighbors = new DrawingState2[3]
        {
            null,
            blocks[index - 1],
            null
        };
        int vectorIndex = 0;
        int bias = signBias[(int)blocks[index].GetAlphaLevel()];
        sbyte[] biases = signBias;
        MotionVector[] vectors = new MotionVector[4];
        byte[] counts = new byte[4];
        // The neighbour positions differ by layout: the single-partition list keeps the row above
        // right after the current slot, and the bordered list keeps it one row stride back.
        if (headerMode == 0)
        {
            neighbors[0] = blocks[index + 2];
            neighbors[2] = blocks[index + 1];
        }
        else
        {
            neighbors[0] = blocks[index - macroblockColumns - 1];
            neighbors[2] = blocks[index - macroblockColumns - 2];
        }
        vectors[0] = MotionVector.Zero();
        vectors[1] = MotionVector.Zero();
        vectors[2] = MotionVector.Zero();
        CountNeighborVector(0, neighbors, bias, biases, vectors, ref vectorIndex, counts);
        CountNeighborVector(1, neighbors, bias, biases, vectors, ref vectorIndex, counts);
        CountNeighborVector(2, neighbors, bias, biases, vectors, ref vectorIndex, counts);
        blocks[index].SetPattern(BlockKind2.None);
        // A zero first bit gives a zero vector. Otherwise the candidates are tidied: an above-left
        // vector equal to the best one adds to it, and the two best are swapped so slot 1 holds
        // the stronger.
        if (headerDecoder.TryDecodeBit(ArithmeticTables.ModeContexts[(int)counts[0]][0]) != 0)
        {
            blocks[index].SetColorValue(PredictionMode.NewMv);
            if (counts[3] != 0 && vectors[1] == vectors[3])
            {
                counts[1]++;
            }
            if (counts[2] > counts[1])
            {
                MathUtils.Swap(ref counts[1], ref counts[2]);
                MathUtils.Swap(ref vectors[1], ref vectors[2]);
            }
            // The second bit picks the nearest candidate (slot 1) and the third the next (slot 2).
            // Past both, the best candidate is slot 1 when its weight is at least that of zero
            // vectors, and the zero vector otherwise.
            if (headerDecoder.TryDecodeBit(ArithmeticTables.ModeContexts[(int)counts[1]][1]) != 0)
            {
                if (headerDecoder.TryDecodeBit(ArithmeticTables.ModeContexts[(int)counts[2]][2]) != 0)
                {
                    ClampVector(blocks[index].GetClipPath(), vectors[Convert.ToInt32(counts[1] >= counts[0])]);
                    // The split context is 2 * (left split + above split) + above-left split, so
                    // it ranges from 0 to 5.
                    counts[3] = (byte)((Convert.ToInt32(neighbors[1].GetColorValue() == PredictionMode.SplitMv) + Convert.ToInt32(neighbors[0].GetColorValue() == PredictionMode.SplitMv)) * 2 + Convert.ToInt32(neighbors[2].GetColorValue() == PredictionMode.SplitMv));
                    if (headerDecoder.TryDecodeBit(ArithmeticTables.ModeContexts[(int)counts[3]][3]) != 0)
                    {
                        blocks[index].SetColorValue(PredictionMode.SplitMv);
                        // After a split, the macroblock's own vector is the last partition's
                        // vector; DecodeSplitVectors returns the partition count.
                        blocks[index].SetClipPath(blocks[index].GetPathCache()[DecodeSplitVectors(blocks, index, headerMode) - 1]);
                    }
                    else
                    {
                        MotionVector vector = blocks[index].GetClipPath();
                        // A new vector is the clamped best candidate plus a decoded delta, with Y
                        // read before X.
                        int y = vector.GetY() + DecodeVectorComponent(0);
                        vector = blocks[index].GetClipPath();
                        int x = vector.GetX() + DecodeVectorComponent(1);
                        blocks[index].SetClipPath(new MotionVector(x, y));
                        blocks[index].SetPathCacheEntry(0, blocks[index].GetClipPath());
                    }
                    return;
                }
                ClampVector(blocks[index].GetClipPath(), vectors[2]);
                blocks[index].SetPathCacheEntry(0, blocks[index].GetClipPath());
            }
            else
            {
                ClampVector(blocks[index].GetClipPath(), vectors[1]);
                blocks[index].SetPathCacheEntry(0, blocks[index].GetClipPath());
            }
        }
        else
        {
            blocks[index].SetColorValue(PredictionMode.ZeroMv);
            blocks[index].SetClipPath(MotionVector.Zero());
            blocks[index].SetPathCacheEntry(0, blocks[index].GetClipPath());
        }
    }

    /// <summary>
    /// Decodes the partition shape and one vector per partition. Each partition's first 4x4 block
    /// takes its left and above vectors from this macroblock's earlier partitions, or, on the left
    /// column or top row, from the neighbour macroblock's matching edge block.
    /// </summary>
    private int DecodeSplitVectors(IList<DrawingState2> blocks, int index, int headerMode)
    {
        DrawingState2 left = blocks[index - 1];
        byte[] leftMap = ArithmeticTables.SplitMaps[(int)left.GetPattern()];
        MotionVector[] leftVectors = left.GetPathCache();
        MotionVector[] vectors = blocks[index].GetPathCache();
        DrawingState2 above = (headerMode == 0) ? blocks[index + 2] : blocks[index - macroblockColumns - 1];
        byte[] aboveMap = ArithmeticTables.SplitMaps[(int)above.GetPattern()];
        MotionVector[] aboveVectors = above.GetPathCache();
        BlockKind2 kind;
        // Tree: a first bit 0 gives Split4x4; then a second bit 0 gives Quarters; otherwise a
        // third bit picks kind 0 or 1.
        if (headerDecoder.TryDecodeBit(ArithmeticTables.SplitProbs[0]) != 0)
        {
            if (headerDecoder.TryDecodeBit(ArithmeticTables.SplitProbs[1]) != 0)
            {
                kind = (BlockKind2)(0 + headerDecoder.DecodeBit(ArithmeticTables.SplitProbs[2]));
            }
            else
            {
                kind = BlockKind2.Quarters;
            }
        }
        else
        {
            kind = BlockKind2.Split4x4;
        }
        int count = ArithmeticTables.SplitCounts[(int)kind];
        byte[] map = ArithmeticTables.SplitMaps[(int)kind];
        byte[] firstBlocks = ArithmeticTables.SplitFirstBlocks[(int)kind];
        blocks[index].SetPattern(kind);
        for (int i = 0; i < count; i++)
        {
            int first = firstBlocks[i];
            // (first & 3) == 0 means the first block sits in the left column, so the vector comes
            // from the left macroblock's block in the same row on its right edge (first + 3).
            int leftVector = PackVector(((first & 3) == 0) ? leftVectors[(int)leftMap[first + 3]] : vectors[(int)map[first - 1]]);
            // first <= 3 means the top row, so the vector comes from the above macroblock's
            // bottom-row block in the same column (first + 12).
            int aboveVector = PackVector((first <= 3) ? aboveVectors[(int)aboveMap[first + 12]] : vectors[(int)map[first - 4]]);
            byte[] probs = GetSubVectorProbs(leftVector, aboveVector);
            // Per partition: bit 0 clear copies the left vector, bit 1 clear copies the above
            // vector, bit 2 clear gives zero, and otherwise the macroblock's best vector plus a
            // decoded delta is used.
            if (headerDecoder.TryDecodeBit(probs[0]) != 0)
            {
                if (headerDecoder.TryDecodeBit(probs[1]) != 0)
                {
                    if (headerDecoder.TryDecodeBit(probs[2]) != 0)
                    {
                        MotionVector vector = blocks[index].GetClipPath();
                        int y = vector.GetY() + DecodeVectorComponent(0);
                        vector = blocks[index].GetClipPath();
                        int x = vector.GetX() + DecodeVectorComponent(1);
                        blocks[index].SetPathCacheEntry(i, new MotionVector(x, y));
                    }
                    else
                    {
                        blocks[index].SetPathCacheEntry(i, MotionVector.Zero());
                    }
                }
                else
                {
                    UnpackVector(blocks[index].GetPathCache()[i], aboveVector);
                }
            }
            else
            {
                UnpackVector(blocks[index].GetPathCache()[i], leftVector);
            }
        }
        return count;
    }

    /// <summary>
    /// Works out the loop filter strength of one macroblock. The base level comes from the frame
    /// level or the segment value (absolute or added to the frame level), then reference and mode
    /// deltas are added when enabled. The result is limited to 6 bits, and an interior limit
    /// follows from the sharpness setting.
    /// </summary>
    private void ComputeFilterParams(IList<DrawingState2> blocks, int index, CadRevisionFlags target)
    {
        int level;
        if (segmentation.GetHasHeader())
        {
            level = segmentation.GetSecondaryBuffer()[(int)blocks[index].GetLineJoin()];
            if (!segmentation.GetHasFooter())
            {
                level += quantizerParams.GetFilterLevel();
            }
        }
        else
        {
            level = quantizerParams.GetFilterLevel();
        }
        if (filterDeltas.GetCompressed())
        {
            level += filterDeltas.GetIv()[(int)blocks[index].GetAlphaLevel()];
            level += filterDeltas.GetKey()[(int)blocks[index].GetColorValue()];
        }
        level = (int)BinaryHelpers2.ClampToUnsignedBits(level, 6);
        int interior = level;
        // Sharpness weakens the interior limit: level 40 with sharpness 5 shifts by (5 + 3) >> 2 =
        // 2 to give 10, then caps at 9 - 5 = 4. With sharpness 0 it stays 40, and it is never
        // below 1.
        if (quantizerParams.GetSharpness() != 0)
        {
            interior >>= quantizerParams.GetSharpness() + 3 >> 2;
            interior = MathUtils.Min(interior, 9 - quantizerParams.GetSharpness());
        }
        interior = MathUtils.Max(interior, 1);
        target.SetFlagOne((byte)level);
        target.SetFlagTwo((byte)interior);
        // The third flag records whether the macroblock had coefficients or used split prediction,
        // the cases where its inner block edges differ.
        target.SetFlagThree(Convert.ToByte(!blocks[index].GetEnabled() || blocks[index].GetColorValue() == PredictionMode.BPred || blocks[index].GetColorValue() == PredictionMode.SplitMv));
    }

    /// <summary>
    /// Filters one completed row column by column. Each column's bottom edge is saved before the
    /// filter runs, so the unfiltered pixels stay available in filterEdges.
    /// </summary>
    private void FilterMacroblockRow()
    {
        int row = codecTables.GetNodeCount() >> 16;
        int[] offsets = new int[3]
        {
            16 * row * lumaStride,
            8 * row * chromaStride,
            8 * row * chromaStride
        };
        for (int i = 0; i < macroblockColumns; i++)
        {
            CadRevisionFlags flags = codecTables.GetDecoderNodes()[i];
            // The simple filter touches luma only, so only the 16 luma edge bytes are saved and
            // the chroma offsets are passed as -1.
            if (quantizerParams.IsSimpleFilter())
            {
                SaveFilterEdges(filterEdges[i + 1], offsets[0], -1, -1, true);
            }
            else
            {
                SaveFilterEdges(filterEdges[i + 1], offsets[0], offsets[1], offsets[2], false);
            }
            if (quantizerParams.IsSimpleFilter())
            {
                QuantizerParams.FilterSimple(currentFrame, offsets[0], flags, i, row);
            }
            else
            {
                QuantizerParams.FilterNormal(currentFrame, offsets, flags, i, row, isKeyFrame);
            }
            offsets[0] += 16;
            offsets[1] += 8;
            offsets[2] += 8;
        }
    }

    /// <summary>
    /// Returns the first pool buffer that none of the four reference slots points to. The loop
    /// index reaching 5 means no buffer was free, which raises an exception.
    /// </summary>
    private DecodingState FindFreeBuffer()
    {
        DecodingState buffer = null;
        int i;
        for (i = 0; i < 5; i++)
        {
            if (frameBuffers[i] != referenceFrames[0] && frameBuffers[i] != referenceFrames[1] && frameBuffers[i] != referenceFrames[2] && frameBuffers[i] != referenceFrames[3])
            {
                buffer = frameBuffers[i];
                break;
            }
        }
        if (i == 5)
        {
            throw new CompressorException(StringTable.GetString(1522768771));
        }
        return buffer;
    }

    /// <summary>
    /// Builds dequantization factors for each of the four segments. A segment's index is the frame
    /// base index or the segment value (absolute, or added to the base when the delta mode is set),
    /// and each per-plane delta is added before the index is limited to 7 bits (0 to 127) and
    /// looked up.
    /// </summary>
    private void ReadQuantizers()
    {
        int baseIndex = headerDecoder.DecodeFixedBits(7);
        int lumaDcDelta = headerDecoder.DecodeSignedValue(4);
        int secondDcDelta = headerDecoder.DecodeSignedValue(4);
        int secondAcDelta = headerDecoder.DecodeSignedValue(4);
        int chromaDcDelta = headerDecoder.DecodeSignedValue(4);
        int chromaAcDelta = headerDecoder.DecodeSignedValue(4);
        for (int i = 0; i < 4; i++)
        {
            int quantizer;
            if (segmentation.GetHasHeader())
            {
                quantizer = segmentation.GetPrimaryBuffer()[i];
                if (!segmentation.GetHasFooter())
                {
                    quantizer += baseIndex;
                }
            }
            else
            {
                quantizer = baseIndex;
            }
            segmentQuantizers[i].GetLumaFactors()[0] = ArithmeticTables.DcQuantTable[BinaryHelpers2.ClampToUnsignedBits(quantizer + lumaDcDelta, 7)];
            segmentQuantizers[i].GetLumaFactors()[1] = ArithmeticTables.AcQuantTable[BinaryHelpers2.ClampToUnsignedBits(quantizer, 7)];
            // Second-order DC is doubled, and second-order AC is scaled by 101581 / 65536, about
            // 1.55: a table value of 100 becomes 155. The results are then held to at least 8 for
            // AC and at most 132 for chroma DC.
            segmentQuantizers[i].GetSecondOrderFactors()[0] = (short)(ArithmeticTables.DcQuantTable[BinaryHelpers2.ClampToUnsignedBits(quantizer + secondDcDelta, 7)] * 2);
            segmentQuantizers[i].GetSecondOrderFactors()[1] = (short)(ArithmeticTables.AcQuantTable[BinaryHelpers2.ClampToUnsignedBits(quantizer + secondAcDelta, 7)] * 101581 >> 16);
            segmentQuantizers[i].GetChromaFactors()[0] = ArithmeticTables.DcQuantTable[BinaryHelpers2.ClampToUnsignedBits(quantizer + chromaDcDelta, 7)];
            segmentQuantizers[i].GetChromaFactors()[1] = ArithmeticTables.AcQuantTable[BinaryHelpers2.ClampToUnsignedBits(quantizer + chromaAcDelta, 7)];
            segmentQuantizers[i].GetSecondOrderFactors()[1] = (short)MathUtils.Max(segmentQuantizers[i].GetSecondOrderFactors()[1], 8);
            segmentQuantizers[i].GetChromaFactors()[0] = (short)MathUtils.Min(segmentQuantizers[i].GetChromaFactors()[0], 132);
        }
    }

    /// <summary>
    /// Picks the sub-vector probabilities from the packed left and above vectors. Equal vectors
    /// give 4 when both are zero and 3 otherwise; a zero above with a non-zero left gives 2;
    /// otherwise a zero left gives 0 and a non-zero left gives 1.
    /// </summary>
    private byte[] GetSubVectorProbs(int left, int above)
    {
        int context = 0;
        if (left == above)
        {
            context = 4 - Convert.ToInt32(left == 0);
        }
        else if (above == 0)
        {
            context = 2;
        }
        else
        {
            context = 1 - Convert.ToInt32(left == 0);
        }
        return ArithmeticTables.SubVectorProbs[context];
    }

    /// <summary>
    /// Adds decoded residuals to the predicted pixels using the per-block counts stored by
    /// DecodeResiduals. Each 4-block row's four counts are read as one little-endian int, one byte
    /// per block. Luma is handled here only for modes other than BPred.
    /// </summary>
    private void ReconstructResiduals(int[] offsets, IList<DrawingState2> blocks, int index)
    {
        int column;
        int row;
        int flags;
        int chromaFlags;
        if (blocks[index].GetColorValue() != PredictionMode.BPred)
        {
            int offset = offsets[0];
            row = 0;
            while (row < 4)
            {
                flags = BinaryHelpers2.ReadLittleEndianInt32(codecTables.GetLookupRows()[row]);
                if (flags != 0)
                {
                    // -16843010 is 0xFEFEFEFE, which is non-zero only when some count exceeds 1.
                    // Example: counts 1, 0, 3, 0 give 0x00030001; block 0 gets DC-only, block 1
                    // nothing, block 2 a full transform, and the loop stops once the remaining
                    // bytes are zero.
                    if ((flags & (-16843010)) != 0)
                    {
                        column = 0;
                        while (column < 4)
                        {
                            if ((byte)flags == 1)
                            {
                                Vp8Reconstructor.ApplyDcOnly(currentFrame.GetBuffers()[0], offset + 4 * column, codecTables.GetTripleTable()[row][column], lumaStride);
                            }
                            else if ((byte)flags > 1)
                            {
                                reconstructor.InverseTransformAdd(currentFrame.GetBuffers()[0], offset + 4 * column, codecTables.GetTripleTable()[row][column], lumaStride);
                            }
                            flags >>= 8;
                            if (flags == 0)
                            {
                                break;
                            }
                            column++;
                        }
                    }
                    else
                    {
                        // All four counts are 0 or 1 here, so the row is handled by a single
                        // DC-only routine.
                        Vp8Reconstructor.ApplyDcOnly16x16(currentFrame.GetBuffers()[0], offset, codecTables.GetTripleTable()[row], lumaStride);
                    }
                }
                offset += 4 * lumaStride;
                row++;
            }
        }
        // Each chroma plane has four blocks in a 2x2 layout; its counts sit in lookup rows 4 and 5
        // and use the same per-byte test as luma.
        for (int i = 0; i < 2; i++)
        {
            bool done = false;
            chromaFlags = BinaryHelpers2.ReadLittleEndianInt32(codecTables.GetLookupRows()[4 + i]);
            if (chromaFlags == 0)
            {
                continue;
            }
            int offset = offsets[1 + i];
            if ((chromaFlags & (-16843010)) != 0)
            {
                row = 0;
                while (row < 2)
                {
                    column = 0;
                    while (column < 2)
                    {
                        if ((byte)chromaFlags == 1)
                        {
                            Vp8Reconstructor.ApplyDcOnly(currentFrame.GetBuffers()[1 + i], offset + 4 * column, codecTables.GetTripleTable()[4 + i][(row << 1) + column], chromaStride);
                        }
                        else if ((byte)chromaFlags > 1)
                        {
                            reconstructor.InverseTransformAdd(currentFrame.GetBuffers()[1 + i], offset + 4 * column, codecTables.GetTripleTable()[4 + i][(row << 1) + column], chromaStride);
                        }
                        chromaFlags >>= 8;
                        if (chromaFlags == 0)
                        {
                            done = true;
                            break;
                        }
                        column++;
                    }
                    if (done)
                    {
                        break;
                    }
                    offset += 4 * chromaStride;
                    row++;
                }
            }
            else
            {
                Vp8Reconstructor.ApplyDcOnly8x8(currentFrame.GetBuffers()[1 + i], offset, codecTables.GetTripleTable()[4 + i], chromaStride);
            }
        }
    }

    /// <summary>
    /// Adds one neighbour to the candidate list. Intra neighbours are ignored; zero vectors add
    /// their weight to slot 0; a non-zero vector takes a new slot when it is the first one seen or
    /// differs from the last slot, and otherwise adds to that slot. The weight is 2 for above and
    /// left and 1 for above-left.
    /// </summary>
    private void CountNeighborVector(int position, DrawingState2[] neighbors, int bias, sbyte[] biases, MotionVector[] vectors, ref int vectorIndex, byte[] counts)
    {
        DrawingState2 neighbor = neighbors[position];
        int reference = neighbor.GetAlphaLevel();
        if (reference == 0)
        {
            return;
        }
        MotionVector vector = neighbor.GetClipPath();
        if (vector == MotionVector.Zero())
        {
            counts[0] += (byte)(1 + Convert.ToByte(position != 2));
            return;
        }
        // A neighbour whose reference has a different sign bias has its vector negated, so all
        // candidates share one direction.
        if (biases[reference] != bias)
        {
            vector = new MotionVector(-vector.GetX(), -vector.GetY());
        }
        if (position == 0 || vector != vectors[vectorIndex])
        {
            vectors[++vectorIndex] = vector;
        }
        counts[vectorIndex] += (byte)(1 + Convert.ToByte(position != 2));
    }

    /// <summary>
    /// Reads segmentation: one flag for whether segment ids are coded per macroblock, then
    /// optionally the delta-or-absolute mode with four 7-bit quantizer values and four 6-bit filter
    /// values. When ids are coded, three tree probabilities are read, each defaulting to 255 when
    /// not sent.
    /// </summary>
    private void ReadSegmentation()
    {
        segmentation.SetIsInterlaced(headerDecoder.DecodeBit() != 0);
        if (headerDecoder.DecodeBit() != 0)
        {
            segmentation.SetHasFooter(headerDecoder.DecodeBit() != 0);
            for (int i = 0; i < 4; i++)
            {
                segmentation.GetPrimaryBuffer()[i] = (byte)headerDecoder.DecodeSignedValue(7);
            }
            for (int j = 0; j < 4; j++)
            {
                segmentation.GetSecondaryBuffer()[j] = (byte)headerDecoder.DecodeSignedValue(6);
            }
        }
        if (segmentation.GetIsInterlaced())
        {
            for (int k = 0; k < 3; k++)
            {
                probabilities[0].GetHeaderBytes()[k] = (byte)((headerDecoder.DecodeBit() != 0) ? headerDecoder.DecodeFixedBits(8) : 255);
            }
        }
    }

    /// <summary>
    /// Returns at once while the count for this reference kind is at most position &gt;&gt; 5
    /// (position 70 gives 2). Otherwise it locates the region the macroblock's vector points to:
    /// vector components are shifted right by 2 and added to the macroblock's pixel origin (column
    /// * 16, row * 16), and chroma uses half those coordinates.
    /// </summary>
    private void ClearReferenceRegion(IList<DrawingState2> blocks, int index, int column, int row, int position, PassKind pass)
    {
        if (referenceCounts[(int)pass - 1] <= position >> 5)
        {
            return;
        }
        int baseX = column << 4;
        int baseY = row << 4;
        int x = (blocks[index].GetClipPath().GetX() >> 2) + baseX + 8;
        int y = (blocks[index].GetClipPath().GetY() >> 2) + baseY;
        IList<byte>[] planes = referenceFrames[(int)pass].GetBuffers();
        int offset = x + (y + (column & 3) * 4) * lumaStride + 64;
        ImageBlitter.ClearRegion(planes[0], lumaStride, 4, offset);
        offset = (x >> 1) + ((y >> 1) + (column & 7)) * chromaStride + 64;
        ImageBlitter.ClearRegion(planes[1], planes[2].Count - planes[1].Count, 2, offset);
    }

    /// <summary>
    /// Decodes one vector component (0 for Y, 1 for X). Short values 0 to 7 come from a 3-level
    /// tree; long values are read bit by bit. A sign bit follows only for a non-zero value.
    /// </summary>
    private int DecodeVectorComponent(int component)
    {
        byte[] probs = probabilities[0].GetAlignProbs()[component];
        int value = 0;
        int bit;
        if (headerDecoder.TryDecodeBit(probs[0]) != 0)
        {
            bit = 0;
            while (bit < 3)
            {
                // Long form: bits 0 to 2 first, then bits 9 down to 4, each with its own
                // probability at index 9 + bit.
                value += headerDecoder.DecodeBit(probs[9 + bit]) << bit;
                bit++;
            }
            bit = 9;
            while (bit > 3)
            {
                value += headerDecoder.DecodeBit(probs[9 + bit]) << bit;
                bit--;
            }
            // Bit 3 is implied when no bit from 4 up is set, because any long value of 7 or less
            // would have used the short form; otherwise it is read with probabilities[12].
            if ((value & 0xFFF0) == 0 || headerDecoder.DecodeBit(probs[12]) != 0)
            {
                value += 8;
            }
        }
        else
        {
            // Short tree: bits 1, 0, 1 walk indices 2, 6, 7 and give 4 + 0 + 1 = 5.
            int probIndex = 2;
            bit = headerDecoder.DecodeBit(probs[probIndex]);
            probIndex += 1 + 3 * bit;
            value += 4 * bit;
            bit = headerDecoder.DecodeBit(probs[probIndex]);
            probIndex += 1 + bit;
            value += 2 * bit;
            value += headerDecoder.DecodeBit(probs[probIndex]);
        }
        if (value != 0 && headerDecoder.DecodeBit(probs[1]) != 0)
        {
            return -value;
        }
        return value;
    }

    private void ReadPartitions(long end)
    {
        // Two bits give 1, 2, 4 or 8 partitions.
        partitionCount = 1 << headerDecoder.DecodeFixedBits(2);
        // All the sizes come first, and the data of the partitions follows them.
        int[] sizes = new int[partitionCount - 1];
        for (int i = 0; i < partitionCount - 1; i++)
        {
            if (end - reader.GetStream().Position < 3)
            {
                throw new CompressorException("Partition size exceeds the frame data.");
            }
            // Each stored size is a 3-byte little-endian value, checked against the bytes left
            // before the frame end.
            sizes[i] = BinaryHelpers2.ReadLittleEndianInt24(reader.ReadBytes(3));
        }
        for (int i = 0; i < partitionCount - 1; i++)
        {
            int size = sizes[i];
            if (size < 0 || size > end - reader.GetStream().Position)
            {
                throw new CompressorException("Partition size exceeds the frame data.");
            }
            // Every partition except the last is read using its stored size.
            partitionDecoders[i] = new ArithmeticDecoder(reader.ReadBytes(size));
        }
        long remaining = end - reader.GetStream().Position;
        if (remaining < 0L || remaining > int.MaxValue)
        {
            throw new CompressorException("Partition size exceeds the frame data.");
        }
        // The last partition has no stored size and takes every byte up to the frame end.
        partitionDecoders[partitionCount - 1] = new ArithmeticDecoder(reader.ReadBytes((int)remaining));
    }

    /// <summary>
    /// Sizes the macroblock grid and per-column buffers for a frame; a width of 100 gives (100 +
    /// 15) / 16 = 7 columns.
    /// </summary>
    private void AllocateMacroblocks(int width, int height)
    {
        if (width != frameWidth || height != frameHeight)
        {
            frameWidth = width;
            frameHeight = height;
        }
        macroblockColumns = (short)((width + 15) / 16);
        macroblockRows = (short)((height + 15) / 16);
        multiPartition = MathUtils.Min(partitionCount, 1) > 1;
        if (!multiPartition)
        {
            // The single-partition layout uses 2 * rows + 1 entries per column. The bordered
            // layout adds one column and row on each side, so its neighbour lookups never fall
            // outside the list.
            macroblocks = CreateMacroblockList(macroblockColumns * (macroblockRows * 2 + 1), true);
            aboveSubModes = new byte[4 * macroblockColumns];
        }
        else
        {
            macroblocks = CreateMacroblockList((macroblockColumns + 2) * (macroblockRows + 2), true);
        }
        // Nine context bytes per column: four luma, four chroma and one for the second-order
        // block.
        aboveContexts = new byte[macroblockColumns][];
        for (int i = 0; i < aboveContexts.Length; i++)
        {
            aboveContexts[i] = new byte[9];
        }
        // One more edge slot than columns, because FilterMacroblockRow writes column i into slot i
        // + 1.
        filterEdges = new byte[macroblockColumns + 1][];
        for (int j = 0; j < filterEdges.Length; j++)
        {
            filterEdges[j] = new byte[32];
        }
        CodecTables tables = new CodecTables();
        tables.SetDecoderNodes(new CadRevisionFlags[macroblockColumns]);
        codecTables = tables;
        MathUtils.FillArray<CadRevisionFlags>(codecTables.GetDecoderNodes(), null, true);
        // The view holds the macroblock list from its second entry on, so view index k matches
        // list index k + 1.
        macroblockView = CreateMacroblockList(macroblocks.Count - 1, false);
        PackedEntryList.CopyRange(macroblocks, 1, macroblockView, 0, macroblocks.Count - 1);
    }

    /// <summary>
    /// Builds a list of macroblock states. A limited memory tracker always gets a tracked packed
    /// list; otherwise a plain array is tried first, and the packed list is the fallback when that
    /// allocation throws OutOfMemoryException.
    /// </summary>
    private IList<DrawingState2> CreateMacroblockList(int count, bool fill)
    {
        if (memoryTracker.IsLimited())
        {
            return new PackedEntryList(count, memoryTracker);
        }
        try
        {
            DrawingState2[] array = new DrawingState2[count];
            if (fill)
            {
                MathUtils.FillArray<DrawingState2>(array, null, true);
            }
            return array;
        }
        catch (OutOfMemoryException)
        {
            return new PackedEntryList(count, memoryTracker);
        }
    }

    /// <summary>
    /// Each delta is optional: a 6-bit magnitude followed by a sign bit, with negative values
    /// stored as their two's-complement byte. Reference deltas go into Iv slots 0 to 3 and mode
    /// deltas into Key slots 4 to 7.
    /// </summary>
    private void ReadFilterDeltas()
    {
        for (int i = 0; i < 4; i++)
        {
            if (headerDecoder.DecodeBit() != 0)
            {
                filterDeltas.GetIv()[i] = (byte)headerDecoder.DecodeFixedBits(6);
                if (headerDecoder.DecodeBit() != 0)
                {
                    filterDeltas.GetIv()[i] = (byte)(-filterDeltas.GetIv()[i]);
                }
            }
        }
        for (int i = 4; i <= 7; i++)
        {
            if (headerDecoder.DecodeBit() != 0)
            {
                filterDeltas.GetKey()[i] = (byte)headerDecoder.DecodeFixedBits(6);
                if (headerDecoder.DecodeBit() != 0)
                {
                    filterDeltas.GetKey()[i] = (byte)(-filterDeltas.GetKey()[i]);
                }
            }
        }
    }

    /// <summary>
    /// The luma and chroma mode probabilities are each replaced as a whole group when their flag is
    /// set. Vector probabilities are updated one by one, each behind its own update bit, for count
    /// entries per component.
    /// </summary>
    private void ReadModeProbabilities(int count)
    {
        if (headerDecoder.DecodeBit() != 0)
        {
            for (int i = 0; i < 4; i++)
            {
                probabilities[0].GetLenProbs()[i] = (byte)headerDecoder.DecodeFixedBits(8);
            }
        }
        if (headerDecoder.DecodeBit() != 0)
        {
            for (int j = 0; j < 3; j++)
            {
                probabilities[0].GetRepLenProbs()[j] = (byte)headerDecoder.DecodeFixedBits(8);
            }
        }
        for (int k = 0; k < 2; k++)
        {
            for (int l = 0; l < count; l++)
            {
                if (headerDecoder.TryDecodeBit(ArithmeticTables.VectorUpdateProbs[k][l]) != 0)
                {
                    probabilities[0].GetAlignProbs()[k][l] = (byte)headerDecoder.DecodeCountValue();
                }
            }
        }
    }

    /// <summary>
    /// Every coefficient probability (4 planes x 8 bands x 3 contexts x 11 entries) can be replaced
    /// behind its own update bit. A new value is copied to every coefficient position in the band,
    /// and that list ends at its first negative entry, so token decoding can look up probabilities
    /// by position directly.
    /// </summary>
    private void ReadCoefficientProbabilities()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 11; l++)
                    {
                        if (headerDecoder.TryDecodeBit(ArithmeticTables.CoefficientUpdateProbs[i][j][k][l]) != 0)
                        {
                            int value = headerDecoder.DecodeFixedBits(8);
                            for (int m = 0; ArithmeticTables.CoefficientBands[j][m] >= 0; m++)
                            {
                                probabilities[0].GetPosSlotProbs()[i][(int)ArithmeticTables.CoefficientBands[j][m]][k][l] = (byte)value;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both refresh bits are read before either copy mode, which follows the order in the bit
    /// stream.
    /// </summary>
    private void ReadCopyFlags()
    {
        int goldenFlag = headerDecoder.DecodeBit();
        int altRefFlag = headerDecoder.DecodeBit();
        goldenSource = (int)ReadCopyMode(goldenFlag, PassKind.Golden);
        altRefSource = (int)ReadCopyMode(altRefFlag, PassKind.Alternate);
    }

    /// <summary>
    /// Reverses PackVector: the low two bytes become X and the high two bytes become Y, written
    /// into the existing vector object.
    /// </summary>
    private void UnpackVector(MotionVector target, int packed)
    {
        byte[] bytes = BitConverter.GetBytes(packed);
        target.SetX(BitConverter.ToInt16(new byte[] { bytes[0], bytes[1] }, 0));
        target.SetY(BitConverter.ToInt16(new byte[] { bytes[2], bytes[3] }, 0));
    }
}
