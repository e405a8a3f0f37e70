/*
 * Applies a worksheet change for one item index. Begin and End each restore the view state
 * captured at construction, call the worksheet with the index and then refresh the grid.
 */
using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;
using Aspose.Cells.GridDesktop;

internal sealed class WorksheetHandler : WorksheetViewState
{
	private Worksheet worksheet;

	private int index;

	private WorksheetHandler(Worksheet sheet, int itemIndex)
	{
		this.worksheet = sheet;
		this.index = itemIndex;
		this.Capture(sheet.GridDesktop, sheet);
	}

	internal static WorksheetHandler Create(Worksheet sheet, int itemIndex)
	{
		// A null sheet or a negative index yields null instead of a handler.
		if (sheet != null && itemIndex >= 0)
		{
			return new WorksheetHandler(sheet, itemIndex);
		}
		return null;
	}

	internal override void Begin()
	{
		this.Restore();
		worksheet.ccwy(index, false);
		this.RefreshGrid();
	}

	internal override void End()
	{
		this.Restore();
		worksheet.ccxf(index, false);
		this.RefreshGrid();
	}

	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if (this.worksheet != sheet)
		{
			return false;
		}
		// Only the whole-sheet position on the same worksheet, with both row and column set to -1,
		// is accepted.
		if (row == -1 && column == -1)
		{
			return true;
		}
		return false;
	}
}
