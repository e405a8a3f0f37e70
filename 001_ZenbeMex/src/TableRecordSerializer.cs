/*
 * Reads and writes a table of fixed-size records with names, keeping only the names in an
 * RtfCharStyleTable. Each record carries a 16-bit value that is skipped on read and written as
 * zero, so the read values are not kept. ReadEntries hands the range's offset and length to the
 * base ReadTable.
 */
using System.IO;

internal sealed class TableRecordSerializer : TableReaderBase
{
    private readonly RtfCharStyleTable entries = new RtfCharStyleTable();

    public TableRecordSerializer()
    {
    }

    internal RtfCharStyleTable Entries()
    {
        return this.entries;
    }

    internal void ReadEntries(System.IO.BinaryReader reader, FramesetRange range)
    {
        this.ReadTable(reader, range.Offset, range.Length);
    }

    protected override void ReadRecord(string name, System.IO.BinaryReader reader)
    {
        this.entries.Add(name);
        // The value is read only to move the reader past this record's 2-byte field.
        reader.ReadUInt16();
    }

    protected override int GetRecordCount()
    {
        return this.entries.GetCount();
    }

    protected override int GetRecordSize()
    {
        // Two bytes, matching the short written per record in WriteRecords.
        return 2;
    }

    protected override void WriteRecords(System.IO.BinaryWriter writer)
    {
        for (int num = 0; num < this.entries.GetCount(); num++)
        {
            BinaryStringWriter.WriteStringWithLength(this.entries[num], int.MaxValue, writer, true, false);
            writer.Write((short)0);
        }
    }
}
