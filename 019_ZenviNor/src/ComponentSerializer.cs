/*
 * Moves an EdgePoints element's start point, end point and area to and from a binary record.
 * WriteChunk reads the three values from the reader and sets them, and WriteHeader writes them in
 * the same order using the YX point and reversed rectangle forms.
 */
using System;

internal sealed class ComponentSerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        EdgePoints edgePoints = element as EdgePoints;
        // Any other element type is rejected with an ArgumentException that names both types.
        if (edgePoints == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        edgePoints.SetStartPoint(reader.ReadPoint());
        edgePoints.SetEndPoint(reader.ReadPoint());
        edgePoints.SetArea(reader.ReadRectangleEdges());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        EdgePoints edgePoints = element as EdgePoints;
        if (edgePoints == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WritePointYX(edgePoints.GetStartPoint());
        writer.WritePointYX(edgePoints.GetEndPoint());
        writer.WriteRectangleReversed(edgePoints.GetArea());
    }
}
