/*
 * Reads one record from a BinaryReader as a fixed sequence of fields: a FlaggedRecord header,
 * nested structures each read through its own method on a fresh default instance, scalars in
 * declared order, and last a ColorTable2 array. The call order is the stream layout, so moving or
 * adding a read shifts every later field. ReadFrom returns a copy of the filled struct, which is
 * the only result when it is called on a temporary.
 */
using System.IO;

internal struct DataRecord
{
    private FlaggedRecord header;

    public SectionHeader descriptor;

    public uint checksum;

    public LayerEntry2 info;

    public byte flagA;

    public byte flagB;

    public ushort width;

    public ushort height;

    public short offset;

    public double minValue;

    public double maxValue;

    public Point3D5 payload;

    public uint startOffset;

    public uint endOffset;

    public ItemBlock trailer;

    public ColorTable2[] items;

    public FlaggedRecord GetHeader()
    {
        return header;
    }

    private void SetHeader(FlaggedRecord value)
    {
        header = value;
    }

    public DataRecord ReadFrom(BinaryReader reader)
    {
        FlaggedRecord flagged = default;
        SetHeader(flagged.ReadFrom(reader));
        SectionHeader section = default;
        descriptor = section.Read(reader);
        checksum = reader.ReadUInt32();
        LayerEntry2 layer = default;
        info = layer.Read(reader);
        flagA = reader.ReadByte();
        flagB = reader.ReadByte();
        width = reader.ReadUInt16();
        height = reader.ReadUInt16();
        offset = reader.ReadInt16();
        minValue = reader.ReadDouble();
        maxValue = reader.ReadDouble();
        Point3D5 point = default;
        payload = point.Read(reader);
        startOffset = reader.ReadUInt32();
        endOffset = reader.ReadUInt32();
        ItemBlock block = default;
        trailer = block.ReadItems(reader);
        // Uses the header read at the start of this method, so that read must stay ahead of this
        // call.
        items = RecordReader7.ReadRecords(reader, GetHeader(), false);
        return this;
    }
}
