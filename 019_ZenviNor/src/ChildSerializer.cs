/*
 * Reads and writes two 16-bit words for elements that are PairedValueHolder. WriteChunk reads the
 * first word and then the second, and WriteHeader writes them back in the same order. Any other
 * element type raises an ArgumentException that names the serializer type and the element type.
 */
using System;
using System.Text;

internal sealed class ChildSerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        PairedValueHolder holder = element as PairedValueHolder;
        if (holder != null)
        {
            holder.SetFirst(reader.ReadUInt16());
            holder.SetSecond(reader.ReadUInt16());
        }
        else
        {
            throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PairedValueHolder holder = element as PairedValueHolder;
        if (holder == null)
        {
            throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteWord(holder.GetFirst());
        writer.WriteWord(holder.GetSecond());
    }
}
