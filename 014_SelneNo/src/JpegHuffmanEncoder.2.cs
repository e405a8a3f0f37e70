/*
 * Huffman-codes the DC and AC scans of progressive JPEG in two passes, switched by
 * gatheringStatistics. While the flag is set, EmitSymbol only counts symbols into frequencies and
 * the bit writers do nothing. GetEntropyTables then builds one table per table index from those
 * counts and clears the flag, so the same EncodeBlocks calls next write real codes. Finish and
 * WriteTrailer pick the mode from the current scan and clear the counts. An end-of-band run and
 * its buffered refinement bits persist across blocks until FlushEndOfBandRun writes them.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// Implementation based on huffman entropy compression.
/// </summary>
internal sealed partial class JpegHuffmanEncoder : JpegEncoderBase2
{
    /// <summary>
    /// Count of correction bits in refineBits that belong to blocks already counted in
    /// endOfBandRun; they are written after the run's symbol.
    /// </summary>
    private int refineBitCount;
    /// <summary>
    /// Number of consecutive blocks ending in zeros, coded as one symbol. It is capped at 32767 so
    /// that its size stays within 14 bits.
    /// </summary>
    private int endOfBandRun;
    private int[] refineBits;
    /// <summary>
    /// Destination of the AC table used for AC symbols, taken from the low nibble of the component
    /// selectors.
    /// </summary>
    private byte acTableIndex;
    private EncodingMode mode;
    private bool gatheringStatistics;
    /// <summary>
    /// Symbol counts per table index, 257 entries each. DC and AC tables that share an index share
    /// the same array.
    /// </summary>
    private readonly long[][] frequencies = new long[4][];
    /// <summary>
    /// Last DC value per predictor slot, used for differential DC coding; Finish resets it.
    /// </summary>
    private int[] lastDcValues = new int[5];

    public JpegHuffmanEncoder(JpegScanState2 state, BitWriter3 writer) : base(state, writer)
    {
    }

    public override EntropyTable[] GetEntropyTables()
    {
        List<EntropyTable> tables = new List<EntropyTable>();
        // Flushes a pending end-of-band run first so that its symbol is counted before the tables
        // are built.
        this.FlushEndOfBandRun();
        bool[] written = new bool[4];
        JpegScanHeader scan = this.GetImageData().GetCurrentScan();
        bool dcScan = scan.spectralStart == 0;
        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            NibbleRecord selectors = this.GetImageData().GetQuantizationTable().GetComponentSelectors()[scan.componentIds[i]];
            EntropyTable table = null;
            // DC tables come from the high nibble and AC tables from the low nibble. The written
            // array stops components that share a table from producing it twice.
            byte index = dcScan ? selectors.HighNibble() : selectors.LowNibble();
            if (!written[index])
            {
                if (dcScan)
                {
                    // DC scans with a nonzero GetDcTableIndex write only raw bits, so they get no
                    // table and are not marked as written.
                    if (scan.GetDcTableIndex() != 0)
                    {
                        continue;
                    }

                    table = JpegEncoderBase2.BuildHuffmanTable(this.frequencies[index]);
                    table.SetTableClass(0);
                    table.SetDestinationId(index);
                }
                else
                {
                    table = JpegEncoderBase2.BuildHuffmanTable(this.frequencies[index]);
                    table.SetTableClass(1);
                    table.SetDestinationId(index);
                }

                tables.Add(table);
                written[index] = true;
            }
        }

        // Switches to the output pass: later EncodeBlocks calls write codes from the tables just
        // built.
        this.gatheringStatistics = false;
        return tables.ToArray();
    }

    public override void EncodeBlocks(short[][] blocks)
    {
        switch (this.mode)
        {
            case EncodingMode.DcFirst:
                this.EncodeDcFirstScan(blocks);
                return;
            case EncodingMode.AcFirst:
                this.EncodeAcFirstScan(blocks);
                return;
            case EncodingMode.DcRefine:
                this.EncodeDcRefineScan(blocks);
                return;
            case EncodingMode.AcRefine:
                this.EncodeAcRefineScan(blocks);
                return;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public override void Reset()
    {
        this.FlushEndOfBandRun();
        this.FlushBits();
    }

    /// <summary>
    /// Runs the given blocks through the counting pass only.
    /// </summary>
    public override void EncodeDcBlocks(short[][] blocks)
    {
        this.gatheringStatistics = true;
        this.EncodeBlocks(blocks);
    }

    public override void Finish()
    {
        // A new scan starts its DC predictions from zero.
        this.lastDcValues = new int[5];
        bool dcScan = this.GetImageData().GetCurrentScan().spectralStart == 0;
        JpegScanHeader scan = this.GetImageData().GetCurrentScan();
        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            int componentId = scan.componentIds[i];
            NibbleRecord selectors = this.GetImageData().GetQuantizationTable().GetComponentSelectors()[componentId];
            byte tableIndex = dcScan ? selectors.HighNibble() : selectors.LowNibble();
            if (!dcScan)
            {
                this.acTableIndex = tableIndex;
                if (this.refineBits == null)
                {
                    // Buffer for the correction bits of pending end-of-band blocks.
                    // EncodeAcRefineScan keeps the pending count low enough for them to fit.
                    this.refineBits = new int[1000];
                }
            }

            if (this.frequencies[tableIndex] == null)
            {
                this.frequencies[tableIndex] = new long[257];
            }

            Array.Clear(this.frequencies[tableIndex], 0, 257);
        }

        // A zero GetDcTableIndex selects a first-scan mode; any other value selects a refinement
        // mode.
        if (scan.GetDcTableIndex() == 0)
        {
            this.mode = dcScan ? EncodingMode.DcFirst : EncodingMode.AcFirst;
            return;
        }

        this.mode = dcScan ? EncodingMode.DcRefine : EncodingMode.AcRefine;
    }

    public override void WriteTrailer()
    {
        // Unlike Finish, this starts a counting pass, keeps lastDcValues, and replaces refineBits
        // only for AC refinement scans.
        this.gatheringStatistics = true;
        bool dcScan = this.GetImageData().GetCurrentScan().spectralStart == 0;
        JpegScanHeader scan = this.GetImageData().GetCurrentScan();
        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            int componentId = scan.componentIds[i];
            NibbleRecord selectors = this.GetImageData().GetQuantizationTable().GetComponentSelectors()[componentId];
            byte tableIndex = dcScan ? selectors.HighNibble() : selectors.LowNibble();
            this.acTableIndex = tableIndex;
            if (this.frequencies[tableIndex] == null)
            {
                this.frequencies[tableIndex] = new long[257];
            }

            Array.Clear(this.frequencies[tableIndex], 0, this.frequencies[tableIndex].Length);
        }

        if (scan.GetDcTableIndex() == 0)
        {
            this.mode = dcScan ? EncodingMode.DcFirst : EncodingMode.AcFirst;
        }
        else
        {
            this.mode = dcScan ? EncodingMode.DcRefine : EncodingMode.AcRefine;
            if (!dcScan)
            {
                this.refineBits = new int[1000];
            }
        }

        this.SetFinished(true);
    }

    public void EncodeAcFirstScan(short[][] blocks)
    {
        int run = 0;
        int precision = this.GetImageData().GetRestartInterval().BitsPerChannel;
        JpegScanHeader scan = this.GetImageData().GetCurrentScan();
        for (int k = scan.spectralStart; k <= scan.spectralEnd; k++)
        {
            int value = blocks[0][ZigZagTables.GetZigZagOrder()[k]];
            if (value == 0)
            {
                run++;
            }
            else
            {
                int bits;
                if (value < 0)
                {
                    value = -value;
                    value >>= scan.GetAcTableIndex();
                    bits = ~value;
                }
                else
                {
                    value >>= scan.GetAcTableIndex();
                    bits = value;
                }

                if (value == 0)
                {
                    run++;
                }
                else
                {
                    // A pending end-of-band run must be written before any coefficient of this
                    // block.
                    if (this.endOfBandRun > 0)
                    {
                        this.FlushEndOfBandRun();
                    }

                    // Each full 16 zeros becomes symbol 240. A run of 35 emits it twice and leaves
                    // 3.
                    while (run > 15)
                    {
                        this.EmitSymbol(false, this.acTableIndex, 240);
                        run -= 16;
                    }

                    // Size is the bit count of the magnitude: 5 gives 3 and 1 gives 1.
                    int size = 1;
                    while ((value >>= 1) != 0)
                    {
                        size++;
                    }

                    // Only 8-bit and 12-bit precision are accepted, and each has its own size
                    // limit.
                    if (precision == 8)
                    {
                        if (size > JpegEncoderBase2.LowPrecisionBits)
                        {
                            throw new Exception(StringTable.GetString(1522711233));
                        }
                    }
                    else if (precision == 12)
                    {
                        if (size > JpegEncoderBase2.MaxCodeLengthMinusOne)
                        {
                            throw new Exception(StringTable.GetString(1522711233));
                        }
                    }
                    else
                    {
                        throw new NotSupportedException(StringTable.GetString(1522710973));
                    }

                    // The run goes in the high nibble and the size in the low nibble, followed by
                    // size raw bits. Run 3 with size 3 gives symbol 51.
                    this.EmitSymbol(false, this.acTableIndex, (run << 4) + size);
                    this.EmitBits(bits, size);
                    run = 0;
                }
            }
        }

        // Trailing zeros are not coded here. The block joins the end-of-band run, which is flushed
        // when it reaches 32767.
        if (run > 0)
        {
            this.endOfBandRun++;
            if (this.endOfBandRun == 32767)
            {
                this.FlushEndOfBandRun();
            }
        }
    }

    public void EncodeDcFirstScan(short[][] blocks)
    {
        JpegScanHeader scan = this.GetImageData().GetCurrentScan();
        // Each of the GetPrecision() blocks codes its first coefficient, shifted by
        // GetAcTableIndex(), as a difference from the previous value in its predictor slot.
        for (int i = 0; i < this.GetImageData().GetPrecision(); i++)
        {
            int value = blocks[i][0] >> scan.GetAcTableIndex();
            int diff = value - this.lastDcValues[scan.GetPredictors()[i]];
            this.lastDcValues[scan.GetPredictors()[i]] = value;
            value = diff;
            // A negative difference keeps value as diff - 1 so that its low bits are the one's
            // complement: -3 gives length 2 and bits 00.
            if (diff < 0)
            {
                diff = -diff;
                value--;
            }

            // The magnitude's bit count is itself the DC symbol. A zero difference gives symbol 0
            // and no extra bits.
            int length = 0;
            for (; diff != 0; diff >>= 1)
            {
                length++;
            }

            int precision = this.GetImageData().GetRestartInterval().BitsPerChannel;
            if (precision == 8)
            {
                if (length > JpegEncoderBase2.HighPrecisionBits)
                {
                    throw new Exception(StringTable.GetString(1522711233));
                }
            }
            else if (precision == 12)
            {
                if (length > JpegEncoderBase2.MaxCodeLength)
                {
                    throw new Exception(StringTable.GetString(1522711233));
                }
            }
            else
            {
                throw new NotSupportedException(StringTable.GetString(1522710973));
            }

            int componentIndex = scan.GetPredictors()[i];
            this.EmitSymbol(true, this.GetImageData().GetQuantizationTable().GetComponentSelectors()[componentIndex].HighNibble(), length);
            if (length != 0)
            {
                this.EmitBits(value, length);
            }
        }
    }

    public void EncodeAcRefineScan(short[][] blocks)
    {
        // Last position whose shifted magnitude is exactly 1. Zero runs after it are left to the
        // end-of-band run.
        int lastNewIndex = 0;
        int[] absoluteValues = new int[64];
        JpegScanHeader scan = this.GetImageData().GetCurrentScan();
        for (int k = scan.spectralStart; k <= scan.spectralEnd; k++)
        {
            int value = blocks[0][ZigZagTables.GetZigZagOrder()[k]];
            if (value < 0)
            {
                value = -value;
            }

            value >>= scan.GetAcTableIndex();
            absoluteValues[k] = value;
            if (value == 1)
            {
                lastNewIndex = k;
            }
        }

        int run = 0;
        int bufferedCount = 0;
        // This block's correction bits are appended after those still pending from earlier
        // end-of-band blocks.
        int bufferStart = this.refineBitCount;
        for (int k = scan.spectralStart; k <= scan.spectralEnd; k++)
        {
            int value = absoluteValues[k];
            if (value == 0)
            {
                run++;
                continue;
            }

            // A 16-zero symbol is needed only while a coefficient of magnitude 1 still follows.
            // Each such symbol also flushes the pending run and writes the correction bits
            // collected so far.
            while (run > 15 && k <= lastNewIndex)
            {
                this.FlushEndOfBandRun();
                this.EmitSymbol(false, this.acTableIndex, 240);
                run -= 16;
                this.EmitBufferedBits(bufferStart, bufferedCount);
                bufferStart = 0;
                bufferedCount = 0;
            }

            // Magnitudes above 1 only buffer their lowest bit as a correction bit.
            if (value > 1)
            {
                this.refineBits[bufferStart + bufferedCount] = value & 1;
                bufferedCount++;
            }
            else
            {
                // A magnitude of 1 writes the pending run, the symbol with size 1, a sign bit (1
                // for zero or positive), and then the correction bits buffered before it.
                this.FlushEndOfBandRun();
                this.EmitSymbol(false, this.acTableIndex, (run << 4) + 1);
                value = blocks[0][ZigZagTables.GetZigZagOrder()[k]] >= 0 ? 1 : 0;
                this.EmitBits(value, 1);
                this.EmitBufferedBits(bufferStart, bufferedCount);
                bufferStart = 0;
                bufferedCount = 0;
                run = 0;
            }
        }

        // A block with leftover zeros or unwritten correction bits joins the end-of-band run, and
        // its bits stay buffered.
        if (run > 0 || bufferedCount > 0)
        {
            this.endOfBandRun++;
            this.refineBitCount += bufferedCount;
            // Flushing above 937 pending bits keeps room in the 1000-entry buffer for one more
            // block, which adds at most 63 bits.
            if (this.endOfBandRun == 32767 || this.refineBitCount > 937)
            {
                this.FlushEndOfBandRun();
            }
        }
    }

    public void EncodeDcRefineScan(short[][] blocks)
    {
        for (int i = 0; i < this.GetImageData().GetPrecision(); i++)
        {
            int value = blocks[i][0];
            // A DC refinement scan writes one bit per block: the DC value shifted by
            // GetAcTableIndex(), with no symbol.
            this.EmitBits(value >> this.GetImageData().GetCurrentScan().GetAcTableIndex(), 1);
        }
    }

    /// <summary>
    /// The output helpers write nothing during the counting pass.
    /// </summary>
    private void EmitBits(int value, int length)
    {
        if (!this.gatheringStatistics)
        {
            this.entropyWriter.WriteBits(value, length);
        }
    }

    private void EmitBufferedBits(int start, int count)
    {
        if (this.gatheringStatistics)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            this.EmitBits(this.refineBits[start + i], 1);
        }
    }

    private void FlushBits()
    {
        if (!this.gatheringStatistics)
        {
            this.entropyWriter.Flush();
        }
    }

    private void FlushEndOfBandRun()
    {
        if (this.endOfBandRun > 0)
        {
            // Size is floor(log2) of the run. A run of 5 gives size 2, symbol 32, and 5 written in
            // 2 bits; a run of 1 gives symbol 0 and no bits.
            int value = this.endOfBandRun;
            int size = 0;
            while ((value >>= 1) != 0)
            {
                size++;
            }

            if (size > 14)
            {
                throw new Exception(StringTable.GetString(1522711218));
            }

            this.EmitSymbol(false, this.acTableIndex, size << 4);
            if (size != 0)
            {
                this.EmitBits(this.endOfBandRun, size);
            }

            this.endOfBandRun = 0;
            // The correction bits buffered by the blocks in the run follow its symbol.
            this.EmitBufferedBits(0, this.refineBitCount);
            this.refineBitCount = 0;
        }
    }

    private void EmitSymbol(bool isDc, byte tableIndex, int symbol)
    {
        if (this.gatheringStatistics)
        {
            // Counting is keyed by the plain table index for both DC and AC symbols, matching the
            // layout of frequencies.
            this.frequencies[tableIndex][symbol]++;
            return;
        }

        // AC tables sit 16 entries after the DC tables in the image's entropy table array.
        if (!isDc)
        {
            tableIndex = (byte)(16 + tableIndex);
        }

        EntropyTable table = this.GetImageData().GetEntropyTables()[tableIndex];
        this.EmitBits(table.GetCodes()[symbol], table.GetCodeLengths()[symbol]);
    }
}
