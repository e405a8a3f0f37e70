/*
 * Parses a header from a BinaryReader in a fixed order: a flagged page record, fifteen 32-bit
 * slots, one 32-bit trailer and a 128-byte UTF-8 name. It then reads the tables through
 * RecordReader7 using the page record, so the page has to be stored before the tables are read.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class ContainerHeader : RecordBase6
{
    private FlaggedRecord page;
    public uint[] slots;
    public uint trailer;
    public string name;
    public ColorTable2[] tables;
    [SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public ContainerHeader Read(BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        FlaggedRecord value = record.ReadFrom(reader);
        SetPage(value);
        slots = new uint[15];
        for (int i = 0; i < 15; i++)
        {
            slots[i] = reader.ReadUInt32();
        }
        trailer = reader.ReadUInt32();
        name = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(128));
        tables = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
