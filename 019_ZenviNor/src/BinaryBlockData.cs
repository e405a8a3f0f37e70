/*
 * Reads one binary block in a fixed order: page record, section header, vertex and edge counts,
 * vertex points, then entries read with the page as context. ReadFrom fills this struct and
 * returns a copy of it, so callers must keep the returned value.
 */
using System.IO;
using ZenviNor.FileFormats.Cad.Dwg.AcDbSubObjectDataStructures;

internal struct BinaryBlockData : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;

	private SectionHeader sectionHeader;

	public uint VertexCount;

	public uint EdgeCount;

	public Point2D6[] records;

	public ColorTable2[] entries;

	[global::System.Runtime.CompilerServices.SpecialName]
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public SectionHeader GetAbfk()
	{
		return sectionHeader;
	}

	private void SetAbfk(SectionHeader value)
	{
		sectionHeader = value;
	}

	public BinaryBlockData ReadFrom(BinaryReader reader)
	{
		FlaggedRecord flaggedRecord = default(FlaggedRecord);
		SetPage(flaggedRecord.ReadFrom(reader));
		SectionHeader header = default(SectionHeader);
		SetAbfk(header.Read(reader));
		VertexCount = reader.ReadUInt32();
		EdgeCount = reader.ReadUInt32();
		Stream stream = reader.BaseStream;
		// On a seekable stream, a vertex count larger than the bytes left throws before the array
		// is allocated; non-seekable streams skip this check.
		if (stream.CanSeek && VertexCount > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
		records = new Point2D6[VertexCount];
		for (int i = 0; i < VertexCount; i++)
		{
			Point2D6 point = default(Point2D6);
			records[i] = point.ReadFrom(reader);
		}
		entries = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
