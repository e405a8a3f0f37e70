/// <summary>
/// A record of kind 6 whose byte form is a zeroed array of length d() with byte 1 set to 6, so d()
/// must be at least 2.
/// </summary>
[Marker]
internal sealed class TagRecord2 : DataRecord
{
    public override RecordKind RecordType => (RecordKind)6;

    public TagRecord2()
    {
    }

    public TagRecord2(byte[] data)
    {
    }

    internal override byte[] ToBytes()
    {
        byte[] bytes = new byte[d()];
        bytes[1] = 6;
        return bytes;
    }
}
