/*
 * Records one column width change so it can be applied and reverted. Create returns null for a
 * null worksheet, a negative column or an unchanged width; otherwise the constructor captures the
 * grid and sheet state. Begin and End each restore that state, set the new or the old width, and
 * refresh the grid.
 */
using Aspose.Cells.GridDesktop;

internal sealed class ColumnWidthCommand : WorksheetViewState
{
	private Worksheet worksheet;

	private int columnIndex;

	private int oldWidth;

	private int newWidth;

	internal static ColumnWidthCommand Create(Worksheet worksheet, int columnIndex, int oldWidth, int newWidth)
	{
		if (worksheet == null || columnIndex < 0 || oldWidth == newWidth)
		{
			return null;
		}
		return new ColumnWidthCommand(worksheet, columnIndex, oldWidth, newWidth);
	}

	private ColumnWidthCommand(Worksheet worksheet, int columnIndex, int oldWidth, int newWidth)
	{
		this.worksheet = worksheet;
		this.columnIndex = columnIndex;
		this.oldWidth = oldWidth;
		this.newWidth = newWidth;
		this.Capture(worksheet.GridDesktop, worksheet);
	}

	internal override void Begin()
	{
		this.Restore();
		this.worksheet.Columns[this.columnIndex].Width = this.newWidth;
		this.RefreshGrid();
	}

	internal override void End()
	{
		this.Restore();
		this.worksheet.Columns[this.columnIndex].Width = this.oldWidth;
		this.RefreshGrid();
	}

	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if ((object)this.worksheet != (object)sheet)
		{
			return false;
		}
		// Only position (-1, -1) on the same worksheet is accepted; any specific row or column
		// returns false.
		if (row != -1 || column != -1)
		{
			return column == -1 && false;
		}
		return true;
	}
}
