/*
 * Reads a FlaggedRecord header from a BinaryReader first, because RecordReader7 needs it to read
 * the child records stored in Children; Read returns this instance.
 */
using System.IO;

internal sealed class ShapeRecord7 : RecordBase6
{
    private FlaggedRecord page;

    public ColorTable2[] Children;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public ShapeRecord7 Read(BinaryReader reader)
    {
        var header = default(FlaggedRecord);
        SetPage(header.ReadFrom(reader));
        Children = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
