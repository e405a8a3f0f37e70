/*
 * Reads one binary section record in stream order: a flagged page record, a section header, a
 * 32-bit entry count and flags, that many points, then colour tables. ReadFrom fills the struct in
 * place and returns a copy of it.
 */
using System.Collections.Generic;
using System.IO;

internal struct ModelSection : IAbfkProvider, RecordBase6
{
    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() => this.page;

    private void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SectionHeader GetAbfk() => this.header;

    private void SetHeader(SectionHeader value)
    {
        this.header = value;
    }

    public ModelSection ReadFrom(BinaryReader r)
    {
        FlaggedRecord pageRecord = default(FlaggedRecord);
        this.SetPage(pageRecord.ReadFrom(r));
        SectionHeader sectionHeader = default(SectionHeader);
        this.SetHeader(sectionHeader.Read(r));
        this.EntryCount = r.ReadUInt32();
        this.Flags = r.ReadUInt32();
        // Compares the count with the bytes left, as if each point needed at least one; e.g. count
        // 200 with 100 bytes left throws before any point is read. Non-seekable streams skip the
        // check.
        if (r.BaseStream.CanSeek && this.EntryCount > r.BaseStream.Length - r.BaseStream.Position)
            throw new InvalidDataException("Entry count exceeds the remaining stream length.");
        List<Point2D6> points = new List<Point2D6>();
        for (uint i = 0; i < this.EntryCount; i++)
        {
            Point2D6 point = default(Point2D6);
            points.Add(point.ReadFrom(r));
        }
        this.Points = points.ToArray();
        this.ColorTables = RecordReader7.ReadRecords(r, this.GetPage(), false);
        return this;
    }
    private FlaggedRecord page;
    private SectionHeader header;
    public uint EntryCount;
    public uint Flags;
    public Point2D6[] Points;
    public ColorTable2[] ColorTables;
}
