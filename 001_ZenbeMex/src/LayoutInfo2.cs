/// <summary>
/// Mutable holder of grid figures. The constructor takes columns before rows and sets only those
/// two, leaving Depth, Span and Offset at zero and Indices null; ToString joins five counts between
/// table strings.
/// </summary>
internal sealed class LayoutInfo2
{
    public int Rows;
    public int Columns;
    public int Depth;
    public int Span;
    public int[] Indices;
    public int Offset;

    public LayoutInfo2(int columns, int rows)
    {
        Columns = columns;
        Rows = rows;
    }

    public override string ToString()
    {
        return StringTable.GetString(1247542133) + Rows.ToString()
            + StringTable.GetString(1247542119) + Columns.ToString()
            + StringTable.GetString(1247542098) + Depth.ToString()
            + StringTable.GetString(1247419573) + Span.ToString()
            + StringTable.GetString(1247542093) + Offset.ToString()
            + StringTable.GetString(1247418538);
    }
}
