/*
 * Reads a bounded record in a fixed order: a page record, a section header, scale and min/max
 * doubles, an extent point, then items whose reading depends on that page record.
 */
using System.IO;

internal struct BoundedRecord2 : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader header;
    public double Scale;
    public double MinX;
    public double MinY;
    public double MaxX;
    public double MaxY;
    public Point2D6 Extent;
    public ColorTable2[] Items;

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
        return header;
    }

    private void SetAbfk(SectionHeader a)
    {
        header = a;
    }

    /// <summary>
    /// Read fills this struct and returns a copy, so callers must keep the returned value, as the
    /// default(...).Read calls here do.
    /// </summary>
    public BoundedRecord2 Read(BinaryReader a)
    {
        SetPage(default(FlaggedRecord).ReadFrom(a));
        SetAbfk(default(SectionHeader).Read(a));
        Scale = a.ReadDouble();
        MinX = a.ReadDouble();
        MinY = a.ReadDouble();
        MaxX = a.ReadDouble();
        MaxY = a.ReadDouble();
        Extent = default(Point2D6).ReadFrom(a);
        Items = RecordReader7.ReadRecords(a, GetPage(), false);
        return this;
    }
}
