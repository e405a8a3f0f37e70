/*
 * Reads a table record: a FlaggedRecord page header from the reader, then the ColorTable2 items
 * RecordReader7 reads using that header. It returns itself so it can be chained.
 */
using System.IO;

internal sealed class ItemTable : RecordBase6
{
    private FlaggedRecord page;

    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    public ItemTable Read(BinaryReader data)
    {
        var header = default(FlaggedRecord).ReadFrom(data);
        SetPage(header);
        this.Items = RecordReader7.ReadRecords(data, GetPage(), false);
        return this;
    }

    public ColorTable2[] Items;
}
