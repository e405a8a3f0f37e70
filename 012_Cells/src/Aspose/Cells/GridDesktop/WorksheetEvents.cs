/*
 * Worksheet notification kinds numbered 0 to 12: header clicks, hiding and unhiding, insertions,
 * deletions and row filtering.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum WorksheetEvents
    {
        RowHeaderClick = 0,
        RowHeaderDoubleClick = 1,
        ColumnHeaderClick = 2,
        ColumnHeaderDoubleClick = 3,
        ColumnsHide = 4,
        ColumnsUnHide = 5,
        RowsHide = 6,
        RowsUnHide = 7,
        RowInserted = 8,
        ColumnInserted = 9,
        RowFiltered = 10,
        RowDeleted = 11,
        ColumnDeleted = 12,
    }
}
