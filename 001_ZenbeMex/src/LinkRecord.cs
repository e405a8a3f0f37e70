/// <summary>
/// A binary link record with four fields, stored as two 16-bit and two 32-bit values. The reading
/// constructor and Serialize use the same order: column, offset, row, length. The reference field
/// is not part of this binary form.
/// </summary>
internal sealed class LinkRecord : ISerializable2
{
    internal short column;
    internal uint offset;
    internal short row;
    internal uint length;
    internal ReferenceInfo reference;
    internal LinkRecord()
    {
    }
    internal LinkRecord(System.IO.BinaryReader d)
    {
        column = d.ReadInt16();
        offset = d.ReadUInt32();
        row = d.ReadInt16();
        length = d.ReadUInt32();
    }
    void ISerializable2.Serialize(System.IO.BinaryWriter d)
    {
        d.Write(column);
        d.Write(offset);
        d.Write(row);
        d.Write(length);
    }
}
