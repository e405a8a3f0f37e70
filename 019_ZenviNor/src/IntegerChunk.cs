/*
 * Holds one int and writes it as exactly four big-endian bytes, matching the fixed body length of
 * 4. The constructor sets Level to 1037, and GetFlags reports 5.
 */
using System.Runtime.CompilerServices;
using ZenviNor;

[StringValue]
internal sealed class IntegerChunk : BinaryRecord
{
    private int value;

    [SpecialName]
    public override int GetBodyLength() => 4;

    [SpecialName]
    public override int GetFlags() => 5;

    public int GetValue() => this.value;

    public void SetValue(int value)
    {
        this.value = value;
    }

    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetValue()));
    }

    public IntegerChunk()
        : base()
    {
        this.Level = 1037;
    }
}
