/// <summary>
/// Binary record holding one byte. GetBodyLength reports 1 and WriteBody writes exactly that byte,
/// so the two must change together.
/// </summary>
[StringValueAttribute]
internal sealed class ByteRecord2 : BinaryRecord
{
    private byte value;

    public ByteRecord2()
    {
        Level = 1041;
    }

    public override int GetBodyLength()
    {
        return 1;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public byte GetValue()
    {
        return value;
    }

    public void SetValue(byte newValue)
    {
        value = newValue;
    }

    protected override void WriteBody(ZenviNor.StreamContainer stream)
    {
        stream.WriteByte(GetValue());
    }
}
