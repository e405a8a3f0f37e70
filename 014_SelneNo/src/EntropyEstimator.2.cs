/*
 * Estimates the bit cost of coding histograms and runs of counts, and rewrites pixels packed as
 * 0xAARRGGBB in place. RoundedCost and ComputeCost give a per-count cost: for small values it
 * comes from the tables zzt and zzs, and above 65535 it is computed as x·log2(x). The histogram
 * estimators subtract the costs of the individual counts from the cost of their total and pass the
 * result to CombineEstimate, which blends it with a simpler bound. The run collectors fill a
 * TwoByTwoIntGrid, and EstimateFromStats turns that grid into a linear cost.
 */
using System;
using System.Collections.Generic;

internal static class EntropyEstimator
{
    /// <summary>
    /// Returns the estimated cost of the nonzero counts among the first count entries. parity
    /// receives the index of the only nonzero entry, or -1 if there are none or several. Example:
    /// counts {0,7,0} give parity 1 and cost 0, because CombineEstimate returns 0 for a single
    /// term.
    /// </summary>
    public static double EstimateEntropy(long[] counts, int count, out int parity)
    {

        int i;
        var init = new double[1];
        long s = 0;
        int p = -1;
        int terms = 0;
        long maximum = 0;

        for (i = 0; i < count; i++)
        {
            if (counts[i] != 0)
            {
                s += counts[i];
                p = i;
                terms++;
                // Subtracts the cost of each count here; adding the cost of the total afterwards
                // gives RoundedCost(s) minus the sum of RoundedCost over the counts.
                init[0] -= RoundedCost(counts[i]);
                if (maximum < counts[i])
                    maximum = counts[i];
            }
        }

        init[0] += RoundedCost(s);
        parity = (terms == 1) ? p : -1;

        // The sum and the maximum are narrowed to int at this call.
        return CombineEstimate(terms, (int)s, (int)maximum, init[0]);
    }

    /// <summary>
    /// Same as EstimateEntropy applied to the element-wise sum of two histograms, but without a
    /// parity result.
    /// </summary>
    public static double EstimateCostPair(long[] cnts0, long[] cnts1, int count) // combined both colour prediction
    {

        double initA = 0.0F;
        int i;
        int s1 = 0;
        int k;
        int terms = 0;
        int maximum = 0;

        for (i = 0; i < count; i++)
        {
            // Each summed count is narrowed to int before use.
            k = (int)(cnts0[i] + cnts1[i]);
            if (k != 0)
            {
                s1 += k;
                terms++;
                initA -= RoundedCost(k);
                if (maximum < k)
                    maximum = k;
            }
        }

        initA = initA + RoundedCost(s1);

        return CombineEstimate(terms, s1, maximum, initA);
    }

    /// <summary>
    /// Blends a simple bound (twice the total minus the largest count) with the table-based
    /// estimate and never returns less than init. The weight on the bound is 0.95 for three terms,
    /// 0.7 for four and 0.627 for five or more. Fewer than two terms cost nothing. Exactly two
    /// terms return 0.99·s1 + 0.01·init, without the floor at init.
    /// </summary>
    public static double CombineEstimate(int terms, int s1, int maximum, double init)
    {
        double multipler;
        if (terms < 5)
        {
            if (terms <= 1)
                return 0.0;
            else if (terms == 2)
                return 0.99 * s1 + 0.01 * init;
            else
                multipler = (terms == 3) ? 0.95 : 0.7;
        }
        else
            multipler = 0.627;

        // Example with five terms, s1 = 10, maximum = 4 and init = 20: value = 16, blended to
        // 0.627·16 + 0.373·20 = 17.492, so init (20) is returned.
        double value = 2 * s1 - maximum;
        value = multipler * value + (1.0 - multipler) * init;
        return init < value ? value : init;
    }

    /// <summary>
    /// Costs two 256-entry histograms coded together: k totals counts0 and s1 totals both arrays,
    /// and both totals are costed. For every index with any count, the combined count is
    /// subtracted, and counts0 is also subtracted when it is nonzero. Both arrays need at least 256
    /// entries.
    /// </summary>
    public static double EstimateHistogramCost(int[] counts0, int[] counts1)
    {
        double init = 0.0F;
        int i;
        int s0, s1;
        int n0;
        int k = 0;
        s1 = 0;

        for (i = 0; i < 256; i++)
        {
            n0 = counts0[i];
            if (n0 != 0)
            {
                s0 = n0 + counts1[i];
                k += n0;
                init -= RoundedCost(n0);
                s1 += s0;
                init -= RoundedCost(s0);
            }
            else if (counts1[i] != 0)
            {
                s1 += counts1[i];
                init -= RoundedCost(counts1[i]);
            }
        }

        // The cost of k passes through float before the addition, so it carries only single
        // precision.
        init += (float)RoundedCost(k) + RoundedCost(s1);
        return (init);
    }

    /// <summary>
    /// Sums (i&gt;&gt;1)·counts[start+i+2] for i from 2 to cend−3, reading counts[start+4] through
    /// counts[start+cend−1]; a cend of 4 or less gives 0. Example, cend = 7: weights 1, 1 and 2
    /// apply to counts[start+4], counts[start+5] and counts[start+6].
    /// </summary>
    public static double WeightedSum(long[] counts, int start, int cend)
    {
        double intv = 0.0;

        for (int i = 2; i < (cend - 2); i++)
        {
            intv += (i >> 1) * counts[start + i + 2];
        }

        return intv;
    }

    /// <summary>
    /// Uses the same weighting as WeightedSum over the element-wise sum of two arrays, each with
    /// its own start; each summed pair is narrowed to int.
    /// </summary>
    public static double WeightedSumPair(long[] counts1, int start1, long[] counts2, int start2, int cend)
    {
        double intv = 0.0;

        for (int i = 2; i < (cend - 2); i++)
        {
            int j = (int)(counts1[start1 + i + 2] + counts2[start2 + i + 2]);
            intv += (i >> 1) * j;
        }

        return intv;
    }

    /// <summary>
    /// Values under 256 index zzs directly, and larger ones go through ApproxLog2.
    /// </summary>
    public static double LookupLog2(long x)
    {
        if (x >= 256) return ApproxLog2(x);
        return CodeTables.zzs[x];
    }

    /// <summary>
    /// Below 65536, halves x until it fits inside zzs and adds one per halving to the table value.
    /// From 4096 up, the bits shifted away add a correction of (23·rest &gt;&gt; 4)/x0. At 65536
    /// and above it returns log2 through Math.Log, since 1.4426950408889634 is 1/ln 2.
    /// </summary>
    public static double ApproxLog2(long x)
    {
        int tableLength = CodeTables.zzs.Length;
        if (x < 65536)
        {
            int k = 0, l = 1;
            long x0 = x;
            // The do-while always shifts at least once, so k is at least 1 even when x already
            // fits the table.
            do
            {
                k++;
                x >>= 1;
                l <<= 1;
            } while (x >= tableLength);

            double result = CodeTables.zzs[x]; result += k;
            if (x0 >= 4096)
            {
                // l ends as 2^k, so x0 & (l−1) is the part dropped by the shifts. Example: with
                // three shifts l = 8, and x0 = 5003 leaves rest 3 and correction 23·3 >> 4 = 4.
                int correction = (int)(23L * (x0 & (l - 1)) >> 4);
                result = result + (double)correction / (double)x0;
            }
            return result;
        }
        return 1.4426950408889634 * Math.Log(x);
    }

    /// <summary>
    /// Masks x to its low 28 bits first, so 2^28 + 5 costs the same as 5 and negative inputs become
    /// non-negative. Values under 256 read zzt, rounded to seven decimals.
    /// </summary>
    public static double RoundedCost(long x)
    {
        x &= 0xFFFFFFF; // 2^28 - 1
        if (x >= 256) return ComputeCost(x);
        return Math.Round(CodeTables.zzt[x], 7);
    }

    /// <summary>
    /// Gives x0 times ApproxLog2's table-plus-shift value, but the correction is added at every
    /// size below 65536 rather than only from 4096. The sum is passed through float and then
    /// MathUtils.RoundSixDigits. From 65536 up it returns x·log2(x) as a float.
    /// </summary>
    public static double ComputeCost(long x)
    {
        int tableLength = CodeTables.zzs.Length;
        if (x < 65536)
        {
            int k = 0, l = 1, correction = 0;
            long x0 = x;
            do
            {
                k++;
                x >>= 1;
                l <<= 1;
            } while (x >= tableLength);
            correction = (int)(23L * (x0 & (l - 1)) >> 4);
            double m = (float)CodeTables.zzs[x];
            return MathUtils.RoundSixDigits((float)(x0 * (m + k) + correction));
        }
        return (float)(1.4426950408889634 * x * Math.Log(x));
    }

    /// <summary>
    /// Linear cost over run statistics: BaseBitCost, plus the flat cells (counts of runs longer
    /// than 3) and the jagged cells (total run lengths). Each cell has its own weight for zero
    /// versus nonzero runs and for short versus long runs.
    /// </summary>
    public static double EstimateFromStats(TwoByTwoIntGrid rct)
    {
        return BaseBitCost() + (rct.GetFlatValues()[0] * 1.5625 + 0.234375 * rct.GetJaggedValues()[0][1]) + (rct.GetFlatValues()[1] * 2.578125 + 0.703125 * rct.GetJaggedValues()[1][1])
            + 1.796875 * rct.GetJaggedValues()[0][0] + 3.28125 * rct.GetJaggedValues()[1][0];
    }

    /// <summary>
    /// Adds the histogram cost of the summed counts to the run-based cost of the same sums.
    /// </summary>
    public static double EstimateCombined(long[] counts0, long[] counts1, int count)
    {
        double init = EstimateCostPair(counts0, counts1, count);
        double init2 = EstimateFromCounts(counts0, counts1, count);
        return (init + init2);
    }

    /// <summary>
    /// Builds run statistics from the first count entries of counts0 and costs them.
    /// </summary>
    public static double EstimateFromRun(long[] counts0, int start, int count)
    {
        TwoByTwoIntGrid rct;
        rct = CollectRunStats(counts0, count);
        return EstimateFromStats(rct);
    }

    public static double EstimateFromCounts(long[] counts0, long[] counts1, int count)
    {
        TwoByTwoIntGrid rct;
        rct = CollectSumRunStats(counts0, counts1, count);
        return EstimateFromStats(rct);
    }

    /// <summary>
    /// Splits the element-wise sums into runs of equal value. Each finished run adds its length to
    /// jagged[q][z], where q is 1 for a nonzero run and z is 1 for a run longer than 3, and adds z
    /// to flat[q].
    /// </summary>
    public static TwoByTwoIntGrid CollectSumRunStats(long[] counts0, long[] counts1, int count)
    {
        int len = 0; // keeps track of the length of like colours
        int i;
        TwoByTwoIntGrid rat;
        long bit;
        // This start value differs from any first sum other than 0xFFFFFFFF, which forces a flush
        // at index 0; that flush has len 0 and adds nothing.
        long last = 4294967295L; // 0xFFFFFFFF

        rat = new TwoByTwoIntGrid();
        for (i = 0; i < count; i++)
        {
            bit = counts0[i] + counts1[i];
            if (bit != last)
            {
                int q = Convert.ToInt32(last != 0);
                int z = Convert.ToInt32(len > 3);
                rat.GetFlatValues()[q] = rat.GetFlatValues()[q] + z;
                rat.GetJaggedValues()[q][z] = rat.GetJaggedValues()[q][z] + len;
                len = 0;
                last = bit;
            }
            len++;
        }

        // Example sums {0,0,0,0,0,3}: the run of five zeros adds 1 to flat[0] and 5 to
        // jagged[0][1], and this tail step records the single 3 as 1 in jagged[1][0].
        if (len > 0)
        {
            int q = Convert.ToInt32(last != 0);
            int z = Convert.ToInt32(len > 3);
            rat.GetFlatValues()[q] = rat.GetFlatValues()[q] + z;
            rat.GetJaggedValues()[q][z] = rat.GetJaggedValues()[q][z] + len;
        }

        return rat;
    }

    /// <summary>
    /// Collects the same statistics for a single array by comparing each entry with the next. The
    /// run that holds the last entry is recorded after the loop, so count = 1 yields one run of
    /// length 1.
    /// </summary>
    public static TwoByTwoIntGrid CollectRunStats(long[] counts0, int count)
    {
        int len = 0; // keeps track of the length of like colours
        int i = 0;
        TwoByTwoIntGrid rat = new TwoByTwoIntGrid();

        for (; i < count - 1; i++)
        {
            len++;
            if (counts0[i] != counts0[i + 1])
            {
                int bit = Convert.ToInt32(counts0[i] != 0);
                int z = Convert.ToInt32(len > 3);
                rat.GetFlatValues()[bit] = rat.GetFlatValues()[bit] + z;
                rat.GetJaggedValues()[bit][z] = rat.GetJaggedValues()[bit][z] + len;

                len = 0;
            }
        }

        len++;
        int q = Convert.ToInt32(counts0[i] != 0);
        int w = Convert.ToInt32(len > 3);
        rat.GetFlatValues()[q] = rat.GetFlatValues()[q] + w;
        rat.GetJaggedValues()[q][w] = rat.GetJaggedValues()[q][w] + len;
        return rat;
    }

    /// <summary>
    /// Fixed base cost of 47.9 added to every run-based estimate.
    /// </summary>
    public static double BaseBitCost()
    {
        return (57 - 9.1);
    }

    /// <summary>
    /// Subtracts green (bits 8–15) from red (bits 16–23) and from blue (bits 0–7) modulo 256 for
    /// len pixels from start, keeping alpha and green. Example: 0xFF804020 becomes 0xFF4040E0,
    /// because 0x20 − 0x40 wraps to 0xE0.
    /// </summary>
    public static void SubtractGreenPixels(IList<int> pixels, int start, int len)
    {
        for (int i = 0; i < len; i++)
        {
            int j = pixels[start + i];
            int k = j >> 8 & 0xFF, l = ((j >> 16 & 0xFF) - k) & 0xFF, m = ((j & 0xFF) - k) & 0xFF;
            pixels[start + i] = unchecked((int)(j & 0xFF00FF00L | (uint)(l << 16) | (uint)m));
        }
    }

    /// <summary>
    /// Takes each pixel's green and red as signed bytes. ident.Blue scales green to adjust red;
    /// ident.Green scales green and ident.Red scales red to adjust blue, each through
    /// MultiplyScaled's (a·b)&gt;&gt;5. Results wrap modulo 256, and alpha and green are kept.
    /// </summary>
    public static void ApplyCrossColorTransform(RgbTriple ident, IList<int> pixels, int start, int len)
    {
        {
            for (int i = 0; i < len; i++)
            {
                int j = pixels[start + i];
                int k = (j >> 8), l = (j >> 16); long l1;
                l1 = (0xFFFFFFFF & l) - PredictiveImageDecoder.MultiplyScaled((sbyte)ident.Blue, (sbyte)k);
                l1 &= 0xFF;
                long m = (0xFFFFFFFF & j) - PredictiveImageDecoder.MultiplyScaled((sbyte)ident.Green, (sbyte)k) - PredictiveImageDecoder.MultiplyScaled((sbyte)ident.Red, (sbyte)l);
                m &= 0xFF;
                pixels[start + i] = (unchecked((int)(j & 0xFF00FF00L | (l1 << 16) | m)));
            }
        }
    }

    /// <summary>
    /// Single-pixel blue update in the same form; the byte cast wraps the result modulo 256.
    /// </summary>
    static private byte TransformBlue(sbyte greenToBlue, sbyte redToBlue, int i)
    {
        return (byte)(i - PredictiveImageDecoder.MultiplyScaled(greenToBlue, (sbyte)(i >> 8)) -
            PredictiveImageDecoder.MultiplyScaled(redToBlue, (sbyte)(i >> 16)));
    }

    /// <summary>
    /// Single-pixel red update: red minus the scaled green, wrapped to a byte.
    /// </summary>
    static private byte TransformRed(sbyte greenToRed, int i)
    {
        return (byte)((i >> 16) - PredictiveImageDecoder.MultiplyScaled(greenToRed, (sbyte)(i >> 8)));
    }
}
