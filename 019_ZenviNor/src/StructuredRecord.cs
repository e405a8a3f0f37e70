/*
 * Reads a record made of a flagged header followed by color tables.
 */
using System.IO;

internal sealed class StructuredRecord : RecordBase6
{
    private FlaggedRecord page;
    public ColorTable2[] Items;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        var me = this;
        return me.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public StructuredRecord ReadFrom(System.IO.BinaryReader reader)
    {
        // The header is read first because RecordReader7 takes it as input when it reads the color
        // tables.
        var header = default(FlaggedRecord);
        var obj = header.ReadFrom(reader);
        SetPage(obj);
        Items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
