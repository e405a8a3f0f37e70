/*
 * Estimates pixel coding costs from symbol histograms and keeps per-position best costs. Build
 * fills the cost tables from a ColorModel2 built over the input. The lookups and the
 * UpdateIfCheaper pair only read those tables, so Build must run first. The samples array is sized
 * by the constructor. Its first 256 entries price the middle byte of literals, GetSampleValue
 * reads from 256, and cache costs start at 280.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class SampleCostModel
{
    /// <summary>
    /// Must be long enough for 280 plus the largest cache slot and for the table size Build passes
    /// in.
    /// </summary>
    private double[] samples;

    private int count;

    private readonly double[] alphaCosts = new double[256];

    private readonly double[] blueCosts = new double[256];

    private readonly double[] distanceCosts = new double[40];

    private readonly double[] redCosts = new double[256];

    public double[] GetSamples() => this.samples;

    private void SetSamples(double[] value)
    {
        this.samples = value;
    }

    public int GetCount() => this.count;

    public void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Cost is multiplier plus 0.68 × the cache cost when the cache is on and holds the colour.
    /// Otherwise it is multiplier plus 0.82 × the literal cost, and the colour is inserted when the
    /// cache is on. err and used change only on a strictly lower cost. Example: multiplier 2,
    /// literal cost 10, no cache gives 10.2, which replaces an err of 12 and sets used to 1.
    /// </summary>
    public void UpdateIfCheaper(int[] dcImageData, RunMatcher palette, IntHashTable meter, int ptr, bool grayScale, bool monoblackIsZero, double multiplier, float[] err, short[] used)
    {
        double num = multiplier;
        int close = dcImageData[ptr];
        if (!grayScale)
        {
            palette.alyw(dcImageData, ptr);
        }
        if (monoblackIsZero && meter.Contains(close))
        {
            int i = (int)meter.HashSlot(close);
            num += this.GetCacheCost(i) * 0.68;
        }
        else
        {
            if (monoblackIsZero)
            {
                meter.Insert(close);
            }
            num += this.GetLiteralCost(close) * 0.82;
        }
        if ((double)err[ptr] > num)
        {
            err[ptr] = (float)num;
            used[ptr] = 1;
        }
    }

    /// <summary>
    /// Same pricing over IList storage, calling palette.alyx instead of alyw.
    /// </summary>
    public void UpdateIfCheaperList(IList<int> dcImageData, RunMatcher palette, IntHashTable meter, int ptr, bool grayScale, bool monoblackIsZero, double multiplier, IList<float> err, IList<short> used)
    {
        double num = multiplier;
        int close = dcImageData[ptr];
        if (!grayScale)
        {
            palette.alyx(dcImageData, ptr);
        }
        if (monoblackIsZero && meter.Contains(close))
        {
            int i = (int)meter.HashSlot(close);
            num += this.GetCacheCost(i) * 0.68;
        }
        else
        {
            if (monoblackIsZero)
            {
                meter.Insert(close);
            }
            num += this.GetLiteralCost(close) * 0.82;
        }
        if ((double)err[ptr] > num)
        {
            err[ptr] = (float)num;
            used[ptr] = 1;
        }
    }

    /// <summary>
    /// Always returns true. Palette counts fill samples, red fills redCosts, green fills blueCosts,
    /// blue fills alphaCosts, and the 40 hue counts fill distanceCosts.
    /// </summary>
    public bool Build(int nSize, NodeList3 bytes)
    {
        ColorModel2 model = new ColorModel2(nSize);
        model.Initialize(bytes, nSize);
        this.PopulateCosts(ColorModel2.ComputeTableSize(model.GetColorCount()), model.GetPaletteCounts(), this.GetSamples());
        this.PopulateCosts(256, model.GetRedCounts(), this.redCosts);
        this.PopulateCosts(256, model.GetGreenCounts(), this.blueCosts);
        this.PopulateCosts(256, model.GetBlueCounts(), this.alphaCosts);
        this.PopulateCosts(40, model.GetHueCounts(), this.distanceCosts);
        return true;
    }

    /// <summary>
    /// IndexMath splits the value into a table index and an extra level added to the looked-up
    /// cost.
    /// </summary>
    public double GetBandValue(int close)
    {
        IndexMath.GetIndexAndLevel(close, out var close2, out var close3);
        return this.distanceCosts[close2] + close3;
    }

    public double GetSampleValue(int close)
    {
        IndexMath.GetIndexAndLevel(close, out var close2, out var close3);
        return this.GetSamples()[256 + close2] + close3;
    }

    /// <summary>
    /// Each entry becomes GetLogCost(total) minus GetLogCost(its count). With at most one nonzero
    /// count, result is filled with 0 instead. For example, counts {4, 0, 0} give all zeros.
    /// </summary>
    private void PopulateCosts(int nSize, long[] cl, double[] result)
    {
        long num = 0;
        int num2 = 0;
        for (int i = 0; i < nSize; i++)
        {
            num += cl[i];
            if (cl[i] > 0)
            {
                num2++;
            }
        }
        if (num2 <= 1)
        {
            MathUtil3.FillArray(result, 0.0);
            return;
        }
        double log = CompressionEstimator.GetLogCost(num);
        for (int i = 0; i < nSize; i++)
        {
            result[i] = log - CompressionEstimator.GetLogCost(cl[i]);
        }
    }

    private double GetCacheCost(int nEntry)
    {
        int num = 280 + nEntry;
        return this.GetSamples()[num];
    }

    private double GetLiteralCost(int nColor)
    {
        // Sums one table per byte. Bits 24–31 index alphaCosts, 16–23 redCosts, 8–15 the first 256
        // samples, and 0–7 blueCosts.
        return this.alphaCosts[(nColor >> 24) & 0xFF] + this.redCosts[(nColor >> 16) & 0xFF] + this.GetSamples()[(nColor >> 8) & 0xFF] + this.blueCosts[nColor & 0xFF];
    }

    public SampleCostModel(long nThreshCount)
    {
        this.SetSamples(new double[nThreshCount]);
    }
}
