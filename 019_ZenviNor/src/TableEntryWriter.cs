/*
 * Writes a pen record as its style (as uint), then its size, then its brush; this fixed order
 * defines the written layout.
 */
using System.IO;

internal sealed class TableEntryWriter : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
    {
        PenObject pen = (PenObject)record;
        writer.Write((uint)pen.GetPenStyle());
        new PairSerializer4().WriteTo(writer, pen.GetSize());
        new QuadWriter().WriteTo(writer, pen.GetBrush());
    }
}
