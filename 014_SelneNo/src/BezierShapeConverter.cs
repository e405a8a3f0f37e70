/*
 * Turns a list of Bezier knot records into one Bezier shape, and turns a shape back into a length
 * record followed by one knot record per group of three points, with each point divided by the
 * given size.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.Shapes;

/// <summary>
/// Converts between Bezier knot records and Bezier shapes.
/// </summary>
internal static class BezierShapeConverter
{
    public static Shape CreateBezierShape(List<BezierKnotRecord> records)
    {
        if (records == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312881986));
        }

        if (records.Count == 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312882009));
        }

        // The flattened points of all records form one shape, but only the first record's IsClosed
        // flag decides whether that shape is closed.
        return new BezierShape(VectorPathExtensions.FlattenBezierPoints(records), records[0].IsClosed);
    }

    public static List<VectorPathRecord> ConvertToVectorPaths(BezierShape shape, Size size)
    {
        if (shape == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312882021));
        }

        PointF[] points = shape.Points;
        // Integer division drops any leftover points: seven points give two knots, and the seventh
        // point is never written.
        ushort knotCount = (ushort)(points.Length / 3);
        List<VectorPathRecord> records = new List<VectorPathRecord>();
        if (knotCount == 0)
        {
            return records;
        }

        records.Add(new LengthRecord() { IsClosed = shape.IsClosed, BezierKnotRecordsCount = knotCount });
        for (int i = 0; i + 2 < points.Length; i += 3)
        {
            BezierKnotRecord knot = new BezierKnotRecord();
            knot.IsClosed = shape.IsClosed;
            // The three points of each knot are divided by the size, so the stored coordinates are
            // relative to it.
            knot.PathPoints = PointScaling.DivideAll(size, new PointF[] { points[i], points[i + 1], points[i + 2] });
            records.Add(knot);
        }

        return records;
    }
}
