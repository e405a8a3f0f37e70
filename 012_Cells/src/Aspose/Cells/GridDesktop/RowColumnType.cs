/*
 * Selects rows (0) or columns (1); Row is the zero default.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum RowColumnType
    {
        Row = 0,
        Column = 1,
    }
}
