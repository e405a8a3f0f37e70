/*
 * Walks a workbook's worksheets in order and produces one table item per sheet at the cursor's
 * position.
 */
using Aspose.Cells;

internal sealed class WorksheetPageSource : SequenceCursor
{
    private readonly WorksheetCollection worksheets;

    internal WorksheetPageSource(Workbook workbook)
    {
        worksheets = workbook.Worksheets;
    }

    /// <summary>
    /// Stops once the position reaches the sheet count, so a workbook with no sheets yields
    /// nothing.
    /// </summary>
    protected override bool MoveNextCore()
    {
        return GetPosition() != worksheets.Count;
    }

    protected override DocumentTableRangeBase CreateItem(IRangeBounds bounds)
    {
        return new WorksheetTable(worksheets[GetPosition()], GetPosition(), bounds);
    }
}
