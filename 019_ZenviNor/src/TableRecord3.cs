/*
 * Reads a table record in a fixed order: a FlaggedRecord page, a SectionHeader, a uint offset and
 * length, then entries read with that page.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal struct TableRecord3 : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;

	private SectionHeader header;

	public uint DataOffset;

	public uint DataLength;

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

	[SpecialName]
	public SectionHeader GetAbfk()
	{
		return header;
	}

	private void SetHeader(SectionHeader value)
	{
		header = value;
	}

	public TableRecord3 Read(BinaryReader reader)
	{
		SetPage(new FlaggedRecord().ReadFrom(reader));
		SetHeader(new SectionHeader().Read(reader));
		DataOffset = reader.ReadUInt32();
		DataLength = reader.ReadUInt32();
		// Bit 11 of the header's cpdb() value sets the flag passed to ReadRecords. Read changes
		// this struct and returns a copy of it.
		Entries = RecordReader7.ReadRecords(reader, GetPage(), GetAbfk().header.cpdb().GetBit11() == 1);
		return this;
	}
}
