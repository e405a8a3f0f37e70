/*
 * Keeps an ordered list of integer offsets next to a list of objects. Consecutive offsets form the
 * intervals that Search looks up by binary search. AddWithOffset seeds a leading boundary on first
 * use and then adds one offset per item, so the offsets then outnumber the items by one. Lookups
 * return interval indices, and the ones that report no interval as a negative result leave the
 * caller to throw or fall back.
 */
using System;
using System.Collections.Generic;

internal class IndexedStack
{
    /// <summary>
    /// Offsets are expected to rise from index to index, since Search and FindSpan rely on that
    /// order.
    /// </summary>
    readonly IntList stack = IntList.dkxc();
    readonly List<object> objs = new List<object>();

    public IndexedStack()
    {
    }

    public int GetFirstOffset()
    {
        return stack[0];
    }

    public int GetLastOffset()
    {
        // An empty list yields 0 instead of failing.
        if (stack.dkxj() > 0)
            return stack[stack.dkxj() - 1];

        return 0;
    }

    public void SetLastOffset(int pos)
    {
        stack[stack.dkxj() - 1] = pos;
    }

    public int GetOffsetCount()
    {
        return (int)stack.dkxj();
    }

    public int GetItemCount()
    {
        return objs.Count;
    }

    public int AddWithOffset(int split, int offset, object obj)
    {
        // Only the very first call adds split as the left edge of the first interval; later calls
        // ignore split.
        if (stack.dkxj() == 0)
            stack.dkxd(split);

        return AddItem(offset, obj);
    }

    public int AddItem(int offset, object item)
    {
        stack.dkxd(offset);
        objs.Add(item);
        // Returns the new item's position in objs.
        return objs.Count - 1;
    }

    public void PushOffset(int cur)
    {
        stack.dkxd(cur);
    }

    public void RemoveItem(int index)
    {
        stack.dkxc(index);
        objs.RemoveAt(index);
    }

    public void Clear()
    {
        stack.dkxd();
        objs.Clear();
    }

    public int FindPreviousOffset(int split)
    {
        int p = this.Search(split, false);

        if (p < 0)
        {
            // Any miss, below the first offset or at or past the last, falls back to the last
            // interval, count − 2; with fewer than two offsets there is no interval and it throws.
            if (stack.dkxj() > 1)
                p = (int)stack.dkxj() - 2;
            else
                throw new InvalidOperationException(StringTable2.Lookup(-2076875962));
        }

        return p;
    }

    public bool IsValid()
    {
        // At least two offsets are needed to form one interval, and the first must not be
        // negative.
        if (stack.dkxj() < 2)
            return false;

        if (stack[0] < 0)
            return false;

        return true;
    }

    public int FindNextOffset(int split)
    {
        return this.Search(split, true);
    }

    public int IndexOfOffset(int index)
    {
        return stack.dkxe(index);
    }

    public int FindOrThrow(int split)
    {
        int p = FindNextOffset(split);

        if (p < 0)
            throw new InvalidOperationException(StringTable2.Lookup(-2076875962));

        return p;
    }

    /// <summary>
    /// Finds the first position whose offset is bigger than or equal to the parameter
    /// and returns that position together with its offset.
    /// </summary>
    public bqf FindSpan(int split)
    {
        for (int i = 0; i < stack.dkxj(); i++)
        {
            // A linear scan for the first offset ≥ split; with offsets [0, 10, 20] and split 15 it
            // returns position 2 with offset 20.
            if (stack[i] >= split)
                return new bqf(this, i, stack[i]);
        }

        // When no offset qualifies, both position and offset are int.MaxValue.
        return new bqf(this, int.MaxValue, int.MaxValue);
    }

    public int GetOffset(int index)
    {
        return stack[index];
    }

    public void SetOffset(int index, int split)
    {
        stack[index] = split;
    }

    public object GetItem(int index)
    {
        return objs[index];
    }

    public override string ToString()
    {
        return this.stack.ToString();
    }

    private int Search(int split, bool exact)
    {
        int lo = 0;
        // hi ends at count − 2 so that stack[i + 1] is always valid; each i stands for the
        // interval [stack[i], stack[i + 1]).
        int hi = (int)stack.dkxj() - 1;
        hi--;

        while (lo <= hi)
        {
            int i = (lo + hi) >> 1;
            int l = stack[i];
            int r = stack[i + 1];

            // Example with offsets [0, 10, 20] and split 15: i = 0 has 15 ≥ 10, so lo = 1; i = 1
            // spans [10, 20) and contains 15.
            if (split < l)
            {
                hi = i - 1;
                continue;
            }
            if (split >= r)
            {
                lo = i + 1;
                continue;
            }

            // A split that equals an interval's left edge is found in both modes.
            if (split == l)
                return i;

            // In inexact mode any point inside the interval counts; in exact mode the same case
            // returns ~lo, which is negative, −2 in the example.
            if (!exact)
                return i;

            return ~lo;
        }

        // Misses return ~lo, so every failure is negative: split 20 with [0, 10, 20] ends with lo
        // = 2 and returns −3.
        return ~lo;
    }
}
