/// <summary>
/// Reads one binary record in a fixed order: a FlaggedRecord, a SectionHeader, a uint identifier,
/// two ushorts, four doubles for the minimum and maximum X and Y, four transform doubles, a
/// Point3D5, a ushort mode and six reserved bytes. The child records come last and are read by
/// RecordReader7 using the FlaggedRecord read first.
/// </summary>
internal struct ViewportRecord4 : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;

    private SectionHeader header;

    public uint Identifier;

    public ushort Unit;

    public ushort Scale;

    public double MinX;

    public double MinY;

    public double MaxX;

    public double MaxY;

    public double[] Transform;

    public Point3D5 Extent;

    public ushort Mode;

    public byte[] Reserved;

    public ColorTable2[] Children;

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
        return this.header;
    }

    private void SetAbfk(SectionHeader value)
    {
        this.header = value;
    }

    /// <summary>
    /// Read fills a copy of the struct and returns it, so callers must use the returned value, as
    /// the Point3D5 and SectionHeader reads here do.
    /// </summary>
    public ViewportRecord4 Read(System.IO.BinaryReader reader)
    {
        FlaggedRecord order;
        order = default(FlaggedRecord);
        var rectA = order.ReadFrom(reader);
        this.SetPage(rectA);
        this.SetAbfk(default(SectionHeader).Read(reader));
        this.Identifier = reader.ReadUInt32();
        this.Unit = reader.ReadUInt16();
        this.Scale = reader.ReadUInt16();
        this.MinX = reader.ReadDouble();
        this.MinY = reader.ReadDouble();
        this.MaxX = reader.ReadDouble();
        this.MaxY = reader.ReadDouble();
        this.Transform = new double[4];
        for (int i = 0; i < 4; i++)
        {
            this.Transform[i] = reader.ReadDouble();
        }

        this.Extent = default(Point3D5).Read(reader);
        this.Mode = reader.ReadUInt16();
        this.Reserved = new byte[6];
        for (int i = 0; i < 6; i++)
        {
            this.Reserved[i] = reader.ReadByte();
        }

        // The children are read last, so all fixed fields must have been consumed first to leave
        // the reader at their start.
        this.Children = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        return this;
    }
}
