/// <summary>
/// Reads one entry in field order: two 16-bit values, two 64-bit values, then a double. It returns
/// the filled struct by value.
/// </summary>
internal struct BigTiffValueEntry
{
    public ushort Tag;
    public ushort DataType;
    public ulong Count;
    public ulong Offset;
    public double Ratio;

    public BigTiffValueEntry ReadFrom(System.IO.BinaryReader reader)
    {
        Tag = reader.ReadUInt16();
        DataType = reader.ReadUInt16();
        Count = reader.ReadUInt64();
        Offset = reader.ReadUInt64();
        Ratio = reader.ReadDouble();
        return this;
    }
}
