/*
 * Finds the items that come before a given item among the dnbi siblings of its parent.
 */
using System.Collections.Generic;

internal sealed class PrecedingNodeSelector : ColumnSorterBase
{
    public PrecedingNodeSelector(NodeNavigator navigator, bool flag) : base(navigator, flag)
    {
    }

    /// <summary>
    /// No parent gives an empty list, and an item not among the siblings gets the whole list. With
    /// siblings [a, b, c], item c gives [a, b].
    /// </summary>
    public override List<ColumnItem> FindPrecedingSiblings(ColumnItem item)
    {
        ColumnItem parent = dnbj(item);
        if (parent == null)
            return new List<ColumnItem>();

        List<ColumnItem> siblings = dnbi(FlagSet05.dyny, parent);
        if (!siblings.Contains(item))
            return siblings;

        int index = siblings.IndexOf(item);
        return siblings.GetRange(0, index);
    }
}
