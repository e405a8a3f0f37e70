/*
 * Counts double samples in half-unit bins keyed by integer and tracks the lowest and highest bin
 * seen. Bins can be folded into coarser keys in a caller's dictionary, turned into centre values,
 * or used to cap a requested bin count.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Counts samples in half-unit bins
/// </summary>
internal sealed class Histogram
{
    private int minBin;

    private int maxBin;

    private Dictionary<int, int> buckets;

    private int binWidth;

    public Histogram(int binWidth)
    {
        this.SetBuckets(new Dictionary<int, int>());
        this.SetBinWidth(binWidth);
        // The extremes start inverted so the first sample sets both.
        this.minBin = int.MaxValue;
        this.maxBin = int.MinValue;
    }

    public Dictionary<int, int> GetBuckets()
    {
        return this.buckets;
    }

    private void SetBuckets(Dictionary<int, int> value)
    {
        this.buckets = value;
    }

    public int GetBinWidth()
    {
        return this.binWidth;
    }

    private void SetBinWidth(int value)
    {
        this.binWidth = value;
    }

    public int AddSample(double value)
    {
        // Doubling and then truncating toward zero maps 1.3 to bin 2 and -1.3 to bin -2.
        int bin = ToBin(value);
        int count;
        if (this.GetBuckets().TryGetValue(bin, out count))
        {
            this.GetBuckets()[bin] = count + 1;
        }
        else
        {
            this.GetBuckets().Add(bin, 1);
        }

        if (this.maxBin < bin)
        {
            this.maxBin = bin;
        }

        if (this.minBin > bin)
        {
            this.minBin = bin;
        }

        return bin;
    }

    public void MergeBins(int factor, Dictionary<int, int> target)
    {
        foreach (KeyValuePair<int, int> pair in this.GetBuckets())
        {
            // Integer division truncates toward zero, so with factor 2 bins 5 and -5 go to keys 1
            // and -1, while bins -3 to 3 all share key 0.
            int key = pair.Key / (factor << 1);
            if (target.ContainsKey(key))
            {
                target[key] += pair.Value;
            }
            else
            {
                target.Add(key, pair.Value);
            }
        }
    }

    public List<double> GetBinCenters(double offset)
    {
        List<double> centers = new List<double>();
        foreach (KeyValuePair<int, int> pair in this.GetBuckets())
        {
            // Key 3 with offset 0.25 gives 1.75 and key -3 gives -1.75, so the offset pushes
            // centres away from zero.
            centers.Add(pair.Key / 2d + (pair.Key >= 0 ? offset : -offset));
        }

        return centers;
    }

    public int ResolveMaxBins(int requested, int limit)
    {
        // A zero bin width first caps the request at the limit; the result is then capped by the
        // range computed below.
        requested = this.GetBinWidth() == 0 && requested > limit ? limit : requested;
        // With minBin -4 and maxBin 6 the range is 6 + 4 = 10, and a range of 0 becomes 1.
        int range = Math.Abs(this.maxBin);
        if (this.minBin < 0)
        {
            range -= this.minBin;
        }

        if (range == 0)
        {
            range++;
        }

        return requested <= range ? requested : range;
    }

    public int PassThrough(int value)
    {
        return value;
    }

    private static int ToBin(double value)
    {
        return (int)(value >= 0d ? 2d * value : -2d * -value);
    }
}
