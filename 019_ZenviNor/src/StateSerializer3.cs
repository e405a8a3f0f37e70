/*
 * Moves a PointPair's start point, end point and area between a record and the object, always in
 * that order. WriteChunk fills the object from the reader, and WriteHeader writes the same three
 * fields through the writer. Any other element type throws ArgumentException naming both this type
 * and the element's type.
 */
using System;

internal sealed class StateSerializer3 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        if (!(element is PointPair tFrame))
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        tFrame.SetStartPoint(reader.ReadPoint());
        tFrame.SetEndPoint(reader.ReadPoint());
        tFrame.SetArea(reader.ReadRectangleEdges());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PointPair tFrame;
        if (!(element is PointPair frame))
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        tFrame = frame;
        // Writes the three fields in the same sequence that WriteChunk reads them.
        writer.WritePointYX(tFrame.GetStartPoint());
        writer.WritePointYX(tFrame.GetEndPoint());
        writer.WriteRectangleReversed(tFrame.GetArea());
    }
}
