/*
 * Reads a page record in fixed order: flagged header, section header, data offset, record count,
 * then the entries, which RecordReader7 parses using the header just read. Read fills this struct
 * and returns a copy of it.
 */
using System.IO;

internal struct PageRecord : RecordBase6
{
    private FlaggedRecord page;
    public SectionHeader extendedInfo;
    public uint dataOffset;
    public uint recordCount;
    public ColorTable2[] entries;
    public FlaggedRecord GetPage()
    {
        return page;
    }
    private void SetPage(FlaggedRecord a)
    {
        page = a;
    }
    public PageRecord Read(BinaryReader a)
    {
        this.SetPage(new FlaggedRecord().ReadFrom(a));
        extendedInfo = new SectionHeader().Read(a);
        dataOffset = a.ReadUInt32();
        recordCount = a.ReadUInt32();
        entries = RecordReader7.ReadRecords(a, GetPage(), false);
        return this;
    }
}
