/*
 * Wraps the record as a FrameHeader3 and skips the GetFlags5 bytes of body that follow without
 * reading them, so the next read starts after them.
 */
using System.IO;

internal sealed class FrameRecordReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader br)
    {
        FrameHeader3 val = new FrameHeader3(record);
        if (val.GetFlags5() != 0)
        {
            br.BaseStream.Seek(val.GetFlags5(), SeekOrigin.Current);
        }
        record = val;
        return true;
    }
}
