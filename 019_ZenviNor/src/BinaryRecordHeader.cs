/// <summary>
/// Creates a record header that takes the header, isExtended and data fields of an existing
/// ColorTable2, then reads a fixed little-endian layout from bytes: two uint values, a Point3D4 and
/// a ulong offset.
/// </summary>
internal sealed class BinaryRecordHeader : ColorTable2 {
    public uint RecordType;
    public uint RecordSize;
    public Point3D4 Position;
    public ulong Offset;

    public
    BinaryRecordHeader(ColorTable2 source, byte[] bytes) {
        header = source.header;
        isExtended = source.isExtended;
        data = source.data;
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new
        System.IO.MemoryStream(bytes));
        // Values are read in field order from offset zero, so an array too short for a
        // BinaryReader read makes that read throw EndOfStreamException.
        RecordType = reader.ReadUInt32();
        RecordSize = reader.ReadUInt32();
        Point3D4 point = default(Point3D4);
        Position = point.ReadFrom(reader);
        Offset = reader.ReadUInt64();
    }
}
