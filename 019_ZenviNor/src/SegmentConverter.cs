/*
 * Joins each pair of consecutive loop points with a line segment, using the first three values of
 * each point as x, y and z. n points give n−1 segments, and no segment closes the loop back to the
 * first point. Fewer than two points give an empty collection.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

internal sealed class SegmentConverter : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IPolyLoopPoints loop = (IPolyLoopPoints)owner;
        List<IRelatedItems> items = new List<IRelatedItems>();
        IfcCollection<IValueSeries> points = loop.GetEntities();

        for (int i = 0; i < points.Count - 1; i++)
        {
            IfcCollection<double> start = points[i].GetValues();
            IfcCollection<double> end = points[i + 1].GetValues();
            LineSegment4 segment = new LineSegment4(start[0], start[1], start[2], end[0], end[1], end[2]);
            items.Add(segment);
        }

        return new ItemCollections(items);
    }
}
