/*
 * Writes no bytes for a record; it only moves the stream position forward by the record's Flags5
 * value, and skips the seek when that value is zero.
 */
using System.IO;

internal sealed class SkipDataWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }

        return true;
    }
}
