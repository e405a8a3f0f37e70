/*
 * Holds a curve's control points and tension and draws it two ways. Paint builds Bezier segments
 * from consecutive point triples and ignores tension. DrawCore hands all points and the tension to
 * GDI+ DrawCurve as a cardinal spline. Equality and hashing cover the base state, the points and
 * the tension.
 */
using SelneNo;
using SelneNo.Extensions;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class CurvePrimitive : PenRenderer, IGraphicsPainter
{
    private SelneNo.PointF[] points;

    private float tension;

    public SelneNo.PointF[] GetControlPoints()
    {
        return points;
    }

    public void SetControlPoints(SelneNo.PointF[] value)
    {
        points = value;
    }

    public float GetTension()
    {
        return tension;
    }

    public void SetTension(float value)
    {
        tension = value;
    }

    public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        // Bounds come from the control points only, converted to device space using this
        // renderer's PageUnit.
        return RenderSurfaceBase.ToDevicePointsBounds(graphics, PageUnit, points);
    }

    public override bool Equals(object obj)
    {
        CurvePrimitive other;
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        other = (obj as CurvePrimitive);
        if (other != null)
        {
            return EqualsCore(other);
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Combines the same three parts Equals compares, multiplying by 397 between each, so equal
        // curves hash alike.
        return (base.GetHashCode() * 397 ^ ArrayHelper.GetArrayHashCode(points)) * 397 ^ tension.GetHashCode();
    }

    public void Paint(SelneNo.Graphics graphics)
    {
        System.Drawing.PointF[] drawingPoints = GeometryConverter2.ToDrawing(GetControlPoints());
        ClosedShape shape = new ClosedShape();
        // Points are consumed three per segment, so the length must be a multiple of three; one or
        // two leftover points make the index i + 2 run past the array.
        for (int count = points.Length, i = 0; i < count; i += 3)
        {
            BezierCurve2 curve = new BezierCurve2(new BezierCurve3(drawingPoints[i], drawingPoints[i + 1], drawingPoints[i + 2]));
            shape.AddChild(curve);
        }
        PathRenderer.DrawPath(shape, GetPen(), graphics.cwdd());
    }

    protected override void DrawCore(SelneNo.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        graphics.DrawCurve(pen, points.ToGdiPoints(), tension);
    }

    private bool EqualsCore(CurvePrimitive other)
    {
        if (!base.Equals(other))
        {
            return false;
        }
        if (!ArrayUtils2.ArrayEquals(points, other.points))
        {
            return false;
        }
        return tension.Equals(other.tension);
    }
}
