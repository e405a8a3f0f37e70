/*
 * Paste modes numbered 0 to 12; All is 0, so an unset value means All rather than Default.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridPasteType
    {
        All = 0,
        Default = 1,
        AllExceptBorders = 2,
        DefaultExceptBorders = 3,
        ColumnWidths = 4,
        RowHeights = 5,
        Comments = 6,
        Formats = 7,
        Formulas = 8,
        FormulasAndNumberFormats = 9,
        Validation = 10,
        Values = 11,
        ValuesAndNumberFormats = 12,
    }
}
