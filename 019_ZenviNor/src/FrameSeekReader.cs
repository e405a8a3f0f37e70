/*
 * Wraps the incoming record as a SeekableFrame and moves the stream by its GetFlags5 value from
 * the current position when that value is non-zero.
 */
using System.IO;

internal sealed class FrameSeekReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 value, BinaryReader reader)
    {
        SeekableFrame frame = new SeekableFrame(value);
        if (frame.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(frame.GetFlags5(), SeekOrigin.Current);
        }
        value = frame;
        return true;
    }
}
