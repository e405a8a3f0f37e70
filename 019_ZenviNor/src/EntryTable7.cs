/*
 * Reads a FlaggedRecord page and then the ColorTable2 entries, which RecordReader7 reads using
 * that page, so the page must be read first.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class EntryTable7 : RecordBase6
{
	private FlaggedRecord page;

	public ColorTable2[] Entries;

	[SpecialName]
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	public EntryTable7 Read(BinaryReader reader)
	{
		SetPage(new FlaggedRecord().ReadFrom(reader));
		Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
