/*
 * Moves an IndexedTarget's target and index between binary records and the element, and rejects
 * any other element type with ArgumentException.
 */
using System;

internal sealed class HandleDataSerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        if (element is IndexedTarget target)
        {
            target.Target((vao) reader.ReadInt16());
            // The index is read only when the record offset exceeds 4; at 4 or less the element
            // keeps whatever index it had.
            if (record.GetOffset() <= 4L)
                return;
            target.Index(reader.ReadUInt16());
        }
        else
            throw new ArgumentException(this.GetType().Name + " can only set Property of W3XBezierEntity, but proxy object was of type " + element.GetType().Name);
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        if (element is IndexedTarget target)
            writer.WriteInt16((short) target.Target());
        else
            throw new ArgumentException(this.GetType().Name + " can only set Property of W3XBezierEntity, but proxy object was of type " + element.GetType().Name);
    }
}
