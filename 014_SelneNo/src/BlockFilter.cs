/*
 * Applies a direction-adaptive smoothing filter to 8x8 blocks of a multi-plane sample grid.
 * ProcessFrame walks the frame, looks up a strength index for each position and calls FilterBlock.
 * FilterBlock copies the unfiltered block into the shared output grid and then, unless the block
 * is skipped, filters it. FindDirection scores the first plane for a dominant direction and a
 * variance, which steer and scale the primary strength. ApplyFilter then adjusts each sample from
 * neighbours that GetSample fetches and Constrain weighs. Input lives in context's bit stream and
 * results go to output, so Initialize must run before ProcessFrame.
 */
using System;

internal sealed class BlockFilter
{
    /// <summary>
    /// Direction remap for the second and third planes, indexed by block.buea.aebg, block.buea.aebh
    /// and the first-plane direction.
    /// </summary>
    private readonly int[,,] chromaDirections;

    /// <summary>
    /// Cost multipliers for FindDirection; entries 1 to 8 are read, and entry 8 weights the longest
    /// lines.
    /// </summary>
    private readonly int[] directionWeights;

    /// <summary>
    /// Primary tap weights indexed by bit 0 of primaryStrength &gt;&gt; shift and by tap 0 or 1.
    /// </summary>
    private readonly int[,] primaryTaps;

    /// <summary>
    /// Secondary tap weights, indexed the same way as primaryTaps.
    /// </summary>
    private readonly int[,] secondaryTaps;

    /// <summary>
    /// Row and column step for each of 8 directions and 2 taps; GetSample multiplies them by -1 or
    /// +1 to reach both sides of the center.
    /// </summary>
    private readonly int[,,] directionOffsets;

    private readonly CodecContext context;
    /// <summary>
    /// Every GetSample call sets this and ApplyFilter reads it right after, so the two calls must
    /// stay adjacent; an unavailable sample is skipped, not treated as zero.
    /// </summary>
    private bool sampleAvailable;
    /// <summary>
    /// Allocated once in Initialize and reused across frames; ProcessFrame returns this same
    /// instance each time.
    /// </summary>
    private Grid3D<int> output;

    /// <summary>
    /// Installs input as this frame's source, then visits positions below header.aknh rows and
    /// header.akng columns; callers that keep the returned grid see it overwritten by the next
    /// frame.
    /// </summary>
    public Grid3D<int> ProcessFrame(Grid3D<int> input, EncodedBlock block, FrameHeader header, GridTable strengths)
    {
        context.SetBitStream(input);
        int step = LookupTables.GetByteTable03()[3];
        // The mask clears low bits of a position, so when the table entry is a power of two every
        // position reads the strength of the aligned cell containing it.
        int mask = ~(LookupTables.GetByteTable03()[12] - 1);
        // Positions are in 4-sample units; FilterBlock multiplies them by 4 to get sample offsets.
        for (int i = 0; i < header.aknh; i += step)
        {
            for (int j = 0; j < header.akng; j += step)
            {
                int strengthRow = i & mask;
                int strengthColumn = j & mask;
                int strengthIndex = strengths.awle[strengthRow, strengthColumn];
                FilterBlock(i, j, strengthIndex, block, header);
            }
        }

        return output;
    }

    /// <summary>
    /// Creates an empty input grid, the output grid, a filter state array of width + height entries
    /// and height rows of width entries.
    /// </summary>
    public void Initialize(int width, int height, int planes)
    {
        context.SetBitStream(new Grid3D<int>(planes, height, width, 1, false, false));
        output = new Grid3D<int>(planes, height, width, 1, false, false);
        context.GetFilterState().aylw(new int[width + height]);
        context.GetFilterState().ayly(new int[height][]);
        for (int i = 0; i < height; i++)
        {
            context.GetFilterState().aylx()[i] = new int[width];
        }
    }

    private void FilterBlock(int row, int column, int strengthIndex, EncodedBlock block, FrameHeader header)
    {
        // The copy runs before any early return, so skipped blocks still reach output unchanged.
        int rowStart = row * 4;
        int rowEnd = rowStart + 8;
        int columnStart = column * 4;
        int columnEnd = columnStart + 8;
        for (int i = rowStart; i < rowEnd; i++)
        {
            for (int j = columnStart; j < columnEnd; j++)
            {
                output[0, i, j] = context.GetBitStream()[0, i, j];
            }
        }

        // The other two planes are copied at reduced size: a shift of 1 in block.buea.aebh or
        // block.buea.aebg halves that axis, turning 8 samples into 4.
        if (block.buea.aebe > 1)
        {
            int chromaRowStart = rowStart >> block.buea.aebh;
            int chromaRowEnd = rowEnd >> block.buea.aebh;
            int chromaColumnStart = columnStart >> block.buea.aebg;
            int chromaColumnEnd = columnEnd >> block.buea.aebg;
            for (int k = chromaRowStart; k < chromaRowEnd; k++)
            {
                for (int l = chromaColumnStart; l < chromaColumnEnd; l++)
                {
                    output[1, k, l] = context.GetBitStream()[1, k, l];
                    output[2, k, l] = context.GetBitStream()[2, k, l];
                }
            }
        }

        // An index of -1 leaves the copied block unfiltered.
        if (strengthIndex == -1)
        {
            return;
        }

        // Scales strengths and damping to the sample range given by aebl(): a value of 10 gives
        // shift 2, multiplying strengths by 4.
        int shift = block.buea.aebl() - 8;
        // No filtering when header.aktl() is positive for all four 4x4 units under this 8x8 block.
        if (header.aktl()[row, column] > 0 && header.aktl()[row + 1, column] > 0 && header.aktl()[row, column + 1] > 0 && header.aktl()[row + 1, column + 1] > 0)
        {
            return;
        }

        FindDirection(row, column, out int direction, out int variance, block);
        int primaryStrength = header.akli.bpel[strengthIndex] << shift;
        int secondaryStrength = header.akli.bpem[strengthIndex] << shift;
        // Without primary strength the direction is irrelevant, so 0 is passed.
        int filterDirection = primaryStrength != 0 ? direction : 0;
        // Variance 1024 gives 1024 >> 6 = 16 and adjustment 4, so a strength of 8 becomes (8 * 8 +
        // 8) >> 4 = 4; the cap of 12 keeps the factor at most 16/16, and zero variance disables
        // primary taps.
        int adjustment = ((variance >> 6) > 0) ? Math.Min(BitMath.FloorLog2(variance >> 6), 12) : 0;
        primaryStrength = ((variance != 0) ? ((primaryStrength * (4 + adjustment) + 8) >> 4) : 0);
        int damping = header.akli.bpen + shift;
        ApplyFilter(0, row, column, primaryStrength, secondaryStrength, damping, filterDirection, block, header);
        // The other planes use their own strengths, damping one lower, and the first-plane
        // direction remapped through chromaDirections.
        if (block.buea.aebe != 1)
        {
            primaryStrength = header.akli.bpej[strengthIndex] << shift;
            secondaryStrength = header.akli.bpek[strengthIndex] << shift;
            filterDirection = ((primaryStrength != 0) ? chromaDirections[block.buea.aebg, block.buea.aebh, direction] : 0);
            damping = header.akli.bpen + shift - 1;
            ApplyFilter(1, row, column, primaryStrength, secondaryStrength, damping, filterDirection, block, header);
            ApplyFilter(2, row, column, primaryStrength, secondaryStrength, damping, filterDirection, block, header);
        }
    }

    /// <summary>
    /// Sums the 8x8 first-plane samples along the lines of each of 8 directions, scores each
    /// direction by the weighted sum of squared line sums, and picks the highest score.
    /// </summary>
    private void FindDirection(int row, int column, out int direction, out int variance, EncodedBlock block)
    {
        int[] costs = new int[8];
        int[,] partialSums = new int[8, 15];
        int bestCost = 0;
        direction = 0;
        int columnStart = column << 2;
        int rowStart = row << 2;
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                // The aebl() - 8 shift brings samples to an 8-bit scale and subtracting 128
                // centers them, so an all-128 block sums to zero everywhere.
                int value = (context.GetBitStream()[0, rowStart + i, columnStart + j] >> block.buea.aebl() - 8) - 128;
                // Line indices: diagonals use i + j or 7 + i - j (0..14), half-slope directions
                // use j >> 1 or i >> 1 (0..10), and directions 2 and 6 use i or j alone (0..7).
                partialSums[0, i + j] += value;
                partialSums[1, i + (j >> 1)] += value;
                partialSums[2, i] += value;
                partialSums[3, 3 + i - (j >> 1)] += value;
                partialSums[4, 7 + i - j] += value;
                partialSums[5, 3 - (i >> 1) + j] += value;
                partialSums[6, j] += value;
                partialSums[7, (i >> 1) + j] += value;
            }
        }

        for (int k = 0; k < 8; k++)
        {
            costs[2] += partialSums[2, k] * partialSums[2, k];
            costs[6] += partialSums[6, k] * partialSums[6, k];
        }

        // Every line in directions 2 and 6 holds 8 samples, so a single weight covers them.
        costs[2] *= directionWeights[8];
        costs[6] *= directionWeights[8];
        for (int l = 0; l < 7; l++)
        {
            costs[0] += (partialSums[0, l] * partialSums[0, l] + partialSums[0, 14 - l] * partialSums[0, 14 - l]) * directionWeights[l + 1];
            costs[4] += (partialSums[4, l] * partialSums[4, l] + partialSums[4, 14 - l] * partialSums[4, 14 - l]) * directionWeights[l + 1];
        }

        costs[0] += partialSums[0, 7] * partialSums[0, 7] * directionWeights[8];
        costs[4] += partialSums[4, 7] * partialSums[4, 7] * directionWeights[8];
        for (int m = 1; m < 8; m += 2)
        {
            for (int n = 0; n < 5; n++)
            {
                costs[m] += partialSums[m, 3 + n] * partialSums[m, 3 + n];
            }

            costs[m] *= directionWeights[8];
            for (int k = 0; k < 3; k++)
            {
                costs[m] += (partialSums[m, k] * partialSums[m, k] + partialSums[m, 10 - k] * partialSums[m, 10 - k]) * directionWeights[2 * k + 2];
            }
        }

        // Strict > keeps the first direction on ties and leaves direction 0 when no cost is
        // positive.
        for (int d = 0; d < 8; d++)
        {
            if (costs[d] > bestCost)
            {
                bestCost = costs[d];
                direction = d;
            }
        }

        // Subtraction binds before >>, so variance is (best cost minus the cost of perpendicular
        // direction (direction + 4) & 7) >> 10.
        variance = bestCost - costs[(direction + 4) & 7] >> 10;
    }

    /// <summary>
    /// Reads only the input grid and writes only output, so filtered samples never feed into later
    /// ones.
    /// </summary>
    private void ApplyFilter(int plane, int row, int column, int primaryStrength, int secondaryStrength, int damping, int direction, EncodedBlock block, FrameHeader header)
    {
        int shift = block.buea.aebl() - 8;
        // Only planes above 0 use the subsampling shifts, which shrink the block to 8 >> shift
        // samples per axis.
        int xShift = ((plane <= 0) ? 0 : block.buea.aebg);
        int yShift = ((plane <= 0) ? 0 : block.buea.aebh);
        int left = column * 4 >> xShift;
        int top = row * 4 >> yShift;
        int width = 8 >> xShift;
        int height = 8 >> yShift;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int sum = 0;
                int center = context.GetBitStream()[plane, top + y, left + x];
                int max = center;
                int min = center;
                // Gathers up to 12 neighbours: 2 taps on each side along the primary direction,
                // and the same along directions two steps either way for the secondary taps.
                for (int tap = 0; tap < 2; tap++)
                {
                    for (int sign = -1; sign <= 1; sign += 2)
                    {
                        int primarySample = GetSample(plane, left, top, y, x, direction, tap, sign, xShift, yShift, header);
                        if (sampleAvailable)
                        {
                            sum += primaryTaps[(primaryStrength >> shift) & 1, tap] * Constrain(primarySample - center, primaryStrength, damping);
                            max = Math.Max(primarySample, max);
                            min = Math.Min(primarySample, min);
                        }

                        for (int i = -2; i <= 2; i += 4)
                        {
                            int secondarySample = GetSample(plane, left, top, y, x, (direction + i) & 7, tap, sign, xShift, yShift, header);
                            if (sampleAvailable)
                            {
                                sum += secondaryTaps[(primaryStrength >> shift) & 1, tap] * Constrain(secondarySample - center, secondaryStrength, damping);
                                max = Math.Max(secondarySample, max);
                                min = Math.Min(secondarySample, min);
                            }
                        }
                    }
                }

                // Rounds sum / 16 half away from zero (8 gives +1, -8 gives -1, 7 and -7 give 0),
                // then bounds the result by the min and max of the center and the available
                // neighbours.
                output[plane, top + y, left + x] = BitMath.Clamp(min, max, center + ((8 + sum - ((sum < 0) ? 1 : 0)) >> 4));
            }
        }
    }

    /// <summary>
    /// Shrinks large differences toward zero and keeps the sign: with strength 4 and damping 3 the
    /// shift is 1, so a difference of 2 passes as 2, while 10 gives 4 - 5 and contributes 0.
    /// </summary>
    private int Constrain(int difference, int strength, int damping)
    {
        if (strength == 0)
        {
            return 0;
        }

        // Max keeps the shift from going negative when the strength's log2 exceeds damping.
        int shift = Math.Max(0, damping - BitMath.FloorLog2(strength));
        return ((difference < 0) ? (-1) : 1) * BitMath.Clamp(0, Math.Abs(difference), strength - (Math.Abs(difference) >> shift));
    }

    /// <summary>
    /// Returns the input sample offset along direction for this tap and sign, and records in
    /// sampleAvailable whether header.akum accepts its position.
    /// </summary>
    private int GetSample(int plane, int left, int top, int row, int column, int direction, int tap, int sign, int xShift, int yShift, FrameHeader header)
    {
        int sampleRow = top + row + sign * directionOffsets[direction, tap, 0];
        int sampleColumn = left + column + sign * directionOffsets[direction, tap, 1];
        // Scales the position back to first-plane resolution, then divides by 4 to get the
        // 4-sample unit passed to header.akum.
        int unitRow = sampleRow << yShift >> 2;
        int unitColumn = sampleColumn << xShift >> 2;
        if (header.akum(unitRow, unitColumn))
        {
            sampleAvailable = true;
            return context.GetBitStream()[plane, sampleRow, sampleColumn];
        }

        sampleAvailable = false;
        return 0;
    }
}
