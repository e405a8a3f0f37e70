/*
 * Lists a column item's ancestors by following GetParentItem until it returns null.
 */
using System;
using System.Collections.Generic;

internal sealed class ParentChainWalker : ColumnSorterBase
{
    public ParentChainWalker(NodeNavigator navigator, bool enforceRowLengthLimit) : base(navigator, enforceRowLengthLimit)
    {
    }

    public override List<ColumnItem> GetAncestors(ColumnItem item)
    {
        List<ColumnItem> rows = new List<ColumnItem>();
        ColumnItem currentRow = item;
        while (true)
        {
            ColumnItem nextRow = GetParentItem(currentRow);
            if (nextRow == null)
            {
                break;
            }
            rows.Add(nextRow);
            currentRow = nextRow;
        }
        // Reversal puts the topmost ancestor first and the direct parent last; the item itself is
        // left out, and an item without a parent gives an empty list.
        rows.Reverse();
        return rows;
    }
}
