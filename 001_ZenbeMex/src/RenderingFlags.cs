/// <summary>
/// Reads four bytes from a RecordReader5 in fixed order: first, second, third, then a flag that is
/// true only when the fourth byte is exactly 0x01, so 0x02 or 0xFF read as false. The setters are
/// private, so values stay fixed after construction.
/// </summary>
internal sealed class RenderingFlags
{
    private byte first;
    private byte second;
    private byte third;
    private bool flag;

    internal RenderingFlags(RecordReader5 reader)
    {
        SetFirst(reader.ReadUInt8());
        SetSecond(reader.ReadUInt8());
        SetThird(reader.ReadUInt8());
        SetFlag(reader.ReadUInt8() == 0x01);
    }

    internal byte GetFirst()
    {
        return first;
    }

    private void SetFirst(byte value)
    {
        first = value;
    }

    internal byte GetSecond()
    {
        return second;
    }

    private void SetSecond(byte value)
    {
        second = value;
    }

    internal byte GetThird()
    {
        return third;
    }

    private void SetThird(byte value)
    {
        third = value;
    }

    internal bool GetFlag()
    {
        return flag;
    }

    private void SetFlag(bool value)
    {
        flag = value;
    }
}
