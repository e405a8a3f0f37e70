/*
 * Keeps a fixed number of Histogram2 objects, indexed by position and created lazily on the first
 * AddValue for that index. GetBinRanges asks every histogram for a lower and an upper value. The
 * two total checks sum each histogram's counts and treat a histogram that was never created as
 * holding zero.
 */
using System;
using System.Collections.Generic;

internal sealed class HistogramSet {
    private readonly Histogram2[] histograms;
    private int binCount;
    public HistogramSet(int histogramCount, int binCount) {
        histograms = new Histogram2[histogramCount];
        SetBinCount(binCount);
    }
    public int GetBinCount() {
        return binCount;
    }
    private void SetBinCount(int value) {
        binCount = value;
    }
    public void AddValue(double value, int index) {
        if (index >= histograms.Length) {
            throw new System.IndexOutOfRangeException(StringTable.GetString(1522709368));
        }
        if (histograms[index] == null) {
            // Each histogram receives its own index when it is created.
            histograms[index] = new Histogram2(index);
        }
        histograms[index].AddSample(value);
    }
    public Histogram2 GetBin(int index) {
        if (index >= histograms.Length) {
            throw new System.IndexOutOfRangeException(StringTable.GetString(1522709368));
        }
        if (histograms[index] == null) {
            // An index that is in range but was never fed through AddValue has no histogram yet;
            // this is reported as an error rather than returned as null.
            throw new System.IndexOutOfRangeException(StringTable.GetString(1522707664));
        }
        return histograms[index];
    }
    public int[][] GetBinRanges(int lowerBound, int upperBound, int upperLimit) {
        int[][] ranges = new int[2][];
        ranges[0] = new int[histograms.Length];
        ranges[1] = new int[histograms.Length];
        for (int i = 0; i < histograms.Length; i++) {
            ranges[0][i] = histograms[i].Passthrough(lowerBound);
            ranges[1][i] = histograms[i].ComputeBinCount(upperBound, upperLimit);
            // The upper value is raised to the lower one so a range never inverts; for example,
            // lower 5 and upper 3 become 5 and 5.
            if (ranges[1][i] < ranges[0][i]) {
                ranges[1][i] = ranges[0][i];
            }
        }
        return ranges;
    }
    public bool IsTotalEqualTo(int expectedTotal) {
        foreach (Histogram2 histogram in histograms) {
            int total = 0;
            if (histogram != null) {
                foreach (System.Collections.Generic.KeyValuePair<int, int> entry in histogram.GetCounts()) {
                    total += entry.Value;
                }
            }
            if (total != expectedTotal) {
                return false;
            }
        }
        return true;
    }
    public bool HasConsistentTotals() {
        int previousTotal = 0;
        foreach (Histogram2 histogram in histograms) {
            int total = 0;
            if (histogram != null) {
                foreach (System.Collections.Generic.KeyValuePair<int, int> entry in histogram.GetCounts()) {
                    total += entry.Value;
                }
            }
            // Zero totals before the first nonzero total are skipped, and after that every total
            // must match it. Totals 0, 3, 3 pass, while 3, 0 fails.
            if (previousTotal > 0 && previousTotal != total) {
                return false;
            }
            previousTotal = total;
        }
        return true;
    }
}
