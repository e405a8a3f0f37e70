/*
 * Strategies for formatting a cell value, with None as 0, the default for an unset field.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridCellValueFormatStrategy
    {
        None = 0,
        CellStyle = 1,
        DisplayStyle = 2,
        DisplayString = 3,
    }
}
