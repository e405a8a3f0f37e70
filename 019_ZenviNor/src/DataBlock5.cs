/*
 * Reads a block from a binary stream: first a FlaggedRecord, then the ColorTable2 array whose
 * reading is given that record.
 */
using System.IO;

internal sealed class DataBlock5 : RecordBase6
{
    private FlaggedRecord page;
    public ColorTable2[] Tables;

    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    public DataBlock5 ReadBlock(BinaryReader br)
    {
        FlaggedRecord r;
        r = default(FlaggedRecord);
        SetPage(r.ReadFrom(br));
        // The page record must be read first, because the tables follow it in the stream.
        Tables = RecordReader7.ReadRecords(br, GetPage(), false);

        return this;
    }
}
