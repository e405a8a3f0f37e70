/*
 * Wraps the incoming record in a RecordHeader22 and skips GetFlags5() bytes forward in the stream
 * when that value is non-zero. The caller's record is then replaced by the header.
 */
using System.IO;

internal sealed class RecordBodyReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        RecordHeader22 header = new RecordHeader22(record);
        if (header.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(header.GetFlags5(), SeekOrigin.Current);
        }

        record = header;
        return true;
    }
}
