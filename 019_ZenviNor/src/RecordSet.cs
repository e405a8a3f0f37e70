/*
 * Reads one record set from a binary reader in a fixed order: page record, section header, entry
 * count, checksum, the counted entries, then the blocks, whose reading takes the page just read.
 */
using System.IO;

internal struct RecordSet : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader sectionHeader;
    public uint entryCount;
    public uint checksum;
    public Point3D5[] entries;
    public ColorTable2[] blocks;

    public FlaggedRecord GetPage() => this.page;

    private void SetPage(FlaggedRecord value) => this.page = value;

    public SectionHeader GetAbfk() => this.sectionHeader;

    private void SetAbfk(SectionHeader value) => this.sectionHeader = value;

    public RecordSet Read(BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        this.SetPage(record.ReadFrom(reader));
        SectionHeader header = default(SectionHeader);
        this.SetAbfk(header.Read(reader));
        this.entryCount = reader.ReadUInt32();
        this.checksum = reader.ReadUInt32();
        Stream stream = reader.BaseStream;
        // Rejects counts above int.MaxValue, which the array-size cast below could not hold, and,
        // on seekable streams, counts larger than the bytes left; e.g. count 11 with 10 bytes
        // remaining throws EndOfStreamException.
        if (this.entryCount > int.MaxValue || (stream.CanSeek && this.entryCount > stream.Length - stream.Position))
            throw new EndOfStreamException();
        this.entries = new Point3D5[(int) this.entryCount];
        for (int index = 0; index < this.entryCount; ++index)
        {
            Point3D5 point = default(Point3D5);
            this.entries[index] = point.Read(reader);
        }
        this.blocks = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        return this;
    }
}
