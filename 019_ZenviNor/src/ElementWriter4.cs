/*
 * Moves a LineSegment3's start point, end point and area rectangle between binary form and the
 * element, in the same order both ways. WriteChunk fills the segment from a reader, and
 * WriteHeader emits it through a writer. Any other element type is refused with an
 * ArgumentException naming both types.
 */
using System;
using ZenviNor;

internal sealed class ElementWriter4 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        if (!(element is LineSegment3 segment))
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
        segment.SetStart(reader.ReadPoint());
        segment.SetEnd(reader.ReadPoint());
        segment.SetArea(reader.ReadRectangleEdges());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        LineSegment3 columnChart;
        if (!(element is LineSegment3 segment))
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }
        columnChart = segment;
        writer.WritePointYX(columnChart.GetStart());
        writer.WritePointYX(columnChart.GetEnd());
        writer.WriteRectangleReversed(columnChart.GetArea());
    }
}
