/*
 * Applies multi-level 2-D wavelet passes in place over a component's sample buffer, addressed as
 * rows of stride bfkl() minus bfkh(). Decompose runs float lifting (alpha..delta, then scaling)
 * over each column and then each row. ReconstructLevels runs integer predict/update lifting the
 * same way. Both passes work from the largest level region down, always anchored at buffer index
 * 0, and reorder each filtered line so low-pass samples come first. Both check the thread's
 * interrupt monitor before each line and throw if set, which leaves the buffer partly transformed.
 * The remaining methods turn norm-table entries into exponent/mantissa pairs in a HashTable and
 * look those norms up.
 */
using System;
using System.Collections.Generic;

using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal static class WaveletTransform
{
    /// <summary>
    /// The four lifting coefficients are used only by FilterHighPassOdd, in the order alpha (odd
    /// samples), beta (even), gamma (odd), delta (even).
    /// </summary>
    private static float alpha = -1.5861343f;

    private static float beta = -0.052980117f;

    private static float gamma = 0.8829111f;

    private static float delta = 0.44350687f;

    /// <summary>
    /// The tables are indexed as [band, level]. Band 0 has 10 levels, while bands 1–3 have 9 levels
    /// followed by 0.0 in the last column.
    /// </summary>
    private static readonly double[,] lowPassNorms = new double[,]
                                       {
                                         { 1.0, 1.965, 4.177, 8.403, 16.9, 33.84, 67.69, 135.3, 270.6, 540.9 }, 
                                         { 2.022, 3.989, 8.355, 17.04, 34.27, 68.63, 137.3, 274.6, 549.0, 0.0 }, 
                                         { 2.022, 3.989, 8.355, 17.04, 34.27, 68.63, 137.3, 274.6, 549.0, 0.0 }, 
                                         { 2.08, 3.865, 8.307, 17.18, 34.71, 69.59, 139.3, 278.6, 557.2, 0.0 }
                                     };

    private static readonly double[,] highPassNorms = new[,]
                                       {
                                           { 1.0, 1.5, 2.75, 5.375, 10.68, 21.34, 42.67, 85.33, 170.7, 341.3 }, 
                                           { 1.038, 1.592, 2.919, 5.703, 11.33, 22.64, 45.25, 90.48, 180.9, 0.0 }, 
                                           { 1.038, 1.592, 2.919, 5.703, 11.33, 22.64, 45.25, 90.48, 180.9, 0.0 }, 
                                           { 0.7186, 0.9218, 1.586, 3.043, 6.019, 12.01, 24.0, 47.97, 95.93, 0.0 }
                                       };

    /// <summary>
    /// Fills one HashTable entry per subband. Index 0 is the single band with tree 0 and band 0.
    /// After that, each tree owns three consecutive indices for bands 1, 2 and 3, and trees closer
    /// to index 0 map to higher levels.
    /// </summary>
    public static void FillSubbandCoefficients(HashTable filter, uint rad)
    {
        // For example, GetHigh() = 3 gives 7 bands. Index 0 has level 2. Indices 1..3 are tree 1,
        // bands 1..3, level 1. Indices 4..6 are tree 2, bands 1..3, level 0.
        uint bwl = 3u * filter.GetHigh() - 2u;

        for (int i = 0; i < bwl; i++)
        {
            uint ntree = (uint)(i == 0 ? 0 : ((i - 1) / 3) + 1);
            uint nband = (uint)(i == 0 ? 0 : ((i - 1) % 3) + 1);
            uint nlevel = filter.GetHigh() - 1 - ntree;
            // In state 1 no norm is used: the mantissa (End) is 0 and the exponent (Start) is rad
            // plus the mapped band.
            if (filter.GetState() == 1)
            {
                uint band = MapSubbandIndex(nband);
                filter.bylk()[i].End = 0;
                filter.bylk()[i].Start = (int)(rad + band);
                continue;
            }

            uint bandIndex = MapSubbandIndex(nband);
            // The low-pass table is indexed by this band and level for every band, and its
            // reciprocal is turned into an exponent/mantissa pair.
            double rpow = lowPassNorms[(int)nband, (int)nlevel];
            SetCoefficient(1.0d / rpow, (int)(rad + bandIndex), ref filter.bylk()[i]);
        }
    }

    /// <summary>
    /// Splits a value into an 11-bit mantissa and an exponent. The value is first scaled by 8192
    /// and floored. The result is then shifted so its leading bit sits at bit 11, and that bit is
    /// masked away.
    /// </summary>
    public static void SetCoefficient(double value, int baseexp, ref HashTable.HashEntry filterRawValue)
    {
        int ivalue = (int)Math.Floor(value * 8192d);
        int exp = 11 - IntMath.Log2(ivalue);
        if (exp < 0)
        {
            filterRawValue.End = (ivalue >> -exp) & 2047;
        }
        else
        {
            filterRawValue.End = (ivalue << exp) & 2047;
        }

        // For example, assuming Log2 returns the floor of the base-2 logarithm, value 1.0 gives
        // ivalue 8192 and Log2 13. That makes exp -2 and End (8192 >> 2) & 2047 = 0, with Start
        // equal to baseexp.
        filterRawValue.Start = baseexp - IntMath.Log2(ivalue) + 13;
    }

    /// <summary>
    /// Delegates directly to ReconstructLevels with no work of its own.
    /// </summary>
    public static void Reconstruct(ComponentHolder component)
    {
        ReconstructLevels(component);
    }

    public static void Decompose(ComponentHolder component)
    {
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int stride = component.bfkl() - component.bfkh();
        IList<float> data = component.bfky();
        CodeTableState[] levels = component.GetComponents();
        // Levels run from bfku() - 1 down to 1, and level 0 is never filtered. Each level filters
        // every column first, then every row, of its own bounded region starting at data[0].
        for (int level = (int)component.bfku() - 1; level > 0; level--)
        {
            int x0 = levels[level].GetPrimaryCount();
            int x1 = levels[level].GetTertiaryCount();
            int y0 = levels[level].GetSecondaryCount();
            int y1 = levels[level].GetQuaternaryCount();
            int width = x1 - x0;
            int height = y1 - y0;

            // A single row is not filtered: at an odd start coordinate its samples are doubled,
            // and at an even start they are left unchanged.
            if (height == 1)
            {
                if (y0 % 2 != 0)
                {
                    for (int i = 0; i < width; i++)
                    {
                        data[i] *= 2f;
                    }
                }
            }
            else
            {
                // The pad sizes make a sample's buffer index share its parity with its absolute
                // coordinate, so even coordinates always land on even buffer slots. The total
                // length always comes out odd; for example, y0 = 2 and y1 = 6 give 4 + 4 + 3 = 11.
                int leftPad = y0 % 2 == 0 ? 4 : 3;
                int rightPad = y1 % 2 == 0 ? 3 : 4;
                float[] buffer = new float[leftPad + height + rightPad];
                float[] result = new float[leftPad + height + rightPad];
                for (int column = 0; column < width; column++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1523010674));
                    }

                    for (int row = 0; row < height; row++)
                    {
                        buffer[leftPad + row] = data[row * stride + column];
                    }

                    // Three steps follow: mirror-extend the samples into the pads, apply the
                    // lifting steps into result, then write the even-slot (low) outputs followed
                    // by the odd-slot (high) outputs back down the column.
                    FilterHighPassEven(buffer, leftPad, leftPad + height);
                    FilterHighPassOdd(buffer, leftPad, leftPad + height, result);
                    FilterByOneColumnSet(result, leftPad, leftPad + height, data, stride, column);
                }
            }

            // The single-column case mirrors the single-row case, doubling only when x0 is odd.
            if (width == 1)
            {
                if (x0 % 2 != 0)
                {
                    for (int i = 0; i < height; i++)
                    {
                        data[i * stride] *= 2f;
                    }
                }
            }
            else
            {
                int leftPad = x0 % 2 == 0 ? 4 : 3;
                int rightPad = x1 % 2 == 0 ? 3 : 4;
                float[] buffer = new float[leftPad + width + rightPad];
                float[] result = new float[leftPad + width + rightPad];
                for (int row = 0; row < height; row++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1523010674));
                    }

                    for (int column = 0; column < width; column++)
                    {
                        buffer[leftPad + column] = data[row * stride + column];
                    }

                    FilterHighPassEven(buffer, leftPad, leftPad + width);
                    FilterHighPassOdd(buffer, leftPad, leftPad + width, result);
                    FilterByOneRowSet(result, leftPad, leftPad + width, data, stride, row);
                }
            }
        }
    }

    /// <summary>
    /// Runs integer predict/update lifting over interleaved samples in place. With parity 0, low
    /// samples sit at even indices and high samples at odd ones; parity 1 swaps them. High samples
    /// are reduced by the floored mean of their low neighbours first, then each low gains (h1 + h2
    /// + 2) &gt;&gt; 2 from its high neighbours, and at the ends the nearest existing neighbour
    /// stands in.
    /// </summary>
    public static void ApplyLifting53(int[] values, int highCount, int lowCount, int parity)
    {
        int left;
        int right;
        if (parity <= 0)
        {
            // With parity 0 and no high samples, a single low sample passes through unchanged.
            if (highCount > 0 || lowCount > 1)
            {
                for (int i = 0; i < highCount; i++)
                {
                    left = i >= lowCount ? values[(lowCount - 1) * 2] : values[i * 2];
                    right = i + 1 >= lowCount ? values[(lowCount - 1) * 2] : values[(i + 1) * 2];
                    values[1 + i * 2] -= (left + right) >> 1;
                }

                for (int i = 0; i < lowCount; i++)
                {
                    left = i - 1 < 0
                        ? values[1]
                        : i - 1 >= highCount ? values[1 + (highCount - 1) * 2] : values[1 + (i - 1) * 2];
                    right = i >= highCount ? values[1 + (highCount - 1) * 2] : values[1 + i * 2];
                    // For example, [L0 H0 L1 H1 L2] gives H0 -= (L0 + L1) >> 1. It then gives L0
                    // += (2·H0 + 2) >> 2, because H0 stands in on the left, and L2 += (2·H1 + 2)
                    // >> 2.
                    values[i * 2] += (left + right + 2) >> 2;
                }
            }
        }
        else
        {
            // With parity 1, a lone sample with no low partner is doubled instead of lifted.
            if (lowCount <= 0 && highCount == 1)
            {
                values[0] *= 2;
                return;
            }

            for (int i = 0; i < highCount; i++)
            {
                left = i >= lowCount ? values[1 + (lowCount - 1) * 2] : values[1 + i * 2];
                right = i - 1 < 0
                    ? values[1]
                    : i - 1 >= lowCount ? values[1 + (lowCount - 1) * 2] : values[1 + (i - 1) * 2];
                values[i * 2] -= (left + right) >> 1;
            }

            for (int i = 0; i < lowCount; i++)
            {
                left = i >= highCount ? values[(highCount - 1) * 2] : values[i * 2];
                right = i + 1 >= highCount ? values[(highCount - 1) * 2] : values[(i + 1) * 2];
                values[1 + i * 2] += (left + right + 2) >> 2;
            }
        }
    }

    /// <summary>
    /// For each level from bfku() - 2 down to 0, lifts every column and then every row of the
    /// region given by level + 1. It then moves the low samples to the first lowWidth or lowHeight
    /// places, with the size of the low part taken from the same level's bounds.
    /// </summary>
    public static void ReconstructLevels(ComponentHolder component)
    {
        int stride = component.bfkl() - component.bfkh();
        int lastLevel = (int)component.bfku() - 1;
        IList<int> coefficients = component.bfkw();
        CodeTableState[] current = new CodeTableState[component.GetComponents().Length];
        CodeTableState[] previous = new CodeTableState[component.GetComponents().Length];
        // current holds bounds 0..lastLevel, while previous stops at lastLevel - 1, which is only
        // the low-part size of the first pass.
        Array.Copy(component.GetComponents(), 0, current, 0, lastLevel + 1);
        Array.Copy(component.GetComponents(), 0, previous, 0, lastLevel);
        // The scratch buffer is sized to the longest row or column over levels 1..bfku() - 1,
        // which covers every line the passes copy into it.
        int[] buffer = new int[(int)FindLargesetLength(component.GetComponents(), component.bfku())];
        int level = lastLevel;
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int[] array;
        // When ynh returns true, the same passes run directly on the array it yields; otherwise
        // they run through the IList. Both branches perform identical steps.
        if (ArrayCopier.ynh(coefficients, out array))
        {
            while (level-- > 0)
            {
                int width = current[level + 1].GetTertiaryCount() - current[level + 1].GetPrimaryCount();
                int height = current[level + 1].GetQuaternaryCount() - current[level + 1].GetSecondaryCount();
                int lowWidth = previous[level].GetTertiaryCount() - previous[level].GetPrimaryCount();
                int lowHeight = previous[level].GetQuaternaryCount() - previous[level].GetSecondaryCount();
                // The parity of the region's start coordinate tells ApplyLifting53 whether the
                // first sample is low or high.
                int columnParity = current[level + 1].GetPrimaryCount() & 1;
                int rowParity = current[level + 1].GetSecondaryCount() & 1;

                for (int column = 0; column < width; column++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1522894518));
                    }

                    for (int row = 0; row < height; row++)
                    {
                        buffer[row] = array[column + row * stride];
                    }

                    ApplyLifting53(buffer, height - lowHeight, lowHeight, rowParity);
                    FilterByOneColumnSet(buffer, array, height - lowHeight, lowHeight, stride, rowParity, column);
                }

                for (int row = 0; row < height; row++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1522894518));
                    }

                    for (int column = 0; column < width; column++)
                    {
                        buffer[column] = array[row * stride + column];
                    }

                    ApplyLifting53(buffer, width - lowWidth, lowWidth, columnParity);
                    FilterByOneRowSet(buffer, array, width - lowWidth, lowWidth, columnParity, row * stride);
                }

                // After the first pass, current points at previous. Both hold the same bounds
                // below lastLevel, so later lookups at level + 1 are unchanged.
                current = previous;
            }
        }
        else
        {
            while (level-- > 0)
            {
                int width = current[level + 1].GetTertiaryCount() - current[level + 1].GetPrimaryCount();
                int height = current[level + 1].GetQuaternaryCount() - current[level + 1].GetSecondaryCount();
                int lowWidth = previous[level].GetTertiaryCount() - previous[level].GetPrimaryCount();
                int lowHeight = previous[level].GetQuaternaryCount() - previous[level].GetSecondaryCount();
                int columnParity = current[level + 1].GetPrimaryCount() & 1;
                int rowParity = current[level + 1].GetSecondaryCount() & 1;

                for (int column = 0; column < width; column++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1522894518));
                    }

                    for (int row = 0; row < height; row++)
                    {
                        buffer[row] = coefficients[column + row * stride];
                    }

                    ApplyLifting53(buffer, height - lowHeight, lowHeight, rowParity);
                    FilterByOneColumnSet(buffer, coefficients, height - lowHeight, lowHeight, stride, rowParity, column);
                }

                for (int row = 0; row < height; row++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1522894518));
                    }

                    for (int column = 0; column < width; column++)
                    {
                        buffer[column] = coefficients[row * stride + column];
                    }

                    ApplyLifting53(buffer, width - lowWidth, lowWidth, columnParity);
                    FilterByOneRowSet(buffer, coefficients, width - lowWidth, lowWidth, columnParity, row * stride);
                }

                current = previous;
            }
        }
    }

    /// <summary>
    /// Fills the pad slots on both sides by reflecting the samples in [leftBounder, rightBounder)
    /// without repeating the edge sample. For example, samples at 4..6 give slots 3, 2, 1, 0 =
    /// values 5, 6, 5, 4. Fewer than two samples return early and leave the pads unfilled.
    /// </summary>
    private static void FilterHighPassEven(float[] values, int leftBounder, int rightBounder)
    {
        int i;
        if (leftBounder >= rightBounder - 1)
        {
            return;
        }

        int modIndex = leftBounder - 1;
        int nmod = leftBounder;
        int incmod = 1;
        for (; modIndex >= 0; --modIndex)
        {
            nmod += incmod;
            values[modIndex] = values[nmod];
            if (nmod == rightBounder - 1)
            {
                incmod = -1;
            }
            else if (nmod == leftBounder)
            {
                incmod = 1;
            }
        }

        // The right pad reflects from the last sample inward, bouncing between both edges until
        // the end of the array, so pads longer than the data still get values.
        i = rightBounder;
        nmod = rightBounder - 1;
        incmod = -1;
        while (i < values.Length)
        {
            nmod += incmod;
            values[i++] = values[nmod];
            if (nmod == leftBounder)
            {
                incmod = 1;
            }
            else if (nmod == rightBounder - 1)
            {
                incmod = -1;
            }
        }
    }

    /// <summary>
    /// Applies four lifting steps from values into output, then scales the results. Each step
    /// covers one index pair fewer than the one before, starting two pairs left of j0, so every
    /// step only reads neighbours already written by the previous step.
    /// </summary>
    private static void FilterHighPassOdd(float[] values, int leftBounder, int rightBounder, float[] output)
    {
        int i;

        int j0 = MathHelper.aaij(leftBounder, 2);
        int j1 = MathHelper.aaij(rightBounder, 2);

        for (i = j0 - 2; i < j1 + 1; ++i)
        {
            output[2 * i + 1] = values[2 * i + 1] + (alpha * (values[2 * i] + values[2 * i + 2]));
        }

        for (i = j0 - 1; i < j1 + 1; ++i)
        {
            output[2 * i] = values[2 * i] + (beta * (output[2 * i - 1] + output[2 * i + 1]));
        }

        for (i = j0 - 1; i < j1; ++i)
        {
            output[2 * i + 1] = output[2 * i + 1] + (gamma * (output[2 * i] + output[2 * i + 2]));
        }

        for (i = j0; i < j1; ++i)
        {
            output[2 * i] = output[2 * i] + (delta * (output[2 * i - 1] + output[2 * i + 1]));
        }

        // scaling
        for (i = j0; i < j1; ++i)
        {
            // Only pairs j0..j1 - 1 are scaled: odd (high) outputs are multiplied and even (low)
            // outputs divided by the same constant.
            output[2 * i + 1] *= 1.2301741f;
        }

        for (i = j0; i < j1; ++i)
        {
            output[2 * i] /= 1.2301741f;
        }
    }

    /// <summary>
    /// Filters the by one column set.
    /// </summary>
    /// <param name="previous">The previous.</param>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <param name="output">The output.</param>
    /// <param name="interval">The interval.</param>
    /// <param name="column">The column.</param>
    private static void FilterByOneColumnSet(float[] previous, int left, int right, IList<float> output, int interval, int column)
    {
        // Writes the samples at even buffer slots first, then the samples at odd slots, down one
        // column of output. For example, left 3 and right 7 take slots 4 and 6, then 3 and 5, into
        // rows 0..3.
        int index1 = left + (left & 1);
        int index2 = column;
        while (index1 < right)
        {
            output[index2] = previous[index1];
            index1 += 2;
            index2 += interval;
        }

        index1 = left + 1 - (left & 1);
        while (index1 < right)
        {
            output[index2] = previous[index1];
            index1 += 2;
            index2 += interval;
        }
    }

    /// <summary>
    /// Filters the by one row set.
    /// </summary>
    /// <param name="previous">The previous.</param>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <param name="output">The output.</param>
    /// <param name="interval">The interval.</param>
    /// <param name="row">The row.</param>
    private static void FilterByOneRowSet(float[] previous, int left, int right, IList<float> output, int interval, int row)
    {
        // This is the same even-then-odd order as the column version, but the outputs are written
        // consecutively along one row.
        int inputIndex = left + (left & 1);
        int outputIndex = row * interval;
        while (inputIndex < right)
        {
            output[outputIndex] = previous[inputIndex];
            inputIndex += 2;
            outputIndex++;
        }

        inputIndex = left + 1 - (left & 1);
        while (inputIndex < right)
        {
            output[outputIndex] = previous[inputIndex];
            inputIndex += 2;
            outputIndex++;
        }
    }

    /// <summary>
    /// Looks up the high-pass norm by band (recordingsCount) and level, using a local copy of the
    /// high-pass table that is rebuilt on every call. An index outside 4×10 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static double GetHighPassNorm(int nQmfsLevel, uint recordingsCount)
    {
        double[,] stat2 =
            {
                { 1.0, 1.5, 2.75, 5.375, 10.68, 21.34, 42.67, 85.33, 170.7, 341.3 },
                { 1.038, 1.592, 2.919, 5.703, 11.33, 22.64, 45.25, 90.48, 180.9, 0 },
                { 1.038, 1.592, 2.919, 5.703, 11.33, 22.64, 45.25, 90.48, 180.9, 0 },
                { 0.7186, 0.9218, 1.586, 3.043, 6.019, 12.01, 24.0, 47.97, 95.93, 0 }
            };
        return stat2[recordingsCount, nQmfsLevel];
    }

    public static double GetLowPassNorm(int level, uint recordingsCount)
    {
        return lowPassNorms[(int)recordingsCount, level];
    }

    /// <summary>
    /// Compute band from lpand index (1,2 ->1, 3->2 ), used in FillSubbandCoefficients
    /// </summary>
    /// <param name="nBand">The n band.</param>
    /// <returns></returns>
    public static uint MapSubbandIndex(uint nBand)
    {
        // Band numbers above 3 throw ArgumentException.
        switch (nBand)
        {
            case 0:
                return 0;
            case 1:
            case 2:
                return 1;
            case 3:
                return 2;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    /// Each result equals 2 raised to the result of MapSubbandIndex for the same band: 1, 2, 2, 4.
    /// </summary>
    public static uint MapSubbandStride(uint nBand)
    {
        switch (nBand)
        {
            case 0:
                return 1;
            case 1:
            case 2:
                return 2;
            case 3:
                return 4;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    /// Filters the by one row set.
    /// </summary>
    /// <param name="previous">The previous.</param>
    /// <param name="actual">The actual.</param>
    /// <param name="right">The right.</param>
    /// <param name="left">The left.</param>
    /// <param name="nFrontLevel">The n front level.</param>
    /// <param name="outputBufferPosition">The output buffer position.</param>
    private static void FilterByOneRowSet(
        int[] previous, int[] actual, int right, int left, int nFrontLevel, int outputBufferPosition)
    {
        int inputIndex;
        int index1 = outputBufferPosition;
        // Copies the low samples from previous[parity + 2j] to the start of the row, then the high
        // samples from previous[1 - parity + 2j] after them. For example, parity 1, two lows and
        // three highs take slots 1 and 3, then 0, 2 and 4.
        for (inputIndex = 0; inputIndex < left; inputIndex++)
        {
            actual[index1 + inputIndex] = previous[nFrontLevel + (2 * inputIndex)];
        }

        for (inputIndex = 0; inputIndex < right; inputIndex++)
        {
            actual[outputBufferPosition + inputIndex + left]
                = previous[1 - nFrontLevel + (2 * inputIndex)];
        }
    }

    /// <summary>
    /// Filters the by one row set.
    /// </summary>
    /// <param name="previous">The previous.</param>
    /// <param name="actual">The actual.</param>
    /// <param name="right">The right.</param>
    /// <param name="left">The left.</param>
    /// <param name="nFrontLevel">The n front level.</param>
    /// <param name="outputBufferPosition">The output buffer position.</param>
    private static void FilterByOneRowSet(
        int[] previous, IList<int> actual, int right, int left, int nFrontLevel, int outputBufferPosition)
    {
        int inputIndex;
        int index1 = outputBufferPosition;
        for (inputIndex = 0; inputIndex < left; inputIndex++)
        {
            actual[index1 + inputIndex] = previous[nFrontLevel + (2 * inputIndex)];
        }

        for (inputIndex = 0; inputIndex < right; inputIndex++)
        {
            actual[outputBufferPosition + inputIndex + left]
                = previous[1 - nFrontLevel + (2 * inputIndex)];
        }
    }

    /// <summary>
    /// Filters the by one column set.
    /// </summary>
    /// <param name="previous">The previous.</param>
    /// <param name="actual">The actual.</param>
    /// <param name="right">The right.</param>
    /// <param name="left">The left.</param>
    /// <param name="interval">The interval.</param>
    /// <param name="leftFront">The left front.</param>
    /// <param name="outputBufferPosition">The output buffer position.</param>
    private static void FilterByOneColumnSet(
        int[] previous, int[] actual, int right, int left, int interval, int leftFront, int outputBufferPosition)
    {
        var j = left;
        var ofs = 0;
        var i = 0;
        // This is the same low-then-high split as the row version, but the outputs step by
        // interval down a column. The high samples begin left × interval past the column start.
        while (j-- > 0)
        {
            actual[outputBufferPosition + i] = previous[leftFront + ofs];
            i += interval;
            ofs += 2;
        }

        var k = left * interval;
        j = right;
        ofs = 0;
        i = 0;
        while (j-- > 0)
        {
            actual[outputBufferPosition + k + i] = previous[1 - leftFront + ofs];
            i += interval;
            ofs += 2;
        }
    }

    /// <summary>
    /// Filters the by one column set.
    /// </summary>
    /// <param name="previous">The previous.</param>
    /// <param name="actual">The actual.</param>
    /// <param name="right">The right.</param>
    /// <param name="left">The left.</param>
    /// <param name="interval">The interval.</param>
    /// <param name="leftFront">The left front.</param>
    /// <param name="outputBufferPosition">The output buffer position.</param>
    private static void FilterByOneColumnSet(
        int[] previous, IList<int> actual, int right, int left, int interval, int leftFront, int outputBufferPosition)
    {
        var j = left;
        var ofs = 0;
        var i = 0;
        while (j-- > 0)
        {
            actual[outputBufferPosition + i] = previous[leftFront + ofs];
            i += interval;
            ofs += 2;
        }

        var k = left * interval;
        j = right;
        ofs = 0;
        i = 0;
        while (j-- > 0)
        {
            actual[outputBufferPosition + k + i] = previous[1 - leftFront + ofs];
            i += interval;
            ofs += 2;
        }
    }

    /// <summary>
    /// Find largest vector length on any level.
    /// This length determined maximal size of the temp buffers that is needed.
    /// </summary>
    /// <param name="data">Bounds of sub-bands.</param>
    /// <param name="leftCnt">Number of bands.</param>
    /// <returns>Maximum vector length.</returns>
    private static uint FindLargesetLength(CodeTableState[] data, uint leftCnt)
    {
        // Levels 1..leftCnt - 1 are scanned, because index is incremented before each read. For
        // example, leftCnt 3 checks data[1] and data[2], and leftCnt 1 returns 0.
        int index = 0;
        uint result = 0;

        // Find max vector length
        while ((leftCnt = leftCnt - 1) > 0)
        {
            index++;
            uint len = (uint)(data[index].GetTertiaryCount() - data[index].GetPrimaryCount());
            if (result < len)
            {
                result = len;
            }

            len = (uint)(data[index].GetQuaternaryCount() - data[index].GetSecondaryCount());
            if (result < len)
            {
                result = len;
            }
        }

        return result;
    }
}
