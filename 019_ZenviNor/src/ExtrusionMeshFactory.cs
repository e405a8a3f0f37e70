/*
 * Builds a wireframe for an extruded profile. Each 2D segment of the resolved profile becomes four
 * corners, at height zero and at the extrusion depth. The corners are placed by the secondary
 * placement, shifted by its location coordinates and joined into a closed loop of four lines. The
 * depth is negated when the third direction ratio of the origin is exactly -1.
 */
using System.Collections.Generic;

internal sealed class ExtrusionMeshFactory : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IDimension dimension = (IDimension)(object)owner;
        List<IRelatedItems>
            lines = new List<IRelatedItems>();

        double depth;
        ZenviNor.FileFormats.Ifc.IfcCollection<double>
            coordinates = dimension.GetSecondary().GetLocation().GetCoordinates();

        Vector34 bottomStart, topStart, bottomEnd, topEnd;
        Vector34 offset = new Vector34(
            coordinates[0], coordinates[1], coordinates[2]);

        depth = dimension.GetMeasure();

        // Only an exact -1.0 flips the extrusion; any other value, such as -0.5 or -0.99, keeps
        // the positive depth.
        if (dimension.GetOrigin().GetDirectionRatios()[2] == -1.0)
        {
            depth = -depth;
        }

        // Profiles come from the shared registry's handler for the primary item. Each returned
        // item contributes its related line segments.
        List<IRelatedItems> profiles =
            TypeHandlerRegistry3
            .GetInstance()
            .Resolve(dimension.GetPrimary())
            .GetPrimaryItems();
        Vector34 position = Vector3Converter.FromPosition(dimension.GetSecondary());
        Vector34 direction = Vector3Converter.FromDirection(dimension.GetSecondary());

        foreach (IRelatedItems profile in profiles)
        {
            foreach (LineSegment4 segment in profile.GetRelated())
            {
                bottomStart = new Vector34(segment.GetStart().GetX(),
                    segment.GetStart().GetY(),
                    0.0);
                topStart = new Vector34(segment.GetStart().GetX(),
                    segment.GetStart().GetY(), depth);

                bottomEnd = new Vector34(segment.GetEnd().GetX(),
                    segment.GetEnd().GetY(),
                    0.0);
                topEnd = new Vector34(segment.GetEnd().GetX(),
                    segment.GetEnd().GetY(), depth);

                List<Vector34>
                    corners = new List<Vector34>();

                corners.Add(bottomStart);
                corners.Add(topStart);
                corners.Add(bottomEnd);
                corners.Add(topEnd);

                // Each corner is first transformed by the placement position and direction and
                // then shifted by the location coordinates, in that order.
                foreach (Vector34 corner in corners)
                {
                    corner.Transform(position, direction);
                    corner.Add(offset);
                }

                // The four lines run up the start edge, along the top, down the end edge and back
                // along the bottom. For example, a segment from (0,0) to (1,0) with depth 2 gives
                // corners (0,0,0), (0,0,2), (1,0,0) and (1,0,2) before placement.
                lines.Add(new LineSegment4(bottomStart, topStart));
                lines.Add(new LineSegment4(topStart, topEnd));
                lines.Add(new LineSegment4(topEnd, bottomEnd));
                lines.Add(new LineSegment4(bottomEnd, bottomStart));
            }
        }

        return
            new ItemCollections(lines);
    }
}
