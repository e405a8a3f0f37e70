/*
 * Turns symbol histograms gathered from blocks into per-symbol cost tables, then uses them to
 * price literal pixels, color-cache hits and length or distance codes. BuildFromStatistics has to
 * run before any lookup, because until then every table holds zeros. The two UpdateCost methods
 * price one pixel index and update the caller's costs and codes, and the shared color cache, in
 * place.
 */
using System.Collections.Generic;

/// <summary>
/// Estimates the entropy cost of pixels and codes.
/// </summary>
internal sealed class EntropyModel
{
    /// <summary>
    /// Shared table: indices 0-255 price a literal's green byte, 256 onward are read by
    /// GetDistanceCost, and 280 onward are read by GetCacheCost, so its length must exceed 280 plus
    /// the largest cache key.
    /// </summary>
    private double[] costTable;

    private int lastIndex;

    private readonly double[] alphaCosts = new double[256];

    private readonly double[] blueCosts = new double[256];

    private readonly double[] distanceCosts = new double[40];

    private readonly double[] redCosts = new double[256];

    public EntropyModel(long size)
    {
        this.SetCostTable(new double[size]);
    }

    public double[] CostTable()
    {
        return this.costTable;
    }

    private void SetCostTable(double[] value)
    {
        this.costTable = value;
    }

    public int LastIndex()
    {
        return this.lastIndex;
    }

    public void SetLastIndex(int value)
    {
        this.lastIndex = value;
    }

    public void UpdateCostSingle(int[] pixels, LongestMatchFinder matchFinder, IntHashTable colorCache, int index, bool skipMatchFinder, bool useCache, double baseCost, float[] costs, short[] codes)
    {
        double cost = baseCost;
        int pixel = pixels[index];
        if (!skipMatchFinder)
        {
            matchFinder.cjol(pixels, index);
        }

        // Contains is tested before Add, so a pixel's first occurrence is priced as a literal and
        // only later repeats get the 0.68-weighted cache price.
        if (useCache && colorCache.Contains(pixel))
        {
            int key = (int)colorCache.ComputeIndex(pixel);
            cost += this.GetCacheCost(key) * 0.68;
        }
        else
        {
            if (useCache)
            {
                colorCache.Add(pixel);
            }

            cost += this.GetLiteralCost(pixel) * 0.82;
        }

        // Only a strictly lower cost replaces the stored one, and the code is set to 1 along with
        // it.
        if (costs[index] > cost)
        {
            costs[index] = (float)cost;
            codes[index] = 1;
        }
    }

    /// <summary>
    /// Same steps as UpdateCostSingle over IList inputs, calling cjom instead of cjol.
    /// </summary>
    public void UpdateCostList(IList<int> pixels, LongestMatchFinder matchFinder, IntHashTable colorCache, int index, bool skipMatchFinder, bool useCache, double baseCost, IList<float> costs, IList<short> codes)
    {
        double cost = baseCost;
        int pixel = pixels[index];
        if (!skipMatchFinder)
        {
            matchFinder.cjom(pixels, index);
        }

        if (useCache && colorCache.Contains(pixel))
        {
            int key = (int)colorCache.ComputeIndex(pixel);
            cost += this.GetCacheCost(key) * 0.68;
        }
        else
        {
            if (useCache)
            {
                colorCache.Add(pixel);
            }

            cost += this.GetLiteralCost(pixel) * 0.82;
        }

        if (costs[index] > cost)
        {
            costs[index] = (float)cost;
            codes[index] = 1;
        }
    }

    public bool BuildFromStatistics(int cacheBits, BlockList2 blocks)
    {
        EntropyHistogram histogram = new EntropyHistogram(cacheBits);
        histogram.InitializeFrom(blocks, cacheBits);

        this.ComputeCosts(EntropyHistogram.CacheAlphabetSize(histogram.CacheBits()), histogram.GreenCounts(), this.CostTable());
        this.ComputeCosts(256, histogram.RedCounts(), this.redCosts);
        this.ComputeCosts(256, histogram.BlueCounts(), this.blueCosts);
        this.ComputeCosts(256, histogram.AlphaCounts(), this.alphaCosts);
        this.ComputeCosts(40, histogram.DistanceCounts(), this.distanceCosts);

        return true;
    }

    public double GetLengthCost(int value)
    {
        int code;
        int extraBits;

        // The value splits into a code and a number of extra bits, and each extra bit adds 1 to
        // the cost.
        Jpeg2000Helpers.GetCodePairParts(value, out code, out extraBits);
        return this.distanceCosts[code] + extraBits;
    }

    public double GetDistanceCost(int value)
    {
        int code;
        int extraBits;

        Jpeg2000Helpers.GetCodePairParts(value, out code, out extraBits);
        return this.CostTable()[256 + code] + extraBits;
    }

    private void ComputeCosts(int size, long[] histogram, double[] destination)
    {
        long total = 0L;
        int nonZero = 0;
        for (int i = 0; i < size; i++)
        {
            total += histogram[i];
            if (histogram[i] > 0)
            {
                ++nonZero;
            }
        }

        // With zero or one used symbol every cost becomes 0, which also covers an empty histogram
        // whose total is 0.
        if (nonZero <= 1)
        {
            MathUtil.Fill<double>(destination, 0d);
            return;
        }

        double totalCost = EntropyEstimator.GetLog2Cost(total);
        for (int i = 0; i < size; i++)
        {
            destination[i] = totalCost - EntropyEstimator.GetLog2Cost(histogram[i]);
        }
    }

    private double GetCacheCost(int key)
    {
        return this.CostTable()[280 + key];
    }

    private double GetLiteralCost(int pixel)
    {
        // Unpacks alpha, red, green and blue from high byte to low; for example, 0x80FF4020 reads
        // alpha 0x80, red 0xFF, green 0x40 from the shared table and blue 0x20. The byte cast
        // keeps the shifted alpha within 0-255 when the sign bit is set.
        return this.alphaCosts[(byte)(pixel >> 24)] + this.redCosts[pixel >> 16 & 255] + this.CostTable()[pixel >> 8 & 255] + this.blueCosts[pixel & 255];
    }
}
