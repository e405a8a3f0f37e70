/*
 * Orders OrderedItem values ascending by their Order integer; equal orders compare as zero.
 */
using System.Collections.Generic;

internal sealed class ItemOrderComparer : IComparer<OrderedItem>
{
    internal ItemOrderComparer()
    {
    }

    public int Compare(OrderedItem x, OrderedItem y)
    {
        int orderX = x.Order;
        int orderY = y.Order;
        return orderX.CompareTo(orderY);
    }
}
