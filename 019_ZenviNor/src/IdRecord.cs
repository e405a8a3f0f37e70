/*
 * A record at level 1024 that carries a single short id, serialized big-endian.
 */
using System.Runtime.CompilerServices;
using ZenviNor;
[StringValue]
internal sealed class IdRecord : BinaryRecord
{
    private short id;
    public IdRecord()
    {
        Level = 1024;
    }

    [SpecialName]
    public override int GetBodyLength()
    {
        return 2;
    }

    [SpecialName]
    public override int GetFlags()
    {
        return 5;
    }

    public short GetId()
    {
        return id;
    }

    public void SetId(short value)
    {
        id = value;
    }

    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer container)
    {
        container.Write(BigEndianConverter.Int16ToBigEndianBytes(GetId()));
    }
}
