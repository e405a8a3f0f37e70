/*
 * Reads one block from a binary stream in a fixed order: a FlaggedRecord, a SectionHeader, four
 * doubles, four coefficient doubles, a Point3D5 and finally an array of ColorTable2 records. The
 * record array is read with the page record, so that record must be read first.
 */
using System.IO;

internal struct RecordBlock : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;

    private SectionHeader header;

    public double scaleX;

    public double skewY;

    public double skewX;

    public double scaleY;

    public double[] coefficients;

    public Point3D5 origin;

    public ColorTable2[] elements;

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

    public RecordBlock Read(BinaryReader reader)
    {
        SetPage(default(FlaggedRecord).ReadFrom(reader));
        SetHeader(default(SectionHeader).Read(reader));
        scaleX = reader.ReadDouble();
        skewY = reader.ReadDouble();
        skewX = reader.ReadDouble();
        scaleY = reader.ReadDouble();
        // Always exactly four coefficients; the stream carries no count for them.
        coefficients = new double[4];
        for (int num = 0; num < 4; num++)
        {
            coefficients[num] = reader.ReadDouble();
        }

        origin = default(Point3D5).Read(reader);
        elements = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
