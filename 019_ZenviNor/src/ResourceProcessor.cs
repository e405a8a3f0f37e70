/*
 * Reads and writes a point for PointNode elements: WriteChunk reads a point and passes it to fgdn,
 * and WriteHeader writes fgdm's point through WritePointYX. Any other element type raises an
 * ArgumentException that names this class and the element's type.
 */
using System;

internal sealed class ResourceProcessor : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        var node = element as PointNode;
        if (node == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        node.fgdn(reader.ReadPoint());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        var node = element as PointNode;
        if (node == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WritePointYX(node.fgdm());
    }
}
