/*
 * Writes an indexed brush record as its brush value narrowed to an unsigned 16-bit integer.
 */
using System.IO;

internal sealed class IndexWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        IndexedBrushEntry entry = (IndexedBrushEntry)(object)record;
        writer.Write((ushort)entry.GetBrush());
        return true;
    }
}
