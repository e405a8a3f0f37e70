/// <summary>
/// Reads a section from a stream in a fixed order: a FlaggedRecord header, a 32-bit data length,
/// then the item array. RecordReader7 receives that header to drive the reading of the items.
/// </summary>
internal sealed class SectionRecord : RecordBase6
{
    private FlaggedRecord page;

    public uint dataLength;

    public ColorTable2[] items;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public SectionRecord ReadFrom(System.IO.BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord).ReadFrom(reader);
        SetPage(record);
        dataLength = reader.ReadUInt32();
        items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
