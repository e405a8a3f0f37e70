/// <summary>
/// Reads big-endian 32-bit fields from data starting at offset and passes offset + 8 to the base as
/// the end. Tag comes from the first word and Count from offset + 12. Size, Offset, Kind, Stride
/// and Checksum are all read from offset + 4.
/// </summary>
internal sealed class HeaderRecord2 : BlockBase
{
    public int Tag;

    public int Size;

    public int Offset;

    public Point3 Kind;

    public int Count;

    public int Stride;

    public int Checksum;

    protected internal HeaderRecord2(int id, byte[] data, int offset, int limit) : base(id, data, offset, offset + 8)
    {
        Tag = BinaryStructure.ReadBigEndianInt32(data, offset);
        Size = BinaryStructure.ReadBigEndianInt32(data, offset + sizeof(int));
        Offset = BinaryStructure.ReadBigEndianInt32(data, offset + sizeof(int));
        Kind = BinaryStructure.ReadPoint(data, offset + sizeof(int));
        Count = BinaryStructure.ReadBigEndianInt32(data, offset + 3 * sizeof(int));
        Stride = BinaryStructure.ReadBigEndianInt32(data, offset + sizeof(int));
        Checksum = BinaryStructure.ReadBigEndianInt32(data, offset + sizeof(int));
    }
}
