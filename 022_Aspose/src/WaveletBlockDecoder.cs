/*
 * Decodes the bit planes of one code block, one pass at a time, into Coefficients, keeping
 * per-sample state in Flags. Coefficients are stored row by row with Columns entries per row.
 * Flags carries a one-sample border, so sample (r, c) sits at (r + 1) * Stride + c + 1. Samples
 * are visited in stripes of four rows, column by column within each stripe. Symbols come either
 * from ArithmeticDecoder, with contexts chosen from CodingTables by the flags of a sample and its
 * neighbours, or as raw bits from ModelState. Flag 4096 marks a significant sample, 8192 one
 * refined before, and 16384 one a propagation pass handled in the current plane.
 */
using System;

/// <summary>
/// Decodes the bit planes of a wavelet code block.
/// </summary>
internal sealed class WaveletBlockDecoder
{
    // decoded coefficients of the code block
    int[] _coefficients;

    // state flags of every sample, with a one sample border
    short[] _flags;

    // row length of the flags array
    uint _stride;

    // rows of the code block
    uint _rows;

    /// <summary>
    /// Source of the context-coded symbols for every pass except DecodeSegmentPass and
    /// DecodeRunPass.
    /// </summary>
    ArithmeticDecoder _arithmeticDecoder;

    /// <summary>
    /// Raw bit source read by DecodeSegmentPass and DecodeRunPass in place of the arithmetic
    /// decoder.
    /// </summary>
    BitReader5 _modelState;

    // columns of the code block
    uint _columns;

    uint _bandOffset;

    uint _bandIndex;

    /// <summary>
    /// Indexed by sign plus 0, 2, 4 or 6 for the sample above, left, right and below a newly
    /// significant sample. Even entries carry only a position bit; odd entries, used for sign 1,
    /// add a bit recording that the neighbour is negative.
    /// </summary>
    private static short[] _neighborMasks = { 0x40, 0x40 + 0x0400, 0x20, 0x20 + 0x0200, 0x80, 0x80 + 0x0800, 0x10, 0x10 + 0x0100 };

    public WaveletBlockDecoder()
    {
    }

    /// <summary>
    /// Gets or sets the decoded coefficients.
    /// </summary>
    public int[] Coefficients
    {
        get { return _coefficients; }
        set { _coefficients = value; }
    }

    public uint BandOffset
    {
        get { return _bandOffset; }
        set { _bandOffset = value; }
    }

    /// <summary>
    /// Gets or sets the sample state flags.
    /// </summary>
    public short[] Flags
    {
        get { return _flags; }
        set { _flags = value; }
    }

    public uint BandIndex
    {
        get { return _bandIndex; }
        set { _bandIndex = value; }
    }

    /// <summary>
    /// Gets or sets the row length of the flags array.
    /// </summary>
    public uint Stride
    {
        get { return _stride; }
        set { _stride = value; }
    }

    /// <summary>
    /// Gets or sets the number of rows.
    /// </summary>
    public uint Rows
    {
        get { return _rows; }
        set { _rows = value; }
    }

    public ArithmeticDecoder ArithmeticDecoder
    {
        get { return _arithmeticDecoder; }
        set { _arithmeticDecoder = value; }
    }

    public BitReader5 ModelState
    {
        get { return _modelState; }
        set { _modelState = value; }
    }

    /// <summary>
    /// Gets or sets the number of columns.
    /// </summary>
    public uint Columns
    {
        get { return _columns; }
        set { _columns = value; }
    }

    /// <summary>
    /// Cleanup pass over one plane. It decodes significance for each sample that is neither
    /// significant nor marked 16384, and clears that mark. Quiet stripe columns use a shortcut run
    /// mode. A newly significant sample gets ±oneAndHalf; for bitPlane 3 that is 8 | 4 = 12. Style
    /// bit 8 selects the stripe-causal variant, and style bit 32 adds four symbols read after the
    /// pass.
    /// </summary>
    public void DecodeBitPlane(int bitPlane, int orientation, int style)
    {
        uint column, sampleIndex, flagIndex, row;
        int runPosition;
        ArithmeticDecoder decoder;
        uint position;
        int oneAndHalf, segmentationSymbol, isRun;
        uint sampleRowStart, flagRowStart;
        int one;
        int segmentation = style & 32;
        decoder = _arithmeticDecoder;
        one = 1 << bitPlane;
        int half = one >> 1;
        oneAndHalf = one | half;
        if ((style & 8) > 0)
        {
            for (row = 0; row < _rows; row += 4)
            {
                for (column = 0; column < _columns; column++)
                {
                    // Run mode needs a full stripe of four rows; a shorter last stripe is always
                    // decoded sample by sample.
                    if (row + 3 < _rows)
                    {
                        // 20735 is 4096 | 16384 | 255: a column enters run mode only when none of
                        // its four samples is significant, visited, or next to a significant
                        // sample. The fourth row is tested with every bit except those
                        // SetNeighborFlags sets from the row beneath, so the next stripe has no
                        // effect.
                        isRun = (GetFlag(1 + row, 1 + column) & 20735) != 0
                            || (GetFlag(2 + row, 1 + column) & 20735) != 0
                            || (GetFlag(3 + row, 1 + column) & 20735) != 0
                            || (GetFlag(4 + row, 1 + column) & -1095) != 0 ? 0 : 1;
                    }
                    else
                    {
                        isRun = 0;
                    }

                    if (isRun > 0)
                    {
                        // One symbol in context wss says whether any of the four samples becomes
                        // significant; zero leaves the whole column untouched. Otherwise two
                        // symbols in context wst give the first significant row, most significant
                        // bit first, so 1 then 0 means row 2 of the stripe.
                        SetContext(CodingTables.wss);
                        if (decoder.aplw() == 0)
                        {
                            continue;
                        }

                        SetContext(CodingTables.wst);
                        runPosition = decoder.aplw();
                        runPosition = runPosition << 1 | decoder.aplw();
                    }
                    else
                    {
                        runPosition = 0;
                    }

                    // Rows above runPosition are skipped, and the sample at runPosition only needs
                    // its sign.
                    DecodeCausalColumn(orientation, row, runPosition, column, oneAndHalf, isRun);
                }
            }
        }
        else
        {
            // Indices start one flag row above the first row, because every use first advances
            // flagIndex by Stride.
            sampleRowStart = 0;
            flagRowStart = 1;
            // Only full stripes are handled here: Rows & ~3 drops the remainder. For example, 10
            // rows gives stripes at 0 and 4 and leaves rows 8 and 9 for the tail loop.
            for (row = 0; row < (_rows & ~3u); row += 4)
            {
                for (column = 0; column < _columns; column++)
                {
                    sampleIndex = sampleRowStart + column;
                    flagIndex = flagRowStart + column;
                    isRun = (GetFlag(1 + row, 1 + column) & 20735) != 0
                        || (GetFlag(2 + row, 1 + column) & 20735) != 0
                        || (GetFlag(3 + row, 1 + column) & 20735) != 0
                        || (GetFlag(4 + row, 1 + column) & 20735) != 0 ? 0 : 1;
                    if (isRun > 0)
                    {
                        SetContext(CodingTables.wss);
                        if (decoder.aplw() != 0)
                        {
                            SetContext(CodingTables.wst);
                            runPosition = decoder.aplw();
                            runPosition = runPosition << 1 | decoder.aplw();
                            // Jumps to the row at runPosition; the loop then adds one more Stride
                            // before its first use, matching the bordered layout.
                            flagIndex += (uint)runPosition * _stride;
                            sampleIndex += (uint)runPosition * _columns;
                            for (position = row + (uint)runPosition; position < row + 4 && position < _rows; position++)
                            {
                                flagIndex += _stride;
                                // The first sample of the run is already known to be significant,
                                // so only its sign is decoded; the samples below it get the full
                                // significance decode.
                                if (isRun > 0 && position == row + (uint)runPosition)
                                {
                                    DecodeSignBit(ref _flags, flagIndex, ref _coefficients[sampleIndex], orientation, oneAndHalf);
                                }
                                else
                                {
                                    DecodeMagnitudeRefinement(ref _flags, flagIndex, ref _coefficients[sampleIndex], orientation, oneAndHalf);
                                }

                                sampleIndex += _columns;
                            }
                        }
                    }
                    else
                    {
                        // Not in run mode: each of the four samples gets its own significance
                        // decode.
                        for (int i = 0; i < 4; i++)
                        {
                            flagIndex += _stride;
                            DecodeMagnitudeRefinement(ref _flags, flagIndex, ref _coefficients[sampleIndex], orientation, oneAndHalf);
                            sampleIndex += _columns;
                        }
                    }
                }

                sampleRowStart += _columns << 2;
                flagRowStart += _stride << 2;
            }

            // Remaining rows after the full stripes, decoded without run mode; row still holds
            // Rows & ~3 from the loop above, so with 3 rows it is 0 and all three rows are done
            // here.
            for (column = 0; column < _columns; column++)
            {
                sampleIndex = sampleRowStart + column;
                flagIndex = flagRowStart + column;
                for (position = row; position < _rows; position++)
                {
                    flagIndex += _stride;
                    DecodeMagnitudeRefinement(ref _flags, flagIndex, ref _coefficients[sampleIndex], orientation, oneAndHalf);
                    sampleIndex += _columns;
                }
            }
        }

        // With style bit 32, four symbols in context wst are combined into a 4-bit value after the
        // pass.
        if (segmentation > 0)
        {
            SetContext(CodingTables.wst);
            segmentationSymbol = decoder.aplw();
            segmentationSymbol = segmentationSymbol << 1 | decoder.aplw();
            segmentationSymbol = segmentationSymbol << 1 | decoder.aplw();
            segmentationSymbol = segmentationSymbol << 1 | decoder.aplw();
        }
    }

    /// <summary>
    /// Decodes one stripe column from runPosition down. The stripe's fourth row and the block's
    /// last row are flagged as last so their context ignores the row beneath. The run's first
    /// sample is flagged so that only its sign is read.
    /// </summary>
    private void DecodeCausalColumn(int orientation, uint stripeRow, int runPosition, uint column, int oneAndHalf, int isRun)
    {
        for (uint row = stripeRow + (uint)runPosition; row < stripeRow + 4 && row < _rows; row++)
        {
            // For a block of 6 rows, the stripe starting at 4 flags row 5 as last because it is
            // the block's final row.
            int isLast = row == stripeRow + 3 || row == _rows - 1 ? 1 : 0;
            int isRunStart = isRun > 0 && row == stripeRow + (uint)runPosition ? 1 : 0;
            DecodeCodedSample(ref _flags, (row + 1) * _stride + column + 1, ref _coefficients[row * _columns + column], orientation, oneAndHalf, isRunStart, isLast);
        }
    }

    /// <summary>
    /// Significance decode for one sample in the cleanup pass. A sample that is neither significant
    /// nor visited gets a significance symbol in its orientation's context, and on a nonzero result
    /// a sign symbol, which makes the coefficient ±value.
    /// </summary>
    public void DecodeMagnitudeRefinement(ref short[] flags, uint index, ref int coefficient, int orientation, int value)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        short state = flags[index];
        // 20480 is 4096 | 16384: samples already significant, or already handled by a propagation
        // pass this plane, are skipped.
        if ((state & 20480) == 0)
        {
            SetContext(GetSignificanceContext((uint)state, (uint)orientation));
            if (decoder.aplw() > 0)
            {
                SetContext(GetSignContext((uint)state));
                // The decoded sign is XORed with a bit from the table at the same neighbour-sign
                // index; a result of 1 makes the coefficient negative.
                int sign = decoder.aplw() ^ GetSignXorBit((uint)state);
                coefficient = sign > 0 ? -value : value;
                SetNeighborFlags(ref flags, index, (uint)sign, _stride);
            }
        }

        // -16385 is ~16384: this clears the visited mark and keeps every other bit, so the next
        // plane starts unvisited.
        flags[index] &= -16385;
    }

    /// <summary>
    /// Used for the first sample of a run, whose significance is implied: only a sign symbol is
    /// decoded before the sample is made significant and its visited mark cleared.
    /// </summary>
    public void DecodeSignBit(ref short[] flags, uint index, ref int coefficient, int orientation, int value)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        int state = flags[index];
        SetContext(GetSignContext((uint)state));
        int sign = decoder.aplw() ^ GetSignXorBit((uint)state);
        coefficient = sign > 0 ? -value : value;
        SetNeighborFlags(ref flags, index, (uint)sign, _stride);
        flags[index] &= -16385;
    }

    /// <summary>
    /// Cleanup decode for one sample in the stripe-causal variant, with the same significance and
    /// sign steps as DecodeMagnitudeRefinement.
    /// </summary>
    public void DecodeCodedSample(ref short[] flags, uint index, ref int coefficient, int orientation, int value, int isRunStart, int isLast)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        short state;
        // -1095 is ~1094, which drops bits 2, 4, 64 and 1024, the ones SetNeighborFlags sets from
        // the row beneath. Only this local copy is masked; the stored flags keep those bits.
        if (isLast > 0)
        {
            state = -1095;
            state &= flags[index];
        }
        else
        {
            state = flags[index];
        }

        int sign;
        // A run's first sample skips the significance symbol, as in DecodeSignBit.
        if (isRunStart > 0)
        {
            SetContext(GetSignContext((uint)state));
            sign = decoder.aplw() ^ GetSignXorBit((uint)state);
            coefficient = sign > 0 ? -value : value;
            SetNeighborFlags(ref flags, index, (uint)sign, _stride);
            _flags[index] &= -16385;
            return;
        }

        int significance = state & 20480;
        if (significance == 0)
        {
            SetContext(GetSignificanceContext((uint)state, (uint)orientation));
            if (decoder.aplw() > 0)
            {
                SetContext(GetSignContext((uint)state));
                sign = decoder.aplw() ^ GetSignXorBit((uint)state);
                coefficient = sign > 0 ? -value : value;
                SetNeighborFlags(ref flags, index, (uint)sign, _stride);
            }
        }

        _flags[index] &= -16385;
    }

    /// <summary>
    /// Refinement pass in plain stripe order: each sample that was significant before this plane
    /// gains one more magnitude bit through RefineSignificance.
    /// </summary>
    public void DecodeMagnitudePass(int bitPlane)
    {
        uint flagIndex, column, sampleIndex;
        int half, negativeHalf;
        uint sampleRowStart = 0;
        uint flagRowStart = 1;
        uint row;
        int one = 1 << bitPlane;
        half = one >> 1;
        // At plane 0, half is 0, so the zero-bit step becomes -1 instead of 0; at plane 2 the
        // steps are +2 and -2.
        negativeHalf = bitPlane > 0 ? -half : -1;
        for (row = 0; row < (_rows & ~3u); row += 4)
        {
            for (column = 0; column < _columns; column++)
            {
                sampleIndex = sampleRowStart + column;
                flagIndex = flagRowStart + column;
                for (int i = 0; i < 4; i++)
                {
                    flagIndex += _stride;
                    RefineSignificance(ref _flags, (int)flagIndex, ref _coefficients[sampleIndex], half, negativeHalf);
                    sampleIndex += _columns;
                }
            }

            sampleRowStart += _columns << 2;
            flagRowStart += _stride << 2;
        }

        for (column = 0; column < _columns; column++)
        {
            sampleIndex = sampleRowStart + column;
            flagIndex = flagRowStart + column;
            for (uint tailRow = row; tailRow < _rows; tailRow++)
            {
                flagIndex += _stride;
                RefineSignificance(ref _flags, (int)flagIndex, ref _coefficients[sampleIndex], half, negativeHalf);
                sampleIndex += _columns;
            }
        }
    }

    /// <summary>
    /// Refinement pass in stripe-causal order, with the same sample test and steps as
    /// DecodeMagnitudePass. The fourth row of each stripe and the block's last row drop the bits
    /// from the row beneath before the context is chosen.
    /// </summary>
    public void DecodeLevelPass(int bitPlane)
    {
        int one = 1 << bitPlane;
        int half = one >> 1;
        int negativeHalf = bitPlane > 0 ? -half : -1;
        for (uint stripe = 0; stripe < _rows; stripe += 4)
        {
            for (uint column = 0; column < _columns; column++)
            {
                for (uint row = stripe; row < stripe + 4 && row < _rows; row++)
                {
                    int isLast = row == stripe + 3 || row == _rows - 1 ? 1 : 0;
                    RefineSignificanceGuarded(ref _flags, ((int)row + 1) * (int)_stride + (int)column + 1, ref _coefficients[row * _columns + column], half, negativeHalf, isLast);
                }
            }
        }
    }

    /// <summary>
    /// Refinement pass that reads raw bits from ModelState instead of context-coded symbols; style
    /// bit 8 marks each stripe's last row as in DecodeLevelPass.
    /// </summary>
    public void DecodeSegmentPass(int bitPlane, int style)
    {
        int one = 1 << bitPlane;
        int half = one >> 1;
        int negativeHalf = bitPlane > 0 ? -half : -1;
        for (uint stripe = 0; stripe < _rows; stripe += 4)
        {
            for (uint column = 0; column < _columns; column++)
            {
                for (uint row = stripe; row < stripe + 4 && row < _rows; row++)
                {
                    int isLast = (style & 8) > 0 && (row == stripe + 3 || row == _rows - 1) ? 1 : 0;
                    RefineSignificanceFromData(ref _flags, ((int)row + 1) * (int)_stride + (int)column + 1, ref _coefficients[row * _columns + column], half, negativeHalf, isLast);
                }
            }
        }
    }

    /// <summary>
    /// Adds one magnitude bit to a sample that is significant and not marked 16384. Bit 1 moves the
    /// magnitude up by positiveStep and bit 0 by negativeStep, keeping the sign. For example, 12
    /// refined at plane 2 becomes 14 or 10, and -12 becomes -14 or -10.
    /// </summary>
    public void RefineSignificance(ref short[] flags, int index, ref int coefficient, int positiveStep, int negativeStep)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        int state = flags[index];
        if ((state & 20480) == 4096)
        {
            SetContext(GetMagnitudeContext((uint)state));
            int bit = decoder.aplw();
            int step = bit > 0 ? positiveStep : negativeStep;
            coefficient = coefficient + (coefficient < 0 ? -step : step);
            // Marks the sample as refined, so its later refinements use the third magnitude
            // context.
            flags[index] |= 8192;
        }
    }

    /// <summary>
    /// Same as RefineSignificance, except that in a stripe's last row the neighbour bits from the
    /// row beneath are masked out of the state first.
    /// </summary>
    public void RefineSignificanceGuarded(ref short[] flags, int index, ref int coefficient, int positiveStep, int negativeStep, int isLast)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        int state = isLast > 0 ? flags[index] & -1095 : flags[index];
        if ((state & 20480) == 4096)
        {
            SetContext(GetMagnitudeContext((uint)state));
            int bit = decoder.aplw();
            int step = bit > 0 ? positiveStep : negativeStep;
            coefficient = coefficient + (coefficient < 0 ? -step : step);
            flags[index] |= 8192;
        }
    }

    /// <summary>
    /// Same test and steps as RefineSignificance, but the bit is read raw from ModelState and no
    /// context is selected.
    /// </summary>
    public void RefineSignificanceFromData(ref short[] flags, int index, ref int coefficient, int positiveStep, int negativeStep, int isLast)
    {
        BitReader5 reader = _modelState;
        int state = isLast > 0 ? flags[index] & -1095 : flags[index];
        if ((state & 20480) == 4096)
        {
            int bit = (int)reader.ReadBit();
            int step = bit > 0 ? positiveStep : negativeStep;
            coefficient = coefficient + (coefficient < 0 ? -step : step);
            flags[index] |= 8192;
        }
    }

    /// <summary>
    /// Propagation pass in plain stripe order: each sample gets DecodeVisitedSign, using the same
    /// full-stripe and tail loops as DecodeMagnitudePass.
    /// </summary>
    public void DecodeSignPass(int bitPlane, int orientation)
    {
        uint flagIndex, column, sampleIndex;
        int oneAndHalf;
        uint sampleRowStart = 0;
        uint flagRowStart = 1;
        uint row;
        int one = 1 << bitPlane;
        int half = one >> 1;
        oneAndHalf = one | half;
        for (row = 0; row < (_rows & ~3u); row += 4)
        {
            for (column = 0; column < _columns; column++)
            {
                flagIndex = column + flagRowStart;
                sampleIndex = sampleRowStart + column;
                for (int i = 0; i < 4; i++)
                {
                    flagIndex += _stride;
                    DecodeVisitedSign(ref _flags, flagIndex, ref _coefficients[sampleIndex], orientation, oneAndHalf);
                    sampleIndex += _columns;
                }
            }

            sampleRowStart += _columns << 2;
            flagRowStart += _stride << 2;
        }

        for (column = 0; column < _columns; column++)
        {
            sampleIndex = sampleRowStart + column;
            flagIndex = flagRowStart + column;
            for (uint tailRow = row; tailRow < _rows; tailRow++)
            {
                flagIndex += _stride;
                DecodeVisitedSign(ref _flags, flagIndex, ref _coefficients[sampleIndex], orientation, oneAndHalf);
                sampleIndex += _columns;
            }
        }
    }

    /// <summary>
    /// Propagation pass with raw bits from ModelState; style bit 8 makes each stripe's last row
    /// ignore the row beneath when looking for significant neighbours.
    /// </summary>
    public void DecodeRunPass(int bitPlane, int orientation, int style)
    {
        int one = 1 << bitPlane;
        int half = one >> 1;
        int oneAndHalf = one | half;
        for (uint stripe = 0; stripe < _rows; stripe += 4)
        {
            for (uint column = 0; column < _columns; column++)
            {
                for (uint row = stripe; row < stripe + 4 && row < _rows; row++)
                {
                    int isLast = (style & 8) > 0 && (row == stripe + 3 || row == _rows - 1) ? 1 : 0;
                    // The coefficient is copied to a local, passed by reference, and written back
                    // after the call.
                    int coefficient = _coefficients[row * _columns + column];
                    DecodeFirstSignificanceSimple(ref _flags, (row + 1) * _stride + column + 1, ref coefficient, orientation, oneAndHalf, isLast);
                    _coefficients[row * _columns + column] = coefficient;
                }
            }
        }
    }

    /// <summary>
    /// Propagation decode for one sample in plain order, without masking the row beneath.
    /// </summary>
    public void DecodeVisitedSign(ref short[] flags, uint index, ref int coefficient, int orientation, int value)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        short state = flags[index];
        // Only samples with at least one significant neighbour (any of the low eight bits) that
        // are neither significant nor visited are decoded.
        if ((state & 255) != 0 && (state & 20480) == 0)
        {
            SetContext(GetSignificanceContext((uint)state, (uint)orientation));
            if (decoder.aplw() > 0)
            {
                SetContext(GetSignContext((uint)state));
                int sign = decoder.aplw() ^ GetSignXorBit((uint)state);
                coefficient = sign > 0 ? -value : value;
                SetNeighborFlags(ref flags, index, (uint)sign, _stride);
            }

            // The visited mark is set whether or not the sample became significant, so this
            // plane's refinement and cleanup passes skip it.
            flags[index] |= 16384;
        }
    }

    /// <summary>
    /// Propagation decode for one sample in stripe-causal order: the neighbour test and contexts
    /// use the masked state when isLast is set.
    /// </summary>
    public void DecodeFirstSignificance(ref short[] flags, uint index, ref int coefficient, int orientation, int value, int isLast)
    {
        ArithmeticDecoder decoder = _arithmeticDecoder;
        short state;
        if (isLast > 0)
        {
            state = -1095;
            state &= flags[index];
        }
        else
        {
            state = flags[index];
        }

        if ((state & 255) > 0 && (state & 20480) == 0)
        {
            int context = GetSignificanceContext((uint)state, (uint)orientation);
            // Selects the significance context inline, with the same two kcc calls SetContext
            // makes.
            _arithmeticDecoder.kcc(_arithmeticDecoder.aplr()[context]);
            _arithmeticDecoder.kcc(context);
            if (decoder.aplw() > 0)
            {
                SetContext(GetSignContext((uint)state));
                int sign = _arithmeticDecoder.aplw() ^ GetSignXorBit((uint)state);
                coefficient = sign > 0 ? -value : value;
                SetNeighborFlags(ref flags, index, (uint)sign, Stride);
            }

            flags[index] |= 16384;
        }
    }

    /// <summary>
    /// Raw-bit propagation decode: the same sample test as DecodeFirstSignificance, with the
    /// visited mark set afterwards.
    /// </summary>
    public void DecodeFirstSignificanceSimple(ref short[] flags, uint index, ref int coefficient, int orientation, int value, int isLast)
    {
        BitReader5 reader = _modelState;
        short state;
        if (isLast > 0)
        {
            state = -1095;
            state &= flags[index];
        }
        else
        {
            state = flags[index];
        }

        if ((state & 255) > 0 && (state & 20480) == 0)
        {
            // The significance bit and then the sign bit come straight from ModelState, with no
            // context and no XOR from the sign table.
            if (reader.ReadBit() > 0u)
            {
                int sign = (int)reader.ReadBit();
                SetNeighborFlags(ref flags, index, (uint)sign, Stride);
                coefficient = sign > 0 ? -value : value;
            }

            flags[index] |= 16384;
        }
    }

    /// <summary>
    /// Propagation pass with the arithmetic decoder. It always treats each stripe's fourth row and
    /// the block's last row as last, so their neighbour test ignores the row beneath.
    /// </summary>
    public void DecodeVisitedPass(int bitPlane, int orientation)
    {
        int one = 1 << bitPlane;
        int half = one >> 1;
        int oneAndHalf = one | half;
        for (uint stripe = 0; stripe < _rows; stripe += 4)
        {
            for (uint column = 0; column < _columns; column++)
            {
                for (uint row = stripe; row < stripe + 4 && row < _rows; row++)
                {
                    int isLast = row == stripe + 3 || row == _rows - 1 ? 1 : 0;
                    int coefficient = _coefficients[row * _columns + column];
                    DecodeFirstSignificance(ref _flags, (row + 1) * _stride + column + 1, ref coefficient, orientation, oneAndHalf, isLast);
                    _coefficients[row * _columns + column] = coefficient;
                }
            }
        }
    }

    /// <summary>
    /// Makes the sample significant (4096) and records it in its eight neighbours. The four
    /// diagonal neighbours get one bit each: 2 and 4 above, 1 and 8 below. The four direct
    /// neighbours get a position bit from _neighborMasks, plus a negative-sign bit for sign 1. For
    /// example, sign 1 sets 0x440 above, 0x220 left, 0x880 right and 0x110 below.
    /// </summary>
    public void SetNeighborFlags(ref short[] flags, uint index, uint sign, uint stride)
    {
        uint above = index - stride;
        uint below = index + stride;
        // The one-sample border keeps index ± Stride ± 1 inside the array for every sample of the
        // block.
        flags[above - 1] |= 2;
        flags[above] |= _neighborMasks[sign];
        flags[above + 1] |= 4;
        flags[index - 1] |= _neighborMasks[sign + 2];
        flags[index] |= 4096;
        flags[index + 1] |= _neighborMasks[sign + 4];
        flags[below - 1] |= 1;
        flags[below] |= _neighborMasks[sign + 6];
        flags[below + 1] |= 8;
    }

    /// <summary>
    /// Takes bordered coordinates, which is why callers pass row + 1 and column + 1.
    /// </summary>
    private short GetFlag(uint row, uint column)
    {
        return _flags[row * _stride + column];
    }

    /// <summary>
    /// Returns one of three contexts: wsr when there is no significant neighbour, wsr + 1 when
    /// there is one, and wsr + 2 once 8192 shows an earlier refinement, whatever the neighbours
    /// are.
    /// </summary>
    private uint GetMagnitudeContext(uint state)
    {
        uint context = (state & 255u) > 0u ? CodingTables.wsr + 1u : CodingTables.wsr;
        uint result = (state & 8192u) > 0u ? CodingTables.wsr + 2u : context;
        return result;
    }

    /// <summary>
    /// Bits 4 to 11, the direct neighbours' position and negative-sign bits, shifted down give an
    /// index from 0 to 255; GetSignXorBit uses the same index into wsx.
    /// </summary>
    private byte GetSignContext(uint state)
    {
        return CodingTables.wsw[(state & 4080u) >> 4];
    }

    private byte GetSignXorBit(uint state)
    {
        return CodingTables.wsx[(state & 4080u) >> 4];
    }

    /// <summary>
    /// Each orientation owns 256 entries: the index is orientation * 256 plus the eight neighbour
    /// bits, so orientation 1 with state 0x12 reads entry 274.
    /// </summary>
    private byte GetSignificanceContext(uint state, uint orientation)
    {
        return CodingTables.wsv[orientation << 8 | state & 255u];
    }

    /// <summary>
    /// Selects the context for the next symbols by passing kcc the aplr() entry at that index, then
    /// the index itself.
    /// </summary>
    private void SetContext(uint context)
    {
        _arithmeticDecoder.kcc(_arithmeticDecoder.aplr()[context]);
        _arithmeticDecoder.kcc((int)context);
    }
}
