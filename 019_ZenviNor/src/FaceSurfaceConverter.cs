/*
 * Converts STEP face surfaces into 3D geometry. TryGetPolygonPoints takes the first bound of a
 * StepFaceSurface, requires it to be an outer bound over a poly loop of at least three points, and
 * passes each point through the transform. Both the renderer path and the static
 * EnumeratePolygonPoints path rely on that step. The renderer yields one path, closed in wireframe
 * mode and built from plain points otherwise. EnumeratePolygonPoints yields one closed
 * GeometryData2 with an empty weight list. Any face that fails extraction yields nothing.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class FaceSurfaceConverter : BaseShapeRenderer
{
    internal override int GetDimensionCount()
    {
        return 3;
    }

    internal override List<StepItemType> GetSupportedItemTypes()
    {
        return new List<StepItemType> { StepItemType.FaceSurface };
    }

    internal override IEnumerable<NodeBase5> EnumerateItemShapes(
        StepRepresentationItem item, 
        StpRenderer renderer, 
        Matrix4 transform)
    {
        List<Vector3D2> points;
        // A face that cannot be read produces no shapes rather than an error.
        if (!TryGetPolygonPoints(item, transform, out points))
        {
            yield break;
        }
        if (renderer.GetRenderMode() == RenderMode3D.Wireframe)
        {
            yield return PathGeometry3.FromPointsAndClosed(points.ToArray(), true);
        }
        else
        {
            yield return PathGeometry3.FromPoints(points.ToArray());
        }
    }

    internal static IEnumerable<ConvertedEntity> EnumeratePolygonPoints(StepRepresentationItem item, Matrix4 transform)
    {
        List<Vector3D2> points;
        if (TryGetPolygonPoints(item, transform, out points))
        {
            GeometryData2 geometry = new GeometryData2();
            geometry.SetPoints(new List<Point3D>());
            geometry.SetClosed(true);
            geometry.SetWeights(new List<double>());
            foreach (Vector3D2 point in points)
            {
                // Each Vector3D2 is copied into a Point3D; the list starts empty, so it holds
                // exactly the loop's points in loop order.
                geometry.GetPoints().Add(new Point3D(point));
            }
            yield return geometry;
        }
    }

    private static bool TryGetPolygonPoints(
        StepRepresentationItem item, 
        Matrix4 transform, 
        out List<Vector3D2> points)
    {
        points = null;
        StepFaceSurface face = item as StepFaceSurface;
        if (face == null)
        {
            return false;
        }
        // Only the first bound is inspected. A face with no bounds, or whose first bound is not a
        // StepFaceOuterBound, is rejected.
        if (face.Bounds.Count > 0)
        {
            StepFaceOuterBound outerBound = face.Bounds[0] as StepFaceOuterBound;
            if (outerBound == null)
            {
                return false;
            }
            StepPolyLoop loop = outerBound.Bound as StepPolyLoop;
            if (loop == null)
            {
                return false;
            }
            // Loops with fewer than three points cannot form a polygon; for example, a two-point
            // loop skips this block and returns false with points still null.
            if (loop.Polygon.Count >= 3)
            {
                foreach (StepCartesianPoint cartesianPoint in loop.Polygon)
                {
                    if (points == null)
                    {
                        points = new List<Vector3D2>();
                    }
                    Vector3D2 point = new Vector3D2(cartesianPoint.X, cartesianPoint.Y, cartesianPoint.Z);
                    GeometryUtils2.TransformPoint(point, transform);
                    points.Add(point);
                }
                return points != null && points.Count > 0;
            }
        }
        return false;
    }
}
