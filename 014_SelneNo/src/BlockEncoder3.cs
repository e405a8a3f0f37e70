/*
 * Chooses prediction modes for one block and records the quantized levels and nonzero mask in a
 * BlockState. Encode runs PickBest16, then PickBest4 when axgi() is at least 2, then
 * PickBestChroma; for modes up to jpegqual_SIMPLE it uses the cheaper PickByDistortion instead.
 * ReconstructFromModes then rebuilds the pixels from the stored modes where the mode needs it.
 * Candidates are reconstructed into the coder's work buffer, and winners are kept by swapping
 * offsets rather than copying pixels. The coder's flags and levels arrays carry nonzero context
 * between neighboring sub-blocks, and the scratch states are shared by the pickers, so the call
 * order matters.
 */
using System;

    internal sealed partial class BlockEncoder3
    {
        private readonly FrameCoder coder;
        /// <summary>
        /// Scratch states reused on every call. bestState is the winner in PickBest16 and
        /// PickBestChroma and the running total in PickBest4, so each picker must copy its result
        /// into state before the next one resets it.
        /// </summary>
        private readonly BlockState candidateState = new BlockState();
        private readonly BlockState bestState = new BlockState();
        private readonly BlockState subBlockState = new BlockState();
        private readonly BlockState chromaState = new BlockState();
        /// <summary>
        /// Buffer sizes: one 16-entry 4x4 block, sixteen 16-entry blocks, sixteen entries for
        /// dcCoefficients, and eight 16-entry chroma blocks.
        /// </summary>
        private readonly short[] block4Buffer = new short[16];
        private readonly short[] block16Buffer = new short[16 * 16];
        private readonly short[] dcBuffer = new short[16];
        private readonly short[] levels4Buffer = new short[16];
        private readonly short[] chromaBuffer = new short[8 * 16];
        private StateFlags[][] levelFlags;
        private eft[][] tokenTables;

        public BlockEncoder3(FrameCoder frameCoder)
        {
            coder = frameCoder;
        }

        /// <summary>
        /// Returns true, and sets the coder's skip flag, when the final mask has no bits set.
        /// SetReady chooses whether quantizing uses czsj with neighbor context; jpegqual_SCANS sets
        /// it true for the closing ReconstructFromModes.
        /// </summary>
        public bool Encode(BlockState state, EncodeMode mode)
        {
            int method = coder.GetImage().axgi();
            state.SetBitPosition(36028797018963967L);
            PatternEncoder.EncodeSecondaryRow(coder);
            PatternEncoder.EncodePrimaryRow(coder);
            if (mode > EncodeMode.jpegqual_SIMPLE)
            {
                coder.SetReady(mode >= EncodeMode.jpegqual_SCANS_OPT);
                // PickBest4 must follow PickBest16, because it stops as soon as its running total
                // reaches the bit position PickBest16 left in state.
                PickBest16(state);
                if (method >= 2)
                {
                    PickBest4(state);
                }

                PickBestChroma(state);
                if (mode == EncodeMode.jpegqual_SCANS)
                {
                    coder.SetReady(true);
                    ReconstructFromModes(state);
                }
            }
            else
            {
                // tryBoth makes PickByDistortion compare whole-block and sub-block prediction even
                // when the row's pud() value selects only one of them.
                PickByDistortion(method >= 2);
                ReconstructFromModes(state);
            }

            bool isSkipped = state.GetMask() == 0;
            coder.SetSkipFlag(isSkipped);
            return isSkipped;
        }

        /// <summary>
        /// Adds bkts[level] to the table entry, with the table index capped at 67. For example,
        /// level 80 reads bkts[80] and table[67].
        /// </summary>
        public static int GetBitCost(int[] table, int level)
        {
            return ArithmeticTables.bkts[level] + table[level > 67 ? 67 : level];
        }

        /// <summary>
        /// Picks modes by raw distortion only, without quantizing. The whole-block pass scores four
        /// modes with dgsl against predictions at bktj offsets and fills the block with the lowest.
        /// The sub-block pass then keeps, for each sub-block, the lowest of ten dgsn scores.
        /// </summary>
        private void PickByDistortion(bool tryBoth)
        {
            int mode, subMode;
            long bestScore, totalScore, bestSubScore;
            bool isIntra16 = coder.GetImage().axhc()[coder.GetRowIndex()].pud() == 1;
            // A score lower than this starting value replaces it; bestMode stays -1 only if no
            // score does.
            bestScore = 36028797018963967L;
            int bestMode;
            long score;
            byte[] modes;
            int bestSubMode;
            long subScore;
            if (tryBoth || isIntra16)
            {
                bestMode = -1;
                for (mode = 0; mode < 4; mode++)
                {
                    int reference = coder.GetWorkOffsetV() + ArithmeticTables.bktj[mode];
                    int cursor = coder.GetCursor();
                    score = NativeCodec.dgsl(coder.GetWorkBuffer(), cursor, coder.GetWorkBuffer(), reference);
                    if (score < bestScore)
                    {
                        bestMode = mode;
                        bestScore = score;
                    }
                }

                coder.FillBlock((byte) bestMode);
            }

            if (tryBoth || !isIntra16)
            {
                modes = new byte[16];
                // The sub-block total starts at 4000, so sub-block prediction replaces the
                // whole-block choice only when its sum is lower by more than 4000. When only the
                // sub-block pass runs, bestScore still holds the starting value.
                totalScore = 4000L;
                coder.BuildPredictorEdges();
                do
                {
                    bestSubMode = -1;
                    bestSubScore = 36028797018963967L;
                    int source = coder.GetCursor() + ArithmeticTables.bksz[coder.GetMode()];
                    PatternEncoder.EncodeRawRow(coder);
                    for (subMode = 0; subMode < 10; subMode++)
                    {
                        int reference = coder.GetWorkOffsetV() + ArithmeticTables.bktl[subMode];
                        subScore = NativeCodec.dgsn(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference);
                        if (subScore < bestSubScore)
                        {
                            bestSubMode = subMode;
                            bestSubScore = subScore;
                        }
                    }

                    modes[coder.GetMode()] = (byte) bestSubMode;
                    totalScore += bestSubScore;
                } while (totalScore < bestScore && coder.LoadNextMode(coder.GetCursor()));

                // Sub-block modes are applied only if the finished total stayed below the
                // whole-block score. An early exit leaves the whole-block fill in place.
                if (totalScore < bestScore)
                {
                    coder.CopyBlockFrom(modes);
                }
            }
        }

        /// <summary>
        /// Sums ckop costs. It first costs the temp row with context flags[8] + levels[8], then,
        /// after ckoq switches the residual, costs the 16 rows in raster order. Each block's
        /// context is its column's flags entry plus its row's levels entry. Both entries are
        /// overwritten with 1 or 0 from ckol &gt;= 0 after the block, so block (1,2) sees the
        /// results of (0,2) above and (1,1) to its left, a context of 0 to 2.
        /// </summary>
        private int GetBlock16Cost(BlockState state)
        {
            int row, column;
            int cost = 0;
            coder.UnpackBlockBits();
            int nonZero, context;
            jgl residual = new jgl(0, 1, coder.GetImage());
            residual.ckot(state.GetTempRow());
            cost += residual.ckop(coder.GetFlags()[8] + coder.GetLevels()[8]);
            residual.ckoq(1, 0, coder.GetImage());
            for (row = 0; row < 4; row++)
            {
                for (column = 0; column < 4; column++)
                {
                    context = coder.GetFlags()[column] + coder.GetLevels()[row];
                    residual.ckot(state.GetRows16()[column + (row * 4)]);
                    cost += residual.ckop(context);
                    nonZero = Convert.ToInt32(residual.ckol >= 0);
                    coder.GetLevels()[row] = nonZero;
                    coder.GetFlags()[column] = nonZero;
                }
            }

            return cost;
        }

        /// <summary>
        /// Costs the single 4x4 block at sub-block index GetMode(). Column is the low two bits and
        /// row the rest, so index 6 is column 2, row 1. Unlike the 16-block cost it leaves flags
        /// and levels untouched; PickBest4 updates them once the winner is known.
        /// </summary>
        private int GetBlock4Cost(short[] levels)
        {
            int column = coder.GetMode() & 3;
            int row = coder.GetMode() >> 2;
            jgl residual = new jgl(0, 3, coder.GetImage());
            int context = coder.GetFlags()[column] + coder.GetLevels()[row];
            residual.ckot(levels);
            return residual.ckop(context);
        }

        /// <summary>
        /// Returns the cost row for the ten sub-modes, picked by the left and top neighbors' modes.
        /// Inside the block these come from modes; on the left column or top row they come from the
        /// image's axhe array, one step left or one stride up. Index 5 (column 1, row 1) uses
        /// modes[4] and modes[1].
        /// </summary>
        private short[] GetModeCosts(byte[] modes)
        {
            int stride = coder.GetImage().axgy();
            int column = coder.GetMode() & 3;
            int row = coder.GetMode() >> 2;
            int left = column == 0 ? coder.GetImage().axhe()[coder.GetPixelIndex() + (row * stride) - 1] : modes[coder.GetMode() - 1];
            int top = row == 0 ? coder.GetImage().axhe()[coder.GetPixelIndex() - stride + column] : modes[coder.GetMode() - 4];
            return ArithmeticTables.bktv[top][left];
        }

        /// <summary>
        /// Uses the same context scheme as the 16-block cost over channels 0 and 2, each a 2x2
        /// group. Flags and levels use slots 4 to 7, and rows8 is indexed by channel*2 + column +
        /// row*2. So channel 2, row 1, column 0 reads rows8[6] with flags[6] and levels[7].
        /// </summary>
        private int GetChromaCost(BlockState state)
        {
            int channel, row, column;
            int cost = 0;
            coder.UnpackBlockBits();
            int nonZero, context;
            jgl residual = new jgl(0, 2, coder.GetImage());
            for (channel = 0; channel <= 2; channel += 2)
            {
                for (row = 0; row < 2; row++)
                {
                    for (column = 0; column < 2; column++)
                    {
                        context = coder.GetFlags()[4 + channel + column] + coder.GetLevels()[4 + channel + row];
                        residual.ckot(state.GetRows8()[(channel * 2) + column + (row * 2)]);
                        cost += residual.ckop(context);
                        nonZero = Convert.ToInt32(residual.ckol >= 0);
                        coder.GetLevels()[4 + channel + row] = nonZero;
                        coder.GetFlags()[4 + channel + column] = nonZero;
                    }
                }
            }

            return cost;
        }

        /// <summary>
        /// Counts nonzero entries at positions 1 to 15 of each consecutive 16-entry block, skipping
        /// position 0. It fails as soon as the running count across all blocks exceeds threshold;
        /// with threshold 3, four nonzero entries anywhere fail.
        /// </summary>
        private static bool IsFlat(short[] levels, int offset, int blockCount, long threshold)
        {
            long count = 0L;
            while (blockCount-- > 0)
            {
                for (int i = 1; i < 16; i++)
                {
                    count += Convert.ToInt32(levels[offset + i] != 0);
                    if (count > threshold)
                    {
                        return false;
                    }
                }

                offset += 16;
            }

            return true;
        }

        /// <summary>
        /// Same test as the overload above, applied to separate arrays taken from blocks starting
        /// at index offset.
        /// </summary>
        private static bool IsFlat(short[][] blocks, int offset, int blockCount, long threshold)
        {
            long count = 0L;
            while (blockCount-- > 0)
            {
                short[] block = blocks[offset++];
                for (int i = 1; i < 16; i++)
                {
                    count += Convert.ToInt32(block[i] != 0);
                    if (count > threshold)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Multiplies, then divides by 256 with rounding: factor 64 and value 100 give (6400 + 128)
        /// &gt;&gt; 8 = 25.
        /// </summary>
        private static int ScaleDistortion(int factor, int value)
        {
            return ((factor * value) + 128) >> 8;
        }

        /// <summary>
        /// Tries the four whole-block modes with full quantization. Each candidate stores its mask,
        /// dgsl distortion in XOffset, and an optional dgsi term scaled by the successive-approx
        /// strength in YOffset. It also stores the bktt mode cost in XStep and the coefficient cost
        /// in YStep, and is ranked by GetBitPosition after AdvanceBitPosition with GetMaxSamplingH.
        /// </summary>
        private void PickBest16(BlockState state)
        {
            BlockState candidate;
            int mode;
            ScanState scan = coder.GetImage().axhv()[coder.GetImage().axhc()[coder.GetRowIndex()].ajrm()];
            BlockState best;
            int reference, strength, source;
            int lambda = scan.GetMaxSamplingH();
            strength = scan.GetSuccessiveApprox();
            source = coder.GetCursor();
            candidate = candidateState.Reset(true);
            best = bestState;
            state.CopyTo(best, false);
            best.SetMode(-1);
            for (mode = 0; mode < 4; mode++)
            {
                // Every candidate reconstructs at WorkOffsetY. On a win the states and the U and Y
                // offsets are swapped, so the winner's pixels sit at WorkOffsetU and the next
                // candidate overwrites the loser's area.
                reference = coder.GetWorkOffsetY();
                candidate.SetMode(mode);
                candidate.SetMask(ReconstructBlock16(candidate, coder.GetWorkBuffer(), reference, mode));
                candidate.SetXOffset(NativeCodec.dgsl(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference));
                candidate.SetYOffset(strength != 0 ? ScaleDistortion(strength, NativeCodec.dgsi(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference, ArithmeticTables.bktw, 0)) : 0);
                candidate.SetXStep(ArithmeticTables.bktt[mode]);
                candidate.SetYStep(GetBlock16Cost(candidate));
                // Modes other than 0 with at most 10 nonzero entries across the 16 blocks get 2240
                // added to YStep.
                if (mode > 0 && IsFlat(candidate.GetRows16(), 0, 16, 10L))
                {
                    BlockState flat = candidate;
                    flat.SetYStep(flat.GetYStep() + 2240L);
                }

                candidate.AdvanceBitPosition(lambda);
                // Mode 0 always takes best, so best holds a scored candidate from then on.
                if (mode == 0 || candidate.GetBitPosition() < best.GetBitPosition())
                {
                    SwapStates(ref candidate, ref best);
                    SwapWorkOffsets();
                }
            }

            best.CopyTo(state, true);
            state.AdvanceBitPosition(scan.GetStartSpectral());
            coder.FillBlock((byte) state.GetMode());
            // When the low 16 mask bits are clear and the distortion exceeds GetComponentCount,
            // UpdateRestartInterval may raise the scan's value from the temp row.
            if ((state.GetMask() & 65535) == 0 && state.GetXOffset() > scan.GetComponentCount())
            {
                UpdateRestartInterval(scan, state.GetTempRow());
            }
        }

        /// <summary>
        /// Builds a sub-block alternative and installs it only if its total beats the bit position
        /// PickBest16 left in state. It returns 0 without copying the total into state when axhs()
        /// is 0, when the running total reaches state's bit position, or when the summed mode costs
        /// exceed axhs(). It returns 1 after installing.
        /// </summary>
        private int PickBest4(BlockState state)
        {
            BlockState candidate, total, best;
            int subMode;
            ScanState scan = coder.GetImage().axhv()[coder.GetImage().axhc()[coder.GetRowIndex()].ajrm()];
            int destination;
            short[] levels;
            int bestSubMode, totalSteps, source, reference;
            int lambda = scan.GetMaxSamplingV();
            int strength = scan.GetSuccessiveApprox();
            int swapTarget;
            int cursor = coder.GetCursor();
            destination = coder.GetWorkOffsetY();
            totalSteps = 0;
            if (coder.GetImage().axhs() == 0)
            {
                return 0;
            }

            total = bestState.Reset(false);
            best = subBlockState.Reset(false);
            candidate = candidateState.Reset(false);
            // The total starts with a fixed XStep of 211 and the start spectral term before any
            // sub-block is added.
            total.SetXStep(211L);
            total.AdvanceBitPosition(scan.GetStartSpectral());
            coder.BuildPredictorEdges();
            levels = levels4Buffer;
            do
            {
                best.Reset(true);
                bestSubMode = -1;
                source = cursor + ArithmeticTables.bksz[coder.GetMode()];
                short[] modeCosts = GetModeCosts(state.GetLookup());
                swapTarget = destination + ArithmeticTables.bksz[coder.GetMode()];
                // Candidates reconstruct into a scratch area at WorkOffsetV + 1672, while
                // swapTarget points at the sub-block's slot under WorkOffsetY. Each win swaps the
                // two, so after the first win swapTarget names the area holding the current
                // winner.
                reference = coder.GetWorkOffsetV() + 1672;
                PatternEncoder.EncodeRawRow(coder);
                for (subMode = 0; subMode < 10; subMode++)
                {
                    candidate.Reset(false);
                    candidate.SetMask(ReconstructBlock4(levels, coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference, subMode) << coder.GetMode());
                    candidate.SetXOffset(NativeCodec.dgsn(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference));
                    candidate.SetYOffset(strength != 0 ? ScaleDistortion(strength, NativeCodec.dgsj(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference, ArithmeticTables.bktw, 0)) : 0);
                    candidate.SetXStep(modeCosts[subMode]);
                    // Here flat means at most 3 nonzero entries; sub-modes other than 0 that are
                    // flat get 140 in YStep.
                    if (subMode > 0 && IsFlat(levels, 0, 1, 3L))
                    {
                        candidate.SetYStep(140L);
                    }
                    else
                    {
                        candidate.SetYStep(0L);
                    }

                    candidate.AdvanceBitPosition(lambda);
                    // This is a two-stage test. The candidate is first ranked without the
                    // coefficient cost, and only if it already beats best is GetBlock4Cost added
                    // and the ranking repeated, which skips that cost for clear losers. The first
                    // sub-mode always passes both stages.
                    if (bestSubMode < 0 || candidate.GetBitPosition() < best.GetBitPosition())
                    {
                        candidate.SetYStep(candidate.GetYStep() + GetBlock4Cost(levels));
                        candidate.AdvanceBitPosition(lambda);
                        if (bestSubMode < 0 || candidate.GetBitPosition() < best.GetBitPosition())
                        {
                            best.CopyFrom(candidate);
                            bestSubMode = subMode;
                            MathUtils.Swap(ref reference, ref swapTarget);
                            // The winner's levels are copied into the total's row for this
                            // sub-block, because levels4Buffer is overwritten by the next
                            // candidate.
                            Array.Copy(levels, total.GetRows16()[coder.GetMode()], total.GetRows16()[coder.GetMode()].Length);
                        }
                    }
                }

                best.AdvanceBitPosition(scan.GetStartSpectral());
                total.Accumulate(best);
                if (total.GetBitPosition() >= state.GetBitPosition())
                {
                    return 0;
                }

                totalSteps += (int) best.GetXStep();
                // totalSteps sums each winner's XStep, its mode cost, and the sum is capped by
                // axhs().
                if (totalSteps > coder.GetImage().axhs())
                {
                    return 0;
                }

                // If the winner ended in the scratch area, dgrx copies it into the sub-block's
                // slot, so that slot holds the chosen reconstruction.
                if (swapTarget != destination + ArithmeticTables.bksz[coder.GetMode()])
                {
                    NativeCodec.dgrx(coder.GetWorkBuffer(), swapTarget, coder.GetWorkBuffer(), destination + ArithmeticTables.bksz[coder.GetMode()]);
                }

                // Records the sub-mode, which GetModeCosts reads for later neighbors. It also sets
                // this sub-block's column flag and row level to 1 when its mask is nonzero, giving
                // the following sub-blocks their context.
                state.GetLookup()[coder.GetMode()] = (byte) bestSubMode;
                int[] flags = coder.GetFlags();
                int column = coder.GetMode() & 3;
                int[] rowLevels = coder.GetLevels();
                int row = coder.GetMode() >> 2;
                bool hasNonZero = best.GetMask() != 0;
                int nonZero = hasNonZero ? 1 : 0;
                rowLevels[row] = hasNonZero ? 1 : 0;
                flags[column] = nonZero;
            } while (coder.LoadNextMode(destination));

            // On success the total replaces state and the sub-modes go to the block. The offset
            // swap then puts the sub-block reconstruction at WorkOffsetU, as PickBest16 does for
            // its winner.
            state.CopyFrom(total);
            coder.CopyBlockFrom(state.GetLookup());
            SwapWorkOffsets();
            ArrayHelper2.CopyJagged<short>(total.GetRows16(), state.GetRows16());
            return 1;
        }

        /// <summary>
        /// Chooses among four chroma modes the same way, with dgsm distortion, bktu mode costs,
        /// GetPrecision as lambda and no YOffset term. A mode other than 0 with at most 2 nonzero
        /// entries over the 8 blocks gets 140 per block, 1120 in all. state's length holds the
        /// winning mode, and its rows8 receive the winner's levels.
        /// </summary>
        private void PickBestChroma(BlockState state)
        {
            BlockState candidate;
            int mode, destination;
            BlockState best;
            int blockCount = 8;
            int reference, swapTarget;
            int lambda = coder.GetImage().axhv()[coder.GetImage().axhc()[coder.GetRowIndex()].ajrm()].GetPrecision();
            int source = coder.GetCursor() + 16;
            // Candidates write at WorkOffsetY + 16 with swapTarget at WorkOffsetU + 16, and each
            // win swaps the two. dgrw copies the winner to WorkOffsetU + 16 if it finished
            // elsewhere.
            reference = coder.GetWorkOffsetY() + 16;
            destination = coder.GetWorkOffsetU() + 16;
            swapTarget = destination;
            best = bestState.Reset(true);
            candidate = chromaState;
            state.SetLength(-1);
            for (mode = 0; mode < 4; mode++)
            {
                candidate.Reset(false);
                candidate.SetMask(ReconstructChroma(candidate, coder.GetWorkBuffer(), reference, mode));
                candidate.SetXOffset(NativeCodec.dgsm(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), reference));
                candidate.SetYOffset(0L);
                candidate.SetXStep(ArithmeticTables.bktu[mode]);
                candidate.SetYStep(GetChromaCost(candidate));
                if (mode > 0 && IsFlat(candidate.GetRows8(), 0, blockCount, 2L))
                {
                    candidate.SetYStep(candidate.GetYStep() + (140 * blockCount));
                }

                candidate.AdvanceBitPosition(lambda);
                if (mode == 0 || candidate.GetBitPosition() < best.GetBitPosition())
                {
                    best.CopyFrom(candidate);
                    state.SetLength(mode);
                    ArrayHelper2.CopyJagged<short>(candidate.GetRows8(), state.GetRows8());
                    MathUtils.Swap(ref swapTarget, ref reference);
                }
            }

            // AddDelta receives the chosen mode before best's totals are added into state.
            coder.AddDelta(state.GetLength());
            state.Accumulate(best);
            if (swapTarget != destination)
            {
                NativeCodec.dgrw(coder.GetWorkBuffer(), swapTarget, coder.GetWorkBuffer(), destination);
            }
        }

        private static int DivideQuantized(int value, int multiplier, int bias)
        {
            return ((value * multiplier) + bias) >> 17;
        }

        private static long GetRdScore(int lambda, long rate, long distortion)
        {
            return (rate * lambda) + (256L * distortion);
        }

        /// <summary>
        /// Predicts at WorkOffsetV plus bktj[mode] and transforms the 16 sub-blocks two at a time
        /// into block16Buffer. It then quantizes them and writes the rebuilt pixels to output. The
        /// returned mask has the dgsd result on dcCoefficients at bit 24, and each sub-block or
        /// pair result shifted to its index within bits 0 to 15.
        /// </summary>
        private int ReconstructBlock16(BlockState state, byte[] output, int outputOffset, int mode)
        {
            short[] coefficients;
            int pair, nonZero, i, block, j, row, column;
            ScanState scan;
            short[] dcCoefficients;
            int result;
            int reference = coder.GetWorkOffsetV() + ArithmeticTables.bktj[mode];
            int source = coder.GetCursor();
            scan = coder.GetImage().axhv()[coder.GetImage().axhc()[coder.GetRowIndex()].ajrm()];
            nonZero = 0;
            coefficients = block16Buffer;
            dcCoefficients = dcBuffer;
            for (i = 0; i < 16; i += 2)
            {
                NativeCodec.dgsf(coder.GetWorkBuffer(), source + ArithmeticTables.bksz[i], coder.GetWorkBuffer(), reference + ArithmeticTables.bksz[i], coefficients, i * 16);
            }

            NativeCodec.dgsg(coefficients, 0, dcCoefficients, 0);
            nonZero |= (NativeCodec.dgsd(dcCoefficients, 0, state.GetTempRow(), 0, scan.GetAcTable()) << 24);
            // In the ready path, czsj quantizes each sub-block with the neighbor context, feeds
            // its result back into flags and levels, and clears element 0 of the stored row
            // afterward. In the plain path, element 0 of each 16-entry slice is zeroed before dgsb
            // quantizes the pair.
            if (coder.IsReady())
            {
                coder.UnpackBlockBits();
                row = 0;
                block = 0;
                for (row = 0; row < 4; row++)
                {
                    column = 0;
                    while (column < 4)
                    {
                        int context = coder.GetFlags()[column] + coder.GetLevels()[row];
                        result = czsj(coefficients, block * 16, state.GetRows16()[block], 0, context, 0, scan.GetPrimaryTable(), scan.GetMcuWidth());
                        coder.GetLevels()[row] = result;
                        coder.GetFlags()[column] = result;
                        state.GetRows16()[block][0] = 0;
                        nonZero |= result << block;
                        column++;
                        block++;
                    }
                }
            }
            else
            {
                for (pair = 0; pair < 16; pair += 2)
                {
                    short[] first = coefficients;
                    int firstIndex = pair * 16;
                    short[] second = coefficients;
                    int secondIndex = (pair + 1) * 16;
                    int zero = 0;
                    short zeroValue = (short) zero;
                    second[secondIndex] = (short) zero;
                    first[firstIndex] = zeroValue;
                    nonZero |= (NativeCodec.dgsb(coefficients, pair * 16, state.GetRows16(), pair, scan.GetPrimaryTable()) << pair);
                }
            }

            // dgsk combines dcCoefficients back into the coefficient buffer before dgsh rebuilds
            // each pair from the prediction.
            NativeCodec.dgsk(dcCoefficients, 0, coefficients, 0);
            for (j = 0; j < 16; j += 2)
            {
                NativeCodec.dgsh(coder.GetWorkBuffer(), reference + ArithmeticTables.bksz[j], coefficients, j * 16, output, outputOffset + ArithmeticTables.bksz[j], true);
            }

            return nonZero;
        }

        /// <summary>
        /// Works on the single sub-block at GetMode(). The prediction is at WorkOffsetV plus
        /// bktl[subMode], dgse fills block4Buffer, then czsj with context runs when ready and dgsc
        /// otherwise, and dgsh writes the result. The returned value is unshifted; callers shift it
        /// by the sub-block index.
        /// </summary>
        private int ReconstructBlock4(short[] levels, byte[] source, int sourceOffset, byte[] output, int outputOffset, int subMode)
        {
            short[] coefficients;
            ScanState scan;
            int reference = coder.GetWorkOffsetV() + ArithmeticTables.bktl[subMode];
            scan = coder.GetImage().axhv()[coder.GetImage().axhc()[coder.GetRowIndex()].ajrm()];
            coefficients = block4Buffer;
            NativeCodec.dgse(source, sourceOffset, coder.GetWorkBuffer(), reference, coefficients, 0);
            int nonZero;
            if (coder.IsReady())
            {
                int column = coder.GetMode() & 3;
                int row = coder.GetMode() >> 2;
                int context = coder.GetFlags()[column] + coder.GetLevels()[row];
                nonZero = czsj(coefficients, 0, levels, 0, context, 3, scan.GetPrimaryTable(), scan.GetMcuHeight());
            }
            else
            {
                nonZero = NativeCodec.dgsc(coefficients, 0, levels, 0, scan.GetPrimaryTable());
            }

            NativeCodec.dgsh(coder.GetWorkBuffer(), reference, coefficients, 0, output, outputOffset, false);
            return nonZero;
        }

        /// <summary>
        /// Handles the eight chroma blocks in pairs at layout offsets bksz[16] to bksz[23] with the
        /// dc table. It returns the combined results shifted up by 16, so they sit above the 16
        /// luma bits of the mask.
        /// </summary>
        private int ReconstructChroma(BlockState state, byte[] output, int outputOffset, int mode)
        {
            int i, nonZero;
            short[] coefficients;
            int reference = coder.GetWorkOffsetV() + ArithmeticTables.bktk[mode];
            int source = coder.GetCursor() + 16;
            ScanState scan = coder.GetImage().axhv()[coder.GetImage().axhc()[coder.GetRowIndex()].ajrm()];
            nonZero = 0;
            coefficients = chromaBuffer;
            i = 0;
            for (; i < 8; i += 2)
            {
                NativeCodec.dgsf(coder.GetWorkBuffer(), source + ArithmeticTables.bksz[16 + i], coder.GetWorkBuffer(), reference + ArithmeticTables.bksz[16 + i], coefficients, i * 16);
            }

            i = 0;
            for (; i < 8; i += 2)
            {
                nonZero |= (NativeCodec.dgsb(coefficients, i * 16, state.GetRows8(), i, scan.GetDcTable()) << i);
            }

            i = 0;
            for (; i < 8; i += 2)
            {
                NativeCodec.dgsh(coder.GetWorkBuffer(), reference + ArithmeticTables.bksz[16 + i], coefficients, i * 16, output, outputOffset + ArithmeticTables.bksz[16 + i], true);
            }

            return nonZero << 16;
        }

        /// <summary>
        /// Rebuilds the final pixels at WorkOffsetU from modes already stored in the image. When
        /// pud() is 1 it uses one mode from axhe at the pixel index; otherwise it uses one per
        /// sub-block at pixelIndex + column + row * axgy(). It adds the chroma mode from ajrt(),
        /// and the combined mask replaces state's.
        /// </summary>
        private void ReconstructFromModes(BlockState state)
        {
            bool isIntra16 = coder.GetImage().axhc()[coder.GetRowIndex()].pud() == 1;
            int nonZero = 0;
            if (isIntra16)
            {
                nonZero = ReconstructBlock16(state, coder.GetWorkBuffer(), coder.GetWorkOffsetU(), coder.GetImage().axhe()[coder.GetPixelIndex()]);
            }
            else
            {
                coder.BuildPredictorEdges();
                do
                {
                    int subMode = coder.GetImage().axhe()[coder.GetPixelIndex() + (coder.GetMode() & 3) + ((coder.GetMode() >> 2) * coder.GetImage().axgy())];
                    int source = coder.GetCursor() + ArithmeticTables.bksz[coder.GetMode()];
                    int destination = coder.GetWorkOffsetU() + ArithmeticTables.bksz[coder.GetMode()];
                    PatternEncoder.EncodeRawRow(coder);
                    nonZero |= ReconstructBlock4(state.GetRows16()[coder.GetMode()], coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), destination, subMode) << coder.GetMode();
                } while (coder.LoadNextMode(coder.GetWorkOffsetU()));
            }

            nonZero |= ReconstructChroma(state, coder.GetWorkBuffer(), coder.GetWorkOffsetU() + 16, coder.GetImage().axhc()[coder.GetRowIndex()].ajrt());
            state.SetMask(nonZero);
        }

        /// <summary>
        /// Takes the smaller of |c[1]| and |c[4]|, then the larger of that and |c[5]|, and raises
        /// the scan's value to the result if it is higher. For c[1] = -3, c[4] = 7, c[5] = 2 this
        /// gives min(3, 7) = 3, then max(3, 2) = 3.
        /// </summary>
        private static void UpdateRestartInterval(ScanState scan, short[] coefficients)
        {
            int first = Math.Abs(coefficients[1]);
            int second = Math.Abs(coefficients[4]);
            int third = Math.Abs(coefficients[5]);
            int peak = first > second ? second : first;
            peak = third > peak ? third : peak;
            if (peak > scan.GetRestartInterval())
            {
                scan.SetRestartInterval(peak);
            }
        }

        private static void SwapStates(ref BlockState first, ref BlockState second)
        {
            BlockState temp = first;
            first = second;
            second = temp;
        }

        /// <summary>
        /// Exchanges the U and Y offsets, so the area just written becomes U.
        /// </summary>
        private void SwapWorkOffsets()
        {
            int offsetU = coder.GetWorkOffsetU();
            coder.SetWorkOffsetU(coder.GetWorkOffsetY());
            coder.SetWorkOffsetY(offsetU);
        }
    }
