/*
 * Reads one record in a fixed order: a flagged page record, a section header, two points, then an
 * entries array that RecordReader7 reads using the page just read.
 */
using System.IO;

internal struct BinaryRecord10 : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader sectionHeader;
    public Point2D6 primaryInfo;
    public Point2D6 secondaryInfo;
    public ColorTable2[] entries;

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

    public BinaryRecord10 Read(BinaryReader reader)
    {
        this.SetPage(new FlaggedRecord().ReadFrom(reader));
        this.SetAbfk(new SectionHeader().Read(reader));
        this.primaryInfo = default(Point2D6).ReadFrom(reader);
        this.secondaryInfo = default(Point2D6).ReadFrom(reader);

        this.entries = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        // Returns the struct by value, so default(BinaryRecord10).Read(reader) still yields the
        // filled record even though the receiver is a temporary.
        return this;
    }
}
