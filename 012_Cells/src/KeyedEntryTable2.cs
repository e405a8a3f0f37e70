/*
 * Keeps a table of integer keys in ascending order, and each key owns a growable list of
 * DependencyArea entries given by a row and a column span. Insert finds or creates the key, using
 * shortcuts for zero or one key and binary search otherwise, then returns a matching area or a new
 * one. Remove and RemoveItem drop one area, and they close the key's slot when that area was its
 * only one. NotifyAll and NotifyRange walk the keys upward, stop at the first key past the limit,
 * and notify the areas that overlap. keys, entryCounts and entries are parallel arrays, and count
 * marks how many slots are live.
 */
using System;
using System.Runtime.CompilerServices;

using Aspose.Cells.GridDesktop;

internal sealed class KeyedEntryTable2 : IKeyedSource
{
    /// <summary>
    /// Makes a deep copy. Array capacities are kept, and each live area is rebuilt through the
    /// DependencyArea copy constructor, so the clone and the original share no areas.
    /// </summary>
    internal KeyedEntryTable2 Clone()
    {
        KeyedEntryTable2 copy = new KeyedEntryTable2();
        copy.count = this.count;
        copy.keys = new int[this.keys.Length];
        Array.Copy(this.keys, 0, copy.keys, 0, this.count);
        copy.entryCounts = new int[this.entryCounts.Length];
        Array.Copy(this.entryCounts, 0, copy.entryCounts, 0, this.count);
        copy.entries = new DependencyArea[this.entries.Length][];
        for (int i = this.count - 1; i > -1; i--)
        {
            DependencyArea[] source = this.entries[i];
            // The target keeps the source's capacity, so spare slots beyond the live areas stay
            // null.
            DependencyArea[] target = new DependencyArea[source.Length];
            for (int j = this.entryCounts[i] - 1; j > -1; j--)
            {
                target[j] = new DependencyArea(source[j]);
            }
            copy.entries[i] = target;
        }
        return copy;
    }

    [SpecialName]
    public int Count()
    {
        return this.count;
    }

    /// <summary>
    /// index should be below Count; slots past it hold stale or zero keys.
    /// </summary>
    public int KeyAt(int index)
    {
        return this.keys[index];
    }

    public IProgressTracker GetEnumerator()
    {
        return new IndexEnumerator(this);
    }

    [SpecialName]
    public bool IsReadOnly()
    {
        return false;
    }

    /// <summary>
    /// Copies only the live keys, so the result is in ascending order.
    /// </summary>
    public int[] ToArray()
    {
        int[] result = new int[this.count];
        Array.Copy(this.keys, 0, result, 0, this.count);
        return result;
    }

    /// <summary>
    /// index is the key. The returned area is either an existing one with the same row and column
    /// span or a newly added one, so repeated inserts never create duplicates.
    /// </summary>
    public DependencyArea Insert(int index, short colFirst, int rowFirst, short colLast)
    {
        int position = -1;
        switch (this.count)
        {
        // For an empty table, the first key goes to slot 0 with a two-slot area array, which
        // leaves room for one more area before the array must grow.
        case 0:
        {
            this.count = 1;
            this.keys[0] = index;
            this.entryCounts[0] = 1;
            DependencyArea first = new DependencyArea(rowFirst, colFirst, colLast);
            this.entries[0] = new DependencyArea[]
            {
                first,
                null
            };
            return first;
        }
        // With one key, a larger key is appended in slot 1. A smaller key pushes the existing key
        // to slot 1. An equal key falls through with position 0.
        case 1:
            if (this.keys[0] < index)
            {
                this.count = 2;
                this.keys[1] = index;
                this.entryCounts[1] = 1;
                DependencyArea appended = new DependencyArea(rowFirst, colFirst, colLast);
                this.entries[1] = new DependencyArea[]
                {
                    appended,
                    null
                };
                return appended;
            }
            if (this.keys[0] > index)
            {
                this.count = 2;
                this.keys[1] = this.keys[0];
                this.entryCounts[1] = this.entryCounts[0];
                this.entries[1] = this.entries[0];
                this.keys[0] = index;
                this.entryCounts[0] = 1;
                DependencyArea prepended = new DependencyArea(rowFirst, colFirst, colLast);
                this.entries[0] = new DependencyArea[]
                {
                    prepended,
                    null
                };
                return prepended;
            }
            position = 0;
            break;
        default:
            // The decoding below assumes this returns the slot of a found key, or minus the
            // insertion point minus one when the key is absent.
            position = BinarySearchHelper.BinarySearchIndexedBounded(this, index, 0, this.count - 1);
            break;
        }
        // When the key exists, its areas are searched for the same row and column span before a
        // new area is appended.
        if (position > -1)
        {
            DependencyArea[] areas = this.entries[position];
            int areaCount = this.entryCounts[position];
            if (areaCount == 1)
            {
                DependencyArea single = areas[0];
                if (single.FirstColumn == colFirst && single.Row == rowFirst && single.LastColumn == colLast)
                {
                    return single;
                }
            }
            else
            {
                for (int i = areaCount - 1; i > -1; i--)
                {
                    DependencyArea candidate = areas[i];
                    if (candidate.FirstColumn == colFirst && candidate.Row == rowFirst && candidate.LastColumn == colLast)
                    {
                        return candidate;
                    }
                }
            }
            // A full area array doubles its size (2 becomes 4, then 8), and the live areas are
            // copied into the new array.
            if (areaCount == areas.Length)
            {
                DependencyArea[] grown = new DependencyArea[areaCount << 1];
                Array.Copy(areas, 0, grown, 0, areaCount);
                this.entries[position] = grown;
                areas = grown;
            }
            DependencyArea added = new DependencyArea(rowFirst, colFirst, colLast);
            areas[areaCount] = added;
            this.entryCounts[position]++;
            return added;
        }
        // Decodes the insertion point. For example, a search result of -3 means the new key goes
        // at slot 2.
        position = -position - 1;
        // When the key arrays are full, all three arrays double, and the two halves are copied
        // around the gap in one pass. For example, 16 keys with an insert at slot 5 copy slots
        // 0..4 in place and move slots 5..15 to 6..16.
        if (this.count == this.keys.Length)
        {
            int[] newKeys = new int[this.count << 1];
            int[] newCounts = new int[newKeys.Length];
            DependencyArea[][] newEntries = new DependencyArea[newKeys.Length][];
            if (position > 0)
            {
                Array.Copy(this.keys, 0, newKeys, 0, position);
                Array.Copy(this.entryCounts, 0, newCounts, 0, position);
                Array.Copy(this.entries, 0, newEntries, 0, position);
            }
            if (position < this.count)
            {
                Array.Copy(this.keys, position, newKeys, position + 1, this.count - position);
                Array.Copy(this.entryCounts, position, newCounts, position + 1, this.count - position);
                Array.Copy(this.entries, position, newEntries, position + 1, this.count - position);
            }
            this.keys = newKeys;
            this.entryCounts = newCounts;
            this.entries = newEntries;
        }
        else if (position < this.count)
        {
            Array.Copy(this.keys, position, this.keys, position + 1, this.count - position);
            Array.Copy(this.entryCounts, position, this.entryCounts, position + 1, this.count - position);
            Array.Copy(this.entries, position, this.entries, position + 1, this.count - position);
        }
        this.count++;
        this.keys[position] = index;
        this.entryCounts[position] = 1;
        this.entries[position] = new DependencyArea[]
        {
            new DependencyArea(rowFirst, colFirst, colLast),
            null
        };
        return this.entries[position][0];
    }

    /// <summary>
    /// Removes the area with the given row and column span only when its RemoveDependent call with
    /// dependents returns true. A missing key or a missing area is silently ignored.
    /// </summary>
    public void Remove(int index, short colFirst, int rowFirst, short colLast, long dependents)
    {
        int position = -1;
        switch (this.count)
        {
        case 0:
            return;
        case 1:
            if (this.keys[0] != index)
            {
                return;
            }
            position = 0;
            break;
        default:
            position = BinarySearchHelper.BinarySearchIndexedBounded(this, index, 0, this.count - 1);
            break;
        }
        if (position < 0)
        {
            return;
        }
        DependencyArea[] areas = this.entries[position];
        int areaCount = this.entryCounts[position];
        if (areaCount == 1)
        {
            DependencyArea single = areas[0];
            if (single.FirstColumn == colFirst && single.Row == rowFirst && single.LastColumn == colLast)
            {
                // When the area was the key's only one, the whole key slot closes: later slots
                // shift left, and the vacated last entry is cleared.
                if (single.RemoveDependent(dependents))
                {
                    this.count--;
                    Array.Copy(this.keys, position + 1, this.keys, position, this.count - position);
                    Array.Copy(this.entryCounts, position + 1, this.entryCounts, position, this.count - position);
                    Array.Copy(this.entries, position + 1, this.entries, position, this.count - position);
                    this.entries[this.count] = null;
                }
                return;
            }
        }
        else
        {
            for (int i = areaCount - 1; i > -1; i--)
            {
                DependencyArea candidate = areas[i];
                if (candidate.FirstColumn == colFirst && candidate.Row == rowFirst && candidate.LastColumn == colLast)
                {
                    if (candidate.RemoveDependent(dependents))
                    {
                        areaCount--;
                        this.entryCounts[position]--;
                        // Later areas shift left and the freed slot is nulled, so the live areas
                        // stay a prefix of the array.
                        Array.Copy(areas, i + 1, areas, i, areaCount - i);
                        areas[areaCount] = null;
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Works like Remove, but it matches the area by reference and removes it without consulting
    /// RemoveDependent.
    /// </summary>
    public void RemoveItem(int index, DependencyArea valDep)
    {
        int position = -1;
        switch (this.count)
        {
        case 0:
            return;
        case 1:
            if (this.keys[0] != index)
            {
                return;
            }
            position = 0;
            break;
        default:
            position = BinarySearchHelper.BinarySearchIndexedBounded(this, index, 0, this.count - 1);
            break;
        }
        if (position < 0)
        {
            return;
        }
        DependencyArea[] areas = this.entries[position];
        int areaCount = this.entryCounts[position];
        if (areaCount == 1)
        {
            if (areas[0] == valDep)
            {
                this.count--;
                Array.Copy(this.keys, position + 1, this.keys, position, this.count - position);
                Array.Copy(this.entryCounts, position + 1, this.entryCounts, position, this.count - position);
                Array.Copy(this.entries, position + 1, this.entries, position, this.count - position);
                this.entries[this.count] = null;
            }
            return;
        }
        for (int i = areaCount - 1; i > -1; i--)
        {
            if (areas[i] == valDep)
            {
                areaCount--;
                this.entryCounts[position]--;
                Array.Copy(areas, i + 1, areas, i, areaCount - i);
                areas[areaCount] = null;
                return;
            }
        }
    }

    /// <summary>
    /// Keys ascend, so the walk stops at the first key above index. Inside each earlier key, an
    /// area is notified when its Row is at least index and its column span covers col. For example,
    /// index 10 and col 3 notify an area under key 4 with row 12 and columns 2..5.
    /// </summary>
    public void NotifyAll(int index, short col, SortedLongList collection, ChangeBitSet fireHelper)
    {
        if (this.count < 1)
        {
            return;
        }
        for (int i = 0; i < this.count; i++)
        {
            if (this.keys[i] > index)
            {
                return;
            }
            int areaCount = this.entryCounts[i];
            if (areaCount >= 1)
            {
                DependencyArea[] areas = this.entries[i];
                for (int j = 0; j < areaCount; j++)
                {
                    DependencyArea area = areas[j];
                    if (area.Row >= index && area.FirstColumn <= col && area.LastColumn >= col)
                    {
                        area.NotifyDependents(collection, fireHelper);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Follows the same walk as NotifyAll, bounded by the range's LastRow. An area is notified when
    /// its Row is at least FirstRow and its column span overlaps the range's columns.
    /// </summary>
    public void NotifyRange(CellRange6 area, SortedLongList collection, ChangeBitSet fireHelper)
    {
        if (this.count < 1)
        {
            return;
        }
        for (int i = 0; i < this.count; i++)
        {
            if (this.keys[i] > area.LastRow)
            {
                return;
            }
            int areaCount = this.entryCounts[i];
            if (areaCount >= 1)
            {
                DependencyArea[] areas = this.entries[i];
                for (int j = 0; j < areaCount; j++)
                {
                    DependencyArea dependency = areas[j];
                    if (dependency.Row >= area.FirstRow && dependency.FirstColumn <= area.LastColumn && dependency.LastColumn >= area.FirstColumn)
                    {
                        dependency.NotifyDependents(collection, fireHelper);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the passed list unchanged and adds nothing to it.
    /// </summary>
    public System.Collections.ArrayList CopyList(System.Collections.ArrayList columns)
    {
        return columns;
    }

    /// <summary>
    /// This is the number of live slots; slots at or beyond it are unused.
    /// </summary>
    private int count;

    /// <summary>
    /// Holds the keys in ascending order within the first count slots. Capacity starts at 16 and
    /// doubles when full.
    /// </summary>
    private int[] keys = new int[16];

    /// <summary>
    /// Holds the number of live areas per key slot, which can be smaller than that slot's array
    /// length.
    /// </summary>
    private int[] entryCounts = new int[16];

    /// <summary>
    /// Holds, per key slot, the areas for that key, kept parallel to keys and entryCounts.
    /// </summary>
    private DependencyArea[][] entries = new DependencyArea[16][];
}
