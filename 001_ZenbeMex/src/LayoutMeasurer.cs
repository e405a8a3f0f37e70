/// <summary>
/// Computes vertical extents of layout items in integer units. includeHeight chooses between a
/// cell's content height alone and the larger of its height and content height. The spacing total
/// is the bottom of the last child plus, for columns, an adjustment after a trailing line.
/// GetNodeSpan adds, for columns only, the extents of the blbd() and blbe() areas to that total.
/// All members are static and keep no state.
/// </summary>
internal sealed class LayoutMeasurer
{
	public LayoutMeasurer()
	{
	}

	internal static int GetNodeSpan(LayoutItem4 item, bool includeHeight)
	{
		if (item.Kind() != DocumentPartKinds.Column)
		{
			return GetSpacingTotal(item, includeHeight);
		}
		return GetColumnSpan((ColumnNode)(object)item, includeHeight);
	}

	internal static int GetShapeExtent(LayoutCell cell, bool includeHeight)
	{
		if (!includeHeight)
		{
			return cell.ContentHeight();
		}
		return System.Math.Max(cell.Height(), cell.ContentHeight());
	}

	private static int GetColumnSpan(ColumnNode column, bool includeHeight)
	{
		return GetSpacingTotal(column, includeHeight) + GetBoundExtent(column.blbd(), includeHeight) + GetBoundExtent(column.blbe(), includeHeight);
	}

	internal static int GetSpacingTotal(LayoutItem4 item, bool includeHeight)
	{
		int num = 0;
		if (item == null)
		{
			return num;
		}
		if (!item.HasNoChildren())
		{
			LayoutEntity last = item.cqvq();
			if (last != null)
			{
				num += last.Y() + GetShapeExtent((LayoutCell)(object)last, includeHeight);
			}
		}
		if (item.Kind() == DocumentPartKinds.Column)
		{
			num += GetColumnSpacing((ColumnNode)(object)item, includeHeight);
		}
		return num;
	}

	internal static int GetBoundExtent(LayoutNodeBase node, bool includeHeight)
	{
		if (node == null)
		{
			return 0;
		}
		if (!includeHeight)
		{
			return node.ContentHeight();
		}
		return System.Math.Max(node.Height(), node.ContentHeight());
	}

	private static int GetColumnSpacing(ColumnNode column, bool includeHeight)
	{
		if (column.HasNoChildren())
		{
			return 0;
		}
		LayoutCell lastCell = column.cqvm();
		if (lastCell.bvbr() != null)
		{
			return 0;
		}
		if ((object)lastCell == (object)column.FirstChild())
		{
			return 0;
		}
		if (lastCell.Kind() != DocumentPartKinds.Line)
		{
			return 0;
		}
		ParagraphContext paragraph = (ParagraphContext)(object)lastCell;
		if (!paragraph.bdci())
		{
			return 0;
		}
		LayoutEntity next = column.cqvl(paragraph);
		// Bottom edge of the trailing paragraph.
		int num = paragraph.Y() + GetShapeExtent(paragraph, includeHeight);
		int num2;
		if (next == null || paragraph.GetDocumentNode().dleb())
		{
			// With no following entity, or when dleb() holds, the space available is eiwm().epqp()
			// minus the column's Y and any footnote height. The adjustment is then clamped to at
			// most zero, so it can only shrink the total. For example, with 500 available, a
			// bottom of 520 gives -20, while a bottom of 480 gives 0.
			int num3 = column.eiwm().epqp() - column.Y();
			FootnoteArea footnoteArea = column.blbd();
			if (footnoteArea != null)
			{
				num3 -= footnoteArea.Height();
				num3 = System.Math.Max(0, num3);
			}
			num2 = num3 - num;
			num2 = System.Math.Min(0, num2);
		}
		else
		{
			// Otherwise the adjustment is the distance from this paragraph's bottom to the next
			// entity's bottom.
			num2 = next.Y() + GetShapeExtent((LayoutCell)(object)next, includeHeight) - num;
		}
		return num2;
	}
}
