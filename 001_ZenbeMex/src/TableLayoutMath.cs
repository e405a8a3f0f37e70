/*
 * Static layout arithmetic for table cells: horizontal edges from borders, padding and spacing;
 * required and minimum heights from a cell's first content; and content or border rectangles
 * converted through UnitConverter.dpqs. Most methods branch on Table().IsLeadingIndentApplied().
 * When it holds, spacing from GetLeadingIndent surrounds cells and is doubled at table edges;
 * otherwise only half of each border counts. GetBorderWidth is the shared primitive,
 * ComputeRightEdge subtracts ComputeLeftOffset, and GetCellRectangle builds on
 * GetCellContentHeight.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal static class TableLayoutMath
{
	internal static int FindOuterCellIndex(TableCellNode cell)
	{
		// When dnwy() is false, the result is the next node's total width. Otherwise it is the
		// width of the grid columns before the row's trailing ones.
		if (!cell.dnwy())
		{
			return cell.GetNextNode().GetTotalWidth();
		}
		return SumLeadingGridWidths(cell.Table());
	}

	internal static int SumGridWidths(TableCellNode cell)
	{
		if (cell.GetPreviousNode() == null)
		{
			return 0;
		}
		int total = 0;
		int[] gridWidths = cell.Table().GetRowNode().bgpi();
		int offset = cell.GetOffset();
		// Sums GetVisualMargin() columns starting at the cell's offset and stops at the end of the
		// grid. Example: widths [100,200,300], offset 1 and span 3 give 200 + 300 = 500.
		for (int i = 0; i < cell.GetVisualMargin(); i++)
		{
			if (offset + i >= gridWidths.Length)
			{
				break;
			}
			total += gridWidths[offset + i];
		}
		return total;
	}

	internal static int ComputeLeftOffset(TableCellNode cell)
	{
		// For a dnwx cell, ComputeLeftEdge returns before it reads padding, so 0 is passed.
		int padding = (cell.dnwx() ? 0 : cell.GetCellFormat().bfay());
		return ComputeLeftEdge(cell, padding);
	}

	internal static int ComputeLeftEdge(TableCellNode cell, int padding)
	{
		int borderWidth;
		if (cell.dnwx())
		{
			// In a dnwx cell, the edge is half of the next node's right border in left-to-right
			// order, and 0 otherwise.
			TableCellNode next = cell.GetNextNode();
			if (next != null && !cell.IsRightToLeft())
			{
				return GetBorderWidth(next, ZenbeMex.BorderType.Right) / 2;
			}
			return 0;
		}
		borderWidth = GetBorderWidth(cell, ZenbeMex.BorderType.Left);
		int result;
		// With spacing, the edge is padding plus left border plus spacing. At the leading edge the
		// spacing doubles, and half the table's left border minus that spacing is used when it is
		// wider than the cell's own border. Example: table border 60 and spacing 20 give max(30 -
		// 20, 5) = 10.
		if (cell.Table().IsLeadingIndentApplied())
		{
			int spacing = cell.Table().GetLeadingIndent();
			int leftBorder = borderWidth;
			if (cell.IsBeforeEdge())
			{
				spacing *= 2;
				leftBorder = System.Math.Max(cell.Table().GetCellProperties().bojf()[ZenbeMex.BorderType.Left].cady() / 2 - spacing, borderWidth);
			}
			result = padding + leftBorder + spacing;
		}
		else
		{
			// Without spacing, only half the border lies inside the cell, so the larger of that
			// half and the padding wins. Example: border 40 and padding 15 give 20.
			borderWidth /= 2;
			if (cell.IsRightToLeft())
			{
				// In right-to-left order, the padding is shifted by half the left/right border
				// difference.
				int difference = GetBorderDifference(cell);
				result = padding + difference;
				result = System.Math.Max(borderWidth, result);
			}
			else
			{
				result = System.Math.Max(borderWidth, padding);
			}
		}
		return result;
	}

	private static int GetBorderDifference(TableCellNode cell)
	{
		int leftBorder = GetBorderWidth(cell, ZenbeMex.BorderType.Left);
		int rightBorder = GetBorderWidth(cell, ZenbeMex.BorderType.Right);
		// Integer division truncates toward zero. Left 10 and right 30 give -10.
		return (leftBorder - rightBorder) / 2;
	}

	internal static int ComputeRightEdge(TableCellNode cell)
	{
		if (cell.dnwx())
		{
			// This mirrors ComputeLeftEdge: it takes half the next node's left border, but only in
			// right-to-left order.
			TableCellNode next = cell.GetNextNode();
			if (next != null && cell.IsRightToLeft())
			{
				return GetBorderWidth(next, ZenbeMex.BorderType.Left) / 2;
			}
			return 0;
		}
		int rightBorder = GetBorderWidth(cell, ZenbeMex.BorderType.Right);
		int result;
		if (cell.Table().IsLeadingIndentApplied())
		{
			int rightPadding = cell.GetCellFormat().bfbb();
			int spacing = cell.Table().GetLeadingIndent();
			// As on the left, a table-edge cell takes the spacing twice.
			if (cell.IsTrailingEdge())
			{
				spacing *= 2;
			}
			result = rightPadding + rightBorder + spacing;
		}
		else
		{
			int paddings = cell.GetCellFormat().bfbb() + cell.GetCellFormat().bfay();
			int borders = GetBorderWidth(cell, ZenbeMex.BorderType.Left) + rightBorder;
			// Example: paddings 15 + 15 = 30 and borders 20 + 20 give max(30, 20) = 30.
			// Subtracting a left offset of max(10, 15) = 15 leaves 15.
			result = System.Math.Max(paddings, borders / 2) - ComputeLeftOffset(cell);
		}
		return result;
	}

	internal static int ComputeSpacingWidth(TableCellNode cell)
	{
		// This uses HasLeadingIndent rather than IsLeadingIndentApplied.
		if (!cell.Table().HasLeadingIndent())
		{
			return 0;
		}
		if (cell.dnwx())
		{
			return 0;
		}
		// Each cell takes spacing on both sides, plus one more at each table edge. A cell that is
		// both first and last with spacing 10 gives 40.
		int spacing = cell.Table().GetLeadingIndent();
		int total = spacing * 2;
		if (cell.IsBeforeEdge())
		{
			total += spacing;
		}
		if (cell.IsTrailingEdge())
		{
			total += spacing;
		}
		return total;
	}

	internal static int GetMinimumHeight(CellNode cell)
	{
		if (cell.ditp() || cell.ezit())
		{
			return 0;
		}
		LayoutEntity2 bottomEntity = cell.ahvh();
		// The height is the larger of dito() and the bottom of the ahvh entity minus ditf() and
		// fkoj. A missing entity counts as 0.
		int fromBottom = ((bottomEntity != null) ? (bottomEntity.Bottom() - cell.ditf() - cell.fkoj) : 0);
		int minimum = cell.dito();
		return System.Math.Max(fromBottom, minimum);
	}

	internal static int GetRequiredHeight(CellNode cell, bool contentOnly, bool includeFloating)
	{
		TableCell tableCell = cell.dejy().Table();
		// An exact rule short-circuits everything: the fixed height plus the row's docd(), without
		// docc().
		if (tableCell.GetCellProperties().boix() == ZenbeMex.HeightRule.Exactly)
		{
			return tableCell.GetCellProperties().boiy() + cell.GetRow().docd();
		}
		int height = 0;
		// Content is measured only for unmerged cells where ezit() and ditp() are both false;
		// otherwise the height starts at 0.
		if (!cell.ezit() && !cell.ditp() && cell.dejy().GetPosition() == CellMergeType.None)
		{
			if (cell.eziq().Kind() == LayoutElementKinds.Line)
			{
				height = (cell.eziq() as LayoutNode2).Height();
				int extent = 0;
				if (includeFloating)
				{
					extent = GetFloatingExtent(cell);
				}
				if (!contentOnly)
				{
					extent = System.Math.Max(extent, GetLineBottom(cell));
				}
				// A line's own height is raised to cover floating tables and, unless contentOnly
				// is set, the line bottom, both measured past docc().
				height = System.Math.Max(height, extent - cell.GetRow().docc());
			}
			else
			{
				ParagraphNode3 paragraph = (ParagraphNode3)cell.eziq();
				height = (contentOnly ? paragraph.dobw() : paragraph.dobv());
				TableCell previousCell = paragraph.Table().GetPreviousCell();
				// In a vertical merge, the previous cell's paragraph height is added, less its
				// docd() share.
				if (paragraph.dejv().eeee() && paragraph.Table().HasVerticalMergeStart() && previousCell != null)
				{
					ParagraphNode3 mergedParagraph = previousCell.GetLeftBorderCell();
					int mergedHeight = (contentOnly ? mergedParagraph.dobw() : mergedParagraph.dobv());
					height += mergedHeight - cell.GetRow().docd();
				}
				if (includeFloating && paragraph.GetStyleData() != null)
				{
					FloatingLayoutBase floating = paragraph.GetStyleData();
					if (floating.bfhm() == NodeKind6.Table && floating.bfhu())
					{
						height += floating.bfhr().dwti() - cell.GetRow().docc();
					}
				}
			}
		}
		// AtLeast raises the height only when the full height is requested.
		if (!contentOnly && tableCell.GetCellProperties().boix() == ZenbeMex.HeightRule.AtLeast)
		{
			height = System.Math.Max(height, tableCell.GetCellProperties().boiy());
		}
		// Every path except Exactly adds both docc() and docd() on top of the content height.
		return height + cell.GetRow().docc() + cell.GetRow().docd();
	}

	private static int GetLineBottom(CellNode cell)
	{
		// Returns 0 unless the first content is a line and the dhez().dynu().dddn() check passes.
		if (cell.GetRowNode().bgow().anew() || !cell.dejv().eeee())
		{
			return 0;
		}
		StyledNode first = cell.ahvb();
		if (first.Kind() != LayoutElementKinds.Line)
		{
			return 0;
		}
		LayoutNode2 line = (LayoutNode2)first;
		if (!line.dhez().dynu().dddn())
		{
			return 0;
		}
		LayoutNode2 current = line;
		// This walks forward to a start marker or the end of the story. If the walk runs off the
		// list, the height is zero.
		while (current != null && !current.IsStartMarker() && !current.EndsStory())
		{
			current = current.dhfb();
		}
		return current == null ? 0 : current.Bottom();
	}

	private static int GetFloatingExtent(CellNode cell)
	{
		ElementCollection floaters = cell.ditf(false);
		if (floaters == null || floaters.absh() <= 0)
		{
			return 0;
		}
		int result = 0;
		StyledNode first = cell.ahvb();
		foreach (FloatingLayoutBase item in floaters)
		{
			// Only items of layout kind 25604 whose owner table sits in the cell's first content
			// count; the largest bfhr().dwtj() among them wins.
			if (item.LayoutKind() == 25604 && ((drk)item).OwnerTable().GetContainer() == first)
			{
				result = System.Math.Max(item.bfhr().dwtj(), result);
			}
		}
		return result;
	}

	internal static int GetRowHeightWithBorders(CellNode cell)
	{
		// Starts from docc(). A paragraph then adds dobv() minus its own docd(), while a line adds
		// its height.
		int height = cell.GetRow().docc();
		if (cell.ezit())
		{
			return height;
		}
		if (cell.eziq().Kind() == LayoutElementKinds.Line)
		{
			height += cell.eziq().Height();
		}
		else
		{
			ParagraphNode3 paragraph = (ParagraphNode3)cell.eziq();
			height += paragraph.dobv() - paragraph.docd();
		}
		return height;
	}

	internal static int GetBorderWidth(TableCellNode cell, ZenbeMex.BorderType borderType)
	{
		// For dnwx cells only the left border is reported. A missing format, border collection or
		// entry gives 0.
		if (cell.dnwx() && ZenbeMex.BorderType.Left != borderType)
		{
			return 0;
		}
		CellFormat2 format = cell.GetCellFormat();
		if (format == null || format.bfbl() == null || format.bfbl()[borderType] == null)
		{
			return 0;
		}
		return format.bfbl()[borderType].cady();
	}

	internal static RectangleF GetContentBounds(CellNode cell)
	{
		return ComputeContentBounds(cell, true);
	}

	private static RectangleF ComputeContentBounds(CellNode cell, bool spanRows)
	{
		int leftBorder = GetBorderWidth(cell.dejy(), ZenbeMex.BorderType.Left);
		int rightBorder = GetBorderWidth(cell.dejy(), ZenbeMex.BorderType.Right);
		int topBorder = GetBorderWidth(cell.dejy(), ZenbeMex.BorderType.Top);
		ParagraphNode3 row = cell.GetRow();
		ParagraphNode3 lastRow = row;
		int height;
		// With spanRows, a merged cell's height is summed across rows. A continuation cell first
		// follows ebrt until it reaches this row, then rows are added while the next cell's
		// container chain matches the last row's container.
		if (cell.dejy().GetPosition() != CellMergeType.None && spanRows)
		{
			CellNode current = cell;
			if (cell.ditt())
			{
				current = CellHelper.ebrt(cell);
				while (current.GetRow() != row)
				{
					current = CellHelper.ebrt(current);
				}
			}
			height = 0;
			while (current != null && current.GetContainer().GetContainer() == lastRow.GetContainer())
			{
				lastRow = current.GetRow();
				height += lastRow.Height();
				current = CellHelper.ebrt(current);
			}
		}
		else
		{
			height = row.Height();
		}
		int left;
		int width;
		int top;
		// Spacing comes off both sides and the borders are removed. Example: width 1000, spacing
		// 10, borders 4 and 4, and a leading edge with outer border 20 give left 10+4+10+8 = 32
		// and width 1000-20-8-10-8 = 954.
		if (row.Table().IsLeadingIndentApplied())
		{
			int spacing = row.Table().GetLeadingIndent();
			left = spacing;
			width = cell.Width() - spacing * 2;
			left += leftBorder;
			width -= leftBorder + rightBorder;
			if (cell.dejy().IsBeforeEdge())
			{
				left += spacing;
				width -= spacing;
				int leftExcess = (BorderLayoutItem.GetBorderLine(ZenbeMex.BorderType.Left, cell).cady() - leftBorder) / 2;
				leftExcess = System.Math.Max(0, leftExcess);
				left += leftExcess;
				width -= leftExcess;
			}
			if (cell.dejy().IsTrailingEdge())
			{
				width -= spacing;
				int rightExcess = (BorderLayoutItem.GetBorderLine(ZenbeMex.BorderType.Right, cell).cady() - rightBorder) / 2;
				rightExcess = System.Math.Max(0, rightExcess);
				width -= rightExcess;
			}
			top = 0;
			// Unless dits() holds, the top is docc() minus the cell's bfba(), and that amount also
			// leaves the height.
			if (!cell.dits())
			{
				top = row.docc() - cell.dejy().GetCellFormat().bfba();
				height -= top;
			}
			if (spanRows || cell.dejy().GetPosition() == CellMergeType.None || cell.ditr() || cell.GetRow().docj())
			{
				height -= lastRow.doce() - lastRow.doch();
			}
		}
		else
		{
			// Without spacing, half the left border offsets the content, but the full top border
			// does.
			left = leftBorder / 2;
			top = topBorder;
			height -= topBorder;
			width = cell.Width() - (leftBorder + rightBorder) / 2;
			if (lastRow.docj())
			{
				height -= lastRow.docf();
			}
		}
		// Heavy borders or spacing can drive either size below zero, so both are clamped at 0.
		if (width < 0)
		{
			width = 0;
		}
		if (height < 0)
		{
			height = 0;
		}
		return UnitConverter.dpqs(new Rectangle(left, top, width, height));
	}

	internal static RectangleF GetBorderBounds(CellNode cell)
	{
		ParagraphNode3 row = cell.GetRow();
		System.Drawing.RectangleF result;
		if (row.Table().IsLeadingIndentApplied())
		{
			BorderCollection3 borders = cell.dejy().GetCellFormat().bfbl();
			System.Drawing.RectangleF content = ComputeContentBounds(cell, false);
			ZenbeMex.Border topBorder = BorderLayoutItem.GetBorder(cell, ZenbeMex.BorderType.Top);
			ZenbeMex.Border leftBorder = BorderLayoutItem.GetBorder(cell, ZenbeMex.BorderType.Left);
			// Each offset starts at half the border's fcjj() outward. A hidden border pushes the
			// edge further out by the spacing, doubled at table edges and widened by half the
			// table's own border.
			float leftOffset = (0f - leftBorder.fcjj()) / 2f;
			ZenbeMex.Border rightBorder = BorderLayoutItem.GetBorder(cell, ZenbeMex.BorderType.Right);
			float rightOffset = rightBorder.fcjj() / 2f;
			float spacing = UnitConverter.dpqx(cell.dejy().Table().GetLeadingIndent());
			float topOffset = -topBorder.fcjj() / 2f;
			if (!leftBorder.IsVisible)
			{
				leftOffset -= spacing;
				if (cell.dejy().IsBeforeEdge())
				{
					leftOffset -= spacing;
					ZenbeMex.Border tableLeftBorder = BorderBuilder.cpfs(borders[ZenbeMex.BorderType.Left]);
					leftOffset -= tableLeftBorder.fcjj() / 2f;
				}
			}
			if (!rightBorder.IsVisible)
			{
				rightOffset += spacing;
				if (cell.dejy().IsTrailingEdge())
				{
					rightOffset += spacing;
					ZenbeMex.Border tableRightBorder = BorderBuilder.cpfs(borders[ZenbeMex.BorderType.Right]);
					rightOffset += tableRightBorder.fcjj() / 2f;
				}
			}
			if (!topBorder.IsVisible && !cell.dits())
			{
				topOffset -= spacing;
				if (row.docl())
				{
					topOffset -= spacing;
				}
			}
			ZenbeMex.Border bottomBorder = BorderLayoutItem.GetBorder(cell, ZenbeMex.BorderType.Bottom);
			float bottomOffset = 0f;
			// The bottom grows by spacing, or by twice the spacing when dock() holds. This happens
			// only for unmerged or ditr() cells that have no visible bottom border and do not
			// span.
			if ((cell.dejy().GetPosition() != CellMergeType.None && !cell.ditr()) || bottomBorder.IsVisible || BorderLayoutItem.IsSpanningBorder(cell))
			{
				bottomOffset = 0f;
			}
			else
			{
				bottomOffset = spacing;
				if (row.dock())
				{
					bottomOffset += spacing;
				}
			}
			float cellLeft = UnitConverter.dpqx(cell.Left());
			float cellTop = UnitConverter.dpqx(cell.Top());
			// The content rectangle is moved by the cell's Left and Top converted with dpqx.
			// Negative left and top offsets enlarge the width and height.
			result = new System.Drawing.RectangleF(content.X + cellLeft + leftOffset, content.Y + cellTop + topOffset, content.Width - leftOffset + rightOffset, content.Height - topOffset + bottomOffset);
		}
		else
		{
			// Without spacing, the box is the cell width by the row height, less docf() on docj()
			// rows.
			int height = row.Height();
			if (row.docj())
			{
				height -= row.docf();
			}
			result = UnitConverter.dpqs(new Rectangle(0, 0, cell.Width(), height));
		}
		return result;
	}

	internal static int GetCellContentHeight(CellNode cell)
	{
		// Only the First cell of a merge sums the rows below; every other cell takes its row's top
		// extent.
		if (cell.dejy().GetPosition() != CellMergeType.First)
		{
			return TableLayout.GetRowTopExtent(cell.GetRow());
		}
		return SumCellHeights(cell);
	}

	internal static int SumCellHeights(CellNode cell)
	{
		TableCellNode column = CellHelper.ebro(cell.dejy(), cell.GetRow().Table());
		int total = 0;
		ParagraphNode3 row = cell.GetRow();
		int pendingSpacing = 0;
		// Each row adds its top extent. With leading indent, the previous row's docf() is added
		// one row late, so the last row's docf() is never counted. The walk stops at a null column
		// or when aqwy() is false.
		while (row != null)
		{
			if (column.clex() != row.clex())
			{
				column = column.GetNextSibling();
			}
			if (column == null || !row.aqwy())
			{
				break;
			}
			total += TableLayout.GetRowTopExtent(row);
			if (row.Table().HasLeadingIndent())
			{
				total += pendingSpacing;
				pendingSpacing = row.docf();
			}
			row = row.NextSibling() as ParagraphNode3;
		}
		return total;
	}

	internal static int GetRowContentHeight(CellNode cell)
	{
		if (cell.dejy().GetPosition() == CellMergeType.First)
		{
			return SumCellHeights(cell);
		}
		return cell.GetRow().Height();
	}

	private static int SumLeadingGridWidths(TableCell tableCell)
	{
		// Returns the sum of the grid columns before the last GetWidthValue() ones. Example:
		// [100,200,300] with 1 gives 300.
		if (tableCell.GetCellProperties().boje() != 0 && tableCell.dejv().eedj())
		{
			return 0;
		}
		int trailingCount = tableCell.GetWidthValue();
		if (trailingCount == 0)
		{
			return 0;
		}
		int[] gridWidths = tableCell.GetRowNode().bgpi();
		int count = gridWidths.Length - trailingCount;
		return TableLayout.SumRange(gridWidths, 0, count);
	}

	internal static RectangleF GetCellRectangle(CellNode cell)
	{
		int top = cell.GetRow().docc();
		int left = cell.fkoi;
		int right = cell.fkok;
		// Insets fkoi and fkok horizontally and starts below docc(). Both sizes are clamped at 0.
		int width = System.Math.Max(0, cell.Width() - left - right);
		int height = System.Math.Max(0, GetCellContentHeight(cell) - cell.GetRow().doch() - top);
		return UnitConverter.dpqs(new Rectangle(left, top, width, height));
	}
}
