/*
 * Writes a record's byte buffer as raw bytes, with no length prefix.
 */
using System.IO;

internal sealed class RecordWriter23 : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 a, BinaryWriter b)
    {
        var holder = (ByteBufferHolder)(object)a;

        b.Write(holder.GetData());

        return true;
    }
}
