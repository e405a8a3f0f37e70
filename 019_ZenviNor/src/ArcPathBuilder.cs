/*
 * Casts the source to an offset span and builds a full 0 to 360 arc of radius DX at the origin,
 * plus segments that carry its DY height.
 */
using System.Collections.Generic;

internal sealed class ArcPathBuilder : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner source)
    {
        IOffsetSpan circle = (IOffsetSpan)source;
        var result = new List<IRelatedItems>();
        double radius = circle.GetDX();
        double height = circle.GetDY();
        var arc = new ArcGeometry5(0d, 0d, radius, 0d, 360d);
        result.Add(arc);
        // Each arc piece adds two segments, one from its start and one from its end, each with
        // vector (0, 0, height).
        foreach (LineSegment4 line in arc.GetRelated())
        {
            result.Add(new LineSegment4(line.GetStart(), new Vector34(0d, 0d, height)));
            result.Add(new LineSegment4(line.GetEnd(), new Vector34(0d, 0d, height)));
        }
        return new ItemCollections(result);
    }
}
