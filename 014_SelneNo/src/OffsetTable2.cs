/// <summary>
/// Maps integer offsets to values by treating consecutive offsets as interval bounds: interval i
/// runs from offset i up to, but not including, offset i+1. The first call to the three-argument
/// Append seeds the starting offset, and each value added afterwards supplies its end offset, so
/// offsets normally outnumber values by one. Lookups binary-search the intervals, while Seek scans
/// linearly for the first offset at or after a position.
/// </summary>
internal sealed class OffsetTable2
{
    private readonly IntList offsets = new IntList();

    private readonly System.Collections.IList values = new System.Collections.Generic.List<object>();

    public OffsetTable2()
    {
    }

    public int GetFirst()
    {
        return offsets[0];
    }

    public int GetLast()
    {
        // An empty table reports 0 as its last offset.
        if (offsets.GetCount() > 0)
        {
            return offsets[offsets.GetCount() - 1];
        }

        return 0;
    }

    public void SetLast(int offset)
    {
        offsets[offsets.GetCount() - 1] = offset;
    }

    public int GetOffsetCount()
    {
        return offsets.GetCount();
    }

    public int GetValueCount()
    {
        return values.Count;
    }

    public int Append(int firstOffset, int offset, object value)
    {
        if (offsets.GetCount() == 0)
        {
            offsets.Add(firstOffset);
        }

        return Append(offset, value);
    }

    public int Append(int offset, object value)
    {
        offsets.Add(offset);
        // IList.Add returns the index of the new value, and that index is the result.
        return values.Add(value);
    }

    public void Append(int offset)
    {
        offsets.Add(offset);
    }

    public void RemoveAt(int index)
    {
        offsets.RemoveAt(index);
        values.RemoveAt(index);
    }

    public void Clear()
    {
        offsets.Clear();
        values.Clear();
    }

    public int FindIndexOrPrevious(int offset)
    {
        // A miss, whether before the first offset or at or past the last, falls back to the last
        // interval at count-2. With fewer than two offsets there is no interval, so it throws.
        int index = SearchInterval(offset, false);
        if (index < 0)
        {
            if (offsets.GetCount() > 1)
            {
                index = offsets.GetCount() - 2;
            }
            else
            {
                throw new System.InvalidOperationException(StringTable.GetString(1522890714));
            }
        }

        return index;
    }

    public int FindIndex(int offset)
    {
        return SearchInterval(offset, true);
    }

    public int GetIndexOfOffset(int offset)
    {
        return offsets.BinarySearch(offset);
    }

    public int RequireIndex(int offset)
    {
        int index = FindIndex(offset);
        if (index < 0)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1522890714));
        }

        return index;
    }

    /// <summary>
    /// Returns a cursor on the first offset that is not below the given one. When every offset is
    /// smaller, the cursor has int.MaxValue as both index and offset.
    /// </summary>
    public TokenCursor Seek(int offset)
    {
        for (int i = 0; i < offsets.GetCount(); i++)
        {
            if (offsets[i] >= offset)
            {
                return new TokenCursor(this, i, offsets[i]);
            }
        }

        return new TokenCursor(this, int.MaxValue, int.MaxValue);
    }

    public int GetOffset(int index)
    {
        return offsets[index];
    }

    public void SetOffset(int index, int offset)
    {
        offsets[index] = offset;
    }

    public object GetValue(int index)
    {
        return values[index];
    }

    public override string ToString()
    {
        return offsets.ToString();
    }

    /// <summary>
    /// Binary search over intervals; high starts at count-2 because the last offset only closes an
    /// interval. For offsets {0, 10, 20} and 15, the first probe [0,10) moves low to 1, and the
    /// second finds [10,20) and returns 1. With exactOnly the match also needs the offset to equal
    /// 10, so ~1 = -2 is returned instead. Every miss returns ~low, which is negative.
    /// </summary>
    private int SearchInterval(int offset, bool exactOnly)
    {
        int low = 0;
        int high = offsets.GetCount() - 2;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            int start = offsets[middle];
            int end = offsets[middle + 1];
            if (offset < start)
            {
                high = middle - 1;
            }
            else if (offset >= end)
            {
                low = middle + 1;
            }
            else
            {
                if (offset == start || !exactOnly)
                {
                    return middle;
                }

                return ~low;
            }
        }

        return ~low;
    }
}
