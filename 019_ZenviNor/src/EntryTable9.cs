/*
 * Reads a page record, a section header, a point count, a reserved word, that many points, and
 * then an index array whose reading is driven by the page record. ReadFrom returns a filled copy
 * of the struct.
 */
using System.Collections.Generic;
using System.IO;

internal struct EntryTable9 : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;

	private SectionHeader header;

	public uint PointCount;

	public uint Reserved;

	public Point3D5[] Points;

	public ColorTable2[] Indices;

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

	public EntryTable9 ReadFrom(BinaryReader reader)
	{
		SetPage(default(FlaggedRecord).ReadFrom(reader));
		SetAbfk(default(SectionHeader).Read(reader));
		PointCount = reader.ReadUInt32();
		Reserved = reader.ReadUInt32();
		Stream baseStream = reader.BaseStream;
		if (baseStream.CanSeek)
		{
			// On a seekable stream, a count larger than the remaining byte count throws before any
			// array is allocated.
			if (PointCount > baseStream.Length - baseStream.Position)
			{
				throw new EndOfStreamException();
			}
			Points = new Point3D5[PointCount];
			for (int i = 0; i < PointCount; i++)
			{
				Points[i] = default(Point3D5).Read(reader);
			}
		}
		else
		{
			// An unseekable stream has no length to check. Points are gathered in a list instead,
			// so a short stream fails inside the point reader.
			List<Point3D5> points = new List<Point3D5>();
			for (uint i = 0; i < PointCount; i++)
			{
				points.Add(default(Point3D5).Read(reader));
			}
			Points = points.ToArray();
		}
		Indices = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
