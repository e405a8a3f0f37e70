/*
 * Holds two frozen-pane counts for one worksheet and applies either one to its rows or to its
 * columns. Begin applies oldPixelWidth and End applies oldScaleWidth, and each then refreshes the
 * grid. Create returns null when there is no sheet.
 */
using Aspose.Cells.GridDesktop;

internal sealed class WorksheetRangeVisibility : WorksheetViewState
{
    private Worksheet sheet;
    private bool isInnerWidth;
    private int oldScaleWidth;
    private int oldPixelWidth;

    private WorksheetRangeVisibility(Worksheet sheet, bool isInnerWidth, int oldScaleWidth, int oldPixelWidth)
    {
        this.sheet = sheet;
        this.isInnerWidth = isInnerWidth;
        this.oldScaleWidth = oldScaleWidth;
        this.oldPixelWidth = oldPixelWidth;
        // Capture reads the sheet's GridDesktop, so the sheet must be non-null here, which Create
        // ensures.
        Capture(sheet.GridDesktop, sheet);
    }

    internal static WorksheetRangeVisibility Create(Worksheet sheet, bool isInnerWidth, int oldScaleWidth, int oldPixelWidth)
    {
        if (sheet != null)
        {
            return new WorksheetRangeVisibility(sheet, isInnerWidth, oldScaleWidth, oldPixelWidth);
        }
        return null;
    }

    internal override void Begin()
    {
        // A true isInnerWidth targets frozen rows and false targets frozen columns, and End uses
        // the same choice.
        if (isInnerWidth)
        {
            sheet.SetFrozenRows(oldPixelWidth, false);
        }
        else
        {
            sheet.SetFrozenColumns(oldPixelWidth, false);
        }
        RefreshGrid();
    }

    internal override void End()
    {
        if (isInnerWidth)
        {
            sheet.SetFrozenRows(oldScaleWidth, false);
        }
        else
        {
            sheet.SetFrozenColumns(oldScaleWidth, false);
        }
        RefreshGrid();
    }

    internal override bool TryBegin(Worksheet sheet, int column, int row)
    {
        // Casting to object forces a reference comparison, so only the exact sheet instance given
        // at creation matches.
        if ((object)this.sheet != (object)sheet)
        {
            return false;
        }
        // Even for that sheet it returns true only when column and row are both -1; any other
        // position returns false.
        if (column == -1 && row == -1)
        {
            return true;
        }
        return false;
    }
}
