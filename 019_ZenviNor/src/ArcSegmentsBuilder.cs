/*
 * Builds a wireframe from an IIfcDimensional owner. The segments of an ArcGeometry5 built from 0,
 * 0, GetMass, 0 and 360 form the base, and GetLength sets the height of the top.
 */
using System.Collections.Generic;

internal sealed class ArcSegmentsBuilder : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IIfcDimensional dimensional = (IIfcDimensional)owner;
        List<IRelatedItems> list = new List<IRelatedItems>();
        double height = dimensional.GetLength();
        ArcGeometry5 arc = new ArcGeometry5(0, 0, dimensional.GetMass(), 0, 360);
        // Each base segment adds four lines: the segment itself, vertical edges at both ends, and
        // its copy at that height, so 12 base segments give 48 items.
        foreach (LineSegment4 segment in arc.GetRelated())
        {
            list.Add(segment);
            list.Add(new LineSegment4(segment.GetStart(), new Vector34(segment.GetStart().GetX(), segment.GetStart().GetY(), height)));
            list.Add(new LineSegment4(segment.GetEnd(), new Vector34(segment.GetEnd().GetX(), segment.GetEnd().GetY(), height)));
            list.Add(new LineSegment4(new Vector34(segment.GetStart().GetX(), segment.GetStart().GetY(), height), new Vector34(segment.GetEnd().GetX(), segment.GetEnd().GetY(), height)));
        }

        return new ItemCollections(list);
    }
}
