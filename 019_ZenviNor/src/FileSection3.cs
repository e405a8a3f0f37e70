/*
 * Reads one section from a binary stream in a fixed order: a FlaggedRecord, a SectionHeader, an
 * entry count and flags, that many Point2D6 entries, and then ColorTable2 records whose reading
 * depends on the page record read first.
 */
using System.Collections.Generic;
using System.IO;

internal struct FileSection3 : IAbfkProvider, RecordBase6
{
  private FlaggedRecord page;
  private SectionHeader header;
  public uint EntryCount;
  public uint Flags;
  public Point2D6[] Entries;
  public ColorTable2[] Records;

  public FlaggedRecord GetPage() => this.page;

  private void SetPage(FlaggedRecord value) => this.page = value;

  public SectionHeader GetAbfk() => this.header;

  private void SetHeader(SectionHeader value) => this.header = value;

  public FileSection3 Read(BinaryReader reader)
  {
    FlaggedRecord pageReader = default(FlaggedRecord);
    FlaggedRecord readPage = pageReader.ReadFrom(reader);
    SectionHeader headerReader = default(SectionHeader);
    SectionHeader readHeader = headerReader.Read(reader);
    this.SetPage(readPage);
    this.SetHeader(readHeader);
    this.EntryCount = reader.ReadUInt32();
    this.Flags = reader.ReadUInt32();
    List<Point2D6> entries = new List<Point2D6>();
    // A long counter covers the full uint range of EntryCount; a count of zero reads no entries
    // and leaves Entries empty.
    for (long index = 0; index < (long) this.EntryCount; ++index)
    {
      Point2D6 entry = default(Point2D6);
      entries.Add(entry.ReadFrom(reader));
    }
    this.Entries = entries.ToArray();
    // This must run after SetPage, because the record reader is given the page read at the start.
    this.Records = RecordReader7.ReadRecords(reader, this.GetPage(), false);
    return this;
  }
}
