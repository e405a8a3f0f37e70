/*
 * Reads a directory from binary data, in this order: a flagged page record, a section header, two
 * 32-bit counts, entryCount entries, then records from RecordReader7. RecordReader7 is given the
 * page just read. Read fills this struct and returns the filled copy.
 */
using System.Collections.Generic;
using System.IO;

internal struct Directory2 : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;

	private SectionHeader sectionHeader;

	public uint entryCount;

	public uint totalSize;

	public Point3D5[] entries;

	public ColorTable2[] records;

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
		return sectionHeader;
	}

	private void SetSectionHeader(SectionHeader value)
	{
		sectionHeader = value;
	}

	public Directory2 Read(BinaryReader br)
	{
		FlaggedRecord pageRecord = default(FlaggedRecord);
		SetPage(pageRecord.ReadFrom(br));
		SectionHeader header = default(SectionHeader);
		SetSectionHeader(header.Read(br));
		entryCount = br.ReadUInt32();
		totalSize = br.ReadUInt32();
		Stream input = br.BaseStream;
		// On seekable streams, an entry count larger than the bytes left is rejected before the
		// loop starts.
		if (input.CanSeek && entryCount > input.Length - input.Position)
		{
			throw new EndOfStreamException();
		}
		List<Point3D5> entryList = new List<Point3D5>();
		for (int i = 0; i < entryCount; i++)
		{
			Point3D5 entry = default(Point3D5);
			entryList.Add(entry.Read(br));
		}
		entries = entryList.ToArray();
		records = RecordReader7.ReadRecords(br, GetPage(), false);
		return this;
	}
}
