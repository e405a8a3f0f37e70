/*
 * Adds or removes one grid comment at a stored row and column. Begin restores the captured view
 * state, adds the comment, focuses its cell and refreshes. End does the same but removes it.
 * TryBegin matches the command against a sheet plus row and column, with -1 meaning any.
 */
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class CellCommentCommand : WorksheetViewState
{
	private GridComment comment;

	/// <summary>
	/// The view state is captured at construction, so Begin and End both return to it.
	/// </summary>
	private CellCommentCommand(Worksheet sheet, GridComment comment)
	{
		this.comment = comment;
		Capture(sheet.GridDesktop, sheet);
	}

	internal static CellCommentCommand Create(Worksheet sheet, GridComment comment)
	{
		return new CellCommentCommand(sheet, comment);
	}

	internal override void Begin()
	{
		Restore();
		GetWorksheet().Comments.Add(comment.Row, comment.Column, comment.Text);
		GetWorksheet().SetFocusedCell(comment.Row, comment.Column);
		RefreshGrid();
	}

	internal override void End()
	{
		Restore();
		GetWorksheet().Comments.Remove(comment.Row, comment.Column);
		GetWorksheet().SetFocusedCell(comment.Row, comment.Column);
		RefreshGrid();
	}

	/// <summary>
	/// Both values -1 match any comment on the sheet. Column -1 matches on row, and row -1 matches
	/// on column. When both are given, the result is always false.
	/// </summary>
	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		if (GetWorksheet() != sheet)
		{
			return false;
		}
		if (row == -1 && column == -1)
		{
			return true;
		}
		if (column == -1)
		{
			if (comment.Row == row)
			{
				return true;
			}
		}
		else if (row == -1 && comment.Column == column)
		{
			return true;
		}
		return false;
	}
}
