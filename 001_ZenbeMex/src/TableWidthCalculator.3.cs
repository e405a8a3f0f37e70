/*
 * Computes table widths and horizontal offsets from the first row's edge cells, the parent node,
 * the left indent and any enclosing shape. GetTableWidth adds the outer left offset to the parent
 * width, and CalculateLeftOffset serves both the outer and inner variants. The per-cell border and
 * padding helpers return 0 for a null cell, so a row whose cells are all merged into earlier ones
 * still yields a result. Left and right borders are read under keys 3120 and 3140, and padding
 * under 3090 and 3100.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal static class TableWidthCalculator
{
	internal static int GetTableWidth(Table table)
	{
		int offset = GetOuterLeftOffset(table);
		int width = AddParentWidth(table, offset);
		// When a positive preferred width is set, its Value is treated as a percentage after the
		// left indent is added back: a width of 10000 with Value 50 becomes 5000.
		if (table.PreferredWidth.V() && table.PreferredWidth.N() > 0)
		{
			width += Ru.E(table.LeftIndent);
			width = (int)System.Math.Round((double)width * table.PreferredWidth.Value / 100.0);
		}
		// Max runs after Min, so any result below 15, negative included, is raised to 15.
		width = System.Math.Min(width, 120000);
		return System.Math.Max(width, 15);
	}

	internal static int AddParentWidth(Table table, int offset)
	{
		return Ru.E(MCx.v3(((Node)table).B())) + offset;
	}

	private static int GetOuterLeftOffset(Table table)
	{
		return CalculateLeftOffset(table, true);
	}

	internal static int GetInnerLeftOffset(Table table)
	{
		return CalculateLeftOffset(table, false);
	}

	/// <summary>
	/// The outer flag selects between the two offset variants. The first branch casts the parent
	/// node to Cell, so it depends on table.U() holding only for tables whose parent is a cell.
	/// </summary>
	private static int CalculateLeftOffset(Table table, bool outer)
	{
		Cell firstCell = table.FirstRow.FirstCell;
		int offset;
		Cell parentCell;
		int leftBorder = GetLeftBorderWidth(firstCell);
		int halfLeftBorder = YJ.Z(leftBorder, 2);
		int leftPadding = GetLeftPadding(firstCell);
		Cell lastCell = GetLastUnmergedCell(table.FirstRow);
		int rightBorder = GetRightBorderWidth(lastCell);
		int halfRightBorder = YJ.Z(rightBorder, 2);
		int rightPadding = GetRightPadding(lastCell);
		int spacingExtra = GetSpacingExtra(table, leftBorder, rightBorder);
		if (table.U())
		{
			offset = -(halfLeftBorder + halfRightBorder);
			parentCell = (Cell)((Node)table).B();
			int parentPadding = GetLeftPadding(parentCell) + GetRightPadding(parentCell);
			int parentBorders = GetLeftBorderWidth(parentCell) + GetRightBorderWidth(parentCell);
			int halfParentBorders = YJ.Z(parentBorders, 2);
			if (outer)
			{
				offset += spacingExtra;
			}
			else
			{
				offset -= GetCellSpacingWidth(parentCell);
			}
			bool useSpacing = parentCell.n().AllowCellSpacing && !outer;
			offset -= (useSpacing ? (parentPadding + parentBorders) : System.Math.Max(parentPadding, halfParentBorders));
		}
		else if (table.Document.O3().H3.Y())
		{
			offset = -(halfLeftBorder + halfRightBorder);
		}
		else
		{
			// Without cell spacing, or for the outer offset, each side takes the larger of its
			// halved border and its padding: halves of 10 with paddings of 108 give 216.
			offset = ((!table.AllowCellSpacing || outer) ? (System.Math.Max(halfLeftBorder, leftPadding) + System.Math.Max(halfRightBorder, rightPadding)) : (table.FirstRow.O() * 4 + leftPadding + rightPadding + leftBorder + rightBorder));
			if (outer)
			{
				offset += spacingExtra;
			}
		}
		// The indent and text-box adjustment apply in all three branches.
		offset -= Ru.E(table.LeftIndent);
		offset += GetTextBoxOffset(table);
		return offset;
	}

	/// <summary>
	/// Yields 15 only when a preferred width is set, the parent is a shape with a wrap mode other
	/// than None, and the document is not in the H3.Y() mode unless the shape sits inside a cell.
	/// </summary>
	internal static int GetTextBoxOffset(Table table)
	{
		if (!table.PreferredWidth.V())
		{
			return 0;
		}
		CompositeNode parent = ((Node)table).b();
		if (parent.NodeType != NodeType.Shape)
		{
			return 0;
		}
		yUy textBox = new yUy((Shape)(object)parent);
		if (textBox.t() == ZenbeMex.Drawing.TextBoxWrapMode.None)
		{
			return 0;
		}
		bool isCompatible = parent.Document != null && parent.Document.O3().H3.Y();
		bool insideCell = parent.GetAncestor(NodeType.Cell) != null;
		if (isCompatible && !insideCell)
		{
			return 0;
		}
		return 15;
	}

	/// <summary>
	/// Each cell counts spacing twice, plus once more per row edge it touches. With spacing 20, a
	/// middle cell gives 40, an edge cell 60 and a lone cell 80.
	/// </summary>
	private static int GetCellSpacingWidth(Cell cell)
	{
		int spacing = cell.ParentRow.O();
		int width = spacing * 2;
		if (cell.PreviousCell == null)
		{
			width += spacing;
		}
		if (cell.NextCell == null)
		{
			width += spacing;
		}
		return width;
	}

	/// <summary>
	/// Steps back past cells merged into their predecessor. If every cell is merged this way it
	/// returns null.
	/// </summary>
	private static Cell GetLastUnmergedCell(Row row)
	{
		Cell lastCell = row.LastCell;
		while (lastCell != null && lastCell.O().L() == CellMerge.Previous)
		{
			lastCell = lastCell.PreviousCell;
		}
		return lastCell;
	}

	private static int GetSpacingExtra(Table table, int leftBorder, int rightBorder)
	{
		int spacing = table.FirstRow.N().T3().N();
		if (spacing == 0)
		{
			return 0;
		}
		return leftBorder + rightBorder + spacing * 4;
	}

	/// <summary>
	/// The do-while always counts the first cell, then adds each following cell merged into it. The
	/// cell must not be null.
	/// </summary>
	internal static int GetMergedCellWidth(Cell cell)
	{
		int width = 0;
		do
		{
			width += cell.O().X();
			cell = cell.NextCell;
		}
		while (cell != null && cell.O().L() == CellMerge.Previous);
		return width;
	}

	internal static double GetHorizontalPaddingAndBorders(HX attributes)
	{
		Border leftBorder = (Border)attributes.HXiFv(3120);
		Border rightBorder = (Border)attributes.HXiFv(3140);
		double leftPadding = Ru.a3((int)attributes.HXiFv(3090));
		double rightPadding = Ru.a3((int)attributes.HXiFv(3100));
		return leftPadding + rightPadding + leftBorder.L() + rightBorder.L();
	}

	internal static double GetRowBordersAndSpacingWidth(Table table)
	{
		// Guards FirstRow for an empty table.
		if (table.Rows.Count == 0)
		{
			return 0.0;
		}
		Row firstRow = table.FirstRow;
		Border leftBorder = (Border)((aX)firstRow).aXiFv(4060);
		Border rightBorder = (Border)((aX)firstRow).aXiFv(4080);
		return leftBorder.L() + rightBorder.L() + table.CellSpacing * (double)(table.A() + 1);
	}

	internal static int GetLeftBorderWidth(Cell cell)
	{
		if (cell == null)
		{
			return 0;
		}
		// Yields 0 only for a cell merged into a previous cell that has a merge state other than
		// None.
		if (cell.O().L() != CellMerge.Previous || cell.PreviousCell == null || cell.PreviousCell.O().L() == CellMerge.None)
		{
			return GetBorderWidth(cell, 3120);
		}
		return 0;
	}

	private static int GetRightBorderWidth(Cell cell)
	{
		if (cell == null)
		{
			return 0;
		}
		Cell result = cell;
		// For a merged cell, the right border is taken from the last cell of its merged run.
		if (cell.O().L() != CellMerge.None)
		{
			for (Cell next = result.NextCell; next != null && next.O().L() == CellMerge.Previous; next = next.NextCell)
			{
				result = next;
			}
		}
		return GetBorderWidth(result, 3140);
	}

	private static int GetBorderWidth(Cell cell, int borderKey)
	{
		Border border = (Border)((HX)cell).HXiFv(borderKey);
		Border adjacent = GetAdjacentBorder(cell, borderKey);
		border = Border.V3(border, adjacent);
		return Ru.E(Border.Y3(border.LineStyle, (float)border.LineWidth));
	}

	private static Border GetAdjacentBorder(Cell cell, int borderKey)
	{
		// With cell spacing the neighbour is ignored, because spaced cells do not share an edge.
		if (cell.ParentRow != null && cell.n() != null && cell.n().AllowCellSpacing)
		{
			return Border.M;
		}
		int neighbourKey;
		Cell neighbour;
		switch (borderKey)
		{
		case 3120:
			neighbourKey = 3140;
			neighbour = cell.PreviousCell;
			break;
		case 3140:
			neighbourKey = 3120;
			neighbour = cell.NextCell;
			break;
		default:
			return Border.M;
		}
		if (neighbour == null)
		{
			return Border.M;
		}
		return (Border)((HX)neighbour).HXiFv(neighbourKey);
	}

	internal static int GetCellHorizontalExtent(Cell cell)
	{
		int leftBorder = GetLeftBorderWidth(cell);
		int rightBorder = GetRightBorderWidth(cell);
		int leftPadding = GetLeftPadding(cell);
		int rightPadding = GetRightPadding(cell);
		int borders = leftBorder + rightBorder;
		int padding = leftPadding + rightPadding;
		// Without spacing, adjacent cells share borders, so only half is weighed against padding:
		// padding 216 and borders 40 give 216, against 256 with spacing.
		if (!cell.n().AllowCellSpacing)
		{
			return System.Math.Max(padding, borders / 2);
		}
		return padding + borders;
	}

	internal static int GetLeftPadding(Cell cell)
	{
		if (cell == null)
		{
			return 0;
		}
		return (int)((HX)cell).HXiFv(3090);
	}

	internal static int GetRightPadding(Cell cell)
	{
		if (cell == null)
		{
			return 0;
		}
		return (int)((HX)cell).HXiFv(3100);
	}
}
