/*
 * Fills the struct from a BinaryReader in a fixed order: a page record, a section header, three
 * coordinates, bounds, then an item array. The array read depends on the page read first.
 */
using System.IO;
internal struct SpatialRecord : IAbfkProvider, RecordBase6
{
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

    private void SetHeader(SectionHeader value)
    {
        this.header = value;
    }

    public SpatialRecord ReadFrom(BinaryReader reader)
    {
        FlaggedRecord flaggedRecord = default(FlaggedRecord);
        this.SetPage(flaggedRecord.ReadFrom(reader));
        SectionHeader sectionHeader = default(SectionHeader);
        this.SetHeader(sectionHeader.Read(reader));
        this.PositionX = reader.ReadDouble();
        this.PositionY = reader.ReadDouble();
        this.PositionZ = reader.ReadDouble();
        this.bounds = default(Point2D6).ReadFrom(reader);
        this.items = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        // Because this is a struct, the caller receives a copy. A reader called on a temporary
        // value keeps its data only through this return value.
        return this;
    }
    private FlaggedRecord page;

    private SectionHeader header;

    public double PositionX;

    public double PositionY;

    public double PositionZ;

    public Point2D6 bounds;

    public ColorTable2[] items;
}
