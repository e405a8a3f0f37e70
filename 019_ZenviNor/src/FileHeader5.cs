/*
 * Reads a fixed-layout binary header record field by field, with sub-records parsed by their own
 * readers. The page record comes first and is later passed to the object-record reader, so the
 * order of the reads is the file layout and must not change. A short stream fails at whichever
 * read runs out of data.
 */
using System.IO;

internal struct FileHeader5 : RecordBase6
{
    private FlaggedRecord page;
    public uint HeaderVersion;
    public uint Flags;
    public uint DataOffset;
    public uint DataLength;
    public ulong Timestamp;
    public BitFlags32 Options;
    public FlagSet3 Limits;
    public uint SectionCount;
    public FlagSet4[] Sections;
    public ushort Release;
    public ushort Revision;
    public Point3D5 MinPoint;
    public Point3D5 MaxPoint;
    public Matrix3x3 Transform;
    public double Factor;
    public double[] Range;
    public double Angle;
    public double Tolerance;
    public Point3D5 Origin;
    public double Depth;
    public ushort Layer;
    public ushort Style;
    public short Weight;
    public ushort EntryCount;
    public Point2D6[] Entries;
    public ColorTable2[] Objects;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public FileHeader5 Read(BinaryReader reader)
    {
        SetPage(new FlaggedRecord().ReadFrom(reader));
        HeaderVersion = reader.ReadUInt32();
        Flags = reader.ReadUInt32();
        DataOffset = reader.ReadUInt32();
        DataLength = reader.ReadUInt32();
        Timestamp = reader.ReadUInt64();
        Options = new BitFlags32().Read(reader);
        Limits = new FlagSet3().ReadFrom(reader);
        SectionCount = reader.ReadUInt32();
        // Exactly eight section records are read, independent of the SectionCount value read just
        // before.
        Sections = new FlagSet4[8];
        for (int i = 0; i < 8; i++)
        {
            Sections[i] = new FlagSet4().ReadFrom(reader);
        }

        Release = reader.ReadUInt16();
        Revision = reader.ReadUInt16();
        MinPoint = new Point3D5().Read(reader);
        MaxPoint = new Point3D5().Read(reader);
        Transform = new Matrix3x3().ReadMatrix(reader);
        Factor = reader.ReadDouble();
        // Two doubles are read in sequence into Range.
        Range = new double[2];
        for (int i = 0; i < 2; i++)
        {
            Range[i] = reader.ReadDouble();
        }

        Angle = reader.ReadDouble();
        Tolerance = reader.ReadDouble();
        Origin = new Point3D5().Read(reader);
        Depth = reader.ReadDouble();
        Layer = reader.ReadUInt16();
        Style = reader.ReadUInt16();
        Weight = reader.ReadInt16();
        EntryCount = reader.ReadUInt16();
        // EntryCount sets the array size, so zero yields an empty array and no point reads.
        Entries = new Point2D6[EntryCount];
        for (int i = 0; i < EntryCount; i++)
        {
            Entries[i] = new Point2D6().ReadFrom(reader);
        }

        // The remaining object records are read using the page record stored at the start.
        Objects = RecordReader7.ReadRecords(reader, GetPage(), false);
        // Returns the filled struct, so it can be called on a fresh default value, the same way
        // the nested records here are read.
        return this;
    }
}
