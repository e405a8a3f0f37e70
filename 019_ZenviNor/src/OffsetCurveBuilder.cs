/*
 * Turns a positioned link into wireframe tube outlines. Convert resolves the link's entity through
 * TypeHandlerRegistry3, keeps only its LineSegment4 primary items and hands each one to BuildTube.
 * The values from GetOriginX and GetOriginY are passed as radii, and the second tube is added only
 * when its value is non-zero.
 */
using System.Collections.Generic;

internal sealed class OffsetCurveBuilder : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner source)
    {
        // Both casts here throw InvalidCastException when the source is not an IPositionedLink or
        // its entity is not an IIfcCollectionOwner.
        IPositionedLink link = (IPositionedLink)source;
        List<IRelatedItems> result = new List<IRelatedItems>();
        double firstRadius = link.GetOriginX();
        double secondRadius = link.GetOriginY();

        ItemCollections resolved = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)link.GetEntity());
        // An unresolved entity leaves result empty, so an empty ItemCollections is returned.
        if (resolved != null)
        {
            foreach (IRelatedItems item in resolved.GetPrimaryItems())
            {
                LineSegment4 segment = item as LineSegment4;
                if (segment == null)
                {
                    continue;
                }

                result.AddRange(BuildTube(segment.GetStart(), segment.GetEnd(), firstRadius));
                // A second value of zero skips the second tube, but the first tube is built even
                // when its radius is zero.
                if (secondRadius != 0d)
                {
                    result.AddRange(BuildTube(segment.GetStart(), segment.GetEnd(), secondRadius));
                }
            }
        }

        return new ItemCollections(result);
    }

    /// <summary>
    /// Builds a full 0 to 360 circle at each end point's X and Y, lifted to that point's Z by the
    /// wrapping ArcGeometry5 constructor, then joins matching edges of the two circles.
    /// </summary>
    private static List<IRelatedItems> BuildTube(Vector34 start, Vector34 end, double radius)
    {
        List<IRelatedItems> items = new List<IRelatedItems>();
        ArcGeometry5 startCircle = new ArcGeometry5(new ArcGeometry5(start.GetX(), start.GetY(), radius, 0d, 360d), start.GetZ(), start.GetZ());
        ArcGeometry5 endCircle = new ArcGeometry5(new ArcGeometry5(end.GetX(), end.GetY(), radius, 0d, 360d), end.GetZ(), end.GetZ());
        items.Add(startCircle);
        items.Add(endCircle);

        // Edges of endCircle are read with startCircle's index, so both circles must have the same
        // edge count; with n edges the list ends with 2 + 2n items.
        for (int index = 0; index < startCircle.GetRelated().Count; index++)
        {
            var startEdge = startCircle.GetRelated()[index];
            var endEdge = endCircle.GetRelated()[index];
            items.Add(new LineSegment4(startEdge.GetStart(), endEdge.GetStart()));
            items.Add(new LineSegment4(startEdge.GetEnd(), endEdge.GetEnd()));
        }

        return items;
    }
}
