/*
 * A fixed-size record carrying one 16-bit value written big-endian. The constructor sets the
 * record flags to 1047, GetDataLength returns 2 and GetFixedLength returns 6.
 */
using System.Runtime.CompilerServices;
using SelneNo;

[Configuration(FormatKind.Serializable)]
[Label]
internal sealed class ShortValueRecord : BinaryRecord
{
    [Serialized]
    private short value;

    [DefaultConstructor]
    public ShortValueRecord()
    {
        this.SetFlags(1047);
    }

    [SpecialName]
    public override int GetDataLength()
    {
        return 2;
    }

    [SpecialName]
    public override int GetFixedLength()
    {
        return 6;
    }

    public short GetValue()
    {
        return this.value;
    }

    public void SetValue(short newValue)
    {
        this.value = newValue;
    }

    protected override void WriteData(StreamContainer stream)
    {
        // For example, 0x1234 is written as 0x12 then 0x34.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.value));
    }
}
