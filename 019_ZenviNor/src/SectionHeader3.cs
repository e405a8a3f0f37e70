using System.IO;

/// <summary>
/// Section header: a flagged page record, version, length, offset and the color tables that follow.
/// </summary>
internal sealed class SectionHeader3 : RecordBase6
{
    private FlaggedRecord page;

    public uint Version;
    public uint Length;
    public ulong Offset;
    public ColorTable2[] ColorTables;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    /// <summary>
    /// Fields are read in file order: page record, version, length, 64-bit offset, then the color
    /// tables; changing the order misreads everything after.
    /// </summary>
    public SectionHeader3 Read(BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        Version = reader.ReadUInt32();
        Length = reader.ReadUInt32();
        Offset = reader.ReadUInt64();
        // The page record read first is passed on to decide how the color tables are read.
        ColorTables = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
