/*
 * Keeps ordered boundary offsets alongside a list of items, where item i belongs to the range from
 * offset i to offset i + 1. The first Push(start, end, value) on an empty stack records start as
 * well as end, leaving one more offset than items. Each later push adds one end offset and one
 * item. Lookups binary-search those ranges through Search.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class OffsetItemStack
{
    private readonly IntList offsets = new IntList();
    private readonly IList items = new List<object>();

    public int GetFirstOffset()
    {
        return offsets[0];
    }
    /// <summary>
    /// Returns 0 rather than failing when no offsets exist.
    /// </summary>
    public int GetLastOffset()
    {
        if (offsets.GetCount() > 0)
        {
            return offsets[offsets.GetCount() - 1];
        }
        return 0;
    }
    public void SetLastOffset(int value)
    {
        offsets[offsets.GetCount() - 1] = value;
    }

    public int GetOffsetCount()
    {
        return offsets.GetCount();
    }

    /// <summary>
    /// Returns the number of values.
    /// </summary>
    public int GetItemCount()
    {
        return items.Count;
    }

    public int Push(int start, int end, object value)
    {
        if (offsets.GetCount() == 0)
        {
            offsets.Add(start);
        }

        return Push(end, value);
    }

    public int Push(int end, object value)
    {
        offsets.Add(end);
        return items.Add(value);
    }

    /// <summary>
    /// Appends end to the offsets only, without adding an item.
    /// </summary>
    public void SetOffsetCount(int end)
    {
        offsets.Add(end);
    }

    /// <summary>
    /// Removes the offset and the item at the same index.
    /// </summary>
    public void RemoveAt(int index)
    {
        offsets.RemoveAt(index);
        items.RemoveAt(index);
    }

    /// <summary>
    /// Clears all offsets and values.
    /// </summary>
    public void Clear()
    {
        offsets.Clear();
        items.Clear();
    }

    /// <summary>
    /// Returns the range containing the value. Any miss, below or above, falls back to the last
    /// range at index count - 2, and it throws only when fewer than two offsets exist.
    /// </summary>
    public int FindPreviousIndex(int minRangeIndex)
    {
        int result = Search(minRangeIndex, false);
        if (result < 0)
        {
            if (offsets.GetCount() > 1)
            {
                result = offsets.GetCount() - 2;
            }
            else
            {
                throw new InvalidOperationException(StringTable.DecodeString(2109586495));
            }
        }
        return result;
    }

    /// <summary>
    /// Matches only a value equal to a range's start offset; anything else gives a negative result.
    /// </summary>
    public int FindIndex(int value)
    {
        return Search(value, true);
    }

    public int IndexOfOffset(int value)
    {
        return offsets.IndexOf(value);
    }

    public int RequireIndex(int value)
    {
        int result = FindIndex(value);
        if (result < 0)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109586495));
        }

        return result;
    }

    /// <summary>
    /// Linear scan for the first offset at or above value. When none qualifies, the cursor gets
    /// int.MaxValue for both index and offset.
    /// </summary>
    public SequenceCursor LocateOffset(int value)
    {
        for (int i = 0; i < offsets.GetCount(); i++)
        {
            if (offsets[i] >= value)
            {
                return new SequenceCursor(this, i, offsets[i]);
            }
        }

        return new SequenceCursor(this, int.MaxValue, int.MaxValue);
    }

    /// <summary>
    /// Returns the index th end key.
    /// </summary>
    /// <param name="index">Range index</param>
    public int GetOffset(int index)
    {
        return offsets[index];
    }

    /// <summary>
    /// Sets the end key value.
    /// </summary>
    /// <param name="index">Range index</param>
    /// <param name="value">End key value</param>
    public void SetOffset(int index, int value)
    {
        offsets[index] = value;
    }

    /// <summary>
    /// Returns the index th value.
    /// </summary>
    /// <param name="index">Value index</param>
    public object GetItem(int index)
    {
        return items[index];
    }

    public override string ToString()
    {
        return offsets.ToString();
    }

    /// <summary>
    /// Binary search over ranges [offsets[mid], offsets[mid + 1]), so right starts at count - 2.
    /// For offsets 0, 10, 20: value 15 lies in range 1, which is returned when allowFirst is false,
    /// but the result is ~1 = -2 when it is true. Value 10 returns 1 either way, and 25 gives ~2 =
    /// -3.
    /// </summary>
    private int Search(int value, bool allowFirst)
    {
        int left = 0;
        int right = offsets.GetCount() - 1;
        right--;

        while (left <= right)
        {
            int mid = (left + right) >> 1;
            int x0 = offsets[mid];
            int x1 = offsets[mid + 1];
            if (value < x0)
            {
                right = mid - 1;
                continue;
            }

            if (value >= x1)
            {
                left = mid + 1;
                continue;
            }

            if (value == x0)
            {
                return mid;
            }

            if (!allowFirst)
            {
                return mid;
            }

            // With allowFirst set, a value strictly inside a range is reported as a miss via
            // ~left.
            return ~left;
        }

        return ~left;
    }
}
