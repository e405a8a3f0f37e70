using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Helps to re-sort item collections by their order value.
/// </summary>
internal sealed class OrderComparer<T> : IComparer<T> where T : SortableItem
{
    private OrderComparer(List<SortableItem> originalOrder)
    {
        this.originalOrder = originalOrder;
    }

    /// <summary>
    /// Stable sorts the items by their order value.
    /// </summary>
    internal static void SortByOrder(List<T> items)
    {
        // Snapshot of the order before sorting, used to break ties.
        List<SortableItem> list = new List<SortableItem>();
        foreach (T item in items)
        {
            list.Add(item);
        }
        items.Sort(new OrderComparer<T>(list));
    }

    public int Compare(T x, T y)
    {
        int res = x.fkbf.CompareTo(y.fkbf);
        if (res == 0)
        {
            // IndexOf is linear, so each tie costs a scan and large lists with many ties sort
            // slowly.
            int xi = this.originalOrder.IndexOf(x);
            int yi = this.originalOrder.IndexOf(y);
            res = xi.CompareTo(yi);
        }
        return res;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<SortableItem> originalOrder;
}
