using System;

/// <summary>
/// Immutable row and column pair, created through Of; values are stored without range checks.
/// </summary>
internal sealed class GridCell
{
    private readonly Int32 row;
    private readonly Int32 column;

    private GridCell(Int32 d, Int32 e)
    {
        row = d;
        column = e;
    }

    internal static GridCell Of(Int32 d, Int32 e)
    {
        return new GridCell(d, e);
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
