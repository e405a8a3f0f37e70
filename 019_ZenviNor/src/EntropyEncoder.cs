/*
 * Encodes the coefficient blocks of one progressive scan in one of four modes, chosen from the
 * scan's spectral start and high approximation bit: DC first, AC first, DC refinement and AC
 * refinement. Each mode runs either as a counting pass, where EmitSymbol only adds to per-table
 * frequency arrays and PutBits writes nothing, or as an output pass that writes Huffman codes and
 * raw bits. Reset or Finish prepares the frequency arrays and mode for the current scan.
 * ApplyTables feeds a block through the counting pass, and GetCodes builds tables from the counts
 * and turns counting off. Initialize emits any open end-of-band run and flushes the writer.
 */
using System;
using System.Collections.Generic;

internal sealed partial class EntropyEncoder : HuffmanCodeBase
{
    /// <summary>
    /// Number of correction bits held at the front of _correctionBits for blocks already folded
    /// into the pending end-of-band run. EmitEndOfBandRun writes them and resets the count to zero.
    /// </summary>
    private int _correctionBitCount;

    /// <summary>
    /// Count of consecutive blocks whose remaining coefficients are all zero. These are sent later
    /// as one end-of-band symbol plus extra bits.
    /// </summary>
    private int _endOfBandRun;

    /// <summary>
    /// Holds AC-refinement correction bits until the next symbol or run flush, so that they follow
    /// that symbol in the stream. A block's own bits are stored after those already pending.
    /// </summary>
    private int[] _correctionBits;

    /// <summary>
    /// AC table index used for every AC symbol and end-of-band run. The last component in the
    /// scan's list sets it.
    /// </summary>
    private byte _acTableIndex;

    private EncodingMode _mode;

    /// <summary>
    /// While true, symbols are only counted and no bits reach the writer.
    /// </summary>
    private bool _gatherStatistics;

    /// <summary>
    /// Symbol counts for each of four table indexes, allocated with 257 entries each and cleared
    /// for every new scan.
    /// </summary>
    private readonly long[][] _frequencies = new long[4][];

    /// <summary>
    /// Previous shifted DC value for each component id, so that DC-first scans encode differences.
    /// Reset zeroes all five slots.
    /// </summary>
    private int[] _lastDcValues = new int[5];

    public EntropyEncoder(DecoderState3 state, BitWriter7 writer)
        : base(state, writer)
    {
    }

    /// <summary>
    /// Flushes the pending run so that its symbol is counted. It then builds one table per distinct
    /// table index used by the scan's components: class 0 for DC scans and class 1 otherwise. DC
    /// refinement scans get no table because they write only raw bits.
    /// </summary>
    public override HuffmanTable2[] GetCodes()
    {
        List<HuffmanTable2> tables = new List<HuffmanTable2>();
        EmitEndOfBandRun();
        bool[] done = new bool[4];
        ScanDescriptor scan = GetOwner().GetCurrentItem();
        bool isDcScan = scan.SpectralStart == 0;
        for (int i = 0; i < scan.ComponentIndexes.Length; i++)
        {
            PngHeader3 component = GetOwner().GetHeader().GetComponents()[scan.ComponentIndexes[i]];
            HuffmanTable2 table;
            byte tableIndex = isDcScan ? component.GetPackedHigh() : component.GetPackedLow();
            // Components that share an index produce one table; for example, indexes 0, 1, 1 yield
            // two tables.
            if (done[tableIndex])
            {
                continue;
            }

            if (isDcScan)
            {
                if (scan.GetApproximationHigh() != 0)
                {
                    continue;
                }

                table = BuildCodeTable(_frequencies[tableIndex]);
                table.SetTableClass(0);
                table.SetTableId(tableIndex);
            }
            else
            {
                table = BuildCodeTable(_frequencies[tableIndex]);
                table.SetTableClass(1);
                table.SetTableId(tableIndex);
            }

            tables.Add(table);
            done[tableIndex] = true;
        }

        // Ends the counting pass so that the next encoding writes bits.
        _gatherStatistics = false;
        return tables.ToArray();
    }

    /// <summary>
    /// Encodes the blocks with the routine for the current mode; _gatherStatistics decides whether
    /// bits are written or only counted.
    /// </summary>
    public override void SetCodeTables(short[][] blocks)
    {
        switch (_mode)
        {
            case EncodingMode.DcFirst:
                EncodeDcDifferences(blocks);
                return;
            case EncodingMode.AcFirst:
                EncodeAcCoefficients(blocks);
                return;
            case EncodingMode.DcRefine:
                EncodeRawValues(blocks);
                return;
            case EncodingMode.AcRefine:
                EncodeRefinementBits(blocks);
                return;
        }

        // Reached only when the mode value is outside the four cases.
        throw new ArgumentOutOfRangeException();
    }

    public override void Initialize()
    {
        EmitEndOfBandRun();
        FlushOutput();
    }

    /// <summary>
    /// Turns counting on before encoding, so frequencies accumulate without any output.
    /// </summary>
    public override void ApplyTables(short[][] blocks)
    {
        _gatherStatistics = true;
        SetCodeTables(blocks);
    }

    /// <summary>
    /// Sets up a new scan. It zeroes the DC predictors and clears the frequencies for each table
    /// used. It then picks the mode: high approximation 0 means a first pass, otherwise a
    /// refinement pass, and spectral start 0 means DC.
    /// </summary>
    public override void Reset()
    {
        _lastDcValues = new int[5];
        bool isDcScan = GetOwner().GetCurrentItem().SpectralStart == 0;
        ScanDescriptor scan = GetOwner().GetCurrentItem();
        for (int i = 0; i < scan.ComponentIndexes.Length; i++)
        {
            int componentIndex = scan.ComponentIndexes[i];
            PngHeader3 component = GetOwner().GetHeader().GetComponents()[componentIndex];
            byte tableIndex = isDcScan ? component.GetPackedHigh() : component.GetPackedLow();
            if (!isDcScan)
            {
                _acTableIndex = tableIndex;
                if (_correctionBits == null)
                {
                    _correctionBits = new int[1000];
                }
            }

            if (_frequencies[tableIndex] == null)
            {
                _frequencies[tableIndex] = new long[257];
            }

            Array.Clear(_frequencies[tableIndex], 0, 257);
        }

        if (scan.GetApproximationHigh() == 0)
        {
            _mode = isDcScan ? EncodingMode.DcFirst : EncodingMode.AcFirst;
            return;
        }

        _mode = isDcScan ? EncodingMode.DcRefine : EncodingMode.AcRefine;
    }

    /// <summary>
    /// Does the same per-scan setup as Reset, but also turns counting on, allocates a fresh
    /// correction buffer for AC refinement and marks the encoder initialized. Unlike Reset, it
    /// keeps the DC predictors.
    /// </summary>
    public override void Finish()
    {
        _gatherStatistics = true;
        bool isDcScan = GetOwner().GetCurrentItem().SpectralStart == 0;
        ScanDescriptor scan = GetOwner().GetCurrentItem();
        for (int i = 0; i < scan.ComponentIndexes.Length; i++)
        {
            int componentIndex = scan.ComponentIndexes[i];
            PngHeader3 component = GetOwner().GetHeader().GetComponents()[componentIndex];
            byte tableIndex = isDcScan ? component.GetPackedHigh() : component.GetPackedLow();
            _acTableIndex = tableIndex;
            if (_frequencies[tableIndex] == null)
            {
                _frequencies[tableIndex] = new long[257];
            }

            Array.Clear(_frequencies[tableIndex], 0, _frequencies[tableIndex].Length);
        }

        if (scan.GetApproximationHigh() == 0)
        {
            _mode = isDcScan ? EncodingMode.DcFirst : EncodingMode.AcFirst;
        }
        else
        {
            _mode = isDcScan ? EncodingMode.DcRefine : EncodingMode.AcRefine;
            if (!isDcScan)
            {
                _correctionBits = new int[1000];
            }
        }

        SetInitialized(true);
    }

    /// <summary>
    /// Encodes one block's band from SpectralStart to SpectralEnd, in the order given by the lookup
    /// table, after shifting each magnitude right by the low approximation bit. A nonzero value
    /// becomes a run/size symbol plus size raw bits. A trailing zero run extends the end-of-band
    /// run and emits nothing.
    /// </summary>
    public void EncodeAcCoefficients(short[][] blocks)
    {
        int run = 0;
        int precision = GetOwner().GetPalette().GetPrecision();
        for (int k = GetOwner().GetCurrentItem().SpectralStart; k <= GetOwner().GetCurrentItem().SpectralEnd; k++)
        {
            int value = blocks[0][LookupTables4.GetIntTable()[k]];
            if (value == 0)
            {
                run++;
                continue;
            }

            int bits;
            if (value < 0)
            {
                value = -value;
                value >>= GetOwner().GetCurrentItem().GetApproximationLow();
                // A negative value is sent as the one's complement of its magnitude. For example,
                // -5 gives magnitude 5, size 3, and the low three bits of ~5 are 010.
                bits = ~value;
            }
            else
            {
                value >>= GetOwner().GetCurrentItem().GetApproximationLow();
                bits = value;
            }

            // A value that shifts to zero at this approximation level counts as a zero in the run.
            if (value == 0)
            {
                run++;
                continue;
            }

            // Any pending end-of-band run must precede this block's first nonzero symbol.
            if (_endOfBandRun > 0)
            {
                EmitEndOfBandRun();
            }

            // Each 16 zeros before a nonzero value cost one symbol 240; for example, a run of 20
            // emits one 240 and leaves 4.
            while (run > 15)
            {
                EmitSymbol(false, _acTableIndex, 240);
                run -= 16;
            }

            // Size is the bit length of the magnitude; for example, 6 (110) gives 3. This loop
            // consumes value, while bits still holds the output.
            int size = 1;
            while ((value >>= 1) != 0)
            {
                size++;
            }

            // Size limits depend on sample precision, and only 8 and 12 are accepted.
            if (precision == 8)
            {
                if (size > MinBitCount)
                {
                    throw new Exception(ResourceStrings2.GetString(-923680617));
                }
            }
            else if (precision == 12)
            {
                if (size > SecondaryBitCount)
                {
                    throw new Exception(ResourceStrings2.GetString(-923680617));
                }
            }
            else
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-923677349));
            }

            // Run goes in the high nibble and size in the low one; for example, run 2 and size 3
            // give 35.
            EmitSymbol(false, _acTableIndex, (run << 4) + size);
            PutBits(bits, size);
            run = 0;
        }

        // The block joins the end-of-band run. It is flushed at 32767 blocks, whose bit length
        // leaves 14 extra bits, the most EmitEndOfBandRun allows.
        if (run > 0)
        {
            _endOfBandRun++;
            if (_endOfBandRun == 32767)
            {
                EmitEndOfBandRun();
            }
        }
    }

    /// <summary>
    /// For each of GetPhase() blocks, shifts the DC coefficient by the low approximation bit and
    /// encodes its difference from the same component's previous value. It then stores the new
    /// value as the predictor.
    /// </summary>
    public void EncodeDcDifferences(short[][] blocks)
    {
        for (int b = 0; b < GetOwner().GetPhase(); b++)
        {
            int value = blocks[b][0] >> GetOwner().GetCurrentItem().GetApproximationLow();
            int diff = value - _lastDcValues[GetOwner().GetCurrentItem().GetComponentIds()[b]];
            _lastDcValues[GetOwner().GetCurrentItem().GetComponentIds()[b]] = value;
            value = diff;
            // A negative difference is sent as diff - 1. For example, -3 has magnitude 3 and size
            // 2, and the value -4 has low two bits 00.
            if (diff < 0)
            {
                diff = -diff;
                value--;
            }

            // Size is the bit length of |diff|; a zero difference gives size 0, and no extra bits
            // follow.
            int size = 0;
            for (; diff != 0; diff >>= 1)
            {
                size++;
            }

            int precision = GetOwner().GetPalette().GetPrecision();
            if (precision == 8)
            {
                if (size > InitialBitCount)
                {
                    throw new Exception(ResourceStrings2.GetString(-923680617));
                }
            }
            else if (precision == 12)
            {
                if (size > MaxBitCount)
                {
                    throw new Exception(ResourceStrings2.GetString(-923680617));
                }
            }
            else
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-923677349));
            }

            int componentId = GetOwner().GetCurrentItem().GetComponentIds()[b];
            EmitSymbol(true, GetOwner().GetHeader().GetComponents()[componentId].GetPackedHigh(), size);
            if (size != 0)
            {
                PutBits(value, size);
            }
        }
    }

    /// <summary>
    /// Encodes one block's AC refinement. The first loop stores shifted magnitudes and the last
    /// position whose magnitude is exactly 1. In the second loop, a magnitude above 1 buffers only
    /// its low bit as a correction. A magnitude of 1 emits a run/1 symbol and a sign bit, followed
    /// by the buffered corrections.
    /// </summary>
    public void EncodeRefinementBits(short[][] blocks)
    {
        int lastOne = 0;
        int[] absValues = new int[64];
        ScanDescriptor scan = GetOwner().GetCurrentItem();
        for (int i = scan.SpectralStart; i <= scan.SpectralEnd; i++)
        {
            int value = blocks[0][LookupTables4.GetIntTable()[i]];
            if (value < 0)
            {
                value = -value;
            }

            value >>= scan.GetApproximationLow();
            absValues[i] = value;
            if (value == 1)
            {
                lastOne = i;
            }
        }

        int run = 0;
        int pending = 0;
        // This block's corrections are appended after those already pending for the end-of-band
        // run.
        int start = _correctionBitCount;
        for (int j = scan.SpectralStart; j <= scan.SpectralEnd; j++)
        {
            int value = absValues[j];
            if (value == 0)
            {
                run++;
                continue;
            }

            // Zero-run symbols are sent only while a magnitude-1 coefficient is still ahead. Past
            // lastOne, the zeros and corrections fold into the end-of-band run.
            while (run > 15 && j <= lastOne)
            {
                EmitEndOfBandRun();
                EmitSymbol(false, _acTableIndex, 240);
                run -= 16;
                WriteCorrectionBits(start, pending);
                start = 0;
                pending = 0;
            }

            if (value > 1)
            {
                _correctionBits[start + pending] = value & 1;
                pending++;
            }
            else
            {
                EmitEndOfBandRun();
                EmitSymbol(false, _acTableIndex, (run << 4) + 1);
                // The sign bit is 1 for positive and 0 for negative.
                value = blocks[0][LookupTables4.GetIntTable()[j]] < 0 ? 0 : 1;
                PutBits(value, 1);
                WriteCorrectionBits(start, pending);
                start = 0;
                pending = 0;
                run = 0;
            }
        }

        // A block ending in zeros or unsent corrections joins the end-of-band run, and its
        // corrections stay buffered. The run is flushed at 32767 blocks or once more than 937
        // corrections are held.
        if (run > 0 || pending > 0)
        {
            _endOfBandRun++;
            _correctionBitCount += pending;
            if (_endOfBandRun == 32767 || _correctionBitCount > 937)
            {
                EmitEndOfBandRun();
            }
        }
    }

    /// <summary>
    /// DC refinement: for each block, writes one bit of the DC coefficient after shifting by the
    /// low approximation bit. No Huffman symbols are used.
    /// </summary>
    public void EncodeRawValues(short[][] blocks)
    {
        for (int b = 0; b < GetOwner().GetPhase(); b++)
        {
            int value = blocks[b][0];
            PutBits(value >> GetOwner().GetCurrentItem().GetApproximationLow(), 1);
        }
    }

    /// <summary>
    /// All output passes through here, so the counting pass writes nothing.
    /// </summary>
    private void PutBits(int value, int count)
    {
        if (!_gatherStatistics)
        {
            dataSource.WriteBits(value, count);
        }
    }

    private void WriteCorrectionBits(int start, int count)
    {
        if (_gatherStatistics)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            PutBits(_correctionBits[start + i], 1);
        }
    }

    private void FlushOutput()
    {
        if (!_gatherStatistics)
        {
            dataSource.Flush();
        }
    }

    /// <summary>
    /// Sends the pending run as symbol size&lt;&lt;4, where size is floor(log2(run)), followed by
    /// the run's low size bits. For example, run 5 gives size 2, symbol 32 and bits 01. The
    /// correction bits for the folded blocks come after.
    /// </summary>
    private void EmitEndOfBandRun()
    {
        if (_endOfBandRun > 0)
        {
            int run = _endOfBandRun;
            int size = 0;
            while ((run >>= 1) != 0)
            {
                size++;
            }

            // A run needs at most 14 extra bits, so it must stay below 32768.
            if (size > 14)
            {
                throw new Exception(ResourceStrings2.GetString(-923680668));
            }

            EmitSymbol(false, _acTableIndex, size << 4);
            if (size != 0)
            {
                PutBits(_endOfBandRun, size);
            }

            _endOfBandRun = 0;
            WriteCorrectionBits(0, _correctionBitCount);
            _correctionBitCount = 0;
        }
    }

    /// <summary>
    /// In the counting pass, increments the symbol's count for the table index. Otherwise it looks
    /// up the code and its length, with AC tables stored at 16 plus the index in the owner's code
    /// list.
    /// </summary>
    private void EmitSymbol(bool isDc, byte tableIndex, int symbol)
    {
        if (_gatherStatistics)
        {
            _frequencies[tableIndex][symbol]++;
            return;
        }

        if (!isDc)
        {
            tableIndex = (byte)(16 + tableIndex);
        }

        PutBits(GetOwner().GetCodes()[tableIndex].GetFastCodes()[symbol], GetOwner().GetCodes()[tableIndex].GetFastCodeSizes()[symbol]);
    }
}
