/*
 * Records one grouping or ungrouping of a row or column range on a worksheet so that it can be
 * replayed or reversed. Begin repeats the recorded action and End performs its inverse. Each first
 * restores the view state captured at construction and refreshes the grid afterwards.
 */
using Aspose.Cells.GridDesktop;

internal sealed class RowColumnGroupCommand : WorksheetViewState
{
	private Worksheet targetSheet;

	private bool isRows;

	private bool isGroup;

	private int firstIndex;

	private int lastIndex;

	private bool isHidden;

	private RowColumnGroupCommand(Worksheet sheet, bool rows, bool group, int first, int last, bool hidden)
	{
		targetSheet = sheet;
		isRows = rows;
		isGroup = group;
		firstIndex = first;
		lastIndex = last;
		isHidden = hidden;
		// View state is captured when the command is created, and Restore later returns to it.
		Capture(sheet.GridDesktop, sheet);
	}

	internal static RowColumnGroupCommand Create(Worksheet sheet, bool rows, bool group, int first, int last, bool hidden)
	{
		// A null sheet yields null instead of throwing.
		if (sheet != null)
		{
			return new RowColumnGroupCommand(sheet, rows, group, first, last, hidden);
		}
		return null;
	}

	internal override void Begin()
	{
		Restore();
		if (isRows)
		{
			if (isGroup)
			{
				targetSheet.GroupRows(firstIndex, lastIndex, isHidden, bUpdateOutline: false);
			}
			else
			{
				targetSheet.UngroupRows(firstIndex, lastIndex, bUpdateOutline: false);
			}
		}
		else if (isGroup)
		{
			targetSheet.GroupColumns(firstIndex, lastIndex, isHidden, bUpdateOutline: false);
		}
		else
		{
			targetSheet.UngroupColumns(firstIndex, lastIndex, bUpdateOutline: false);
		}
		RefreshGrid();
	}

	internal override void End()
	{
		Restore();
		if (isRows)
		{
			if (isGroup)
			{
				targetSheet.UngroupRows(firstIndex, lastIndex, bUpdateOutline: false);
			}
			else
			{
				// Reversing an ungroup regroups the range with the recorded hidden flag.
				targetSheet.GroupRows(firstIndex, lastIndex, isHidden, bUpdateOutline: false);
			}
		}
		else if (isGroup)
		{
			targetSheet.UngroupColumns(firstIndex, lastIndex, bUpdateOutline: false);
		}
		else
		{
			targetSheet.GroupColumns(firstIndex, lastIndex, isHidden, bUpdateOutline: false);
		}
		RefreshGrid();
	}

	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if (targetSheet != sheet)
		{
			return false;
		}
		// Only a whole-sheet position of -1, -1 on the same sheet matches.
		if (row == -1 && column == -1)
		{
			return true;
		}
		return false;
	}
}
