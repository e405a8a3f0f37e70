/// <summary>
/// Writes the record's byte buffer verbatim; the record must be a ByteBufferHolder2 or the cast
/// throws.
/// </summary>
internal sealed class BytesSerializer : SizedRecordWriter3 {
    protected override bool WriteRecord(RecordBase3 record, System.IO.BinaryWriter writer) {
        ByteBufferHolder2 holder = (ByteBufferHolder2)record;
        writer.Write(holder.GetData());
        return true;
    }
}
