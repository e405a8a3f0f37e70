/*
 * Reads one section from a binary reader in a fixed order: the flagged page record, the section
 * header, the segment count, the flags, one Point3D5 per segment, and then the records. As a
 * struct, Read fills this copy and returns it, so callers must use the returned value.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal struct FileSection : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader header;
    public uint SegmentCount;
    public uint Flags;
    public Point3D5[] Entries;
    public ColorTable2[] Records;

    [SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    [SpecialName]
    public SectionHeader GetAbfk()
    {
        return header;
    }

    private void SetAbfk(SectionHeader value)
    {
        header = value;
    }

    public FileSection Read(BinaryReader reader)
    {
        FlaggedRecord flaggedRecord = default(FlaggedRecord);
        SetPage(flaggedRecord.ReadFrom(reader));
        SectionHeader sectionHeader = default(SectionHeader);
        SetAbfk(sectionHeader.Read(reader));
        SegmentCount = reader.ReadUInt32();
        Flags = reader.ReadUInt32();
        Stream baseStream = reader.BaseStream;
        // The count must fit an int before the cast below; on seekable streams it is also checked
        // against the remaining bytes, so 20 segments with 10 bytes left throws.
        if (SegmentCount > int.MaxValue
            || (baseStream.CanSeek && SegmentCount > baseStream.Length - baseStream.Position))
        {
            throw new InvalidDataException("Segment count exceeds the available section data.");
        }
        Entries = new Point3D5[(int)SegmentCount];
        for (int i = 0; i < SegmentCount; i++)
        {
            Point3D5 entry = default(Point3D5);
            Entries[i] = entry.Read(reader);
        }
        // The page must already be set, because the record reader is driven by the page read
        // first.
        Records = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
