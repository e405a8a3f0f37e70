/*
 * Rewraps the record as a cba and, when its GetFlags5 value is nonzero, skips that many bytes from
 * the current stream position.
 */
using System.IO;

internal sealed class BoundedHeaderReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 a, BinaryReader b)
    {
        var record = new cba(a);
        if (record.GetFlags5() != 0)
        {
            b.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }

        a = record;
        return true;
    }
}
