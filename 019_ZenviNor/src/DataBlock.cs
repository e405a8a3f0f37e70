/// <summary>
/// Reads one record from a binary stream: a FlaggedRecord page, a section header, a point count, a
/// parameter, that many Point3D5 values, and then a colour table read against the page. Read fills
/// this struct and returns a copy of it.
/// </summary>
internal struct DataBlock : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;
	private SectionHeader sectionHeader;
	public uint PointCount;
	public uint Parameter;
	public Point3D5[] Points;
	public ColorTable2[] Colors;
	public FlaggedRecord GetPage()
	{
		return this.page;
	}
	private void SetPage(FlaggedRecord value)
	{
		this.page = value;
	}
	public SectionHeader GetAbfk()
	{
		return this.sectionHeader;
	}
	private void SetAbfk(SectionHeader value)
	{
		this.sectionHeader = value;
	}
	public DataBlock Read(System.IO.BinaryReader reader)
	{
		FlaggedRecord record;
		record = default(FlaggedRecord);
		this.SetPage(record.ReadFrom(reader));
		this.SetAbfk(new SectionHeader().Read(reader));
		this.PointCount = reader.ReadUInt32();
		this.Parameter = reader.ReadUInt32();
		System.IO.Stream baseStream = reader.BaseStream;
		// Counts above int.MaxValue are rejected before allocating, and so are counts larger than
		// the bytes left on a seekable stream. For example, 1000 points with 200 bytes remaining
		// throws EndOfStreamException.
		if (this.PointCount > int.MaxValue || (baseStream.CanSeek && this.PointCount > baseStream.Length - baseStream.Position))
		{
			throw new System.IO.EndOfStreamException();
		}
		this.Points = new Point3D5[(int)this.PointCount];
		for (int i = 0; i < (long)((ulong)this.PointCount); i++)
		{
			Point3D5[] array = this.Points;
			int num = i;
			Point3D5 point;
			point = default(Point3D5);
			array[num] = point.Read(reader);
		}
		this.Colors = RecordReader7.ReadRecords(reader, this.GetPage(), false);
		return this;
	}
}
