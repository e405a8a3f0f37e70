/*
 * Reads a FlaggedRecord page header, then reads Entries through RecordReader7 using that header,
 * and returns itself so calls can be chained.
 */
using System.IO;

internal sealed class HeaderedRecord : RecordBase6
{
	private FlaggedRecord page;

	public ColorTable2[] Entries;

	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	public HeaderedRecord Read(BinaryReader reader)
	{
		FlaggedRecord value = default(FlaggedRecord).ReadFrom(reader);
		SetPage(value);
		Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
