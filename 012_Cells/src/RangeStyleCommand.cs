/*
 * Applies or reverts formatting on a cell range through a list of CellFormatApplier objects, first
 * restoring the worksheet view state captured at construction. Begin applies the given style and
 * font, or the alternate format when there is no style, while End applies the primary format. Both
 * then focus the range's first cell, make the range the last selection and refresh the grid.
 */
using System.Collections;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class RangeStyleCommand : WorksheetViewState
{
	private CellRange range;

	private Style style;

	private GridFont font;

	private ArrayList appliers;

	private RangeStyleCommand(CellRange range, Style style, GridFont font, ArrayList appliers)
	{
		this.range = range;
		this.style = style;
		this.font = font;
		this.appliers = appliers;
		Capture(range.Worksheet.GridDesktop, range.Worksheet);
	}

	private RangeStyleCommand(CellRange range, ArrayList appliers)
	{
		this.range = range;
		this.appliers = appliers;
		Capture(range.Worksheet.GridDesktop, range.Worksheet);
	}

	/// <summary>
	/// Returns null instead of throwing when the range, its worksheet or the applier list is
	/// missing or empty, so callers must check the result.
	/// </summary>
	internal static RangeStyleCommand Create(CellRange range, Style style, GridFont font, ArrayList appliers)
	{
		if (range == null || range.Worksheet == null || appliers == null || appliers.Count == 0)
		{
			return null;
		}
		return new RangeStyleCommand(range, style, font, appliers);
	}

	/// <summary>
	/// Leaves style null, which sends Begin down the ApplyAlternateFormat branch; Create with a
	/// null style does the same.
	/// </summary>
	internal static RangeStyleCommand CreateUnstyled(CellRange range, ArrayList appliers)
	{
		if (range == null || range.Worksheet == null || appliers == null || appliers.Count == 0)
		{
			return null;
		}
		return new RangeStyleCommand(range, appliers);
	}

	internal sealed override void Begin()
	{
		Restore();
		if (style != null)
		{
			foreach (CellFormatApplier applier in appliers)
			{
				applier.ApplyFormatting(style, font);
			}
		}
		else
		{
			foreach (CellFormatApplier applier in appliers)
			{
				applier.ApplyAlternateFormat();
			}
		}
		range.Worksheet.SetFocusedCell(range.StartRow, range.StartColumn);
		range.Worksheet.ReplaceLastSelection(range);
		RefreshGrid();
	}

	internal sealed override void End()
	{
		Restore();
		foreach (CellFormatApplier applier in appliers)
		{
			applier.ApplyPrimaryFormat();
		}
		range.Worksheet.SetFocusedCell(range.StartRow, range.StartColumn);
		range.Worksheet.ReplaceLastSelection(range);
		RefreshGrid();
	}

	/// <summary>
	/// Only the same worksheet matches. -1 for both means the whole sheet, a -1 column asks about a
	/// row and a -1 row about a column, so row 5 with column -1 is true for rows 3 to 7; a specific
	/// cell gives false.
	/// </summary>
	internal sealed override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if (range.Worksheet != sheet)
		{
			return false;
		}
		if (row == -1 && column == -1)
		{
			return true;
		}
		if (column == -1)
		{
			if (range.ContainsRow(row))
			{
				return true;
			}
		}
		else if (row == -1 && range.ContainsColumn(column))
		{
			return true;
		}
		return false;
	}
}
