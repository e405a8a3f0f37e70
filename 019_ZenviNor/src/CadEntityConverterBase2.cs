/*
 * Turns leader entities into drawable nodes. Subclasses supply the block of content entities and
 * the leader-line vertices. Bounds come from converting the entity with a black style and letting
 * the resulting node grow a min/max box. Segments are drawn as one dashed group each, and the
 * arrowhead is a thin closed triangle whose tip sits on a leader vertex. The multileader block
 * lookup joins the drawing's style objects to its block table by handle.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Base leader rasterizer
/// </summary>
internal abstract class CadEntityConverterBase2 : EntityRendererBase
{
    /// <summary>
    /// Gets Block containing link to entities to draw
    /// </summary>
    /// <param name="entity">Entity to draw</param>
    /// <param name="renderer">Renderer of the source image where leader block is located</param>
    /// <param name="nonNulldBlock">Block is null or not</param>
    /// <returns>Entities for drawing</returns>
    protected abstract CadBlockEntity CreateBlockEntity(CadEntityBase entity, CadRenderer renderer, ref bool nonNulldBlock);

    /// <summary>
    /// Gets points of the main leader line
    /// </summary>
    protected abstract List<Cad3DPoint> GetVertices(CadEntityBase entity);

    /// <summary>
    /// Gets XY-Range of the specific entity
    /// </summary>
    /// <param name="entity">Entity to examine</param>
    /// <param name="renderer">Renderer of the image</param>
    /// <returns>Minimum and maximum corners of the entity, or an empty list</returns>
    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        // Stays empty unless conversion yields a node that reports a full bounding box.
        List<Vector3D2> bounds = new List<Vector3D2>();

        // Converts with a black style and the entity's computed line width only to measure
        // geometry; the color plays no part in the bounds.
        NodeBase5 node = Convert(entity, renderer, new TransformEntry(ArgbColor3.Black, LineWeightCalculator.GetLineWidth(entity, renderer)));
        if (node == null)
        {
            return bounds;
        }

        // Min starts at MaxValue and max at MinValue so the first point Recalculate reports
        // replaces both.
        Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue);
        Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue);
        node.Recalculate(ref min, ref max, null, false);

        // A coordinate still at its sentinel means the node added no points, so an empty list is
        // returned instead of a degenerate box.
        if (min.GetX() != double.MaxValue)
        {
            if (min.GetY() != double.MaxValue && max.GetX() != double.MinValue && max.GetY() != double.MinValue)
            {
                bounds.Add(min);
                bounds.Add(max);
            }
        }

        return bounds;
    }

    private CadBlockEntity FindBlockWithContentId(CadRenderer renderer, CadMLeader multileader)
    {
        // Only an MLEADERSTYLE object whose handle equals the multileader's style id opens the
        // block search; without one the result is null.
        foreach (CadBaseObject cadObject in renderer.GetEldeTix().Objects)
        {
            if (cadObject.TypeName == CadObjectTypeName.MLEADERSTYLE)
            {
                if (cadObject.ObjectHandle == multileader.LeaderStyleId)
                {
                    foreach (CadBlockEntity block in renderer.GetEldeTix().GetBlockEntities().Values)
                    {
                        // The first block whose soft owner equals the content id wins; the style
                        // object only gates the search and is not read further.
                        if (block.SoftOwner == multileader.BlockContentId)
                        {
                            return block;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Defaults to false; subclasses override it to skip particular entities.
    /// </summary>
    protected virtual bool IsExcluded(CadEntityBase entity)
    {
        return false;
    }

    private static Matrix4 CreateTransformMatrixLeader(float fParameter, List<Cad3DPoint> points, int index, RasterizationQualityValue quality)
    {
        // Index is clamped below at 0 and next is clamped to the last point, so for the final or
        // only point the angle is measured from the point to itself. Points must not be empty and
        // index must be below Count, or the indexing throws.
        int start = Math.Max(index, 0);
        int next = Math.Min(start + 1, points.Count - 1);

        Vector3D2 startPoint = ProjectPoint(points[start], new Matrix4(), quality);
        float angle = GeometryMath.GetAngle(ProjectPoint(points[next], new Matrix4(), quality), startPoint);

        // The start point's coordinates become the scale factors, the segment angle becomes a Z
        // rotation, and fParameter is the translation on all three axes.
        return Matrix4.Scaling(points[start].X, points[start].Y, points[start].Z) *
               Matrix4.RotationZ(angle) *
               Matrix4.Translation(fParameter, fParameter, fParameter);
    }

    private static Matrix4 CreateTransformMatrixLeader(Cad3DPoint firstPoint, Cad3DPoint secondPoint, float angle)
    {
        // Same composition with explicit inputs: secondPoint scales, angle rotates about Z,
        // firstPoint translates.
        return Matrix4.Scaling(secondPoint.X, secondPoint.Y, secondPoint.Z) *
               Matrix4.RotationZ(angle) *
               Matrix4.Translation(firstPoint.X, firstPoint.Y, firstPoint.Z);
    }

    internal static PathGeometry3 CreateArrowShape(Cad3DPoint LeaderEndPoint, Cad3DPoint NextPoint, double dimasz, Matrix4 transformMatrix, RasterizationQualityValue quality)
    {
        double distance = Point3D.Distance(new Point3D(LeaderEndPoint.X, LeaderEndPoint.Y, LeaderEndPoint.Z), new Point3D(NextPoint.X, NextPoint.Y, NextPoint.Z));
        // scale is the ratio that places the arrow base dimasz back from NextPoint. A distance
        // equal to dimasz gives infinity and a zero distance leaves no direction, so both cases
        // return null.
        double scale = dimasz / (distance - dimasz);
        if (double.IsInfinity(scale) || distance == 0)
        {
            return null;
        }

        // The weighted average (Next + s·End)/(1+s) simplifies to Next + (dimasz/distance)(End −
        // Next). Example: End (0,0,0), Next (10,0,0) and dimasz 2 give s = 2/8 = 0.25 and
        // commonPoint (8,0,0).
        Point3D commonPoint = new Point3D((NextPoint.X + scale * LeaderEndPoint.X) / (1 + scale), (NextPoint.Y + scale * LeaderEndPoint.Y) / (1 + scale), (NextPoint.Z + scale * LeaderEndPoint.Z) / (1 + scale), 1);
        // Half-width of the base, which makes the tip's half-angle 10 degrees; dimasz 2 gives
        // about 0.353.
        double dimasz2 = dimasz * System.Math.Tan(GeometryMath.DegreesToRadians(10));

        // Angle of the perpendicular to the segment. In the example the slope is 0, −1/0 is
        // negative infinity and Atan gives −π/2, so the base corners are (8, ±0.353); a vertical
        // segment has infinite slope, giving −0 and horizontal offsets.
        double ang = System.Math.Atan(-1 / ((NextPoint.Y - LeaderEndPoint.Y) / (NextPoint.X - LeaderEndPoint.X)));
        Vector3D2 centerpoint1 = ProjectPoint(commonPoint.X + dimasz2 * System.Math.Cos(ang), commonPoint.Y + dimasz2 * System.Math.Sin(ang), commonPoint.Z, transformMatrix, quality);
        Vector3D2 centerpoint2 = ProjectPoint(commonPoint.X - dimasz2 * System.Math.Cos(ang), commonPoint.Y - dimasz2 * System.Math.Sin(ang), commonPoint.Z, transformMatrix, quality);

        // NextPoint is the tip of the triangle.
        Vector3D2 point3 = ProjectPoint(NextPoint, transformMatrix, quality);

        // The first corner is repeated to close the outline explicitly, with the closed flag left
        // false.
        return PathGeometry3.FromPointsAndClosed(new Vector3D2[] { centerpoint1, centerpoint2, point3, centerpoint1 }, false);
    }

    protected List<ShapeGroup> CreateLines(List<Cad3DPoint> LeaderLinePoints, CadRenderer renderer, CadEntityBase entity, TransformEntry style)
    {
        // One dashed group per segment, so fewer than two points yield an empty list.
        var lines = new List<ShapeGroup>();
        var transformMatrix = renderer.GetTransform();
        for (int i = 0; i < LeaderLinePoints.Count - 1; i++)
        {
            Vector3D2 begin = ProjectPoint(LeaderLinePoints[i], transformMatrix, renderer.GetRasterizationQuality());
            Vector3D2 end = ProjectPoint(LeaderLinePoints[i + 1], transformMatrix, renderer.GetRasterizationQuality());

            // Each segment gets its own group built from the entity's line type, layer and line
            // scale.
            ShapeGroup line = DashPatternHelper.CreateLineWithDashes(style, entity.LineTypeName, entity.LayerName, entity.LineScale, renderer);
            PathGeometry3 path = new PathGeometry3();
            path.AddLine(begin, end);
            line.AddChild(path);

            lines.Add(line);
        }

        return lines;
    }
}
