using System.Collections.Generic;

/// <summary>
/// Holds the polygon index entries of this record; the list starts empty and is only read through
/// the members shown.
/// </summary>
internal sealed class ItemList8 : DwfRecordBase
{
    private List<PolygonIndexData> items = new List<PolygonIndexData>();

    internal ItemList8(long first, long second) : base(first, second)
    {
    }

    /// <summary>Items collection size</summary>
    public int GetItemCount() {
        return items.Count;
    }

    /// <summary>Gets the element at the specified index.</summary>
    /// <param name="index">The index of the element to get.</param>
    public PolygonIndexData this[int index] {
        get {
            return items[index];
        }
    }

    /// <summary>Returns the array containing current list items</summary>
    public PolygonIndexData[] GetItems() {
        return items.ToArray();
    }
}
