/*
 * Reads one record from a BinaryReader in a fixed order: a flagged record, a section header,
 * packed flags, three ushort coordinates, four doubles, a start point and scale, an end point and
 * scale, and then a color table array. The flagged record stored first is what GetPage passes to
 * RecordReader7 for the colors.
 */
using System.IO;

internal struct ProfileRecord : IAbfkProvider, RecordBase6
{
    private FlaggedRecord flaggedRecord;
    private SectionHeader sectionHeader;
    public PackedFlags8 Anchor;
    public ushort[] Coordinates;
    public double[] Weights;
    public Point3D5 StartPoint;
    public double StartScale;
    public Point3D5 EndPoint;
    public double EndScale;
    public ColorTable2[] Colors;

    public FlaggedRecord GetPage()
    {
        return flaggedRecord;
    }

    private void SetPage(FlaggedRecord value)
    {
        flaggedRecord = value;
    }

    public SectionHeader GetAbfk()
    {
        return sectionHeader;
    }

    private void SetAbfk(SectionHeader value)
    {
        sectionHeader = value;
    }

    /// <summary>
    /// The flagged record must be read and stored before the colors, since RecordReader7 receives
    /// it through GetPage. Because this is a struct, callers get back a filled copy and use the
    /// pattern new ProfileRecord().ReadFrom(br).
    /// </summary>
    public ProfileRecord ReadFrom(BinaryReader br)
    {
        SetPage(new FlaggedRecord().ReadFrom(br));
        SetAbfk(new SectionHeader().Read(br));
        Anchor = new PackedFlags8().ReadFrom(br);
        Coordinates = new ushort[3];
        for (int num = 0; num < 3; num = checked(num + 1))
        {
            Coordinates[num] = br.ReadUInt16();
        }
        Weights = new double[4];
        for (int num2 = 0; num2 < 4; num2 = checked(num2 + 1))
        {
            Weights[num2] = br.ReadDouble();
        }
        StartPoint = new Point3D5().Read(br);
        StartScale = br.ReadDouble();
        EndPoint = new Point3D5().Read(br);
        EndScale = br.ReadDouble();
        Colors = RecordReader7.ReadRecords(br, GetPage(), false);
        return this;
    }
}
