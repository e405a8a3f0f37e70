/*
 * Represents inserting one comment at a fixed row and column, with a captured worksheet view.
 * Begin removes the comment and End adds it back with its stored text. Both first call Restore to
 * reapply the state taken by Capture, then focus the comment's cell and refresh the grid. TryBegin
 * reports whether a change to a worksheet, row or column concerns this comment.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal sealed class CommentInsertAction : WorksheetViewState
{
    private Aspose.Cells.GridDesktop.Data.GridComment comment;

    private CommentInsertAction(Aspose.Cells.GridDesktop.Worksheet worksheet, Aspose.Cells.GridDesktop.Data.GridComment comment)
    {
        this.comment = comment;
        // Capture must run here, at construction, because Begin and End both call Restore and
        // depend on this recorded state.
        this.Capture(worksheet.GridDesktop, worksheet);
    }

    internal static CommentInsertAction Create(Aspose.Cells.GridDesktop.Worksheet worksheet, Aspose.Cells.GridDesktop.Data.GridComment comment)
    {
        return new CommentInsertAction(worksheet, comment);
    }

    internal override void Begin()
    {
        this.Restore();
        this.GetWorksheet().Comments.Remove(this.comment.Row, this.comment.Column);
        this.GetWorksheet().SetFocusedCell(this.comment.Row, this.comment.Column);
        this.RefreshGrid();
    }

    internal override void End()
    {
        this.Restore();
        // Only the row, column and text are passed, so other properties of the stored comment are
        // not carried into the re-added one.
        this.GetWorksheet().Comments.Add(this.comment.Row, this.comment.Column, this.comment.Text);
        this.GetWorksheet().SetFocusedCell(this.comment.Row, this.comment.Column);
        this.RefreshGrid();
    }

    /// <summary>
    /// Row and column both set to -1 match any position on the same worksheet. A column of -1
    /// matches the comment's whole row, and a row of -1 matches its whole column. For example, (5,
    /// -1) matches a comment at row 5 in any column, while a specific row and column pair never
    /// matches. A different worksheet always returns false.
    /// </summary>
    internal override bool TryBegin(Aspose.Cells.GridDesktop.Worksheet worksheet, int row, int column)
    {
        if (this.GetWorksheet() != worksheet)
        {
            return false;
        }
        if (row == -1 && column == -1)
        {
            return true;
        }
        bool flag = column == -1;
        if (flag)
        {
            if (this.comment.Row == row)
            {
                return true;
            }
        }
        else
        {
            if (row == -1 && this.comment.Column == column)
            {
                return true;
            }
        }
        return false;
    }
}
