/// <summary>
/// Reads one block from a BinaryReader in a fixed order: a flagged page record, then a 32-bit size,
/// then an item array. The page record is passed to RecordReader7, so it controls how the items are
/// parsed. Read fills the fields of this instance and returns the same object.
/// </summary>
internal sealed class CadRecordBlock : RecordBase6
{
    private FlaggedRecord page;

    public uint RecordSize;

    public ColorTable2[] Items;

    [global::System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public CadRecordBlock Read(global::System.IO.BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        RecordSize = reader.ReadUInt32();
        Items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
