/*
 * Callback contract deciding whether a value is acceptable for a cell of a worksheet.
 */
namespace Aspose.Cells.GridDesktop
{
    public interface ICustomValidation
    {
        bool Validate(Worksheet worksheet, int row, int col, object value);
    }
}
