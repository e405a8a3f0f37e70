/*
 * Counts how often each symbol occurs in a sequence of encoded tokens and estimates from those
 * counts how many bits the data would cost. Green, red, blue, alpha and distance counts are kept
 * in separate arrays, filled by RecordCommand through CollectSymbols or InitializeFrom.
 * RefreshStatistics turns the counts into per-channel costs and a fingerprint. EstimateTotalCost
 * and EstimateDistanceCost map those costs to bin numbers. TryMergeHistograms, TryAccumulateCost
 * and ComputeMergeDelta price the joining of two histograms, and TryMergeHistograms writes the sum
 * into this instance only when the combined cost stays under the limit.
 */
using System;

/// <summary>
/// Holds symbol counts of encoded image data and estimates their entropy cost.
/// </summary>
internal sealed class EntropyHistogram
{
    /// <summary>
    /// The green array has CacheAlphabetSize(cacheBits) entries; its indices from 256 hold length
    /// codes and from 280 hold literal cache indices, as RecordCommand writes them.
    /// </summary>
    private long[] alphaCounts;
    /// <summary>
    /// The sum of all channel costs, set by RefreshStatistics or by a successful merge, and
    /// subtracted again by the merge-cost methods.
    /// </summary>
    private double baseCost;
    private long[] blueCounts;
    private double lowCost;
    private long[] distanceCounts;
    private long[] greenCounts;
    private double highCost;
    private int cacheBits;
    private long[] redCounts;
    private double midCost;
    private int fingerprint;

    public EntropyHistogram(int cacheBits)
    {
        this.Initialize(cacheBits);
    }

    public long[] AlphaCounts()
    {
        return this.alphaCounts;
    }

    private void SetAlphaCounts(long[] value)
    {
        this.alphaCounts = value;
    }

    public double BaseCost()
    {
        return this.baseCost;
    }

    public void SetBaseCost(double value)
    {
        this.baseCost = value;
    }

    public long[] BlueCounts()
    {
        return this.blueCounts;
    }

    private void SetBlueCounts(long[] value)
    {
        this.blueCounts = value;
    }

    public double LowCost()
    {
        return this.lowCost;
    }

    private void SetLowCost(double value)
    {
        this.lowCost = value;
    }

    public long[] DistanceCounts()
    {
        return this.distanceCounts;
    }

    private void SetDistanceCounts(long[] value)
    {
        this.distanceCounts = value;
    }

    public long[] GreenCounts()
    {
        return this.greenCounts;
    }

    private void SetGreenCounts(long[] value)
    {
        this.greenCounts = value;
    }

    public double HighCost()
    {
        return this.highCost;
    }

    private void SetHighCost(double value)
    {
        this.highCost = value;
    }

    public int CacheBits()
    {
        return this.cacheBits;
    }

    private void SetCacheBits(int value)
    {
        this.cacheBits = value;
    }

    public long[] RedCounts()
    {
        return this.redCounts;
    }

    private void SetRedCounts(long[] value)
    {
        this.redCounts = value;
    }

    public double MidCost()
    {
        return this.midCost;
    }

    private void SetMidCost(double value)
    {
        this.midCost = value;
    }

    public int Fingerprint()
    {
        return this.fingerprint;
    }

    private void SetFingerprint(int value)
    {
        this.fingerprint = value;
    }

    /// <summary>
    /// With cacheBits 0 or less the size is 280; with cacheBits 3 it is 280 + 8 = 288.
    /// </summary>
    public static int CacheAlphabetSize(int cacheBits)
    {
        return 280 + (cacheBits > 0 ? 1 << cacheBits : 0);
    }

    /// <summary>
    /// When second is this instance, first is added into this in place; otherwise this receives
    /// first + second. The green loop length comes from first's cache bits, so every green array
    /// involved must have at least that many entries.
    /// </summary>
    public void AddHistograms(EntropyHistogram first, EntropyHistogram second)
    {
        int size = CacheAlphabetSize(first.CacheBits());

        if (!ReferenceEquals(second, this))
        {
            for (int i = 0; i < size; i++)
            {
                this.GreenCounts()[i] = first.GreenCounts()[i] + second.GreenCounts()[i];
            }

            for (int i = 0; i < 40; i++)
            {
                this.DistanceCounts()[i] = first.DistanceCounts()[i] + second.DistanceCounts()[i];
            }

            for (int i = 0; i < 256; i++)
            {
                this.RedCounts()[i] = first.RedCounts()[i] + second.RedCounts()[i];
                this.BlueCounts()[i] = first.BlueCounts()[i] + second.BlueCounts()[i];
                this.AlphaCounts()[i] = first.AlphaCounts()[i] + second.AlphaCounts()[i];
            }

            return;
        }

        for (int i = 0; i < size; i++)
        {
            this.GreenCounts()[i] += first.GreenCounts()[i];
        }

        for (int i = 0; i < 40; i++)
        {
            this.DistanceCounts()[i] += first.DistanceCounts()[i];
        }

        for (int i = 0; i < 256; i++)
        {
            this.RedCounts()[i] += first.RedCounts()[i];
            this.BlueCounts()[i] += first.BlueCounts()[i];
            this.AlphaCounts()[i] += first.AlphaCounts()[i];
        }
    }

    /// <summary>
    /// The limit is raised by both base costs, so the merge happens only when the combined cost
    /// minus the two separate costs stays at or below the original threshold. A negative return
    /// means the merge saves bits; on failure this instance is left unchanged and the return is a
    /// partial cost.
    /// </summary>
    public double TryMergeHistograms(EntropyHistogram first, EntropyHistogram second, double costThreshold)
    {
        double cost = 0d;
        double sumCost = first.BaseCost() + second.BaseCost();
        costThreshold += sumCost;

        if (first.TryAccumulateCost(second, costThreshold, ref cost))
        {
            this.AddHistograms(first, second);
            this.SetBaseCost(cost);
            this.SetCacheBits(first.CacheBits());
            // Equal fingerprints carry over; differing ones give -1.
            this.SetFingerprint(first.Fingerprint() == second.Fingerprint() ? first.Fingerprint() : -1);
        }

        return cost - sumCost;
    }

    /// <summary>
    /// Direct values add one count to each of the four colour arrays, from byte 3 (alpha) down to
    /// byte 0 (blue). Literals count at green index 280 plus their raw value. Any other token
    /// counts its length code at green index 256 + code and its offset code in the distance array;
    /// the extra bits are not counted.
    /// </summary>
    public void RecordCommand(LzToken token)
    {
        if (token.IsDirectValue())
        {
            this.AlphaCounts()[token.GetByte(3)]++;
            this.RedCounts()[token.GetByte(2)]++;
            this.GreenCounts()[token.GetByte(1)]++;
            this.BlueCounts()[token.GetByte(0)]++;
            return;
        }

        if (token.IsLiteral())
        {
            int index = 280 + token.GetRawValue();
            this.GreenCounts()[index]++;
            return;
        }

        int code;
        int extraBits;
        Jpeg2000Helpers.GetCodePairParts(token.GetCount(), out code, out extraBits);
        this.GreenCounts()[256 + code]++;
        Jpeg2000Helpers.GetCodePairParts(token.GetOffset(), out code, out extraBits);
        this.DistanceCounts()[code]++;
    }

    /// <summary>
    /// Allocates new zeroed arrays instead of clearing the old ones, and sizes green from the
    /// current cache bits, so those bits must be set before this call.
    /// </summary>
    public void Reset()
    {
        this.SetAlphaCounts(new long[256]);
        this.SetBlueCounts(new long[256]);
        this.SetRedCounts(new long[256]);
        this.SetDistanceCounts(new long[40]);
        this.SetGreenCounts(new long[CacheAlphabetSize(this.CacheBits())]);
        this.SetBaseCost(0d);
        this.SetLowCost(0d);
        this.SetHighCost(0d);
        this.SetMidCost(0d);
        this.SetFingerprint(0);
    }

    /// <summary>
    /// Replaces the caller's reference with a new instance. The cache bits come from the
    /// constructor, and the counts and costs are copied over.
    /// </summary>
    public void CopyTo(ref EntropyHistogram target)
    {
        target = new EntropyHistogram(this.CacheBits());
        Array.Copy(this.GreenCounts(), target.GreenCounts(), target.GreenCounts().Length);
        Array.Copy(this.AlphaCounts(), target.AlphaCounts(), target.AlphaCounts().Length);
        Array.Copy(this.RedCounts(), target.RedCounts(), target.RedCounts().Length);
        Array.Copy(this.BlueCounts(), target.BlueCounts(), target.BlueCounts().Length);
        Array.Copy(this.DistanceCounts(), target.DistanceCounts(), target.DistanceCounts().Length);
        target.SetBaseCost(this.BaseCost());
        target.SetLowCost(this.LowCost());
        target.SetHighCost(this.HighCost());
        target.SetMidCost(this.MidCost());
        target.SetFingerprint(this.Fingerprint());
    }

    public void InitializeFrom(BlockList2 blocks, int cacheBits)
    {
        // A negative value keeps the cache bits that are already set.
        if (cacheBits >= 0)
        {
            this.SetCacheBits(cacheBits);
        }

        this.Reset();
        this.CollectSymbols(blocks);
    }

    /// <summary>
    /// Computes the total directly from the counts without storing anything. RefreshStatistics adds
    /// up the same terms, and also stores them.
    /// </summary>
    public double EstimateBits()
    {
        int trivialSymbol;
        return EstimatePopulationCost(this.GreenCounts(), CacheAlphabetSize(this.CacheBits()), out trivialSymbol)
            + EstimatePopulationCost(this.RedCounts(), 256, out trivialSymbol)
            + EstimatePopulationCost(this.BlueCounts(), 256, out trivialSymbol)
            + EstimatePopulationCost(this.AlphaCounts(), 256, out trivialSymbol)
            + EstimatePopulationCost(this.DistanceCounts(), 40, out trivialSymbol)
            + EntropyEstimator.EstimateLinearCost(this.GreenCounts(), 256, 24)
            + EntropyEstimator.EstimateLinearCost(this.DistanceCounts(), 0, 40);
    }

    /// <summary>
    /// Weights the three channel bins by 1, 4 and 16 to form one number; for example, bins 1, 2 and
    /// 3 give 1 + 8 + 48 = 57.
    /// </summary>
    public int EstimateTotalCost(ChannelBounds bounds)
    {
        return ComputeBin(bounds.GetMaxThird(), bounds.GetMinThird(), this.LowCost())
            + 4 * ComputeBin(bounds.GetMaxSecond(), bounds.GetMinSecond(), this.MidCost())
            + 16 * ComputeBin(bounds.GetMaxFirst(), bounds.GetMinFirst(), this.HighCost());
    }

    public int EstimateDistanceCost(ChannelBounds bounds)
    {
        return ComputeBin(bounds.GetMaxFirst(), bounds.GetMinFirst(), this.HighCost());
    }

    /// <summary>
    /// For quality 90 or more the scale is always 0.16. Otherwise it is halved once for each count
    /// threshold passed (above 256, 512 and 1024) and once more for quality 50 or less. For
    /// example, count 600 and quality 70 give 0.16 / 2 / 2 = 0.04.
    /// </summary>
    public static double ComputeCostScale(int count, int quality)
    {
        double scale = 0.16;

        if (quality >= 90)
        {
            return scale;
        }

        if (count > 256)
        {
            scale /= 2d;
        }

        if (count > 512)
        {
            scale /= 2d;
        }

        if (count > 1024)
        {
            scale /= 2d;
        }

        if (quality <= 50)
        {
            scale /= 2d;
        }

        return scale;
    }

    /// <summary>
    /// Adds the channels in order and returns false as soon as the running cost passes the limit.
    /// In that case the channels after that point are not added, and cost holds only a partial sum.
    /// </summary>
    public bool TryAccumulateCost(EntropyHistogram other, double costLimit, ref double cost)
    {
        cost += EntropyEstimator.EstimateCombinedCost(this.GreenCounts(), other.GreenCounts(), CacheAlphabetSize(this.CacheBits()));
        cost += EntropyEstimator.EstimatePairLinearCost(this.GreenCounts(), 256, other.GreenCounts(), 256, 24);
        if (cost > costLimit)
        {
            return false;
        }

        cost += EntropyEstimator.EstimateCombinedCost(this.RedCounts(), other.RedCounts(), 256);
        if (cost > costLimit)
        {
            return false;
        }

        cost += EntropyEstimator.EstimateCombinedCost(this.BlueCounts(), other.BlueCounts(), 256);
        if (cost > costLimit)
        {
            return false;
        }

        cost += EntropyEstimator.EstimateCombinedCost(this.AlphaCounts(), other.AlphaCounts(), 256);
        if (cost > costLimit)
        {
            return false;
        }

        cost += EntropyEstimator.EstimateCombinedCost(this.DistanceCounts(), other.DistanceCounts(), 40);
        cost += EntropyEstimator.EstimatePairLinearCost(this.DistanceCounts(), 0, other.DistanceCounts(), 0, 40);
        if (cost > costLimit)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starting from minus this instance's base cost, the result is the joined cost less this
    /// instance's own cost. The bool result is dropped, so once the limit is passed the value is
    /// only partial.
    /// </summary>
    public double ComputeMergeDelta(EntropyHistogram other, double costLimit)
    {
        double cost = -this.BaseCost();
        this.TryAccumulateCost(other, costLimit, ref cost);
        return cost;
    }

    public void CollectSymbols(BlockList2 blocks)
    {
        LayerEnumerator enumerator = new LayerEnumerator(blocks);
        // Each item is recorded after TryAdvance succeeds, and Advance then moves to the next one.
        while (enumerator.TryAdvance())
        {
            this.RecordCommand(enumerator.GetCurrentItem());
            enumerator.Advance();
        }
    }

    public void RefreshStatistics()
    {
        int alphaSymbol = 0;
        int redSymbol = 0;
        int blueSymbol = 0;
        double alphaCost = EstimatePopulationCost(this.AlphaCounts(), 256, out alphaSymbol);
        int unusedSymbol;
        double distanceCost = EstimatePopulationCost(this.DistanceCounts(), 40, out unusedSymbol)
            + EntropyEstimator.EstimateLinearCost(this.DistanceCounts(), 0, 40);
        int greenSize = CacheAlphabetSize(this.CacheBits());
        this.SetHighCost(EstimatePopulationCost(this.GreenCounts(), greenSize, out unusedSymbol)
            + EntropyEstimator.EstimateLinearCost(this.GreenCounts(), 256, 24));
        this.SetMidCost(EstimatePopulationCost(this.RedCounts(), 256, out redSymbol));
        this.SetLowCost(EstimatePopulationCost(this.BlueCounts(), 256, out blueSymbol));
        this.SetBaseCost(this.HighCost() + this.MidCost() + this.LowCost() + alphaCost + distanceCost);

        // A fingerprint of -1 means the symbols cannot be packed.
        if ((alphaSymbol | redSymbol | blueSymbol) == -1)
        {
            this.SetFingerprint(-1);
            return;
        }

        // Alpha goes in bits 24 and up, red in bits 16 to 23 and blue in the low bits. For
        // example, alpha 1, red 2 and blue 3 give 16777216 + 131072 + 3 = 16908291.
        this.SetFingerprint(alphaSymbol << 24 | redSymbol << 16 | blueSymbol);
    }

    /// <summary>
    /// Splits the span from origin to limit into four bins. The small constant keeps the divisor
    /// nonzero when the two bounds are equal. For example, origin 10, limit 20 and value 15 give
    /// (int)(20 / 10.000001) = 1, and value 20 gives 3.
    /// </summary>
    private static int ComputeBin(double origin, double limit, double value)
    {
        double range = limit - origin + 1e-06;
        double offset = value - origin;
        return (int)(4d * offset / range);
    }

    private static double EstimatePopulationCost(long[] counts, int length, out int trivialSymbol)
    {
        return EntropyEstimator.EstimateSparseCost(counts, length, out trivialSymbol)
            + EntropyEstimator.EstimateRunModelCost(counts, 0, length);
    }

    /// <summary>
    /// The cache bits must be set first, because Reset sizes the green array from them.
    /// </summary>
    private void Initialize(int cacheBits)
    {
        this.SetCacheBits(cacheBits);
        this.Reset();
    }
}
