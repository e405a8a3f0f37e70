/*
 * Writes an entry's kind as a 32-bit value, then its items through a RecordBlockWriter on the
 * writer's underlying stream.
 */
using BinaryWriter = System.IO.BinaryWriter;

internal sealed class ContentBinaryWriter
{
    internal bool WriteEntry(EmfCommentRecord entry, BinaryWriter writer)
    {
        // Throws InvalidCastException when the entry is not an EntityListRecord.
        EntityListRecord record = (EntityListRecord)(object)entry;

        writer.Write((uint)record.GetKind());
        RecordBlockWriter blockWriter = new RecordBlockWriter(writer.BaseStream);
        blockWriter.WriteRecords(record.GetItems());
        return true;
    }
}
