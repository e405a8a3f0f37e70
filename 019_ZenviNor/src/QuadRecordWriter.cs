/*
 * Writes a packed colour as its alpha, red, green and blue values, in that order.
 */
using System.IO;

internal sealed class QuadRecordWriter : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
    {
        PackedColor color = (PackedColor)record;
        writer.Write(color.GetAlpha());
        writer.Write(color.GetRed());
        writer.Write(color.GetGreen());
        writer.Write(color.GetBlue());
    }
}
