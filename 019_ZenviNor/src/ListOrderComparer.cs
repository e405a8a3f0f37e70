/*
 * Sorts ElementNode3 items by their own ordering and breaks ties by position in a list captured at
 * construction.
 */
using System.Collections.Generic;

internal sealed class ListOrderComparer : IComparer<ElementNode3>
{
    private List<ElementNode3> order;

    public ListOrderComparer(List<ElementNode3> items)
    {
        // Copied so that later edits to the caller's list do not change tie order.
        this.order = new List<ElementNode3>(items);
    }

    public int Compare(ElementNode3 a, ElementNode3 b)
    {
        int result = a.CompareTo(b);
        if (result != 0)
        {
            return result;
        }
        // IndexOf is a linear search and gives -1 for unknown items, which therefore sort before
        // listed ones on ties.
        int indexA = this.order.IndexOf(a);
        int indexB = this.order.IndexOf(b);
        return indexA.CompareTo(indexB);
    }
}
