/*
 * Inserts or removes one worksheet column at a fixed index, restoring captured view state and
 * refreshing the grid after each change. Create validates the arguments, Begin and End are the two
 * opposite edits, and TryBegin accepts only a whole-sheet request on the same worksheet instance.
 */
using System.Collections;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class ColumnFormatter : WorksheetViewState
{
	private Worksheet worksheet;

	private int columnIndex;

	private ArrayList rowData;

	private ArrayList styleData;

	private ArrayList fontData;

	private ArrayList controlData;

	private GridColumn column;

	private Style columnStyle;

	private GridFont columnFont;

	internal ArrayList CellBuffer;

	private ColumnFormatter(Worksheet sheet, int index, GridColumn gridColumn)
	{
		Capture(sheet.GridDesktop, sheet);
		worksheet = sheet;
		columnIndex = index;
		column = gridColumn;
	}

	/// <summary>
	/// Returns null rather than throwing when the sheet is null or the index is negative, so
	/// callers must check the result.
	/// </summary>
	internal static ColumnFormatter Create(Worksheet sheet, int index, GridColumn gridColumn)
	{
		if (sheet == null)
		{
			return null;
		}
		if (index < 0)
		{
			return null;
		}
		return new ColumnFormatter(sheet, index, gridColumn);
	}

	internal override void Begin()
	{
		Restore();
		// Begin inserts at columnIndex and End removes at the same index, so each call undoes the
		// other.
		worksheet.InsertColumnAt(columnIndex, false);
		RefreshGrid();
	}

	internal override void End()
	{
		Restore();
		worksheet.RemoveColumnAt(columnIndex, false);
		RefreshGrid();
	}

	/// <summary>
	/// Matches only on the identical worksheet object, and only when both row and column are -1;
	/// any real cell position is rejected.
	/// </summary>
	internal override bool TryBegin(Worksheet sheet, int rowIndex, int colIndex)
	{
		if (!ReferenceEquals(worksheet, sheet))
		{
			return false;
		}
		return rowIndex == -1 && colIndex == -1;
	}
}
