/*
 * Wraps the incoming record as a TableSeekHeader and moves the stream by its GetFlags5 value from
 * the current position when that value is non-zero.
 */
using System.IO;

internal sealed class TableSeekReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 value, BinaryReader reader)
    {
        TableSeekHeader header = new TableSeekHeader(value);
        if (header.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(header.GetFlags5(), SeekOrigin.Current);
        }
        value = header;
        return true;
    }
}
