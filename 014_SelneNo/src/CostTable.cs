/*
 * Estimates per-pixel coding costs in bits from symbol histograms. BuildCostTables fills five cost
 * arrays from a HistogramSet2 built over a BlockChain. The shared channelCosts array holds the
 * command alphabet: costs for pixel bits 8-15 from index 0, GetColorCost entries from 256 and
 * color-cache entries from 280. RelaxPixelCost prices one pixel either as a cache hit or as a
 * four-channel literal, and lowers the stored best cost when the new price wins. BuildCostTables
 * must therefore run before any cost lookup.
 */
using System;

internal sealed class CostTable
{
    private double[] channelCosts;
    private int currentIndex;
    private readonly double[] alphaCosts = new double[256];
    private readonly double[] blueCosts = new double[256];
    private readonly double[] distanceCosts = new double[40];
    private readonly double[] redCosts = new double[256];

    /// <summary>
    /// Allocates channelCosts with size entries; it must fit the command alphabet filled by
    /// BuildCostTables and index 280 plus the largest cache key.
    /// </summary>
    public CostTable(long size)
    {
        this.SetChannelCosts(new double[size]);
    }

    public double[] GetChannelCosts()
    {
        return this.channelCosts;
    }

    private void SetChannelCosts(double[] value)
    {
        this.channelCosts = value;
    }

    public int GetCurrentIndex()
    {
        return this.currentIndex;
    }

    public void SetCurrentIndex(int value)
    {
        this.currentIndex = value;
    }

    /// <summary>
    /// Adds to baseCost either 0.68 times the cache cost, when the cache is on and already holds
    /// the pixel, or else 0.82 times the literal cost. The result is kept only if it beats
    /// refinementGains[index], and then bitplaneLocation[index] is set to 1. Example: baseCost 10
    /// and literal cost 20 give 10 + 16.4 = 26.4, stored only if the current entry exceeds 26.4.
    /// </summary>
    public void RelaxPixelCost(int[] pixels, LzMatchFinder predictor, IntHashSet marksCounter, int index, bool skipMatchFinder, bool useColorCache, double baseCost, float[] refinementGains, short[] bitplaneLocation)
    {
        double cost = baseCost;
        int pixel = pixels[index];
        if (skipMatchFinder == false)
        {
            // The match finder is advanced with this pixel before pricing, unless the caller skips
            // it.
            predictor.crqn(pixels, index);
        }
        if (useColorCache == true && marksCounter.Contains(pixel))
        {
            int key = (int)marksCounter.ComputeIndex(pixel);
            cost += this.GetCacheCost(key) * 0.68;
        }
        else
        {
            // A miss inserts the pixel, so the same color later is priced as a cache hit.
            if (useColorCache == true)
            {
                marksCounter.Add(pixel);
            }
            cost += this.GetLiteralCost(pixel) * 0.82;
        }
        // Strictly greater: a tie keeps the existing cost and marker.
        if ((double)refinementGains[index] > cost)
        {
            refinementGains[index] = (float)cost;
            bitplaneLocation[index] = 1;
        }
    }

    /// <summary>
    /// Same pricing as the array overload over IList views, calling crqo instead of crqn.
    /// </summary>
    public void RelaxPixelCost(System.Collections.Generic.IList<int> pixels, LzMatchFinder predictor, IntHashSet marksCounter, int index, bool skipMatchFinder, bool useColorCache, double baseCost, System.Collections.Generic.IList<float> refinementGains, System.Collections.Generic.IList<short> bitplaneLocation)
    {
        double cost = baseCost;
        int pixel = pixels[index];
        if (skipMatchFinder == false)
        {
            predictor.crqo(pixels, index);
        }
        if (useColorCache == true && marksCounter.Contains(pixel))
        {
            int key = (int)marksCounter.ComputeIndex(pixel);
            cost += this.GetCacheCost(key) * 0.68;
        }
        else
        {
            if (useColorCache == true)
            {
                marksCounter.Add(pixel);
            }
            cost += this.GetLiteralCost(pixel) * 0.82;
        }
        if ((double)refinementGains[index] > cost)
        {
            refinementGains[index] = (float)cost;
            bitplaneLocation[index] = (short)1;
        }
    }

    /// <summary>
    /// Turns the histograms for cacheBits into costs: commands into channelCosts, the Literal2,
    /// Literal0 and Literal3 counts into red, blue and alpha, and 40 distance codes. It always
    /// returns true.
    /// </summary>
    public bool BuildCostTables(int cacheBits, BlockChain abstractBitReader)
    {
        HistogramSet2 histograms = new HistogramSet2(cacheBits);
        histograms.Initialize(abstractBitReader, cacheBits);
        this.ComputeCosts(HistogramSet2.CommandAlphabetSize(histograms.GetPrefixBits()), histograms.GetCommandCounts(), this.GetChannelCosts());
        this.ComputeCosts(256, histograms.GetLiteral2Counts(), this.redCosts);
        this.ComputeCosts(256, histograms.GetLiteral0Counts(), this.blueCosts);
        this.ComputeCosts(256, histograms.GetLiteral3Counts(), this.alphaCosts);
        this.ComputeCosts(40, histograms.GetDistanceCounts(), this.distanceCosts);
        return true;
    }

    /// <summary>
    /// GetIndexPair splits number into a code and an extra-bit count; each extra bit is charged one
    /// bit on top of the code's entropy cost.
    /// </summary>
    public double GetDistanceCost(int number)
    {
        int code;
        int extraBits;
        IndexTables.GetIndexPair(number, out code, out extraBits);
        return this.distanceCosts[code] + extraBits;
    }

    public double GetColorCost(int number)
    {
        int code;
        int extraBits;
        IndexTables.GetIndexPair(number, out code, out extraBits);
        // These codes sit after the first 256 entries of channelCosts.
        return this.GetChannelCosts()[code + 256] + extraBits;
    }

    /// <summary>
    /// Sets matrix[i] to log2(total) - log2(count[i]), the bits symbol i costs at its observed
    /// frequency. Example: counts {3, 1} give total 4, so the costs are 2 - 1.585 = 0.415 and 2 - 0
    /// = 2. With one or no used symbol the whole matrix, even past count, is zeroed, since a sole
    /// symbol needs no bits.
    /// </summary>
    private void ComputeCosts(int count, long[] pixels, double[] matrix)
    {
        long total = 0L;
        int nonZero = 0;
        int i = 0;
        for (; i < count; i++)
        {
            total += pixels[i];
            if (pixels[i] > 0L)
            {
                nonZero++;
            }
        }
        if (nonZero <= 1)
        {
            MathUtils.FillArray<double>(matrix, 0.0);
        }
        else
        {
            double totalLog = EntropyEstimator.LookupLog2(total);
            i = 0;
            for (; i < count; i++)
            {
                matrix[i] = (double)(totalLog - EntropyEstimator.LookupLog2(pixels[i]));
            }
        }
    }

    private double GetCacheCost(int pixelIndex)
    {
        // Cache keys start at offset 280 in channelCosts.
        int index = 280 + pixelIndex;
        return this.GetChannelCosts()[index];
    }

    /// <summary>
    /// Sums per-byte costs: bits 24-31 index alphaCosts, 16-23 redCosts, 8-15 channelCosts and 0-7
    /// blueCosts. Example: 0x80402010 uses 0x80, 0x40, 0x20 and 0x10.
    /// </summary>
    private double GetLiteralCost(int pixelIndex)
    {
        return (double)(this.alphaCosts[(int)(byte)(pixelIndex >> 24)] + this.redCosts[pixelIndex >> 16 & 0xFF] + this.GetChannelCosts()[pixelIndex >> 8 & 0xFF] + this.blueCosts[pixelIndex & 0xFF]);
    }
}
