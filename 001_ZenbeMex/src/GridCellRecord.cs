/// <summary>
/// Record that reads, in this order, an unsigned 16-bit column, an unsigned 16-bit row, one signed
/// 16-bit value it discards and a signed 16-bit span. All values except the discarded one are
/// exposed through getters.
/// </summary>
internal sealed class GridCellRecord : RecordBase3
{
    private int span;

    private int row;

    private int column;

    public GridCellRecord()
    {
    }

    protected override void ReadFields()
    {
        SetColumn((int)eprf().ReadUInt16());
        SetRow((int)eprf().ReadUInt16());
        eprf().ReadInt16();
        SetSpan((int)eprf().ReadInt16());
    }

    public int Span()
    {
        return span;
    }

    private void SetSpan(int value)
    {
        span = value;
    }

    public int Row()
    {
        return row;
    }

    private void SetRow(int value)
    {
        row = value;
    }

    public int Column()
    {
        return column;
    }

    private void SetColumn(int value)
    {
        column = value;
    }
}
