/*
 * Wraps a fixed array of ContourNode items. It records, once each and in order of first use, the
 * indices that received a segment through AssignItem.
 */
using System.Collections.Generic;

internal sealed class IndexedItemSet
{
    private List<int> indices;
    private ContourNode[] items;
    internal IndexedItemSet(ContourNode[] items)
    {
        SetItems(items);
        SetIndices(new List<int>());
    }
    internal List<int> GetIndices()
    {
        return indices;
    }
    private void SetIndices(List<int> value)
    {
        indices = value;
    }
    internal ContourNode[] GetItems()
    {
        return items;
    }
    private void SetItems(ContourNode[] value)
    {
        items = value;
    }
    internal void AssignItem(int index, PointWithFlag item)
    {
        if (item == null)
        {
            return;
        }

        // A null item, or an index at or past the array length, is ignored and leaves the index
        // list unchanged.
        if (index >= GetItems().Length)
        {
            return;
        }

        // An index is listed only once, even when several segments go to the same node.
        if (!GetIndices().Contains(index))
        {
            GetIndices().Add(index);
        }

        GetItems()[index].AddSegment(item);
    }
}
