/*
 * Turns a list of coordinate tuples into the line segments of a closed loop. One segment joins
 * each consecutive pair of points, and a last one joins the first point to the last. A point with
 * only two coordinates gets a z of 0. A null or empty list gives no segments.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

internal sealed class ClosedLoopBuilder : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IIfcCollectionHolder2 holder = (IIfcCollectionHolder2)owner;
        List<IRelatedItems> list = new List<IRelatedItems>();
        IfcCollection<IfcCollection<IScalarValue2>> points = holder.GetCollections();
        if (points != null && points.Count > 0)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                list.Add(CreateSegment(points, i, i + 1));
            }
            // With 4 points this adds 0-1, 1-2, 2-3 and then 0-3. A single point gives one
            // zero-length segment, 0-0.
            list.Add(CreateSegment(points, 0, points.Count - 1));
        }
        return new ItemCollections(list);
    }

    private static LineSegment4 CreateSegment(IfcCollection<IfcCollection<IScalarValue2>> points, int startIndex, int endIndex)
    {
        IfcCollection<IScalarValue2> start = points[startIndex];
        IfcCollection<IScalarValue2> end = points[endIndex];
        return new LineSegment4(start[0].Value, start[1].Value, (start.Count <= 2) ? 0.0 : start[2].Value, end[0].Value, end[1].Value, (end.Count <= 2) ? 0.0 : end[2].Value);
    }
}
