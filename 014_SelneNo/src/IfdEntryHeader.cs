/// <summary>
/// Holds a tag and a value type, read through ReadBigUInt16 then ReadBigInt16, and written back in
/// the same order as two 16-bit values.
/// </summary>
internal struct IfdEntryHeader
{
    internal ushort tag;
    internal short valueType;

    internal IfdEntryHeader(ushort tag, short valueType)
    {
        this.tag = tag;
        this.valueType = valueType;
    }

    internal IfdEntryHeader(BigEndianReader3 reader)
    {
        this.tag = reader.ReadBigUInt16();
        this.valueType = reader.ReadBigInt16();
    }

    internal void WriteTo(BinaryStreamWriter writer)
    {
        writer.WriteInt16(this.tag);
        writer.WriteInt16(this.valueType);
    }
}
