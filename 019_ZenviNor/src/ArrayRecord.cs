/*
 * Reads a record from a binary stream in a fixed order: a FlaggedRecord header, then a 32-bit
 * count, then a ColorTable2 array that RecordReader7 reads using that header.
 */
using System.IO;

internal sealed class ArrayRecord : RecordBase6
{
    private FlaggedRecord page;

    public uint count;

    public ColorTable2[] items;

    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    public ArrayRecord Read(BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        count = reader.ReadUInt32();
        // The header is stored before this call because ReadRecords takes it as input.
        items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
