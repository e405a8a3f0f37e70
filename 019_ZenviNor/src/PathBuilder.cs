using System;
using System.Collections.Generic;

internal static class PathBuilder
{
    /// <summary>
    /// Create vector path from shape.
    /// </summary>
    /// <param name="pathPoints">The path points.</param>
    /// <returns>Vector path.</returns>
    /// <exception cref="ArgumentException">Shape path points should be not null or empty.</exception>
    public static PathSegment2 BuildPathFromSegments(List<TriangleRecord> pathPoints)
    {
        if (pathPoints == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923762947));
        if (pathPoints.Count == 0) throw new ArgumentException(ResourceStrings2.GetString(-923763006));
        var shapePathPointInfo = pathPoints[0];
        var vectorPath = new BezierPathShape(PathUtilities.BuildClosedPolygon(pathPoints), shapePathPointInfo.GetIsClosed());
        return vectorPath;
    }

    /// <summary>
    /// Creates path records from vector path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="size">The initial size.</param>
    /// <returns>Path records.</returns>
    /// <exception cref="ArgumentNullException">path.</exception>
    public static List<SerializableBlock> BuildPathRecords(BezierPathShape path, ZenviNor.Size size)
    {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923762978));
        ZenviNor.PointF[] points = path.GetPoints();
        List<SerializableBlock> list = new List<SerializableBlock>();

        ushort newPathCount = (ushort)(points.Length / 3);
        if (newPathCount == 0)
            return list;

        var header = new BinaryHeaderRecord2();
        header.SetLittleEndian(path.__nae2a374adac77b060cb4f693());
        header.SetFlags(newPathCount);
        list.Add(header);
        for (int i = 0; i + 2 < points.Length; i += 3)
        {
            var record = new TriangleRecord();
            record.SetIsClosed(path.__nae2a374adac77b060cb4f693());
            record.SetPointsF(PointScaler.ScalePoints(size, new[] { points[i], points[i + 1], points[i + 2], }));
            list.Add(record);
        }

        return list;
    }
}
