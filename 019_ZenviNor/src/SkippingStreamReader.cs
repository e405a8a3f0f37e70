/*
 * Wraps the record as a SkippedRecord and moves the stream position forward by GetFlags5 bytes, so
 * the body is never read.
 */
using System.IO;

internal sealed class SkippingStreamReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        var skippedRecord = new SkippedRecord(record);
        if (skippedRecord.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(skippedRecord.GetFlags5(), SeekOrigin.Current);
        }

        record = skippedRecord;
        return true;
    }
}
