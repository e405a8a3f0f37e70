/*
 * Reads one section entry in order: a flagged page record, a 32-bit Size, then the Entries array,
 * which RecordReader7 reads with that page record passed in. ReadFrom returns the same instance.
 */
using System.IO;

internal sealed class SectionEntry : RecordBase6
{
    private FlaggedRecord page;
    public uint Size;
    public ColorTable2[] Entries;

    public FlaggedRecord GetPage() { return page; }
    private void SetPage(FlaggedRecord value) { page = value; }

    public SectionEntry ReadFrom(System.IO.BinaryReader reader)
    {
        var record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        Size = reader.ReadUInt32();
        Entries = RecordReader7.ReadRecords(reader, GetPage(), false);

        return this;
    }
}
