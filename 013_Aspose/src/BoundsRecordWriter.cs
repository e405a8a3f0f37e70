/*
 * Writes an InfoBlock record as four values in left, top, right, bottom order; the cast throws if
 * another record type is passed.
 */
using System.IO;

internal sealed class BoundsRecordWriter : PacketWriterBase
{
    public BoundsRecordWriter()
    {
    }

    internal override void WriteRecord(BinaryWriter writer, ShallowCopyable record)
    {
        var info = (InfoBlock)record;
        writer.Write(info.GetLeft());
        writer.Write(info.GetTop());
        writer.Write(info.GetRight());
        writer.Write(info.GetBottom());
    }
}
