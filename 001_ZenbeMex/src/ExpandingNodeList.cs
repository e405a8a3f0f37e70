/*
 * Expands a column item into a list with the item first, followed by every node that FindNodes
 * returns for it under FlagSet05.All.
 */
using System.Collections.Generic;

internal sealed class ExpandingNodeList : ColumnSorterBase
{
	public ExpandingNodeList(NodeNavigator d, bool e)
		: base(d, e)
	{
	}

	public override List<ColumnItem> ExpandNode(ColumnItem d)
	{
		List<ColumnItem> list = new List<ColumnItem> { d };
		list.AddRange(FindNodes(FlagSet05.All, d));
		return list;
	}
}
