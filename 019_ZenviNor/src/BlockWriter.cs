/*
 * Writes a RecordHeader11 as its index, flags and version, then every entry through a fresh
 * VectorWriter. Its count comes last, after the entries rather than ahead of them.
 */
using System.IO;

internal sealed class BlockWriter : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable value)
    {
        int i;
        RecordHeader11 header = (RecordHeader11) value;
        writer.Write(header.GetIndex());
        writer.Write(header.GetFlags());
        writer.Write(header.GetVersion());
        for (i = 0; i < header.GetEntries().Length; i++)
            new VectorWriter().WriteTo(writer, header.GetEntries()[i]);
        writer.Write(header.GetCount());
    }
}
