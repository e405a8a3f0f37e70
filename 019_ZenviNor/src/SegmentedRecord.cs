/*
 * Reads a FlaggedRecord header, keeps it as the page, then passes it to RecordReader7.ReadRecords
 * to read the ColorTable2 records that follow it in the stream.
 */
using System.IO;

internal sealed class SegmentedRecord : RecordBase6
{
    private FlaggedRecord page;
    public ColorTable2[] Records;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public SegmentedRecord Read(BinaryReader reader)
    {
        var header = default(FlaggedRecord);
        SetPage(header.ReadFrom(reader));
        Records = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
