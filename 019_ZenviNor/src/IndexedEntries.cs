/*
 * Reads a page record and an entry count, then passes the page record to RecordReader7 to read the
 * entries. EntryCount is kept as read and is not passed on. ReadFrom fills and returns this same
 * instance.
 */
using System.IO;

internal sealed class IndexedEntries : RecordBase6
{
	private FlaggedRecord page;

    public uint EntryCount;

    public ColorTable2[] Entries;

	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

    public IndexedEntries ReadFrom(BinaryReader reader)
    {
        SetPage(default(FlaggedRecord).ReadFrom(reader));
        EntryCount = reader.ReadUInt32();
        Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
