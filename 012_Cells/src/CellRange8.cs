/*
 * Holds a rectangle of cells as a start row and column plus an end row and column. It orders
 * rectangles by their start cell only and writes all four values as text.
 */
using System;
using System.Diagnostics;
using System.Text;

internal struct CellRange8 : IComparable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Row;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Column;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int RowEnd;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int ColumnEnd;

    /// <summary>
    /// This start-only form sets the end row and column to zero rather than copying the start, so
    /// ToString of (3, 5) gives "3,5 0,0".
    /// </summary>
    public CellRange8(int row, int column)
    {
        Row = row;
        Column = column;
        RowEnd = 0;
        ColumnEnd = 0;
    }

    public CellRange8(int row, int column, int rowEnd, int columnEnd)
    {
        Row = row;
        Column = column;
        RowEnd = rowEnd;
        ColumnEnd = columnEnd;
    }

    /// <summary>
    /// Compares the row first and the column second. RowEnd and ColumnEnd are ignored, so two
    /// rectangles with the same start compare equal. An argument that is not a boxed CellRange8
    /// fails the cast.
    /// </summary>
    public int CompareTo(object obj)
    {
        CellRange8 other = (CellRange8)obj;
        if (Row > other.Row)
            return 1;
        if (Row < other.Row)
            return -1;
        if (Column > other.Column)
            return 1;
        if (Column < other.Column)
            return -1;
        return 0;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();

        builder.Append(Row);
        builder.Append(',');
        builder.Append(Column);
        builder.Append(' ');
        builder.Append(RowEnd);
        builder.Append(',');
        builder.Append(ColumnEnd);

        return builder.ToString();
    }
}
