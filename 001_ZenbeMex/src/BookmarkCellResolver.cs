/*
 * Locates the first and last table cells covered by a bookmark from its start and end markers.
 * FindCellStart and FindCellEnd each call FindCommonTable and find a row of that table. They then
 * index the row's cells by the lower or the higher of the start marker's fcin and fcim. A missing
 * table, a missing row or an out-of-range index makes them return null.
 */
using ZenbeMex;

internal static class BookmarkCellResolver
{
	internal static ZenbeMex.Tables.Cell FindCellStart(ZenbeMex.BookmarkStart aBookmarkStart, ZenbeMex.BookmarkEnd aBookmarkEnd)
	{
		ZenbeMex.Tables.Table aParentTable = FindCommonTable(aBookmarkStart, aBookmarkEnd);
		if (aParentTable == null)
		{
			return null;
		}
		ZenbeMex.Tables.Row row = null;
		if (aBookmarkStart.fgzp() == NodeKind5.Row)
		{
			row = aBookmarkStart.fgzg() as ZenbeMex.Tables.Row;
		}
		else
		{
			// Climbs Row ancestors until one belongs to the shared table, so a marker inside a
			// nested table passes over the nested row and lands on the outer row that holds it.
			do
			{
				row = (ZenbeMex.Tables.Row)(row ?? ((Node)aBookmarkStart)).GetAncestor(NodeType.Row);
			}
			while (row != null && row.ParentTable != aParentTable);
		}
		if (row == null)
		{
			return null;
		}
		int num = ((aBookmarkStart.fcin() >= aBookmarkStart.fcim()) ? aBookmarkStart.fcim() : aBookmarkStart.fcin());
		if (num >= row.Cells.Count)
		{
			return null;
		}
		return row.Cells[num];
	}

	internal static ZenbeMex.Tables.Cell FindCellEnd(ZenbeMex.BookmarkStart aBookmarkStart, ZenbeMex.BookmarkEnd aBookmarkEnd)
	{
		ZenbeMex.Tables.Table aParentTable = FindCommonTable(aBookmarkStart, aBookmarkEnd);
		if (aParentTable == null)
		{
			return null;
		}
		ZenbeMex.Tables.Row row = null;
		// When fgzg is false for the end marker, the table's last row is used. Otherwise, at each
		// level the fgzd chain is searched for a row of the shared table, skipping boundary nodes,
		// before climbing to the parent.
		if (!aBookmarkEnd.fgzg(aParentTable))
		{
			row = aParentTable.LastRow;
		}
		else
		{
			Node node = aBookmarkEnd;
			while (true)
			{
				Node node2;
				for (node2 = node.fgzd(); node2 != null && NodeUtils.HasBoundaryType(node2); node2 = node2.fgzd())
				{
				}
				if (node2 is ZenbeMex.Tables.Row { ParentTable: var parentTable } row2 && parentTable == aParentTable)
				{
					row = row2;
					break;
				}
				node = node.ParentNode;
				if (node == null || node == aParentTable)
				{
					break;
				}
			}
		}
		if (row == null)
		{
			return null;
		}
		int num = ((aBookmarkStart.fcin() >= aBookmarkStart.fcim()) ? aBookmarkStart.fcin() : aBookmarkStart.fcim());
		if (num >= row.Cells.Count)
		{
			return null;
		}
		return row.Cells[num];
	}

	internal static ZenbeMex.Tables.Table FindCommonTable(ZenbeMex.BookmarkStart aBookmarkStart, ZenbeMex.BookmarkEnd aBookmarkEnd)
	{
		Node node = Node.fgzf(aBookmarkStart, aBookmarkEnd);
		if (node.NodeType == NodeType.Row)
		{
			return ((ZenbeMex.Tables.Row)node).ParentTable;
		}
		if (node.NodeType == NodeType.Table)
		{
			return (ZenbeMex.Tables.Table)node;
		}
		ZenbeMex.Tables.Table table = (ZenbeMex.Tables.Table)aBookmarkStart.GetAncestor(NodeType.Table);
		if (table == null)
		{
			return null;
		}
		// Climbs to enclosing tables for as long as fgzg holds for the node Node.fgzf returned, so
		// the outermost such table is returned.
		while (true)
		{
			ZenbeMex.Tables.Table table2 = (ZenbeMex.Tables.Table)table.GetAncestor(NodeType.Table);
			if (table2 == null || !table2.fgzg(node))
			{
				break;
			}
			table = table2;
		}
		return table;
	}
}
