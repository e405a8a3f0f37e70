/*
 * Turns a STEP face surface into one triangulated face when its first bound is an outer bound
 * holding a poly loop of three or more points. Before each point is collected, it is passed
 * through bynw with the context. Because the method is an iterator, none of this runs until the
 * result is enumerated, and that includes the byny(true) call.
 */
using ZenviNor.FileFormats.Stp.Items;
using System.Collections.Generic;

internal sealed class StepFaceSurfaceConverter
    : ItemConverter
{
    public override int __na6759cd5824f59303b616fa4()
    {
        return 3;
    }

    public override List<StepItemType> __nb88372d3f489d39a86b5eb72()
    {
        return new List<StepItemType> { StepItemType.FaceSurface };
    }

    public override IEnumerable<BoundaryElement> __na8a3001ffadae796f0793531(StepRepresentationItem item, ConversionContext context)
    {
        StepFaceSurface stepFaceSurface = item as StepFaceSurface;
        List<BoundingBox2D> points = null;
        // Any other input yields nothing, though byny(true) still runs. This covers a null item,
        // an empty bounds list, a first bound that is not an outer bound, and a loop of two
        // points.
        if (stepFaceSurface != null && stepFaceSurface.Bounds.Count > 0)
        {
            StepFaceOuterBound stepFaceOuterBound = stepFaceSurface.Bounds[0] as StepFaceOuterBound;
            StepPolyLoop stepPolyLoop;
            if (stepFaceOuterBound != null && (stepPolyLoop = (stepFaceOuterBound.Bound as StepPolyLoop)) != null && stepPolyLoop.Polygon.Count > 2)
            {
                foreach (StepCartesianPoint polygon in stepPolyLoop.Polygon)
                {
                    if (points == null)
                    {
                        points = new List<BoundingBox2D>();
                    }
                    BoundingBox2D point = new BoundingBox2D(polygon.X, polygon.Y, polygon.Z);
                    bynw(point, context);
                    points.Add(point);
                }
            }
        }
        byny(true);
        if (points != null)
        {
            yield return FaceTriangles.cnxq(points.ToArray(), true);
        }
    }
}
