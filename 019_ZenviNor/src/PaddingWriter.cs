/*
 * Writes no bytes; when GetFlags5() is nonzero it advances the stream by that many bytes from the
 * current position.
 */
using System.IO;

internal sealed class PaddingWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        if (record.GetFlags5() != 0)
            writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
        return true;
    }
}
