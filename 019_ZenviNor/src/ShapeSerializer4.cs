/*
 * Reads and writes a PointPrimitive2 as a 16-bit count followed by that many points. WriteChunk
 * does the reading, storing the count via SetIndex, and WriteHeader does the writing; any other
 * element type throws ArgumentException.
 */
using System;

internal sealed class ShapeSerializer4 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        PointPrimitive2 item = element as PointPrimitive2;
        if (item == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        item.SetIndex(reader.ReadInt16());
        item.SetAnchorPoints(reader.ReadPoints(item.GetIndex()));
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PointPrimitive2 item = element as PointPrimitive2;
        if (item == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        // The count is cast to short, so more than 32767 anchor points wrap.
        writer.WriteInt16((short)item.GetAnchorPoints().Length);
        writer.WritePoints(item.GetAnchorPoints());
    }
}
