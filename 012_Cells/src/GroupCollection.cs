/*
 * Keeps a worksheet's list of ChartData groups; each group holds a FeatureList of
 * CellRangeRenderer items reached through ybw(). The removal methods prune items by cell range or
 * region and then drop any group left with no items, so no empty group survives those calls. The
 * copy methods build new groups here from another collection's groups, choosing them by where
 * their items start. ApplyEdits passes group and item values through a Visitor and replaces the
 * ones it reports as changed.
 */
using System.Collections.Generic;

internal sealed class GroupCollection : System.Collections.CollectionBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    private Worksheet3 owner;

    internal GroupCollection(Worksheet3 worksheet)
    {
        owner = worksheet;
    }

    internal Worksheet3 GetOwner()
    {
        return owner;
    }

    [System.Runtime.CompilerServices.IndexerName("cdmk")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ChartData this[int index]
    {
        get
        {
            // Casts the stored entry. An index outside 0..Count-1 throws from the underlying
            // ArrayList.
            return (ChartData)InnerList[index];
        }
    }

    public int AddItem(Axis axis, string name, bool flag, CellRange6 range)
    {
        // First removes items already inside the range and drops any group this empties. Only then
        // is the new group appended, so the returned index is the last one.
        RemoveMatchingItems(range);
        ChartData group = new ChartData(this, axis, name, flag, range);
        InnerList.Add(group);
        return Count - 1;
    }

    internal int AddGroup(ChartData group)
    {
        InnerList.Add(group);
        return Count - 1;
    }

    internal void RemoveEmptyGroups()
    {
        // Empty groups are gathered first and removed afterwards, because changing InnerList while
        // enumerating it would invalidate the enumerator.
        System.Collections.ArrayList emptyGroups = new System.Collections.ArrayList();
        foreach (ChartData group in this)
        {
            if (group.ybw().Count == 0)
            {
                emptyGroups.Add(group);
            }
        }

        foreach (ChartData group in emptyGroups)
        {
            InnerList.Remove(group);
        }
    }

    public void RemoveMatchingItems(CellRange6 range)
    {
        FeatureList items;
        System.Collections.ArrayList emptyGroups = new System.Collections.ArrayList();
        foreach (ChartData group in this)
        {
            items = group.ybw();
            // Matches are collected and removed after the inner loop for the same reason: the item
            // list cannot change while it is being enumerated.
            System.Collections.ArrayList matches = new System.Collections.ArrayList();
            foreach (CellRangeRenderer item in items)
            {
                if (item.IsCellInArea(range))
                {
                    matches.Add(item);
                }
            }

            foreach (CellRangeRenderer match in matches)
            {
                items.ahup(match);
            }

            // A group that was already empty before this call is dropped here too, not only groups
            // emptied by it.
            if (items.Count == 0)
            {
                emptyGroups.Add(group);
            }
        }

        foreach (ChartData emptyGroup in emptyGroups)
        {
            InnerList.Remove(emptyGroup);
        }
    }

    public void RemoveGroupsMatching(CellRange6 range)
    {
        System.Collections.ArrayList matches = new System.Collections.ArrayList();
        foreach (ChartData group in this)
        {
            // One item inside the range is enough to remove the whole group with all its items.
            // The break keeps the same group from being added twice.
            foreach (object item in group.ybw())
            {
                if (((CellRangeRenderer)item).IsCellInArea(range))
                {
                    matches.Add(group);
                    break;
                }
            }
        }

        foreach (ChartData match in matches)
        {
            InnerList.Remove(match);
        }
    }

    internal void ApplyEdits(Visitor visitor)
    {
        // The first pass visits each group's ybp value, and when rpm reports a change the returned
        // value replaces it. If rpn returns true, the whole method ends at once and the item pass
        // below is skipped as well.
        if (visitor.rpm(Context2.boqd))
        {
            visitor.rpo();
            EvalContext2 context = visitor.rpp();
            foreach (ChartData group in this)
            {
                // Groups without a ybp value are skipped and never become the context's current
                // object.
                if (group.ybp == null)
                {
                    continue;
                }

                if (visitor.rpo())
                {
                    context.bkyc = group;
                }

                if (visitor.rpm(group.ybp, 0, -1))
                {
                    group.ybp = visitor.rpm();
                }

                if (visitor.rpn())
                {
                    return;
                }
            }
        }

        // The second pass does the same for each item's ImageData across all groups, skipping
        // items whose ImageData is null.
        if (visitor.rpm(Context2.boqc))
        {
            visitor.rpo();
            EvalContext2 context = visitor.rpp();
            foreach (object group in this)
            {
                foreach (CellRangeRenderer item in ((ChartData)group).ybw())
                {
                    if (visitor.rpo())
                    {
                        context.bkyc = item;
                    }

                    if (item.ImageData != null)
                    {
                        if (visitor.rpm(item.ImageData, 0, -1))
                        {
                            item.ImageData = visitor.rpm();
                        }

                        if (visitor.rpn())
                        {
                            return;
                        }
                    }
                }
            }
        }
    }

    internal void RemoveWithinRegion(int startRow, int startColumn, int endRow, int endColumn)
    {
        // Walks backwards so that RemoveAt on index i does not shift the groups still to be
        // visited. The region is handed to the item list's ahup, and the group is dropped if
        // nothing remains.
        for (int i = Count - 1; i > -1; i--)
        {
            FeatureList items = ((ChartData)InnerList[i]).ybw();
            items.ahup(startRow, startColumn, endRow, endColumn);
            if (items.Count == 0)
            {
                InnerList.RemoveAt(i);
            }
        }
    }

    internal void KeepWithinRegion(int startRow, int startColumn, int endRow, int endColumn)
    {
        // Uses the same backward walk as RemoveWithinRegion, but applies ahuq to each group's
        // items.
        for (int i = Count - 1; i > -1; i--)
        {
            FeatureList items = ((ChartData)InnerList[i]).ybw();
            items.ahuq(startRow, startColumn, endRow, endColumn);
            if (items.Count == 0)
            {
                InnerList.RemoveAt(i);
            }
        }
    }

    internal void CopyMatchingFrom(GroupCollection source, bool byRow, int sourceStart, int destStart, int count, CopyContext context)
    {
        int i, j;
        ChartData sourceGroup;
        bool found;
        CellRangeRenderer item;
        int position;
        ChartData newGroup;
        int groupCount = source.Count;
        for (i = 0; i < groupCount; i++)
        {
            sourceGroup = source[i];
            found = false;
            for (j = 0; j < sourceGroup.ybw().Count; j++)
            {
                item = sourceGroup.ybw()[j];
                position = byRow ? item.GetStartRow() : item.GetStartColumn();
                // The window is inclusive: sourceStart 5 with count 3 accepts start positions 5, 6
                // and 7, and a count of 0 or less accepts none.
                if (position >= sourceStart && position <= sourceStart + count - 1)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                // The new group is added to this collection before ybs fills it, so it is present
                // even if the copy brings over no items.
                newGroup = new ChartData(this);
                AddGroup(newGroup);
                newGroup.ybs(sourceGroup, byRow, sourceStart, destStart, count, context);
            }
        }
    }

    internal void CopyWithinBounds(GroupCollection source, CellRange4 sourceRange, CellRange4 destRange, CopyContext context)
    {
        int i, j;
        CellRangeRenderer item;
        CellRange6 area;
        ChartData sourceGroup;
        bool found;
        ChartData newGroup;
        int groupCount = source.Count;
        for (i = 0; i < groupCount; i++)
        {
            sourceGroup = source[i];
            found = false;
            for (j = 0; j < sourceGroup.ybw().Count; j++)
            {
                item = sourceGroup.ybw()[j];
                area = sourceRange.Area();
                // The item's start cell must lie within the area's bhlw..bhlx row bounds and
                // bhly..bhlz column bounds, all inclusive. Only the start cell is tested, and the
                // area is fetched again for each item.
                if (area.bhlw <= item.GetStartRow() && area.bhlx >= item.GetStartRow() && area.bhly <= item.GetStartColumn() && area.bhlz >= item.GetStartColumn())
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                newGroup = new ChartData(this);
                AddGroup(newGroup);
                newGroup.ybs(sourceGroup, sourceRange, destRange, context);
            }
        }
    }

    internal void CopyAllFrom(GroupCollection source, CopyContext context)
    {
        // Every source group is copied whatever its items, and the new groups go after any groups
        // already here.
        for (int i = 0; i < source.Count; i++)
        {
            ChartData sourceGroup = source[i];
            ChartData newGroup = new ChartData(this);
            AddGroup(newGroup);
            newGroup.ybt(sourceGroup, context);
        }
    }
}
