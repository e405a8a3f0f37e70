/*
 * Static predicates that decide whether table cells, rows and layout lines count as empty or
 * visible. The row and cell checks recurse into each other. HasOnlyEmptyCells tests each cell with
 * IsTableEmpty, which tests lines with IsLineCollapsed and nested rows with HasOnlyEmptyCells,
 * then repeats on the cell from CellHelper.ebrr until dejy() has no previous sibling.
 * FindFirstEffectiveNode and IsEffective share one Row/Line classification and throw
 * InvalidOperationException for any other kind.
 */
using System;

sealed class FormatHelper
{
	internal static bool IsEmptyNode(TableCell cell)
	{
		// Returns true when bojh or the row's revision highlight is set and no node reachable
		// backwards from the first cell holds a non-empty run.
		return (cell.GetCellProperties().bojh() || cell.GetRowLayout().IsRevisionHighlighted()) && !FormatHelper.HasEmptyAncestor(cell);
	}

	internal static bool HasEmptyAncestor(TableCell cell)
	{
		// Walks backwards from the first cell through GetPreviousNode and stops at null or at the
		// first node whose dnwx() is true. It returns true as soon as a visited node has a
		// non-empty run.
		for (TableCellNode node = cell.GetFirstCell(); node != null && !node.dnwx(); node = node.GetPreviousNode())
		{
			if (FormatHelper.HasNonEmptyRun(node))
				return true;
		}
		return false;
	}

	internal static bool HasNoMarkedChild(TableCell cell)
	{
		return !cell.GetRowLayout().IsCollapsed();
	}

	internal static bool AllChildrenEmpty(TableLayoutNode node)
	{
		// Cells are visited backwards from GetFirstRow, and a node with no cells counts as all
		// empty.
		for (TableCell cell = node.GetFirstRow(); cell != null; cell = cell.GetPreviousCell())
		{
			if (!cell.ComputeVisibility(false))
				return false;
		}
		return true;
	}

	internal static bool HasNonEmptyRun(TableCellNode node)
	{
		for (CellClone item = node.cdpr(); item != null; item = item.dnwt())
		{
			if (item is ParagraphBox)
			{
				ParagraphBox box = item as ParagraphBox;
				// A paragraph box counts as content only when it is neither mergeable nor
				// contiguous; items of any other type are ignored.
				if (!box.CheckMergeable(false) && !box.CheckContiguous())
					return true;
			}
			else if (item is TableLayoutNode && !FormatHelper.AllChildrenEmpty(item as TableLayoutNode))
				return true;
		}

		return false;
	}

	internal static bool IsSpanComplete(ParagraphNode3 row)
	{
		// Follows NextLink across rows whose table is invisible. It fails if such a row has no
		// successor or holds a non-empty cell, and it succeeds at the first row whose table is
		// visible.
		while (!row.Table().IsVisible())
		{
			if (row.NextLink() == null || !FormatHelper.HasOnlyEmptyCells(row))
			{
				return false;
			}
			row = row.NextLink();
		}
		return true;
	}

	static bool IsLineCollapsed(LayoutNode2 line)
	{
		// A line collapses if its dhez() can merge with the next, or if every entity in the
		// GetFirstChild chain from dhfd() is collapsed; an empty chain also counts as collapsed.
		if (line.dhez().CanMergeWithNext())
			return true;
		for (LayoutEntity entity = line.dhfd(); entity != null; entity = entity.GetFirstChild())
		{
			if (!entity.IsCollapsed())
				return false;
		}
		return true;
	}

	internal static bool IsTableEmpty(CellNode cell)
	{
		for (LayoutEntity2 child = cell.eziq(); child != null; child = child.NextSibling())
		{
			if (child is LayoutNode2)
			{
				if (!FormatHelper.IsLineCollapsed(child as LayoutNode2))
					return false;
			}
			else if (!FormatHelper.HasOnlyEmptyCells(child as ParagraphNode3))
				return false;
		}

		// When dejy() has a previous sibling, the cell returned by CellHelper.ebrr must also be
		// empty, so the check recurses into it.
		if (cell.dejy().GetPreviousSibling() == null)
			return true;
		return FormatHelper.IsTableEmpty(CellHelper.ebrr(cell));
	}

	internal static bool HasOnlyEmptyCells(ParagraphNode3 row)
	{
		for (CellNode cell = row.dobm(); cell != null && !cell.ditp(); cell = cell.NextSibling() as CellNode)
		{
			if (!FormatHelper.IsTableEmpty(cell))
				return false;
		}

		return true;
	}

	internal static bool HasVisibleLine(ParagraphNode3 row)
	{
		// Without bojh on the table's cell properties, the row counts as visible at once and its
		// cells are not inspected.
		if (!row.Table().GetCellProperties().bojh())
			return true;

		for (CellNode cell = row.dobm(); cell != null && !cell.ditp(); cell = (CellNode)cell.NextSibling())
		{
			// Cells whose merge position is Continued or Previous are inspected through the cell
			// that CellHelper.ebrr returns.
			CellNode target = cell.dejy().GetPosition() == CellMergeType.Continued || cell.dejy().GetPosition() == CellMergeType.Previous ? CellHelper.ebrr(cell) : cell;
			if (target != null)
			{
				for (LayoutEntity2 child = target.eziq(); child != null; child = child.NextSibling())
				{
					if (child.Kind() == LayoutElementKinds.Line)
					{
						LayoutNode2 line = child as LayoutNode2;
						if (!line.dhez().IsContiguous() && !line.dhez().CheckMergeable(false))
							return true;
					}
					else if (child.Kind() == LayoutElementKinds.Row && FormatHelper.HasVisibleLine(child as ParagraphNode3))
						return true;
				}
			}
		}

		return false;
	}

	internal static StyledNode FindFirstEffectiveNode(CellItem item)
	{
		for (LayoutEntity2 child = item.ezis(); child != null && (object)child.GetContainer() == item; child = child.PreviousSibling())
		{
			LayoutElementKinds kind = child.Kind();
			switch (kind)
			{
				case LayoutElementKinds.Line:
					{
						LayoutNode2 line = (LayoutNode2)child;
						if (!line.dhez().IsContiguous())
							return line;
						// The for-increment still runs after this jump, so the search resumes at
						// the sibling before the line that GetFirstLine returns.
						child = line.dhez().GetFirstLine();
					}
					continue;
				case LayoutElementKinds.Row:
					{
						ParagraphNode3 row = (ParagraphNode3)child;
						// Rows whose docx() is true are not effective and are skipped.
						if (row.docx())
							continue;
						return row;
					}
				default:
					throw new InvalidOperationException(StringTable2.Lookup(-2077219337));
			}
		}
		return null;
	}

	internal static bool IsEffective(StyledNode node)
	{
		LayoutElementKinds kind = node.Kind();
		switch (kind)
		{
			case LayoutElementKinds.Row:
				return !((ParagraphNode3)node).docx();
			case LayoutElementKinds.Line:
				return !((LayoutNode2)node).dhez().IsContiguous();
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2077219337));
	}
}
