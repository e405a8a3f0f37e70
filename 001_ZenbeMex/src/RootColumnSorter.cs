/*
 * Column sorter whose related items, for any item, are a new one-element list holding the
 * navigator's root node.
 */
using System.Collections.Generic;

internal sealed class RootColumnSorter : ColumnSorterBase
{
	public RootColumnSorter(NodeNavigator navigator, bool descending)
		: base(navigator, descending)
	{
	}

	public override List<ColumnItem> GetRelatedItems(ColumnItem item)
	{
		return new List<ColumnItem> { GetNavigator().GetRootNode() };
	}
}
