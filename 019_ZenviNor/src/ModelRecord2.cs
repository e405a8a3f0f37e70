/*
 * Struct that reads one model record from a BinaryReader in a fixed field order: a flagged page
 * record, a section header, a run of scalar fields, three packed flag words, version numbers and a
 * point, then three counted arrays and a list of child records. Because it is a struct, ReadFrom
 * fills the instance it is called on and returns a copy, which is why callers write
 * default(ModelRecord2).ReadFrom(reader).
 */
using System;
using System.IO;

internal struct ModelRecord2 : RecordBase6
{
    private FlaggedRecord page;

    public SectionHeader Envelope;

    public double MinValue;

    public double MaxValue;

    public uint Flags;

    public ushort ItemCount;

    public byte Tag;

    public byte NodeCount;

    public byte Reserved1;

    public byte PatchCount;

    public ushort Reserved2;

    public uint SectionOffset;

    public uint SectionLength;

    public uint DataOffset;

    public uint DataLength;

    public uint Checksum;

    public double Weight;

    private PackedFlags11 packedFlags1;

    private PackedFlags11 packedFlags2;

    private PackedFlags11 packedFlags3;

    public uint Version;

    public uint Revision;

    public uint Build;

    public Point3D4 Metadata;

    public RecordData3[] Nodes;

    public Item[] Items;

    public BoundsRecord[] Patches;

    public ColorTable2[] Children;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    /// <summary>
    /// The field order here is the stream layout; swapping two reads shifts every later value.
    /// </summary>
    public ModelRecord2 ReadFrom(BinaryReader reader)
    {
        FlaggedRecord flaggedRecord = default(FlaggedRecord).ReadFrom(reader);
        SetPage(flaggedRecord);
        SectionHeader header = default(SectionHeader).Read(reader);
        Envelope = header;
        // From here through Weight the scalars take 56 bytes under BinaryReader's little-endian
        // encoding.
        MinValue = reader.ReadDouble();
        MaxValue = reader.ReadDouble();
        Flags = reader.ReadUInt32();
        ItemCount = reader.ReadUInt16();
        Tag = reader.ReadByte();
        NodeCount = reader.ReadByte();
        Reserved1 = reader.ReadByte();
        PatchCount = reader.ReadByte();
        Reserved2 = reader.ReadUInt16();
        SectionOffset = reader.ReadUInt32();
        SectionLength = reader.ReadUInt32();
        DataOffset = reader.ReadUInt32();
        DataLength = reader.ReadUInt32();
        Checksum = reader.ReadUInt32();
        Weight = reader.ReadDouble();
        PackedFlags11 packed = default(PackedFlags11).Read(reader);
        packedFlags1 = packed;
        packed = default(PackedFlags11).Read(reader);
        packedFlags2 = packed;
        packed = default(PackedFlags11).Read(reader);
        packedFlags3 = packed;
        Version = reader.ReadUInt32();
        Revision = reader.ReadUInt32();
        Build = reader.ReadUInt32();
        Point3D4 point = default(Point3D4).ReadFrom(reader);
        Metadata = point;
        // The counts read earlier size the arrays. NodeCount and PatchCount are bytes, so each
        // allows at most 255 entries, and ItemCount allows at most 65535; a count of zero gives an
        // empty array.
        Nodes = new RecordData3[(int)NodeCount];
        for (int i = 0; i < NodeCount; i++)
        {
            Nodes[i] = default(RecordData3).ReadFrom(reader);
        }

        Items = new Item[(int)ItemCount];
        for (int i = 0; i < ItemCount; i++)
        {
            Items[i] = default(Item).Read(reader);
        }

        Patches = new BoundsRecord[(int)PatchCount];
        for (int i = 0; i < PatchCount; i++)
        {
            Patches[i] = default(BoundsRecord).Read(reader);
        }

        // The page record read first is passed on, so it must be set before this call.
        Children = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
