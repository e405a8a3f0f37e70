/*
 * Reads a FlaggedRecord header, then a uint version, then the ColorTable2 segments through
 * RecordReader7.ReadRecords using that header.
 */
using System.IO;

internal sealed class VersionedRecord4 : RecordBase6
{
    private FlaggedRecord page;
    public uint Version;
    public ColorTable2[] Segments;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public VersionedRecord4 Read(BinaryReader reader)
    {
        var header = default(FlaggedRecord);
        SetPage(header.ReadFrom(reader));
        // Read here, between header and segments, to keep the stream aligned.
        Version = reader.ReadUInt32();
        Segments = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
