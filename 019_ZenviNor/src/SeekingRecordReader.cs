#pragma warning disable

using System.IO;

/// <summary>
/// Reads a record and skips its remaining data.
/// </summary>
internal sealed class SeekingRecordReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 a, BinaryReader reader)
    {
        var record = new SkippableRecord(a);
        // A nonzero value is used as the byte count to skip from the current position, which
        // leaves the stream after this record.
        if (record.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }
        a = record;
        return true;
    }
}
