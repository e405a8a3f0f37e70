/*
 * Estimates bit costs of histograms and symbol streams, and rewrites packed 32-bit pixels to
 * decorrelate colors. Histogram costs take GetCost of the total minus GetCost of each nonzero
 * count, where GetCost for values of 65536 and up is value·log2(value), and ApplyCostCorrection
 * then blends this with a bound derived from the largest count. Run statistics split equal-value
 * runs into zero and nonzero runs, long meaning longer than 3, and EstimateModelCost weighs those
 * counts linearly. The color methods keep alpha and green and change red and blue in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class EntropyEstimator
{
    /// <summary>
    /// Approximates entropy for a partition of <paramref name="population"/> with up to
    /// <paramref name="populationSize"/> symbols. <paramref name="trivialSymbol"/> is set to the
    /// single nonzero symbol index when exactly one symbol is present, otherwise -1.
    /// </summary>
    public static double EstimateSparseCost(long[] population, int populationSize, out int trivialSymbol)
    {
        double bitsEntropy = 0d;
        long totalCount = 0;
        int distinctCount, sampleSymbol = -1;

        distinctCount = 0;
        long maxCount = 0;
        for (int i = 0; i < populationSize; i++)
        {
            // Zero counts are skipped, so only present symbols affect distinctCount, the total and
            // the entropy sum.
            if (population[i] != 0)
            {
                totalCount += population[i];
                sampleSymbol = i;
                distinctCount++;
                bitsEntropy -= GetCost(population[i]);
                if (maxCount < population[i])
                {
                    maxCount = population[i];
                }
            }
        }

        // Adding the total's term to the negated per-symbol terms follows the form T·log2 T − Σ
        // c·log2 c, the bit count of coding the counts.
        bitsEntropy += GetCost(totalCount);
        // Example: counts {0, 5, 0} give distinctCount 1 and trivialSymbol 1, and
        // ApplyCostCorrection returns 0 for that case.
        trivialSymbol = distinctCount == 1 ? sampleSymbol : -1;
        return ApplyCostCorrection(distinctCount, (int)totalCount, (int)maxCount, bitsEntropy);
    }

    /// <summary>
    /// Estimates the cost of the element-wise sum of both histograms.
    /// </summary>
    public static double EstimateSumCost(long[] population, long[] populationEnd, int populationSize)
    {
        double bitsEntropy = 0d;
        int distinctCount = 0;
        int totalCount = 0;
        int maxCount = 0;
        for (int i = 0; i < populationSize; i++)
        {
            // Each bin is the sum of both inputs narrowed to int; empty combined bins are skipped
            // as in EstimateSparseCost.
            int count = (int)(population[i] + populationEnd[i]);
            if (count != 0)
            {
                totalCount += count;
                distinctCount++;
                bitsEntropy -= GetCost(count);
                if (maxCount < count)
                {
                    maxCount = count;
                }
            }
        }

        bitsEntropy += GetCost(totalCount);
        return ApplyCostCorrection(distinctCount, totalCount, maxCount, bitsEntropy);
    }

    public static double ApplyCostCorrection(int distinctCount, int totalCount, int maxCount, double bitsEntropy)
    {
        double winnerStrategyN;

        // Fewer than two distinct symbols cost nothing, exactly two uses a fixed 0.99/0.01 mix of
        // total count and entropy, and more pick a weight between the bound 2·total − max and the
        // entropy.
        if (distinctCount < 5)
        {
            if (distinctCount <= 1)
            {
                return 0d;
            }

            if (distinctCount == 2)
            {
                return 0.99 * totalCount + 0.01 * bitsEntropy;
            }
            else if (distinctCount == 3)
            {
                winnerStrategyN = 0.95;
            }
            else
            {
                winnerStrategyN = 0.7;
            }
        }
        else
        {
            winnerStrategyN = 0.627;
        }

        // Example: distinctCount 3, total 10, max 8, entropy 9 give a bound of 12 and a blend of
        // 0.95·12 + 0.05·9 = 11.85, which exceeds 9 and is returned.
        double extremeMinimum = 2 * totalCount - maxCount;
        extremeMinimum = winnerStrategyN * extremeMinimum + (1d - winnerStrategyN) * bitsEntropy;

        // The blend can only raise the estimate; an entropy above it is returned unchanged.
        return (bitsEntropy < extremeMinimum) ? extremeMinimum : bitsEntropy;
    }

    /// <summary>Estimates the cost of the first histogram together with the sum of both histograms.</summary>
    public static double EstimateHistogramCost(int[] first, int[] second)
    {
        double cost = 0d;
        int firstTotal = 0;
        int sumTotal = 0;

        // Both arrays need at least 256 entries; only indices 0 to 255 are read.
        for (int i = 0; i < 256; i++)
        {
            int value = first[i];
            if (value != 0)
            {
                int sum = value + second[i];
                firstTotal += value;
                cost -= GetCost(value);
                sumTotal += sum;
                cost -= GetCost(sum);
            }
            else if (second[i] != 0)
            {
                // Where first[i] is zero, the sum bin equals second[i], so only that one term is
                // subtracted.
                sumTotal += second[i];
                cost -= GetCost(second[i]);
            }
        }

        // The result is the cost of first plus the cost of the element-wise sum, each formed as
        // its total's term minus its per-bin terms; the first total's term is narrowed to float.
        cost += (float)GetCost(firstTotal) + GetCost(sumTotal);
        return cost;
    }

    public static double EstimateLinearCost(long[] population, int start, int length)
    {
        double cost = 0d;
        // Entries start+4 to start+length−1 are weighted by i >> 1; for length 8 the offsets 4 to
        // 7 get weights 1, 1, 2, 2, and a length of 4 or less gives 0.
        for (int i = 2; i < length - 2; i++)
        {
            cost += (i >> 1) * population[start + i + 2];
        }

        return cost;
    }

    public static double EstimatePairLinearCost(long[] first, int firstStart, long[] second, int secondStart, int length)
    {
        double cost = 0d;
        for (int i = 2; i < length - 2; i++)
        {
            // Same weighting as EstimateLinearCost, applied to the pairwise sum narrowed to int.
            int sum = (int)(first[firstStart + i + 2] + second[secondStart + i + 2]);
            cost += (i >> 1) * sum;
        }

        return cost;
    }

    public static double GetLog2Cost(long value)
    {
        // Values below 256 are looked up directly in biqr; larger ones go to ComputeLog2.
        if (value >= 256)
        {
            return ComputeLog2(value);
        }

        return DeflateTables.biqr[value];
    }

    public static double ComputeLog2(long value)
    {
        int tableSize = DeflateTables.biqr.Length;
        if (value < 65536)
        {
            int logCount = 0;
            int y = 1;
            long originalValue = value;
            do
            {
                // Each pass halves value and doubles y, so logCount counts the dropped low bits
                // and y − 1 masks them.
                logCount++;
                value >>= 1;
                y <<= 1;
            }
            while (value >= tableSize);

            // The table entry of the shifted value plus the number of shifts approximates log2 of
            // the original value.
            double result = DeflateTables.biqr[value] + logCount;
            // From 4096 on, the dropped low bits, scaled by 23/16 and divided by the original
            // value, are added as a correction.
            if (originalValue >= 4096)
            {
                int correction = (int)((23L * (originalValue & (y - 1))) >> 4);
                result += (double)correction / originalValue;
            }

            return result;
        }

        // Above 65535 the natural log is multiplied by 1.4426950408889634 to give log2 directly.
        return 1.4426950408889634 * Math.Log(value);
    }

    public static double GetCost(long value)
    {
        // Only the low 28 bits of value are kept, so larger or negative inputs are folded into
        // that range before lookup.
        value &= 268435455L;
        if (value >= 256)
        {
            return ComputeCost(value);
        }

        // Below 256 the cost comes from biqs, rounded to 7 decimals.
        return Math.Round(DeflateTables.biqs[value], 7);
    }

    public static double ComputeCost(long value)
    {
        int tableSize = DeflateTables.biqr.Length;
        if (value < 65536)
        {
            int logCount = 0;
            int y = 1;
            long originalValue = value;
            do
            {
                logCount++;
                value >>= 1;
                y <<= 1;
            }
            while (value >= tableSize);

            // Unlike ComputeLog2, the dropped-bit correction applies to every value from 256 to
            // 65535 and is added to value·(log + shifts) without being divided by value.
            int correction = (int)((23L * (originalValue & (y - 1))) >> 4);
            double logValue = (float)DeflateTables.biqr[value];
            return MathUtil.RoundSixDecimals((float)(originalValue * (logValue + logCount) + correction));
        }

        // From 65536 on the cost is value·log2(value), narrowed to float.
        return (float)(1.4426950408889634 * value * Math.Log(value));
    }

    /// <summary>
    /// Return estimated bits to code the stream of symbols counted in 'stats'.
    /// </summary>
    public static double EstimateModelCost(HistogramBuffers stats)
    {
        // Buffer[k] counts runs longer than 3, and Table[k][1] and Table[k][0] sum the lengths of
        // long and short runs, k being 0 for zero runs and 1 for nonzero runs; each gets its own
        // weight on top of GetBaseCost, which is 47.9.
        return GetBaseCost() + (stats.GetBuffer()[0] * 1.5625 + 0.234375 * stats.GetTable()[0][1]) +
               (stats.GetBuffer()[1] * 2.578125 + 0.703125 * stats.GetTable()[1][1]) +
               1.796875 * stats.GetTable()[0][0] + 3.28125 * stats.GetTable()[1][0];
    }

    /// <summary>
    /// Returns a heuristic estimate for the entropy of 'a+b' where a and b are the input arrays.
    /// </summary>
    public static double EstimateCombinedCost(long[] a, long[] b, int size)
        => EstimateSumCost(a, b, size) + EstimateDeltaModelCost(a, b, size);

    /// <summary>
    /// The window start to start+length is copied first, so the run statistics see only that slice.
    /// </summary>
    public static double EstimateRunModelCost(long[] a, int start, int length)
        => EstimateModelCost(BuildRunStatistics(a.Skip(start).Take(length).ToArray(), length));

    /// <summary>
    /// Returns a heuristic estimate of the entropy, where a and b are the input arrays.
    /// </summary>
    public static double EstimateDeltaModelCost(long[] a, long[] b, int size)
        => EstimateModelCost(BuildDeltaStatistics(a, b, size));

    /// <summary>
    /// Compute statistical information for the element-wise sum of a and b.
    /// </summary>
    public static HistogramBuffers BuildDeltaStatistics(long[] a, long[] b, int size)
    {
        int symbol = 0;
        // The sentinel makes the first element start a run; the flush triggered there adds a
        // length of 0 and so records nothing.
        long initSymbol = 4294967295;
        var statisticsStruct = new HistogramBuffers();
        for (int i = 0; i < size; ++i)
        {
            long currentSymbol = a[i] + b[i];
            // A run is recorded at each change of value. It is classified by whether its own
            // value is zero and uses the count since the previous change.
            if (currentSymbol != initSymbol)
            {
                int isSymbolNonZero = Convert.ToInt32(initSymbol != 0);
                int isLongZeroRun = Convert.ToInt32(symbol > 3);
                statisticsStruct.GetBuffer()[isSymbolNonZero] += isLongZeroRun;
                statisticsStruct.GetTable()[isSymbolNonZero][isLongZeroRun] += symbol;
                symbol = 0;
                initSymbol = currentSymbol;
            }
            ++symbol;
        }

        // The last run is flushed here. Example: sums [0,0,0,0,0,7,7] give a long zero run
        // (Buffer[0] += 1, Table[0][1] += 5) and a short nonzero run (Table[1][0] += 2).
        if (symbol > 0)
        {
            int isTrailingNonZero = Convert.ToInt32(initSymbol != 0);
            int isLongTrailingRun = Convert.ToInt32(symbol > 3);
            statisticsStruct.GetBuffer()[isTrailingNonZero] += isLongTrailingRun;
            statisticsStruct.GetTable()[isTrailingNonZero][isLongTrailingRun] += symbol;
        }

        return statisticsStruct;
    }

    /// <summary>
    /// Build statistical struct from input(long) array and size,
    /// which used for counting entropy aproximation.
    /// </summary>
    public static HistogramBuffers BuildRunStatistics(long[] a, int size)
    {
        int symbol = 0;
        var statisticsStruct = new HistogramBuffers();
        int i = 0;
        // A run ends where a[i] differs from a[i + 1] and is classified by a[i], its own value.
        while (i < size - 1)
        {
            symbol++;
            if (a[i] != a[i + 1])
            {
                int isSymbolNonZero = Convert.ToInt32(a[i] != 0);
                int isLongZeroRun = Convert.ToInt32(symbol > 3);
                statisticsStruct.GetBuffer()[isSymbolNonZero] += isLongZeroRun;
                statisticsStruct.GetTable()[isSymbolNonZero][isLongZeroRun] += symbol;
                symbol = 0;
            }

            i++;
        }

        // The final run, ending at index size − 1, is counted after the loop, so size must be at
        // least 1. Example: [3,3,0,0,0,0] adds 2 to Table[1][0] inside the loop, then Buffer[0] +=
        // 1 and Table[0][1] += 4 here.
        symbol++;
        int dataIsNonZero = Convert.ToInt32(a[i] != 0);
        int validData = Convert.ToInt32(symbol > 3);
        statisticsStruct.GetBuffer()[dataIsNonZero] += validData;
        statisticsStruct.GetTable()[dataIsNonZero][validData] += symbol;
        return statisticsStruct;
    }

    public static double GetBaseCost() => 57 - 9.1;

    /// <summary>Removes correlations between G-R and G-B channels.</summary>
    public static void ApplyColorTransform(IList<int> input, int inputStart, int numPixels)
    {
        for (int i = 0; i < numPixels; i++)
        {
            int pixel = input[inputStart + i];
            int g = (pixel >> 8) & 0xff;
            int r = ((pixel >> 16) & 0xff) - g & 0xff;
            int b = (pixel & 0xff) - g & 0xff;

            // Example: 0xFF102030 has green 0x20, red 0x10 − 0x20 wrapping to 0xF0 and blue 0x10,
            // giving 0xFFF02010; the 0xff00ff00 mask keeps alpha and green.
            input[inputStart + i] = (int)((pixel & 0xff00ff00L) | (long)(r << 16) | (long)b);
        }
    }

    /// <summary>
    /// Applies the color transform multipliers to the red and blue channels.
    /// </summary>
    public static void ApplyInverseColorTransform(Rgb24Color transform, IList<int> data, int dataStartIndex, int numPixels)
    {
        for (int i = 0; i < numPixels; i++)
        {
            int pixel = data[dataStartIndex + i];
            int green = pixel >> 8;
            int red = pixel >> 16;
            long newRed = 4294967295 & red;
            long blue = 4294967295 & pixel;
            // The sbyte casts take the low byte as signed; blue below is reduced using the
            // original red byte, not newRed, and both results are wrapped to 8 bits.
            newRed -= PngDecoder.ScaleDelta((sbyte)transform.beml, (sbyte)green);
            newRed &= 0xff;
            blue -= PngDecoder.ScaleDelta((sbyte)transform.bemk, (sbyte)green);
            blue -= PngDecoder.ScaleDelta((sbyte)transform.bemm, (sbyte)red);
            blue &= 0xff;
            data[dataStartIndex + i] = (int)((pixel & 0xff00ff00L) | (newRed << 16) | blue);
        }
    }

    private static byte TransformBlue(sbyte greenToBlue, sbyte redToBlue, int pixel)
        => (byte)((long)pixel - PngDecoder.ScaleDelta(greenToBlue, (sbyte)(pixel >> 8)) - PngDecoder.ScaleDelta(redToBlue, (sbyte)(pixel >> 16)));

    private static byte TransformRed(sbyte greenToRed, int pixel)
        => (byte)((long)(pixel >> 16) - PngDecoder.ScaleDelta(greenToRed, (sbyte)(pixel >> 8)));
}
