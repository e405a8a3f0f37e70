/// <summary>
/// Record over a byte buffer exposing four short values at indices 0 to 3 through the base
/// ReadShort and WriteShort. Each getter and setter pair uses the same index.
/// </summary>
[Label]
internal sealed class ShortQuadRecord : BufferedShortRecord
{
    public ShortQuadRecord(byte[] data)
        : base(data)
    {
    }

    public short GetValue0()
    {
        return ReadShort(0);
    }

    public void SetValue0(short value)
    {
        WriteShort(0, value);
    }

    public short GetValue1()
    {
        return ReadShort(1);
    }

    public void SetValue1(short value)
    {
        WriteShort(1, value);
    }

    public short GetValue2()
    {
        return ReadShort(2);
    }

    public void SetValue2(short value)
    {
        WriteShort(2, value);
    }

    public short GetValue3()
    {
        return ReadShort(3);
    }

    public void SetValue3(short value)
    {
        WriteShort(3, value);
    }
}
