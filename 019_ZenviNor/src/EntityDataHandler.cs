/*
 * Moves a single 16-bit count between a CountValue element and a binary stream. WriteChunk reads
 * the count from the reader, and WriteHeader writes it out as a word. Both throw ArgumentException
 * for any element that is not a CountValue, with a message naming this class and the element's
 * type.
 */
using System;

/// <summary>
/// Reads and writes the count value of an element.
/// </summary>
internal sealed class EntityDataHandler : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        CountValue value = element as CountValue;
        if (value == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
        value.SetCount(reader.ReadUInt16());
        // The value passed to ReleaseId is read back from the element, so it matches what the
        // element now holds.
        reader.ReleaseId(value.GetCount());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        CountValue value = element as CountValue;
        if (value == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }
        writer.WriteWord(value.GetCount());
    }
}
