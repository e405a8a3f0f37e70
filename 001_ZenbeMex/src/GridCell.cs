/*
 * Immutable row and column pair; instances come only from Of because the constructor is private.
 */
using System;

internal sealed class GridCell
{
    private readonly Int32 row;
    private readonly Int32 column;

    private GridCell(Int32 rowIndex, Int32 columnIndex)
    {
        row = rowIndex;
        column = columnIndex;
    }

    internal static GridCell Of(Int32 rowIndex, Int32 columnIndex)
    {
        return new GridCell(rowIndex, columnIndex);
    }

    internal Int32 GetRow()
    {
        return this.row;
    }

    internal Int32 GetColumn()
    {
        return this.column;
    }
}
