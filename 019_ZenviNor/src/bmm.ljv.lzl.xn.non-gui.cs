/*
 * Writes a UShortPair3 record as revision, first value, second value, format and extension, with
 * the extension narrowed to ushort.
 */
using System.IO;

internal sealed class ObjectDataWriter : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable source)
    {
        UShortPair3 record = (UShortPair3)source;
        writer.Write(record.GetRevision());
        writer.Write(record.GetFirstValue());
        writer.Write(record.GetSecondValue());
        writer.Write(record.GetFormat());
        writer.Write((ushort)record.GetExtension());
    }
}
