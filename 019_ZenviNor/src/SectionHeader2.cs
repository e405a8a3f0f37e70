/// <summary>
/// Reads a section header record from a binary stream in a fixed field order. That order is a page
/// record, a section header, Flags, Size, Kind, three 16-bit values, and finally the records. The
/// records are read last because RecordReader7 needs the page record read first.
/// </summary>
internal struct SectionHeader2 : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader sectionHeader;
    public uint Flags;
    public uint Size;
    public ushort Kind;
    public ushort[] Values;
    public ColorTable2[] Records;
    public FlaggedRecord GetPage()
    {
        return page;
    }
    private void SetPage(FlaggedRecord a)
    {
        page = a;
    }
    public SectionHeader GetAbfk()
    {
        return sectionHeader;
    }
    private void SetSectionHeader(SectionHeader a)
    {
        sectionHeader = a;
    }
    /// <summary>
    /// The fields are filled in place, and the method returns a copy of the filled struct.
    /// </summary>
    public SectionHeader2 Read(System.IO.BinaryReader a)
    {
        SetPage(new FlaggedRecord().ReadFrom(a));
        SetSectionHeader(new SectionHeader().Read(a));
        Flags = a.ReadUInt32();
        Size = a.ReadUInt32();
        Kind = a.ReadUInt16();
        Values = new ushort[3];
        for (var b = 0; b < 3; b++)
        {
            Values[b] = a.ReadUInt16();
        }

        Records = RecordReader7.ReadRecords(a, GetPage(), false);
        return this;
    }
}
