/*
 * Reads one resource table entry from a BinaryReader in a fixed order. First come a page record
 * and a section header, then item count and flags as UInt32s. Next come itemCount point records,
 * then payload records read by RecordReader7 with the page record. Read fills the struct it is
 * called on and returns a copy of it.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>An entry of a resource table with its records and payloads.</summary>
internal struct ResourceTableEntry : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader header;
    public uint itemCount;
    public uint flags;
    public Point3D5[] records;
    public ColorTable2[] payloads;

    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    public SectionHeader GetAbfk()
    {
        return this.header;
    }

    private void SetAbfk(SectionHeader value)
    {
        this.header = value;
    }

    public ResourceTableEntry Read(BinaryReader reader)
    {
        FlaggedRecord pageRecord = default(FlaggedRecord);
        this.SetPage(pageRecord.ReadFrom(reader));
        SectionHeader sectionHeader = default(SectionHeader);
        this.SetAbfk(sectionHeader.Read(reader));
        this.itemCount = reader.ReadUInt32();
        this.flags = reader.ReadUInt32();
        List<Point3D5> recordList = new List<Point3D5>();
        // An itemCount of 0 leaves records as an empty array.
        for (int i = 0; i < this.itemCount; i++)
        {
            Point3D5 record = default(Point3D5);
            recordList.Add(record.Read(reader));
        }

        this.records = recordList.ToArray();

        // Payloads follow the records in the stream, so they are read only after all records.
        this.payloads = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        return this;
    }
}
