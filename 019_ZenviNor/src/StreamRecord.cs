/*
 * Reads a record in stream order: a page record, a checksum, an 18-entry uint table, five uint
 * values, then the Entries list, whose reading takes the page just read.
 */
using System.IO;

internal sealed class StreamRecord : RecordBase6
{
    private FlaggedRecord page;
    public uint Checksum;
    public uint[] Table;
    public uint Value1;
    public uint Value2;
    public uint Value3;
    public uint Value4;
    public uint Value5;
    public ColorTable2[] Entries;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public StreamRecord Read(BinaryReader reader)
    {
        FlaggedRecord flaggedRecord = default(FlaggedRecord);
        SetPage(flaggedRecord.ReadFrom(reader));
        Checksum = reader.ReadUInt32();
        // Each Read allocates a new array sized to the 18 words of the layout, 72 bytes.
        Table = new uint[18];
        for (int i = 0; i < 18; i++)
        {
            Table[i] = reader.ReadUInt32();
        }
        Value1 = reader.ReadUInt32();
        Value2 = reader.ReadUInt32();
        Value3 = reader.ReadUInt32();
        Value4 = reader.ReadUInt32();
        Value5 = reader.ReadUInt32();
        // Takes the page read first, so it must stay after SetPage.
        Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
