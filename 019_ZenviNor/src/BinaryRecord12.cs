/*
 * Reads a record made of a FlaggedRecord page header, a revision number and a list of entries,
 * then picks the title and description out of those entries by key.
 */
using System.IO;

internal struct BinaryRecord12 : RecordBase6
{
    private FlaggedRecord page;

    public uint Revision;

    public uint Size;

    public string Title;

    public string Description;

    public ColorTable2[] Entries;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public BinaryRecord12 Read(BinaryReader reader)
    {
        // The page must be read first because ReadRecords uses it to read the entries. Read fills
        // this struct and returns a copy of it.
        SetPage(default(FlaggedRecord).ReadFrom(reader));
        Revision = reader.ReadUInt32();
        Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        Title = RecordReader7.FindValue(Entries, NameKey2.Title);
        Description = RecordReader7.FindValue(Entries, NameKey2.Description);
        return this;
    }
}
