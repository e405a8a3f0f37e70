/*
 * Applies horizontal and vertical borders to one cell of a table.
 */
using ZenbeMex.Tables;

internal interface ITableBorderApplier
{
    void ApplyBorders(Table table, int rowIndex, int cellIndex, BorderInfo horizontal, BorderInfo vertical);
}
