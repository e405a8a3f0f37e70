/*
 * Flattens a column item's children. It takes the item's inline children in order and, right after
 * each child whose bjjt() is Expandable, inserts that child's field children. It goes one level
 * deep only.
 */
using System.Collections.Generic;

internal sealed class ChildExpander : ColumnSorterBase
{
    public ChildExpander(NodeNavigator navigator, bool overlapRunFonts)
        : base(navigator, overlapRunFonts)
    {
    }

    public override List<ColumnItem> ExpandChildren(ColumnItem shortItem)
    {
        List<ColumnItem> list = dnbi(FlagSet05.Inline, shortItem);
        List<ColumnItem> list2 = new List<ColumnItem>();
        foreach (ColumnItem item in list)
        {
            list2.Add(item);
            if (item.bjjt() == FlagSet02.Expandable)
            {
                list2.AddRange(dnbi(FlagSet05.Field, item));
            }
        }

        return list2;
    }
}
