/*
 * Builds the column items for one item: for kinds cioh and cioi it walks the sorted entries under
 * bjjs and lets three base helpers append to the result per entry; every other kind gets an empty
 * list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

internal sealed class ItemsLayoutBuilder : ColumnSorterBase
{
	public ItemsLayoutBuilder(NodeNavigator digest, bool readOnly) : base(digest, readOnly) { }

	public override List<ColumnItem> achc(ColumnItem item)
	{
		List<ColumnItem> res = new List<ColumnItem>();
		switch (item.bjjt())
		{
			case FlagSet02.ciog:
			case FlagSet02.ciok:
				return res;
			default:
				return res;
			case FlagSet02.cioh:
			case FlagSet02.cioi:
				IList<NodeEntry> cells = dnbi().GetSortedItems(item.bjjs());
				for (int i = 0; i < cells.Count; i++)
				{
					NodeEntry c = cells[i];
					dnbi(res, c);
					dnbk(res, c);
					// Only the final entry passes true here.
					dnbi(res, c, i == cells.Count - 1);
				}

				return res;
		}
	}
}
