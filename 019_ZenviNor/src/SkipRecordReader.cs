/*
 * Wraps the record as a SkippedRecord and moves the stream past its body by the byte count from
 * GetFlags5 without reading it. A count of zero leaves the position unchanged, and any other count
 * needs a seekable stream.
 */
using System.IO;

internal sealed class SkipRecordReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        SkippedRecord skipped = new SkippedRecord(record);
        if (skipped.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(skipped.GetFlags5(), SeekOrigin.Current);
        }
        record = skipped;
        return true;
    }
}
