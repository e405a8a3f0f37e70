/*
 * Holds a list of Interval items and a count in which 1073741823 marks an unbounded count. Shift
 * replaces each item with its shifted copy and adds countDelta to the count through AddCounts,
 * which leaves the unbounded value as it is.
 */
using System.Collections.Generic;

internal class PositionedList
{
    private IList<Interval> mItems;
    private int mCount;

    protected PositionedList()
    {
    }

    internal PositionedList(IList<Interval> items, int count)
    {
        SetItems(items);
        SetCount(count);
    }

    public IList<Interval> GetItems()
    {
        return mItems;
    }

    protected void SetItems(IList<Interval> items)
    {
        mItems = items;
    }

    internal int GetCount()
    {
        return mCount;
    }

    internal void SetCount(int count)
    {
        mCount = count;
    }

    internal bool IsUnbounded()
    {
        return this.GetCount() == 1073741823;
    }

    internal virtual void Shift(int offset, int countDelta)
    {
        // An offset and delta of zero change nothing, so the item loop is skipped.
        if (offset == 0 && countDelta == 0)
            return;

        for (int i = 0; i < GetItems().Count; i++)
            GetItems()[i] = GetItems()[i].Shift(offset);

        SetCount(AddCounts(this.GetCount(), countDelta));
    }

    protected static int AddCounts(int count, int delta)
    {
        // A bounded count just adds, so 5 with delta 3 gives 8. The unbounded value never changes.
        if (count != 1073741823)
            return count + delta;
        return count;
    }
}
