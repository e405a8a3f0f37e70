/*
 * Reads a page record, a 32-bit DataSize, then entries read according to that page record, so the
 * page must be read first.
 */
using System.IO;

internal sealed class ChunkRecord3 : RecordBase6
{
    private FlaggedRecord page;
    public uint DataSize;
    public ColorTable2[] Entries;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord a)
    {
        page = a;
    }

    public ChunkRecord3 Read(BinaryReader a)
    {
        var b = new FlaggedRecord();
        SetPage(b.ReadFrom(a));
        DataSize = a.ReadUInt32();
        Entries = RecordReader7.ReadRecords(a, GetPage(), false);
        return this;
    }
}
