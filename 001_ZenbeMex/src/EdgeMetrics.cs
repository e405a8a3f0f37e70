/// <summary>
/// Holds a start row, a start column and four unsigned edge values. Each is exposed as a pair of
/// overloaded methods rather than a property: the overload with no argument reads the field and the
/// one taking a value writes it. No validation or rule across fields is applied, and every field
/// starts at zero.
/// </summary>
internal sealed class EdgeMetrics
{
    private int startRow;
    private int startColumn;
    private uint leftEdge;
    private uint topEdge;
    private uint rightEdge;
    private uint bottomEdge;

    public EdgeMetrics()
    {
    }

    public int StartRow()
    {
        return startRow;
    }

    public void StartRow(int value)
    {
        startRow = value;
    }

    public int StartColumn()
    {
        return startColumn;
    }

    public void StartColumn(int value)
    {
        startColumn = value;
    }

    public uint LeftEdge()
    {
        return leftEdge;
    }

    public void LeftEdge(uint value)
    {
        leftEdge = value;
    }

    public uint TopEdge()
    {
        return topEdge;
    }

    public void TopEdge(uint value)
    {
        topEdge = value;
    }

    public uint RightEdge()
    {
        return rightEdge;
    }

    public void RightEdge(uint value)
    {
        rightEdge = value;
    }

    public uint BottomEdge()
    {
        return bottomEdge;
    }

    public void BottomEdge(uint value)
    {
        bottomEdge = value;
    }
}
