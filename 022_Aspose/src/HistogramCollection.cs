/*
 * Keeps one SampleHistogram per file index in a fixed-size array, creating each one on the first
 * value added for that index. Callers add samples with AddValue and read single histograms with
 * GetHistogram. They can then derive per-index bounds, or check that the histograms' total counts
 * agree with a size or with each other.
 */
using System;
using System.Collections.Generic;

internal sealed class HistogramCollection
{
    private readonly SampleHistogram[] m_trees;      
    /// <summary>
    /// Stored from the constructor and only returned by GetChannelCount.
    /// </summary>
    private int m_cacheableCount;
    
    public HistogramCollection(int treesCount, int cacheableCount)
    {
        this.m_trees = new SampleHistogram[treesCount];
        SetCacheableCount(cacheableCount);
    }

    public int GetChannelCount()
    {
        return m_cacheableCount;
    }
    private void SetCacheableCount(int cacheableCount)
    {
        this.m_cacheableCount = cacheableCount;
    }

    public void AddValue(double value, int fileIndex)
    {
        // The bound is checked with >=, so an index equal to the length is rejected here before
        // the array access.
        if (fileIndex >= this.m_trees.Length)
            throw new IndexOutOfRangeException("Expected that the value of file index is lower than or equal to a number of affected files");
        
        // Histograms are created lazily, so a slot that never receives a value stays null.
        if (this.m_trees[fileIndex] == null)
        {
            this.m_trees[fileIndex] = new SampleHistogram(fileIndex);
        }
        this.m_trees[fileIndex].AddSample(value);
    }

    public SampleHistogram GetHistogram(int fileIndex)
    {
        if (fileIndex >= this.m_trees.Length)
            throw new IndexOutOfRangeException("Expected that the value of file index is lower than or equal to a number of affected files");
        
        // An index within range whose histogram was never created also throws.
        if (this.m_trees[fileIndex] == null)
        {
            throw new IndexOutOfRangeException("Expected that the tree already has been created");
        }
        return this.m_trees[fileIndex];
    }

    /// <summary>
    /// Row 0 holds each histogram's Identity(width) and row 1 its ComputeLimit result, raised to
    /// row 0 when lower, so an upper of 3 against a lower of 5 becomes 5. Every slot must already
    /// hold a histogram.
    /// </summary>
    public int[][] GetBounds(int width, int cacheableValue, int cachedValue)
    {
        int[][] resultIntervals = new int[2][];

        resultIntervals[0] = new int[this.m_trees.Length];
        resultIntervals[1] = new int[this.m_trees.Length];
        
        for (int i = 0; i < this.m_trees.Length; i++)
        {
            resultIntervals[0][i] = this.m_trees[i].Identity(width);
            resultIntervals[1][i] = this.m_trees[i].ComputeLimit(cacheableValue, cachedValue);
            if (resultIntervals[1][i] < resultIntervals[0][i])
                resultIntervals[1][i] = resultIntervals[0][i];
        }
        
        return resultIntervals;
    }
    
    public bool HasTotalCount(int treeSize)
    {
        foreach (SampleHistogram tree in this.m_trees)
        {
            int actualSize = 0;
            foreach (KeyValuePair<int, int> keyValue in tree.GetHistogram())
            {
                actualSize += keyValue.Value;
            }
            // Each histogram's counts are summed, and the first total that differs from treeSize
            // returns false.
            if (actualSize != treeSize)
                return false;
        }
        return true;
    }
    public bool AreSumsConsistent()
    {
        int treeSize;

        int lastElementSize = 0;
        foreach (SampleHistogram tree in this.m_trees)
        {
            treeSize = 0;
            foreach (KeyValuePair<int, int> keyValue in tree.GetHistogram())
            {
                treeSize += keyValue.Value;
            }
            // A zero total is never compared and resets the reference, so totals 5, 0, 7 still
            // return true.
            if (lastElementSize > 0 && lastElementSize != treeSize)
            {
                return false;
            }
            lastElementSize = treeSize;
        }
        return true;
    }
}
