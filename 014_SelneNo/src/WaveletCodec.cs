/*
 * Static wavelet helpers over per-tile data held in a BlockList. SetBandQuantization walks every
 * subband and derives either a gain-based exponent or, for the irreversible style, a step size
 * taken from the norm tables and packed by EncodeStepSize. Decompose runs the 9/7 float lifting
 * and ReconstructData the integer 5/3 lifting, both level by level from the finest resolution
 * window down: each column, then each row, is copied into a scratch buffer, filtered, and written
 * back in place with one parity's samples first and the other's after. Both check the thread-local
 * interrupt monitor once per column and row and throw when it is set. The coefficient and norm
 * tables are static state shared by every call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Wavelet transform utils.
/// </summary>
internal static class WaveletCodec
{
    #region Static fields

    /// <summary>
    /// First lifting coefficient of the 9/7 filter.
    /// </summary>
    private static float alpha = -1.5861343f;

    /// <summary>
    /// Second lifting coefficient of the 9/7 filter.
    /// </summary>
    private static float beta = -0.052980117f;

    /// <summary>
    /// Third lifting coefficient of the 9/7 filter.
    /// </summary>
    private static float gamma = 0.8829111f;

    /// <summary>
    /// Fourth lifting coefficient of the 9/7 filter.
    /// </summary>
    private static float delta = 0.44350687f;

    /// <summary>
    /// Scaling factor of the 9/7 filter.
    /// </summary>
    private const float ScaleFactor = 1.2301741f;

    /// <summary>
    /// Indexed as [subband type, level]. The row follows GetGainOffset's numbering (0 LL, 1 and 2
    /// HL/LH, 3 HH) and the column counts levels; SetBandQuantization and GetStepSize read it.
    /// </summary>
    static readonly double[,] irreversibleNorms = new double[4, 10]
            {
                    { 1.000, 1.965, 4.177, 8.403, 16.90, 33.84, 67.69, 135.3, 270.6, 540.9 },
                    { 2.022, 3.989, 8.355, 17.04, 34.27, 68.63, 137.3, 274.6, 549.0,   0.0 },
                    { 2.022, 3.989, 8.355, 17.04, 34.27, 68.63, 137.3, 274.6, 549.0,   0.0 },
                    { 2.080, 3.865, 8.307, 17.18, 34.71, 69.59, 139.3, 278.6, 557.2,   0.0 }
            };

    /// <summary>
    /// Same [subband type, level] layout as irreversibleNorms; only GetNorm reads it.
    /// </summary>
    static readonly double[,] reversibleNorms = new double[4, 10]
            {
                    { 1.000, 1.500,  2.750,  5.375, 10.68, 21.34, 42.67, 85.33, 170.7, 341.3 },
                    { 1.038, 1.592,  2.919,  5.703, 11.33, 22.64, 45.25, 90.48, 180.9,   0.0 },
                    { 1.038, 1.592,  2.919,  5.703, 11.33, 22.64, 45.25, 90.48, 180.9,   0.0 },
                    { 0.7186,0.9218, 1.586,  3.043,  6.019, 12.01,24.00, 47.97, 95.93,   0.0 }
            };

    #endregion

    #region Public properties

    /// <summary>
    /// Fills the quantization values of every subband.
    /// </summary>
    /// <param name="qdctx"></param>
    /// <param name="qdctBitsWithoutMant"></param>
    public static void SetBandQuantization(EntropyCoderState qdctx, uint qdctBitsWithoutMant)
    {
        // Slot 0 is the single LL band and each further level adds three, so a range of 3 gives
        // 3*3-2 = 7 slots. For i > 0, nd = (i-1)/3+1 is the level and bt_i = (i-1)%3+1 picks the
        // band type. For example, i = 4 gives nd 2 and bt_i 1, and with range 3 intLevels = 3-1-2
        // = 0. For i = 0 both are 0 and intLevels is range-1.
        uint qdcsCount = 3 * qdctx.GetRange() - 2;
        for (int i = 0; i < qdcsCount; i++)
        {
            uint nd = (uint)((i == 0) ? 0 : (
                              (i - 1) / 3 + 1));
            uint bt_i = (uint)((i == 0) ? 0 : (
                              (i - 1) % 3 + 1));
            uint intLevels = qdctx.GetRange() - 1 - nd;
            // A span of 1 stores no mantissa: secondary is 0 and primary is just the bit count
            // plus the band's gain offset.
            if (qdctx.GetSpan() == 1)
            {
                // Lossless style
                uint n = GetGainOffset(bt_i);
                qdctx.GetContexts()[i].secondary = 0;
                qdctx.GetContexts()[i].primary = (int)(qdctBitsWithoutMant + n);
            }
            else
            {
                // Irreversible style
                uint n = GetGainOffset(bt_i);
                // intLevels must stay below the table's 10 columns or the lookup throws; the value
                // passed on as mantissa is the reciprocal of the norm.
                double sR = irreversibleNorms[bt_i, intLevels];
                EncodeStepSize(1 / sR, (int)(qdctBitsWithoutMant + n), ref qdctx.GetContexts()[i]);
            }
        }
    }

    /// <summary>
    /// Converts a Mantissa (0 inclusive - 1 exclusive) and Number of bits that required to the exponent. 
    /// 
    /// Mantissa is represented in 11 bits integer. Sign is not included.
    /// 
    /// Converted values points to 
    /// the object given in the qdc parameter.
    /// </summary>
    /// <param name="mantissa"></param>
    /// <param name="totalBitsReq"></param>
    /// <param name="qdc"></param>
    public static void EncodeStepSize(double mantissa, int totalBitsReq, ref EntropyCoderState.ContextSlot qdc)
    {
        // Scales the mantissa by 2^13 to an integer, shifts it by 11 minus its Log2Floor and masks
        // to 11 bits. Example: 1/4.177 gives floor(0.2394 * 8192) = 1961. With a Log2Floor of 10,
        // shift is 1, secondary = 3922 & 0x7FF = 1874 and primary = totalBitsReq - 10 + 13.
        int realNumber = (int)Math.Floor(mantissa * (1 << 13));
        int shift = 11 - MathHelpers.Log2Floor(realNumber);
        qdc.secondary = (shift < 0 ? realNumber >> -shift : realNumber << shift) & 0x7FF;
        qdc.primary = totalBitsReq - MathHelpers.Log2Floor(realNumber) + 13;
    }

    /// <summary>
    /// Performs the reversible 2D-IDWT.
    /// </summary>
    /// <param name="eb"></param>
    public static void Reconstruct(BlockList eb)
    {
        // Thin wrapper; all work happens in ReconstructData.
        ReconstructData(eb);
    }

    /// <summary>
    /// Performs the irreversible 2D-IDWT on floating point data.
    /// </summary>
    /// <param name="eb"></param>
    public static void Decompose(BlockList eb)
    {
        // Fetched once per call; the checks below are skipped when no monitor is set for this
        // thread.
        SelneNo.Multithreading.IInterruptMonitor _interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        // rw is the row stride of FloatData. Every level's window is addressed from index 0 with
        // this stride and filtered in place.
        int rw = eb.X1 - eb.X0;
        var floatData = eb.FloatData;

        var resResolution = eb.GetBlocks();

        // Runs from the finest resolution down to index 1, so block 0's window is never filtered
        // itself.
        for (int bandIndex = (int)eb.NumResolutions - 1; bandIndex > 0; bandIndex--)
        {
            // Companion column filter

            int numCols = resResolution[bandIndex].GetThirdValue() - resResolution[bandIndex].GetFirstValue();
            int numRows = resResolution[bandIndex].GetFourthValue() - resResolution[bandIndex].GetSecondValue();
            // A one-row window is not filtered. At an odd origin its values in row 0 are doubled;
            // at an even origin they are left as they are.
            if (numRows == 1)
            {
                if (resResolution[bandIndex].GetSecondValue() % 2 != 0)
                {
                    // Double values
                    for (int c = 0; c < numCols; c++)
                    {
                        floatData[c] *= 2;
                    }
                }
            }
            else
            {
                // The padding before the data is 4 at an even origin and 3 at an odd one, so
                // buffer index im + r has the same parity as the absolute row. ip adds at least 3
                // samples after the end, giving LiftIrreversible the neighbours it reads past both
                // edges.
                int im = ((resResolution[bandIndex].GetSecondValue() % 2) == 0) ? 4 : 3;
                int ip = (resResolution[bandIndex].GetFourthValue() % 2 == 0) ? 3 : 4;

                // Scratch buffers are allocated once per level and reused for every column.
                var @in = new float[im + numRows + ip];
                var @out = new float[im + numRows + ip];
                for (int c = 0; c < numCols; c++)
                {
                    if (_interruptMonitor != null && _interruptMonitor.IsInterrupted)
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
                    for (int r = 0; r < numRows; r++)
                    {
                        @in[im + r] = floatData[r * rw + c];
                    }

                    ExtendSymmetric(@in, im, im + numRows);
                    LiftIrreversible(@in, im, im + numRows, @out);
                    StoreFloatColumn(@out, im, im + numRows, floatData, rw, c);
                }
            }

            // Companion row filter

            if (numCols == 1)
            {
                // Same one-sample rule as for rows, applied to column 0 of each row.
                if (resResolution[bandIndex].GetFirstValue() % 2 != 0)
                {
                    // Double values
                    for (int r = 0; r < numRows; r++)
                    {
                        floatData[r * rw] *= 2;
                    }
                }
            }
            else
            {
                // Row padding follows the same parity rule as im and ip, using the window's
                // horizontal bounds.
                int jm = (resResolution[bandIndex].GetFirstValue() % 2 == 0) ? 4 : 3;
                int jp = (resResolution[bandIndex].GetThirdValue() % 2 == 0) ? 3 : 4;

                var @in = new float[jm + numCols + jp];
                var @out = new float[jm + numCols + jp];
                for (int r = 0; r < numRows; r++)
                {
                    if (_interruptMonitor != null && _interruptMonitor.IsInterrupted)
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
                    for (int c = 0; c < numCols; c++)
                    {
                        @in[jm + c] = floatData[r * rw + (c)];
                    }

                    ExtendSymmetric(@in, jm, jm + numCols);
                    LiftIrreversible(@in, jm, jm + numCols, @out);
                    StoreFloatRow(@out, jm, jm + numCols, floatData, rw, r);
                }
            }
        }
    }

    /// <summary>
    /// Performs the reversible 5/3 lifting steps on interleaved data.
    /// </summary>
    /// <param name="in"></param>
    /// <param name="resWinX0"></param>
    /// <param name="resWinX1"></param>
    /// <param name="stepNo"></param>
    public static void LiftReversible(int[] @in, int resWinX0, int resWinX1, int stepNo)
    {
        int i, j, tc1, tc2, hm;
        int hp;
        // stepNo is the origin parity passed by ReconstructData; resWinX0 is the high-pass count
        // and resWinX1 the low-pass count. At parity 0 the odd positions form the high-pass set.
        // The first loop subtracts the floored mean of the two even neighbours from each odd
        // sample. The second loop then adds (left + right + 2) >> 2 of the updated odd neighbours
        // to each even sample.
        if (stepNo <= 0)
        {
            // With no high-pass samples and at most one low-pass sample there is nothing to lift,
            // so the data is left unchanged.
            if (resWinX0 > 0 || resWinX1 > 1)
            {
                for (i = 0; i < resWinX0; i++)
                {
                    // A neighbour past the last even sample is clamped to the one at (resWinX1 -
                    // 1) * 2.
                    tc1 = i >= resWinX1 ? @in[(resWinX1 - 1) * 2] : @in[i * 2];
                    tc2 = (i + 1) >= resWinX1 ? @in[(resWinX1 - 1) * 2] : @in[(i + 1) * 2];
                    @in[1 + i * 2] = @in[1 + i * 2] - ((tc1 + tc2) >> 1);
                }

                for (j = 0; j < resWinX1; j++)
                {
                    // For j = 0 the missing left odd neighbour is taken from in[1], mirroring the
                    // first high-pass sample.
                    tc1 = j - 1 < 0 ? @in[1] : (j - 1 >= resWinX0 ? @in[1 + (resWinX0 - 1) * 2] : @in[1 + (j - 1) * 2]);
                    tc2 = j >= resWinX0 ? @in[1 + (resWinX0 - 1) * 2] : @in[1 + j * 2];
                    @in[j * 2] = @in[j * 2] + ((tc1 + tc2 + 2) >> 2);
                }
            }
            return;
        }

        // At parity 1, a lone sample with no low-pass partner is just doubled.
        if (resWinX1 <= 0 && resWinX0 == 1)
        {
            @in[0] = @in[0] * 2;
            return;
        }

        // At parity 1 the roles swap: even positions are lifted as high-pass from their odd
        // neighbours, then odd positions are updated from the new evens.
        for (hm = 0; hm < resWinX0; hm++)
        {
            tc1 = hm >= resWinX1 ? @in[1 + (resWinX1 - 1) * 2] : @in[1 + hm * 2];
            tc2 = hm - 1 < 0 ? @in[1] : (hm - 1 >= resWinX1 ? @in[1 + (resWinX1 - 1) * 2] : @in[1 + (hm - 1) * 2]);
            @in[hm * 2] = @in[hm * 2] - ((tc1 + tc2) >> 1);
        }

        for (hp = 0; hp < resWinX1; hp++)
        {
            tc1 = hp >= resWinX0 ? @in[(resWinX0 - 1) * 2] : @in[hp * 2];
            tc2 = (hp + 1) >= resWinX0 ? @in[(resWinX0 - 1) * 2] : @in[(hp + 1) * 2];
            @in[1 + hp * 2] = @in[1 + hp * 2] + ((tc1 + tc2 + 2) >> 2);
        }
    }


    /// <summary>
    /// Performs the reversible 2D-IDWT on integer data.
    /// </summary>
    /// <param name="eb"></param>
    public static void ReconstructData(BlockList eb)
    {
        // rw_i4 is the stride of eb.Data. Each level works on the top-left window of the finer
        // resolution, and the coarser window's samples end up at its start for the next level.
        int rw_i4 = eb.X1 - eb.X0;
        int topLevel = (int)eb.NumResolutions - 1;

        var ints = eb.Data;
        // resSbs holds blocks 0..topLevel and resSbsPrev holds blocks 0..topLevel-1, both copied
        // from GetBlocks. After each level resSbs points at resSbsPrev, whose entries match
        // GetBlocks for every index still read.
        var resSbs = new ParserState2[eb.GetBlocks().Length];
        var resSbsPrev = new ParserState2[eb.GetBlocks().Length];
        Array.Copy(eb.GetBlocks(), 0, resSbs, 0, topLevel + 1);
        Array.Copy(eb.GetBlocks(), 0, resSbsPrev, 0, topLevel);
        // Scratch buffer sized by GetMaxBandSize, which skips block 0. That is enough because
        // every copy reads a window of index _discard_level + 1, never 0.
        var resDatas = new int[(int)GetMaxBandSize(eb.GetBlocks(), eb.NumResolutions)];
        int _discard_level = topLevel;
        SelneNo.Multithreading.IInterruptMonitor _interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        int[] intArray;
        // Both branches run the same per-level steps. This one works on the int[] handed back
        // through intArray; the other indexes eb.Data directly.
        if (ArrayUtils.bpqx(ints, out intArray))
        {
            while (_discard_level-- > 0)
            {
                // The p1 sizes belong to the finer window at _discard_level + 1 and the p0 sizes
                // to the coarser one. The coarser size becomes the low-pass count and the
                // difference the high-pass count: a finer height of 9 over a coarser 5 gives 5 low
                // and 4 high.
                int cpc_win_w_p1 = resSbs[_discard_level + 1].GetThirdValue() - resSbs[_discard_level + 1].GetFirstValue();
                int cpc_win_h_p1 = resSbs[_discard_level + 1].GetFourthValue() - resSbs[_discard_level + 1].GetSecondValue();
                int cpc_win_w_p0 = resSbsPrev[_discard_level].GetThirdValue() - resSbsPrev[_discard_level].GetFirstValue();
                int cpc_win_h_p0 = resSbsPrev[_discard_level].GetFourthValue() - resSbsPrev[_discard_level].GetSecondValue();
                // The parity of the finer window's origin picks which buffer positions count as
                // even.
                int resWinX0 = resSbs[_discard_level + 1].GetFirstValue() & 1;
                int resWinY0 = resSbs[_discard_level + 1].GetSecondValue() & 1;
                int cpc_win_h = cpc_win_h_p0;
                int lenDelta = cpc_win_h_p1 - cpc_win_h_p0;
                for (int i = 0; i < cpc_win_w_p1; i++)
                {
                    // Checked once per column; an interrupt throws with the data partly
                    // transformed.
                    if (_interruptMonitor != null && _interruptMonitor.IsInterrupted)
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312532393));
                    //initialize temporary buffers, move columns

                    for (int j = 0; j < cpc_win_h_p1; j++)
                    {
                        resDatas[j] = intArray[i + j * rw_i4];
                    }

                    //call 1d fltr dwn
                    LiftReversible(resDatas, lenDelta, cpc_win_h, resWinY0);

                    //move rows
                    StoreIntColumn(resDatas, intArray, lenDelta, cpc_win_h, rw_i4, resWinY0, i);
                }
                // The row pass reuses the same variables for widths: the low count comes from the
                // coarser width and the high count from the difference.
                cpc_win_h = cpc_win_w_p0;
                lenDelta = cpc_win_w_p1 - cpc_win_w_p0;
                for (int j = 0; j < cpc_win_h_p1; j++)
                {
                    if (_interruptMonitor != null && _interruptMonitor.IsInterrupted)
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312532393));
                    //initialize temporary buffers, move rows

                    for (int i = 0; i < cpc_win_w_p1; i++)
                    {
                        resDatas[i] = intArray[j * rw_i4 + i];
                    }

                    //call 1d fltr dwn
                    LiftReversible(resDatas, lenDelta, cpc_win_h, resWinX0);

                    //move columns
                    StoreIntRow(resDatas, intArray, lenDelta, cpc_win_h, resWinX0, j * rw_i4);
                }
                resSbs = resSbsPrev;
            }
        }
        else
        {
            // Same per-level sequence as the branch above, run directly on eb.Data.
            while (_discard_level-- > 0)
            {
                int cpc_win_w_p1 = resSbs[_discard_level + 1].GetThirdValue() - resSbs[_discard_level + 1].GetFirstValue();
                int cpc_win_h_p1 = resSbs[_discard_level + 1].GetFourthValue() - resSbs[_discard_level + 1].GetSecondValue();
                int cpc_win_w_p0 = resSbsPrev[_discard_level].GetThirdValue() - resSbsPrev[_discard_level].GetFirstValue();
                int cpc_win_h_p0 = resSbsPrev[_discard_level].GetFourthValue() - resSbsPrev[_discard_level].GetSecondValue();
                int resWinX0 = resSbs[_discard_level + 1].GetFirstValue() & 1;
                int resWinY0 = resSbs[_discard_level + 1].GetSecondValue() & 1;
                int cpc_win_h = cpc_win_h_p0;
                int lenDelta = cpc_win_h_p1 - cpc_win_h_p0;
                for (int i = 0; i < cpc_win_w_p1; i++)
                {
                    if (_interruptMonitor != null && _interruptMonitor.IsInterrupted)
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312532393));
                    //initialize temporary buffers, move columns

                    for (int j = 0; j < cpc_win_h_p1; j++)
                    {
                        resDatas[j] = ints[i + j * rw_i4];
                    }

                    //call 1d fltr dwn
                    LiftReversible(resDatas, lenDelta, cpc_win_h, resWinY0);

                    //move rows
                    StoreIntColumn(resDatas, ints, lenDelta, cpc_win_h, rw_i4, resWinY0, i);
                }
                cpc_win_h = cpc_win_w_p0;
                lenDelta = cpc_win_w_p1 - cpc_win_w_p0;
                for (int j = 0; j < cpc_win_h_p1; j++)
                {
                    if (_interruptMonitor != null && _interruptMonitor.IsInterrupted)
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312532393));
                    //initialize temporary buffers, move rows

                    for (int i = 0; i < cpc_win_w_p1; i++)
                    {
                        resDatas[i] = ints[j * rw_i4 + i];
                    }

                    //call 1d fltr dwn
                    LiftReversible(resDatas, lenDelta, cpc_win_h, resWinX0);

                    //move columns
                    StoreIntRow(resDatas, ints, lenDelta, cpc_win_h, resWinX0, j * rw_i4);
                }
                resSbs = resSbsPrev;
            }
        }
    }


    /// <summary>
    /// Mirrors the signal symmetrically beyond both ends of the given range.
    /// </summary>
    /// <param name="i_array"></param>
    /// <param name="rdwn_end"></param>
    /// <param name="ldwn_end"></param>
    private static void ExtendSymmetric(float[] @i_array, int rdwn_end, int ldwn_end)
    {
        // A window of one sample or fewer gets no padding.
        if (rdwn_end >= ldwn_end - 1)
            return;
        // Mirrors without repeating the edge sample and bounces between the window ends when the
        // padding is longer than the window. For data a b c d at indices 4..7, indices 0..3 become
        // c d c b and indices 8..11 become c b a b.
        int temp1 = rdwn_end - 1;
        int temp2 = rdwn_end;
        int direction = 1;
        while (temp1 >= 0)
        {
            temp2 += direction;
            @i_array[temp1--] = @i_array[temp2];
            if (temp2 == ldwn_end - 1)
            {
                direction = -1;
            }
            else if (temp2 == rdwn_end)
            {
                direction = 1;
            }
        }
        temp1 = ldwn_end;
        temp2 = ldwn_end - 1;
        direction = -1;
        while (temp1 < @i_array.Length)
        {
            temp2 += direction;
            @i_array[temp1++] = @i_array[temp2];
            if (temp2 == rdwn_end)
            {
                direction = 1;
            }
            else if (temp2 == ldwn_end - 1)
            {
                direction = -1;
            }
        }
    }

    /// <summary>
    /// Performs the 9/7 lifting steps, writing the result into the output array.
    /// </summary>
    /// <param name="d_array"></param>
    /// <param name="w_start"></param>
    /// <param name="w_end"></param>
    /// <param name="o_array"></param>
    private static void LiftIrreversible(float[] @d_array, int w_start, int w_end, float[] o_array)
    {
        // first and last are the half-indices of the window bounds from CeilDivide; even index 2i
        // and odd index 2i+1 share half-index i.
        int first = IntMath.CeilDivide(w_start, 2);

        int last = IntMath.CeilDivide(w_end, 2);

        // Each step covers one pair more than the next step needs, so every neighbour the next
        // step reads is already written. Alpha starts at first - 2 because beta at first - 1 reads
        // o_array[2*first - 3], and beta ends at last because gamma reads o_array[2*last]. This is
        // why the input must be padded on both sides.
        for (int i = first - 2; i < last + 1; i++)
        {
            // alpha update
            o_array[2 * i + 1] = d_array[2 * i + 1] + alpha * (d_array[2 * i] + d_array[2 * i + 2]);
        }
        for (int i = first - 1; i < last + 1; i++)
        {
            // beta update
            o_array[2 * i] = d_array[2 * i] + beta * (o_array[2 * i - 1] +
                                         o_array[2 * i + 1]);
        }
        for (int i = first - 1; i < last; i++)
        {
            // gamma update
            o_array[2 * i + 1] = o_array[2 * i + 1] + gamma * (o_array[2 * i] +
                                         o_array[2 * i + 2]);
        }
        for (int i = first; i < last; i++)
        {
            // delta update
            o_array[2 * i] = o_array[2 * i] + delta * (o_array[2 * i - 1] +
                                         o_array[2 * i + 1]);
        }
        // Only pairs first..last-1 are scaled: odd positions are multiplied by ScaleFactor and
        // even ones divided by it.
        for (int i = first; i < last; i++)
        {
            // scaling
            o_array[2 * i + 1] = ScaleFactor * o_array[2 * i + 1];
        }
        for (int i = first; i < last; i++)
        {
            // scaling
            o_array[2 * i] = o_array[2 * i] / ScaleFactor;
        }
    }

    /// <summary>
    /// Writes the even then the odd samples into a column of the output.
    /// </summary>
    /// <param name="d_array"></param>
    /// <param name="w_start"></param>
    /// <param name="w_end"></param>
    /// <param name="o_array"></param>
    private static void StoreFloatColumn(float[] @d_array, int w_start, int w_end, IList<float> o_array,
                                        int cpStrideWord, int cpcCPStrideOffset)
    {
        // Even buffer indices, from w_start rounded up to even, go first, one row per sample down
        // the column at stride cpStrideWord; the odd indices then continue below them. For w_start
        // 3 and w_end 8 the order is 4, 6, then 3, 5, 7.
        int i = w_start + (w_start & 1);
        int m = cpcCPStrideOffset;
        while (i < w_end)
        {
            o_array[m] = @d_array[i];
            i = i + 2;
            m = m + cpStrideWord;
        }
        i = w_start + 1 - (w_start & 1);
        while (i < w_end)
        {
            o_array[m] = @d_array[i];
            i = i + 2;
            m = m + cpStrideWord;
        }
    }

    private static void StoreFloatRow(float[] @d_array, int w_start, int w_end, IList<float> o_array,
                                        int cpStrideWord, int rIndex)
    {
        // Same even-then-odd order as StoreFloatColumn, written along row rIndex with a step of 1.
        int i = w_start + (w_start & 1), m = rIndex * cpStrideWord;
        while (i < w_end)
        {
            o_array[m] = @d_array[i];
            i = i + 2;
            m++;
        }
        i = w_start + 1 - (w_start & 1);
        while (i < w_end)
        {
            o_array[m] = @d_array[i];
            i = i + 2;
            m++;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="resBandEnabledBits"></param>
    /// <param name="subbandLevel"></param>
    /// <returns></returns>
    public static double GetNorm(int resBandEnabledBits, uint subbandLevel)
    {
        // The first argument selects the column and subbandLevel the row; indices outside the 4 by
        // 10 table throw.
        double[,] arr = reversibleNorms;
        double prod = arr[subbandLevel, resBandEnabledBits];
        return prod;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="iBits"></param>
    /// <param name="subbandLevel"></param>
    /// <returns></returns>
    public static double GetStepSize(int iBits, uint subbandLevel)
    {
        // Same lookup as GetNorm, but on irreversibleNorms.
        double[,] arr = irreversibleNorms;
        double prod = arr[subbandLevel, iBits];
        return prod;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="subbandLevel"></param>
    /// <returns></returns>
    public static uint GetGainOffset(uint subbandLevel)
    {
        // Returns the band type's bit gain: 0 for LL, 1 for HL and LH, 2 for HH. Any other value
        // throws ArgumentException.
        switch (subbandLevel)
        {
            case 0:  //LL subband
                return 0;
            case 1:
            case 2: //HL and LH subband
                return 1;
            case 3: //HH subband
                return 2;
        }
        throw new ArgumentException();
    }

    public static uint GetGainOffsetWide(uint subbandLevel)
    {
        // Returns 2 raised to what GetGainOffset gives for the same band, so 1, 2 or 4; other
        // values throw ArgumentException.
        switch (subbandLevel)
        {
            case 0:  //LL subband
                return 1;
            case 1:
            case 2: //HL and LH subband
                return 2;
            case 3: //HH subband
                return 4;
        }
        throw new ArgumentException();
    }

    #endregion

    /// <summary>
    /// Writes lowCount samples taken from source[parity], source[parity + 2] and so on to the row
    /// starting at offset, then highCount samples of the other parity right after them. Example:
    /// parity 1, lowCount 3 and highCount 2 place source[1], [3], [5], then source[0], [2].
    /// </summary>
    private static void StoreIntRow(int[] source, int[] target, int highCount, int lowCount, int parity, int offset)
    {
        int k = 0;
        int i = 0;
        while (i < lowCount)
        {
            target[offset + i] = source[parity + k];
            k += 2;
            i++;
        }
        k = 0;
        for (int j = 0; j < highCount; j++)
        {
            target[offset + j + lowCount] = source[1 - parity + k];
            k += 2;
        }
    }

    /// <summary>
    /// Same layout as the int[] overload, for an IList&lt;int&gt; target.
    /// </summary>
    private static void StoreIntRow(int[] source, IList<int> target, int highCount, int lowCount, int parity, int offset)
    {
        int k = 0;
        int i = 0;
        while (i < lowCount)
        {
            target[offset + i] = source[parity + k];
            k += 2;
            i++;
        }
        k = 0;
        for (int j = 0; j < highCount; j++)
        {
            target[offset + j + lowCount] = source[1 - parity + k];
            k += 2;
        }
    }

    /// <summary>
    /// Column form of StoreIntRow: low samples go down rows 0..lowCount-1 of the column, each
    /// stride apart, and high samples continue from row lowCount.
    /// </summary>
    private static void StoreIntColumn(int[] source, int[] target, int highCount, int lowCount, int stride, int parity, int column)
    {
        int count = lowCount;
        int position = 0;
        int k = 0;
        while (count-- > 0)
        {
            target[column + position] = source[parity + k];
            position += stride;
            k += 2;
        }
        int highStart = lowCount * stride;
        count = highCount;
        k = 0;
        position = 0;
        while (count-- > 0)
        {
            target[column + highStart + position] = source[1 - parity + k];
            position += stride;
            k += 2;
        }
    }

    /// <summary>
    /// IList&lt;int&gt; twin of the column overload above.
    /// </summary>
    private static void StoreIntColumn(int[] source, IList<int> target, int highCount, int lowCount, int stride, int parity, int column)
    {
        int count = lowCount;
        int position = 0;
        int k = 0;
        while (count-- > 0)
        {
            target[column + position] = source[parity + k];
            position += stride;
            k += 2;
        }
        int highStart = lowCount * stride;
        count = highCount;
        k = 0;
        position = 0;
        while (count-- > 0)
        {
            target[column + highStart + position] = source[1 - parity + k];
            position += stride;
            k += 2;
        }
    }

    /// <summary>
    /// Pre-decrements numResolutions, so it visits blocks 1..numResolutions-1 and skips block 0.
    /// With 3 resolutions it checks blocks 1 and 2; with 1 it returns 0. The result is the largest
    /// width or height among the visited blocks.
    /// </summary>
    private static uint GetMaxBandSize(ParserState2[] bands, uint numResolutions)
    {
        int index = 0;
        uint max = 0;
        while ((numResolutions = numResolutions - 1) > 0)
        {
            index++;
            uint size = (uint)(bands[index].GetThirdValue() - bands[index].GetFirstValue());
            if (max < size)
            {
                max = size;
            }
            size = (uint)(bands[index].GetFourthValue() - bands[index].GetSecondValue());
            if (max < size)
            {
                max = size;
            }
        }
        return max;
    }
}
