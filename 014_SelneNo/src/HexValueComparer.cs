/*
 * Orders nodes by a number taken from their GetLayerName string. The constructor pairs items with
 * pending items by index, up to the shorter list, and maps each item's value to the pending value
 * parsed as hex. The first pair for a handle wins.
 */
using System;
using System.Collections.Generic;

internal sealed class HexValueComparer : IComparer<INodeBase>
{
    private Dictionary<string, ulong> sortHandles;

    public HexValueComparer(CadSortEntitiesTable table)
    {
        sortHandles = new Dictionary<string, ulong>();
        List<CadStringEntry> items = table.GetItems();
        List<CadStringEntry> pendingItems = table.GetPendingItems();
        int count = Math.Min(items.Count, pendingItems.Count);
        for (int i = 0; i < count; i++)
        {
            string handle = items[i].GetValue52();
            string sortHandle = pendingItems[i].GetValue52();
            if (!sortHandles.ContainsKey(handle))
            {
                sortHandles.Add(handle, Convert.ToUInt64(sortHandle, 16));
            }
        }
    }

    public int Compare(INodeBase x, INodeBase y)
    {
        ulong first;
        // An unmapped name is parsed as hex itself. If "1A" maps to "05" and "03" is unmapped, the
        // keys are 5 and 3, so "03" sorts first.
        if (!sortHandles.TryGetValue(x.GetLayerName(), out first))
        {
            first = Convert.ToUInt64(x.GetLayerName(), 16);
        }

        ulong second;
        if (!sortHandles.TryGetValue(y.GetLayerName(), out second))
        {
            second = Convert.ToUInt64(y.GetLayerName(), 16);
        }

        return first.CompareTo(second);
    }
}
