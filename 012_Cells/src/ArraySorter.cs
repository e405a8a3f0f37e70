/*
 * Sorts an IndexedValue array in place by insertion, comparing each item's buqb key with the
 * subclass's Compare and treating a run of items with equal buqf values as one group. InsertItem
 * first passes a value to the abstract SetRank for an index. It then moves that item, or a block
 * of count items starting at it, back into order among items[start..index-1]. SortAll and
 * SortGroups drive InsertItem over the whole array or over each run of equal buqf values, and both
 * OR together the true results that report a tie or a multi-item block.
 */
using System;
using System.Collections.Generic;
using System.Collections;

internal abstract class ArraySorter : IComparer
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly IndexedValue[] items;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly bool descending;

    public abstract int Compare(object x, object y);

    internal abstract void SetRank(object value, int index);

    internal ArraySorter(IndexedValue[] items, bool descending)
    {
        this.descending = descending;
        this.items = items;
    }

    internal bool IsDescending()
    {
        return this.descending;
    }

    /// <summary>
    /// Precondition: items[start..index-1] is already in order. Returns true whenever count &gt; 1
    /// or, past start, the key compared equal to an existing item. With count 1 it returns false at
    /// start and after a plain shift. Follower items of a block get the leading item's buqf value
    /// and key, so the block moves and ranks as one.
    /// </summary>
    internal bool InsertItem(object value, int index, int count, int start)
    {
        SetRank(value, index);
        IndexedValue item = items[index];
        object key = item.buqb;
        if (index == start)
        {
            // At start no key comparison is made; the item only gets buqe with its own value when
            // that value matches the item just before the range.
            if (index > 0 && item.buqf() == items[index - 1].buqf())
            {
                item.buqe(item.buqf());
            }
            if (count < 2)
            {
                return false;
            }
            int rank = item.buqf();
            // Walks down from the last block member to index+1, so with index 4 and count 3 it
            // updates items[6] and then items[5].
            for (int i = (index + count) - 1; i > index; i--)
            {
                IndexedValue follower = items[i];
                follower.buqd(rank);
                follower.buqb = key;
            }
            return true;
        }
        else
        {
            IndexedValue previous = items[index - 1];
            int comparison = Compare(key, previous.buqb);
            if (comparison == 0)
            {
                // An equal key joins the predecessor's group: the item takes that item's key
                // object and buqf value.
                item.buqb = previous.buqb;
                item.buqd(previous.buqf());
                if (count > 1)
                {
                    key = item.buqb;
                    int rank = item.buqf();
                    for (int j = (index + count) - 1; j > index; j--)
                    {
                        IndexedValue follower = items[j];
                        follower.buqd(rank);
                        follower.buqb = key;
                    }
                }
                return true;
            }
            if (comparison > 0)
            {
                // The item is already in order, so it stays in place and only gets buqe with the
                // predecessor's value.
                item.buqe(previous.buqf());
                if (count > 1)
                {
                    int rank = item.buqf();
                    for (int k = (index + count) - 1; k > index; k--)
                    {
                        IndexedValue follower = items[k];
                        follower.buqd(rank);
                        follower.buqb = key;
                    }
                    return true;
                }
                return false;
            }
            else
            {
                // The key is smaller than its neighbour, so the loop scans left. Items that share
                // lastRank are skipped, and only the first item with a different buqf value is
                // compared, which is the rightmost member of the next group to the left.
                int lastRank = previous.buqf();
                for (int position = index - 2; position >= start; position--)
                {
                    previous = items[position];
                    int currentRank = previous.buqf();
                    if (currentRank != lastRank)
                    {
                        comparison = Compare(key, previous.buqb);
                        if (comparison < 0)
                        {
                            lastRank = currentRank;
                        }
                        else
                        {
                            // The key is not less than this group, so the insertion point is the
                            // slot just after it.
                            position++;
                            if (count > 1)
                            {
                                // items is assigned to object[] through array covariance. After
                                // the rotation the code treats items[position] to
                                // items[position+count-1] as the moved block.
                                object[] rotated = items;
                                BinarySearchHelper.RotateObjects(rotated, position, index - position, count);
                                if (comparison == 0)
                                {
                                    key = previous.buqb;
                                    for (int m = (position + count) - 1; m >= position; m--)
                                    {
                                        previous = items[m];
                                        previous.buqd(currentRank);
                                        previous.buqb = key;
                                    }
                                    return true;
                                }
                                // Placed between two groups, the item gets buqd with both
                                // neighbouring values: currentRank on its left and lastRank on its
                                // right.
                                item.buqd(currentRank, lastRank);
                                currentRank = item.buqf();
                                for (int n = (position + count) - 1; n > position; n--)
                                {
                                    previous = items[n];
                                    previous.buqd(currentRank);
                                    previous.buqb = key;
                                }
                                return true;
                            }
                            else
                            {
                                // Array.Copy handles the overlapping ranges and shifts
                                // items[position..index-1] up one slot. For example, position 1
                                // and index 4 move three items into slots 2 to 4 and free slot 1
                                // for the item.
                                Array.Copy(items, position, items, position + 1, index - position);
                                items[position] = item;
                                if (comparison == 0)
                                {
                                    item.buqb = previous.buqb;
                                    item.buqd(currentRank);
                                    return true;
                                }
                                item.buqd(currentRank, lastRank);
                                return false;
                            }
                        }
                    }
                }
                // The scan ran out, so the key is smaller than every item in the range and goes to
                // start. It is bounded on the left by items[start-1] only when start > 0.
                if (count > 1)
                {
                    object[] allItems = items;
                    BinarySearchHelper.RotateObjects(allItems, start, index - start, count);
                    if (start > 0)
                    {
                        item.buqd(items[start - 1].buqf(), lastRank);
                    }
                    else
                    {
                        item.buqe(lastRank);
                    }
                    int startRank = item.buqf();
                    for (int q = (start + count) - 1; q > start; q--)
                    {
                        previous = items[q];
                        previous.buqd(startRank);
                        previous.buqb = key;
                    }
                    return true;
                }
                Array.Copy(items, start, items, start + 1, index - start);
                items[start] = item;
                if (start > 0)
                {
                    item.buqd(items[start - 1].buqf(), lastRank);
                }
                else
                {
                    item.buqe(lastRank);
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Plain insertion sort over the whole array with start 0, one item at a time; it takes
    /// quadratic time in the worst case. Returns true if any insertion reported a tie.
    /// </summary>
    internal bool SortAll(ValueProvider provider)
    {
        bool result = false;
        for (int i = 0; i < this.items.Length; i++)
        {
            if (this.InsertItem(provider.GetValue(i), i, 1, 0))
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Requires at least one item, because items[0] is read before the loop. Runs of consecutive
    /// items with the same buqf value are sorted as separate ranges. A run of one item is never
    /// compared and gets the buqe adjustments below instead.
    /// </summary>
    internal bool SortGroups(ValueProvider provider)
    {
        bool result = false;
        int groupStart = 0;
        int groupRank = this.items[0].buqf();
        bool single = true;
        for (int i = 1; i < this.items.Length; i++)
        {
            if (this.items[i].buqf() != groupRank)
            {
                // The run that just ended had one item. It gets buqe with its value when that
                // value equals its left neighbour's, and the no-argument buqe when buqd() and the
                // provider's IsEnabled both hold.
                if (single)
                {
                    IndexedValue item = this.items[groupStart];
                    if (groupStart > 0)
                    {
                        int rank = item.buqf();
                        if (rank == this.items[groupStart - 1].buqf())
                        {
                            item.buqe(rank);
                        }
                    }
                    if (item.buqd() && provider.IsEnabled(groupStart))
                    {
                        item.buqe();
                    }
                }
                else
                {
                    // Leaving a multi-item run only resets the flag, because its members were
                    // already inserted.
                    single = true;
                }
                groupStart = i;
                groupRank = this.items[i].buqf();
            }
            else
            {
                if (single)
                {
                    // On a run's second member, the run's first item is inserted first with index
                    // == start. Its result is ignored, so only later members can set the return
                    // value.
                    this.InsertItem(provider.GetValue(groupStart), groupStart, 1, groupStart);
                    single = false;
                }
                if (this.InsertItem(provider.GetValue(i), i, 1, groupStart))
                {
                    result = true;
                }
            }
        }
        // The final run is never closed inside the loop, so a trailing single item gets the same
        // treatment here.
        if (single)
        {
            IndexedValue last = this.items[groupStart];
            if (groupStart > 0)
            {
                int lastRank = last.buqf();
                if (lastRank == this.items[groupStart - 1].buqf())
                {
                    last.buqe(lastRank);
                }
            }
            if (last.buqd() && provider.IsEnabled(groupStart))
            {
                last.buqe();
            }
        }
        return result;
    }
}
