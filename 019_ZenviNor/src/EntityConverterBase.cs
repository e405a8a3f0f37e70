/*
 * Adds helpers for drawing a line whose width changes along its length and for projecting 2D or 3D
 * points at a given elevation. CreateStrokeSegments cuts the line into short pieces, each with its
 * own pen width, and sends both ends of each piece through ProjectPoint. ProjectPoint lifts the
 * point to the elevation, applies one matrix and then projects with the other.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System.Collections.Generic;

internal abstract class EntityConverterBase : EntityRendererBase
{
    protected ShapeGroup[] CreateStrokeSegments(TransformState2 a, float b, float c, RasterizationQualityValue g)
    {
        List<ShapeGroup> list = new List<ShapeGroup>();
        double val = System.Math.Min(System.Math.Abs(a.GetEndPoint().X - a.GetStartPoint().X), System.Math.Abs(a.GetEndPoint().Y - a.GetStartPoint().Y));
        // The piece count is the smaller axis span divided by 0.05, clamped to 10..100: spans of 3
        // and 1 give 20 pieces, and a purely horizontal line gives 10.
        int i = System.Math.Max(10, System.Math.Min((int)(val / 0.05), 100));
        double stepX = (a.GetEndPoint().X - a.GetStartPoint().X) / i;
        double stepY = (a.GetEndPoint().Y - a.GetStartPoint().Y) / i;
        // Width grows linearly from the transform's scale toward b. Piece j uses scale + j*step,
        // so the last piece stops one step short of b.
        float widthStep = (b - a.GetScale()) / i;
        var point = new Cad2DPoint(a.GetStartPoint().X, a.GetStartPoint().Y);
        for (int j = 0; j < i; j++)
        {
            ShapeGroup segment = new ShapeGroup(DashPatternHelper.CreatePenWithWidth(a.GetTransform(), a.GetScale() + j * widthStep, LineJoinStyle.Miter));
            list.Add(segment);
            var nextPoint = new Cad2DPoint(point.X + stepX, point.Y + stepY);
            PathGeometry3 line = PathGeometry3.FromLine(ProjectPoint(point, c, a.GetMatrix(), a.GetInverseMatrix(), g), ProjectPoint(nextPoint, c, a.GetMatrix(), a.GetInverseMatrix(), g));
            segment.AddGeometry(line);
            point = nextPoint;
        }
        return list.ToArray();
    }

    protected Vector3D2 ProjectPoint(Point3D a, float b, Matrix4 c, Matrix4 g, RasterizationQualityValue i)
    {
        // Replaces Z with the elevation and keeps W, then transforms by g before the final
        // projection with c; CreateStrokeSegments passes the inverse matrix as g and the matrix as
        // c.
        Point3D point = new Point3D(a.X, a.Y, (double)b, a.W);
        point.ApplyTransform(g);
        return EntityRendererBase.ProjectPoint(point, c, i);
    }

    protected Vector3D2 ProjectPoint(Cad2DPoint a, float b, Matrix4 c, Matrix4 g, RasterizationQualityValue i)
    {
        return ProjectPoint(new Point3D(a.X, a.Y), b, c, g, i);
    }
}
