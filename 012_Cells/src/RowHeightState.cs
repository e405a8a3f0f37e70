/*
 * Represents a row-height change on one worksheet. It keeps the affected rows, their previous
 * heights and the new height. Begin applies the new height and End puts back the old heights, each
 * after Restore and followed by a grid refresh.
 */
using System.Collections;
using Aspose.Cells.GridDesktop;

internal sealed class RowHeightState : WorksheetViewState
{
	private Worksheet worksheet;

	private ArrayList rowIndexes;

	private ArrayList oldHeights;

	private int newHeight;

	private RowHeightState(Worksheet sheet, ArrayList rows, ArrayList heights, int height)
	{
		worksheet = sheet;
		rowIndexes = rows;
		oldHeights = heights;
		newHeight = height;
		Capture(sheet.GridDesktop, sheet);
	}

	internal static RowHeightState Create(Worksheet sheet, ArrayList rows, ArrayList heights, int height)
	{
		// Returns null when there is no sheet or no rows, so callers must check for null; rows
		// itself must not be null.
		if (sheet != null && rows.Count > 0)
		{
			return new RowHeightState(sheet, rows, heights, height);
		}
		return null;
	}

	internal override void Begin()
	{
		Restore();
		for (int i = 0; i < rowIndexes.Count; i++)
		{
			worksheet.Rows[(int)rowIndexes[i]].Height = newHeight;
		}
		RefreshGrid();
	}

	internal override void End()
	{
		Restore();
		for (int i = 0; i < rowIndexes.Count; i++)
		{
			// oldHeights is read by the same index as rowIndexes, so it must hold at least as many
			// heights, in the same order.
			worksheet.Rows[(int)rowIndexes[i]].Height = (int)oldHeights[i];
		}
		RefreshGrid();
	}

	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if (worksheet != sheet)
		{
			return false;
		}
		// Only the whole-sheet position (-1, -1) on the same sheet is accepted.
		if (row == -1 && column == -1)
		{
			return true;
		}
		return false;
	}
}
