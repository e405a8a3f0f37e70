/*
 * Returns the smallest depth, as context.GetDepth gives it, among the items ResolveItems returns,
 * or 0 when it returns none.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemSet : ItemResolverBase
{
    public ItemSet(NodeNavigator navigator, ColumnItem firstItem, TableGridData previous) : base(navigator, firstItem, previous)
    {
    }

    public override int MinimumValue()
    {
        IList<ColumnItem> items = ResolveItems();
        if (items.Count == 0)
            return 0;

        // Starting at int.MaxValue lets the first item set the value; depths 3, 1, 2 give 1.
        int result = int.MaxValue;

        foreach (ColumnItem item in items)
            result = Math.Min(result, context.GetDepth(item));

        return result;
    }
}
