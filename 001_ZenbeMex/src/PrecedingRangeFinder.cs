/*
 * Finds the siblings that come before an item under its parent, and returns an empty list when
 * there is no parent.
 */
using System.Collections.Generic;

internal sealed class PrecedingRangeFinder : ColumnSorterBase
{
	public PrecedingRangeFinder(NodeNavigator navigator, bool flag)
		: base(navigator, flag)
	{
	}

	public override List<ColumnItem> GetPrecedingItems(ColumnItem item)
	{
		ColumnItem parent = dnbj(item);
		if (parent == null)
		{
			return new List<ColumnItem>();
		}
		List<ColumnItem> items = dnbi(FlagSet05.AllChildren, parent);
		// If the item is absent from its parent's list, the whole list is returned. For children
		// a, b, c and item c, the result is a, b.
		if (!items.Contains(item))
		{
			return items;
		}
		int index = items.IndexOf(item);
		return items.GetRange(0, index);
	}
}
