/// <summary>
/// Reads an ObjectRecord whose total body length is fixed at construction: two 32-bit fields, then
/// a list read by ListRecordReader from the remaining bytes.
/// </summary>
internal sealed class SizedRecordReader : RecordReaderBase
{
    private readonly int size;

    internal SizedRecordReader(int size)
    {
        this.size = size;
    }

    internal override RecordBase ReadRecord(System.IO.BinaryReader reader)
    {
        ObjectRecord record = new ObjectRecord();

        record.d((BrushDataFlags)reader.ReadUInt32());
        record.d((GeometryInfo)(uint)reader.ReadInt32());
        // The two fields take 8 bytes, so a size of 20 leaves 12 for the list.
        int remaining = this.size - 8;
        record.d((ListItem)new ListRecordReader(record.d(), remaining).ReadRecord(reader));
        return record;
    }
}
