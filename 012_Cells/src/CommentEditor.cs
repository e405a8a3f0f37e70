/*
 * Records one change to a grid comment's note so it can be applied in either direction. Begin puts
 * the old text back and End puts the new text in. Each first restores the captured view state,
 * then refocuses the comment's cell and redraws the grid.
 */
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class CommentEditor : WorksheetViewState
{
	private GridComment comment;

	private string newNote;

	private string oldNote;

	private bool noteFlag;

	private CommentEditor(Worksheet worksheet, GridComment gridComment, string oldText, string newText, bool flag)
	{
		Init(worksheet, gridComment, oldText, newText, flag);
	}

	private void Init(Worksheet worksheet, GridComment gridComment, string oldText, string newText, bool flag)
	{
		comment = gridComment;
		oldNote = oldText;
		newNote = newText;
		noteFlag = flag;
		Capture(worksheet.GridDesktop, worksheet);
	}

	/// <summary>
	/// Returns null when the text is unchanged, so no record is made for an edit that changes
	/// nothing.
	/// </summary>
	internal static CommentEditor Create(Worksheet worksheet, GridComment gridComment, string oldText, string newText, bool flag)
	{
		if (newText != oldText)
		{
			return new CommentEditor(worksheet, gridComment, oldText, newText, flag);
		}
		return null;
	}

	internal override void Begin()
	{
		Restore();
		comment.SetNote(oldNote, false, noteFlag);
		GetWorksheet().SetFocusedCell(comment.Row, comment.Column);
		RefreshGrid();
	}

	internal override void End()
	{
		Restore();
		comment.SetNote(newNote, false, noteFlag);
		GetWorksheet().SetFocusedCell(comment.Row, comment.Column);
		RefreshGrid();
	}

	/// <summary>
	/// Matches only this worksheet, with -1 as a wildcard. (-1,-1) matches, a row with column -1
	/// must equal the comment's row, and a column with row -1 must equal its column. A concrete row
	/// and column together never match.
	/// </summary>
	internal override bool TryBegin(Worksheet worksheet, int row, int column)
	{
		if (GetWorksheet() != worksheet)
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
