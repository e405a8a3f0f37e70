/*
 * Writes a line format in a fixed order: the style flags as a 16-bit value, then the brush through
 * PairWriter2, then the color reference through QuadWriter.
 */
#nullable disable
using System.IO;

#nullable enable

internal sealed class GeometryRecordWriter : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable value)
    {
        LineFormat lineFormat = (LineFormat) (object) value;
        writer.Write((ushort) lineFormat.GetStyleFlags());
        new PairWriter2().WriteTo(writer, lineFormat.GetBrush());
        new QuadWriter().WriteTo(writer, lineFormat.GetColorRef());
    }
}
