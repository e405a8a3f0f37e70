/*
 * Reads one header record from a binary stream in a fixed order: a flagged page record, a section
 * header, the identifier, the format, packed position flags, a bounding box, a 2x2 matrix, a
 * translation, and finally the child color tables. The page is read first because RecordReader7
 * needs it to read the children. Read runs on a struct and returns this, so callers get a copy and
 * must use the returned value.
 */
using System.IO;

/// <summary>
/// Header record with bounds, matrix and child color tables.
/// </summary>
internal struct HeaderRecord5 : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader header;
    public uint Identifier;
    public ushort Format;
    public PackedFlags33 Position;
    public Point2D6 Minimum;
    public Point2D6 Maximum;
    public double[,] Matrix;
    public Point2D6 Translation;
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

    public HeaderRecord5 Read(BinaryReader reader)
    {
        FlaggedRecord flaggedRecord = default(FlaggedRecord);
        this.SetPage(flaggedRecord.ReadFrom(reader));
        SectionHeader sectionHeader = default(SectionHeader);
        this.SetAbfk(sectionHeader.Read(reader));
        this.Identifier = reader.ReadUInt32();
        this.Format = reader.ReadUInt16();
        PackedFlags33 flags = default(PackedFlags33);
        this.Position = flags.ReadFrom(reader);
        Point2D6 point = default(Point2D6);
        this.Minimum = point.ReadFrom(reader);
        point = default(Point2D6);
        this.Maximum = point.ReadFrom(reader);
        // Matrix values are read row by row: [0,0], [0,1], [1,0], [1,1].
        this.Matrix = new double[2, 2];
        for (int row = 0; row < 2; row++)
        {
            for (int column = 0; column < 2; column++)
            {
                this.Matrix[row, column] = reader.ReadDouble();
            }
        }

        point = default(Point2D6);
        this.Translation = point.ReadFrom(reader);
        this.Children = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        return this;
    }
}
