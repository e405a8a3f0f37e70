/*
 * Reads a record from a BinaryReader in a fixed order: page flags, section header, two Point3D5
 * blocks, then an array of ColorTable2 items.
 */
using System.IO;

internal struct SerialRecord : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader header;
    public Point3D5 PrimaryBlock;
    public Point3D5 SecondaryBlock;
    public ColorTable2[] Items;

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

    private void SetHeader(SectionHeader value)
    {
        header = value;
    }

    /// <summary>
    /// The order of reads must match the stream layout, since each read continues where the
    /// previous one stopped.
    /// </summary>
    public SerialRecord Read(BinaryReader reader)
    {
        FlaggedRecord flags = default(FlaggedRecord);
        SetPage(flags.ReadFrom(reader));
        SectionHeader sectionHeader = default(SectionHeader);
        SetHeader(sectionHeader.Read(reader));
        Point3D5 point = default(Point3D5);
        PrimaryBlock = point.Read(reader);
        point = default(Point3D5);
        SecondaryBlock = point.Read(reader);
        // The page flags read first are passed on and steer how the item records are read, so they
        // must be set before this call.
        Items = RecordReader7.ReadRecords(reader, GetPage(), false);
        // Returns a copy of the filled struct, so a call on a temporary such as
        // default(SerialRecord).Read(reader) still yields the data.
        return this;
    }
}
