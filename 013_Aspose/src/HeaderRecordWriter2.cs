/// <summary>
/// Writes the common header through MetaWriterBase.d, then the record's d() and v() values in that
/// order.
/// </summary>
internal sealed class HeaderRecordWriter2 : MetaWriterBase
{
    public HeaderRecordWriter2() { }

    internal override bool WriteRecord(FileHeader3 header, System.IO.BinaryWriter writer)
    {
        MetaWriterBase.d(header, writer);
        HeaderRecord2 record = (HeaderRecord2)header;
        writer.Write(record.d());
        writer.Write(record.v());
        return true;
    }
}
