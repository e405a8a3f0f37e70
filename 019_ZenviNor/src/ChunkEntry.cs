/*
 * Reads one flagged record from a binary reader, then reads the color-table array using that
 * record, and returns the filled struct.
 */
using System.IO;

internal struct ChunkEntry : RecordBase6
{
    private FlaggedRecord page;
    public ColorTable2[] ColorTables;

    public FlaggedRecord GetPage() => this.page;

    private void SetPage(FlaggedRecord pproperties) => this.page = pproperties;

    public ChunkEntry Read(BinaryReader breader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        this.SetPage(record.ReadFrom(breader));
        this.ColorTables = RecordReader7.ReadRecords(breader, this.GetPage(), false);
        return this;
    }
}
