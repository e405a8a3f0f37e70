using System;

/// <summary>
/// Contains an index of the cell, the number of column, the number of row
/// </summary>
internal sealed class GridCell
{
    internal GridCell(int index)
    {
        // Cells are laid out in rows of nine; index 20 gives row 2 and column 2.
        column = index % 9;
        this.index = index;
        row = index / 9;
    }

    internal int Column()
    {
        return column;
    }

    internal int Index()
    {
        return index;
    }

    internal int Row()
    {
        return row;
    }

    private readonly int column;
    private readonly int index;
    private readonly int row;
}
