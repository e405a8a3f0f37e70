/*
 * Binary record read in stream order: a FlaggedRecord, then a SectionHeader, then segments that
 * RecordReader7 reads using that first record. Because this is a struct, the copy ReadFrom returns
 * carries the results.
 */
using System.IO;

internal struct Package : RecordBase6
{
    private FlaggedRecord page;
    public SectionHeader Header;
    public ColorTable2[] Segments;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public Package ReadFrom(BinaryReader reader)
    {
        SetPage(new FlaggedRecord().ReadFrom(reader));
        Header = new SectionHeader().Read(reader);
        Segments = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
