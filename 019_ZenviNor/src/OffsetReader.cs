/*
 * Wraps the record in a SkipHeader, seeks forward by GetFlags5 bytes when that is nonzero, and
 * always returns true.
 */
using System.IO;

internal sealed class OffsetReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        SkipHeader header = new SkipHeader(record);
        if (header.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(header.GetFlags5(), SeekOrigin.Current);
        }

        record = header;
        return true;
    }
}
