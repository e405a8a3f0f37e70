using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;
using Aspose.PSD.Shapes;

/// <summary>
/// Converts between Bezier shapes and vector path records.
/// </summary>
internal static class BezierConverter
{
    /// <summary>
    /// Creates a Bezier shape from the knot records.
    /// </summary>
    /// <param name="knotRecords">The knot records.</param>
    /// <param name="imageSize">The image size.</param>
    /// <returns>The Bezier shape.</returns>
    public static Shape ToBezierShape(List<BezierKnotRecord> knotRecords, Size imageSize)
    {
        if (knotRecords == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700909));
        }

        if (knotRecords.Count == 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109700952));
        }

        // The closed flag is taken from the first record only, and the flags of later records are
        // ignored.
        return new BezierShape(VectorPathUtil.ToScaledPoints(knotRecords, imageSize), knotRecords[0].IsClosed);
    }

    /// <summary>
    /// Creates vector path records from the Bezier shape.
    /// </summary>
    /// <param name="shape">The Bezier shape.</param>
    /// <param name="imageSize">The image size.</param>
    /// <returns>The length record followed by one knot record per point triple.</returns>
    public static List<VectorPathRecord> ToVectorPathRecords(BezierShape shape, Size imageSize)
    {
        if (shape == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700940));
        }

        PointF[] points = shape.Points;
        // Each knot is three consecutive points. Fewer than three points give an empty list with
        // no length record.
        ushort knotCount = (ushort)(points.Length / 3);
        var records = new List<VectorPathRecord>();
        if (knotCount == 0)
        {
            return records;
        }

        // The length record comes first and gives the knot count. Each knot record repeats the
        // shape's closed flag.
        var lengthRecord = new LengthRecord();
        lengthRecord.IsClosed = shape.IsClosed;
        lengthRecord.RecordCount = knotCount;
        records.Add(lengthRecord);

        for (int i = 0; i + 2 < points.Length; i += 3)
        {
            var knotRecord = new BezierKnotRecord();
            knotRecord.IsClosed = shape.IsClosed;
            var knotPoints = new PointF[3];
            knotPoints[0] = points[i];
            knotPoints[1] = points[i + 1];
            knotPoints[2] = points[i + 2];
            // Points are stored relative to the image size. ToBezierShape scales them back, so
            // both calls need the same size.
            knotRecord.PathPoints = PointScaler.ToRelative(imageSize, knotPoints);
            records.Add(knotRecord);
        }

        return records;
    }
}
