/*
 * Reads a directory entry from a little-endian BinaryReader in a fixed order: page record, section
 * header, offset, size, flags, three reserved shorts, then child records. Read returns the struct
 * by value, so callers use the returned copy.
 */
using System.IO;

internal struct DirectoryEntry : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;

	private SectionHeader header;

	public uint Offset;

	public uint Size;

	public ushort Flags;

	public ushort[] Reserved;

	public ColorTable2[] Children;

	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	public SectionHeader GetAbfk()
	{
		return header;
	}

	private void SetAbfk(SectionHeader value)
	{
		header = value;
	}

	public DirectoryEntry Read(BinaryReader reader)
	{
		SetPage(new FlaggedRecord().ReadFrom(reader));
		SetAbfk(new SectionHeader().Read(reader));
		Offset = reader.ReadUInt32();
		Size = reader.ReadUInt32();
		Flags = reader.ReadUInt16();
		Reserved = new ushort[3];
		for (int i = 0; i < 3; i++)
		{
			Reserved[i] = reader.ReadUInt16();
		}
		// The child records come last, and the page record read first is passed to ReadRecords.
		Children = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
