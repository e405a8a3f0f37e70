/*
 * Sorts ulong values into an array of lists indexed by a small integer, with 65 lists per instance
 * for indices 0 through 64. Values go in with Add. MergeBuckets later joins the same-index lists
 * of several sets into a fresh array, in the order the sets are given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class BucketSet : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<ulong>[] buckets;
    public BucketSet()
    {
        // maxIndex is inclusive, so CreateBuckets(64) yields 65 lists.
        buckets = CreateBuckets(64);
    }

    /// <summary>
    /// Returns the live array, not a copy, so changes made through it show up in this set.
    /// </summary>
    public List<ulong>[] GetBuckets()
    {
        return buckets;
    }

    public int GetBucketCount()
    {
        return buckets.Length;
    }

    public void Dispose()
    {
    }

    public static List<ulong>[] CreateBuckets(int maxIndex)
    {
        List<ulong>[] result = new List<ulong>[maxIndex + 1];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new List<ulong>();
        }
        return result;
    }

    public static int CountItems(List<ulong>[] lists)
    {
        int total = 0;
        int i = 0;
        while (i < lists.Length)
        {
            List<ulong> bucket = lists[i];
            total += bucket.Count;
            int next = i + 1;
            i = next;
        }
        return total;
    }

    /// <summary>
    /// index must lie in 0..64, or the array access throws.
    /// </summary>
    public void Add(int index, ulong value)
    {
        buckets[index].Add(value);
    }

    public void ClearAll()
    {
        for (int i = 0; i < buckets.Length; i++)
        {
            buckets[i].Clear();
        }
    }

    public static List<ulong>[] MergeBuckets(BucketSet[] sets, int maxIndex)
    {
        // maxIndex must not exceed any set's last bucket index, or sets[j].buckets[i] throws. For
        // sets made by the constructor that index is 64.
        List<ulong>[] result = new List<ulong>[maxIndex + 1];
        for (int i = 0; i < result.Length; i++)
        {
            List<ulong> bucket = new List<ulong>();
            result[i] = bucket;
            for (int j = 0; j < sets.Length; j++)
            {
                bucket.AddRange(sets[j].buckets[i]);
            }
        }
        return result;
    }
}
