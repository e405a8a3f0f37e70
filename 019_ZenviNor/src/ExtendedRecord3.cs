/*
 * Reads one record from a BinaryReader in a fixed field order: a FlaggedRecord page, ids, nested
 * structures, fixed-size arrays and scalars, then a ColorTable2 array from which the title and
 * description are looked up. The call order is the stream layout, so any change shifts every later
 * field. Returns a copy of the filled struct.
 */
using System.IO;

internal struct ExtendedRecord3 : RecordBase6
{
    private FlaggedRecord page;

    public uint id;

    public uint version;

    public Matrix3x3 region;

    public RecordPair bounds;

    public Point3D4 start;

    public Point3D4 end;

    public double[] coefficients;

    public double factor;

    public BinaryRecord9 record;

    public FlagSet4 flagSet;

    public uint flags;

    public uint count;

    public uint reserved;

    public uint[] indices;

    public string title;

    public string description;

    public ColorTable2[] entries;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public ExtendedRecord3 ReadFrom(BinaryReader reader)
    {
        FlaggedRecord flagged = default;
        SetPage(flagged.ReadFrom(reader));
        id = reader.ReadUInt32();
        version = reader.ReadUInt32();
        Matrix3x3 matrix = default;
        region = matrix.ReadMatrix(reader);
        bounds = default(RecordPair).Read(reader);
        start = default(Point3D4).ReadFrom(reader);
        end = default(Point3D4).ReadFrom(reader);
        // Always five doubles, just as the indices array is always eight uints; these sizes are
        // fixed here and not taken from the count field.
        coefficients = new double[5];
        for (int i = 0; i < 5; i++)
        {
            coefficients[i] = reader.ReadDouble();
        }
        factor = reader.ReadDouble();
        record = default(BinaryRecord9).Read(reader);
        flagSet = default(FlagSet4).ReadFrom(reader);
        flags = reader.ReadUInt32();
        count = reader.ReadUInt32();
        reserved = reader.ReadUInt32();
        indices = new uint[8];
        for (int j = 0; j < 8; j++)
        {
            indices[j] = reader.ReadUInt32();
        }
        // Needs the page read first, and title and description are found in these entries, so both
        // lookups must follow this read.
        entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        title = RecordReader7.FindValue(entries, NameKey2.Title);
        description = RecordReader7.FindValue(entries, NameKey2.Description);
        return this;
    }
}
