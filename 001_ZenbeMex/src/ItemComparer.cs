/// <summary>
/// Orders SortableItem values by aqib, then on a tie puts items whose break node's cxnn is false
/// before those where it is true, then falls back to aqic; a null argument throws
/// ArgumentNullException.
/// </summary>
internal sealed class ItemComparer : System.Collections.Generic.IComparer<SortableItem>
{
    public ItemComparer()
    {
    }

    int System.Collections.Generic.IComparer<SortableItem>.Compare(SortableItem first, SortableItem second)
    {
        if (first == null || second == null)
        {
            throw new System.ArgumentNullException();
        }

        int order = first.aqib();
        int result = order.CompareTo(second.aqib());

        if (result != 0)
        {
            return result;
        }

        BreakNode firstBreak = first.aqht().fkcc;
        BreakNode secondBreak = second.aqht().fkcc;

        if (!firstBreak.cxnn() && secondBreak.cxnn())
        {
            return -1;
        }

        if (firstBreak.cxnn() && !secondBreak.cxnn())
        {
            return 1;
        }

        order = first.aqic();
        return order.CompareTo(second.aqic());
    }
}
