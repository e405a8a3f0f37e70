/*
 * Moves a PointSetData between binary form and memory. WriteChunk reads a polygon count, that many
 * per-polygon point counts and then each polygon's points, and WriteHeader writes the same layout.
 * Both reject any other element type with an ArgumentException.
 */
using ZenviNor;
using System;

internal sealed class PointArrayEntitySerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        PointSetData data = element as PointSetData;
        if (data == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        data.SetCount(reader.ReadUInt16());
        data.SetIndexMap(reader.ReadUInt16Array(data.GetCount()));
        data.SetPolygons(new Point[data.GetCount()][]);
        for (int i = 0; i < data.GetPolygons().Length; i++)
        {
            // Each index map entry is the point count of the polygon at the same position, so
            // entries 3 and 4 give a three-point polygon and a four-point polygon.
            data.GetPolygons()[i] = reader.ReadPoints(data.GetIndexMap()[i]);
        }
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PointSetData data = element as PointSetData;
        if (data == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        if (data.GetPolygons() == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923761514));
        }

        // Matches the WriteChunk layout: the count, then all point counts, then all points.
        // Polygons of 3 and 4 points write 2, 3, 4 followed by seven points.
        writer.WriteWord(data.GetPolygons().Length);
        for (int i = 0; i < data.GetPolygons().Length; i++)
        {
            writer.WriteWord(data.GetPolygons()[i].Length);
        }
        for (int i = 0; i < data.GetPolygons().Length; i++)
        {
            writer.WritePoints(data.GetPolygons()[i]);
        }
    }
}
