/*
 * Reads and writes IndexSpan elements as four 16-bit fields in a fixed order: the start and end
 * indexes as unsigned words, then the X and Y offsets as signed values. WriteChunk fills an
 * existing span from the reader, and WriteHeader emits the same fields. Any other element type
 * throws ArgumentException, naming this class and the element's type.
 */
using System;

internal sealed class ChunkCopier : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        switch (element)
        {
            case IndexSpan span:
                span.SetStartIndex(reader.ReadUInt16());
                span.SetEndIndex(reader.ReadUInt16());
                span.SetXOffset(reader.ReadInt16());
                span.SetYOffset(reader.ReadInt16());
                break;
            default:
                throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
    }

    public override void WriteHeader(Element5 entity, BinaryRecordWriter7 writer)
    {
        IndexSpan span;
        if (entity is IndexSpan indexSpan)
        {
            span = indexSpan;
        }
        else
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + entity.GetType().Name);
        }

        // The order matches what WriteChunk reads, so written data reads back into the same
        // fields.
        writer.WriteWord(span.GetStartIndex());
        writer.WriteWord(span.GetEndIndex());
        writer.WriteInt16(span.GetXOffset());
        writer.WriteInt16(span.GetYOffset());
    }
}
