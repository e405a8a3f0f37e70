/*
 * Keeps one histogram per image component, each created the first time a sample is added for that
 * component. Callers add samples with Add, then read per-component ranges with ComputeRanges or
 * check bucket totals with IsConsistent. Both of these walk every component and expect each to
 * have received at least one sample.
 */
using System;

internal sealed class HistogramBuckets
{
    private readonly Histogram[] histograms;
    private int bucketCount;

    /// <summary>
    /// The bit depth is only stored as the bucket count, and every array entry starts as null.
    /// </summary>
    public HistogramBuckets(int totalComponents, int bitDepth)
    {
        this.histograms = new Histogram[totalComponents];
        this.SetBucketCount(bitDepth);
    }

    public int GetBucketCount()
    {
        return this.bucketCount;
    }

    private void SetBucketCount(int value)
    {
        this.bucketCount = value;
    }

    public void Add(double biasRange, int componentIndex)
    {
        if (componentIndex >= this.histograms.Length)
        {
            throw new IndexOutOfRangeException("Incorrect component");
        }

        if (this.histograms[componentIndex] == null)
        {
            this.histograms[componentIndex] = new Histogram(componentIndex);
        }

        this.histograms[componentIndex].AddSample(biasRange);
    }

    public Histogram GetBucket(int componentIndex)
    {
        if (componentIndex >= this.histograms.Length)
        {
            throw new IndexOutOfRangeException("Incorrect component");
        }

        if (this.histograms[componentIndex] == null)
        {
            throw new IndexOutOfRangeException("Incorrect component");
        }

        return this.histograms[componentIndex];
    }

    public int[][] ComputeRanges(int numberOfPixels, int extreme1, int extreme2)
    {
        int[][] result = new int[2][];
        result[0] = new int[this.histograms.Length];
        result[1] = new int[this.histograms.Length];
        for (int i = 0; i < this.histograms.Length; i++)
        {
            // Row 0 holds each component's PassThrough result and row 1 its ResolveMaxBins result,
            // raised to at least the row 0 value. For example, 5 and 3 give 5 in both rows.
            result[0][i] = this.histograms[i].PassThrough(numberOfPixels);
            result[1][i] = this.histograms[i].ResolveMaxBins(extreme1, extreme2);
            if (result[1][i] < result[0][i])
            {
                result[1][i] = result[0][i];
            }
        }

        return result;
    }

    public bool IsConsistent(int expectedTotal)
    {
        int total = 0;
        foreach (var histogram in this.histograms)
        {
            total = 0;
            foreach (var keyValuePair in histogram.GetBuckets())
            {
                total += keyValuePair.Value;
            }

            if (total != expectedTotal)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks that all components have equal bucket totals. A total is compared only once an
    /// earlier total was non-zero, so totals 0, 5, 5 pass while 5, 0 fails. An empty component
    /// array passes.
    /// </summary>
    public bool IsConsistent()
    {
        int sumSoFar = 0;

        foreach (var histogram in this.histograms)
        {
            int currentSum = 0;
            foreach (var keyValuePair in histogram.GetBuckets())
            {
                currentSum += keyValuePair.Value;
            }

            if (sumSoFar > 0 && sumSoFar != currentSum)
            {
                return false;
            }

            sumSoFar = currentSum;
        }

        return true;
    }
}
