/*
 * Stores an IntegerValueElement's value as a 16-bit word. WriteChunk reads an unsigned 16-bit
 * value from the reader into the element, and WriteHeader writes the element's value with
 * WriteWord. Both throw ArgumentException with this type's name and the element's type name when
 * given any other element type.
 */
using System;

internal sealed class ValueConverter4 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        IntegerValueElement valueElement = element as IntegerValueElement;
        if (valueElement == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        valueElement.SetValue(reader.ReadUInt16());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        IntegerValueElement valueElement = element as IntegerValueElement;
        if (valueElement == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteWord(valueElement.GetValue());
    }
}
