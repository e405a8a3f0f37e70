/*
 * Represents a binary record at level 1049 whose body is one integer, written in big-endian byte
 * order.
 */
using ZenviNor;

[StringValue]
internal sealed class IntegerRecord3 : BinaryRecord
{
    private int value;

    public IntegerRecord3()
    {
        Level = 1049;
    }

    public override int GetBodyLength()
    {
        // This must match the four bytes that Int32ToBigEndianBytes produces in the body writer
        // below.
        return 4;
    }

    public override int GetFlags()
    {
        return 6;
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetValue()));
    }
}
