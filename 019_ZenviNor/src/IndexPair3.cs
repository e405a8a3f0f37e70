/// <summary>
/// Holds a row index and a column index as two mutable fields.
/// </summary>
internal struct IndexPair3
{
    internal IndexPair3(
        int row,
        int column)
    {
        Row = row;
        Column = column;
    }

    internal int Row;

    internal int Column;
}
