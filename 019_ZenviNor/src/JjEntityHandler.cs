/*
 * Moves a 16-bit word between a binary stream and an ItemCountProxy element: WriteChunk passes an
 * unsigned 16-bit value from the reader to SetIndex, and WriteHeader writes GetItemCount as a
 * word.
 */
using System;
using System.Text;

internal sealed class JjEntityHandler : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ItemCountProxy proxy = element as ItemCountProxy;
        // Other element types raise an ArgumentException naming this handler and the actual type.
        if (proxy == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        proxy.SetIndex(reader.ReadUInt16());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ItemCountProxy proxy = element as ItemCountProxy;
        if (proxy == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        writer.WriteWord(proxy.GetItemCount());
    }
}
