/*
 * Builds the clip outline for an ellipse record of a CDR drawing. CreateClipPath converts the
 * record's radian angles to degrees and sizes a bounds rectangle from its width and height in
 * pixel units. It then picks either a full-ellipse path or a pie-wedge path, each returned as one
 * closed shape inside a CompositeShape.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrEllipseConverter : ClipGraphicObjectBase
{
    internal override void EndDrawObject(CdrRenderContext context, CdrObject entity)
    {
    }

    protected override CompositeShape CreateClipPath(CdrObject entity, CdrRenderContext context)
    {
        var _ellipse = entity as CdrEllipse;
        if (_ellipse == null)
            return null;

        // Multiplying by 180/π turns radians into degrees. For Angle1 = π/2 and Angle2 = π this
        // gives a start of 90, and after the subtraction below, a sweep of 90.
        float startAngleDeg = (float)(_ellipse.Angle1 * 57.29577951308232);
        float sweepAngleDeg = (float)(_ellipse.Angle2 * 57.29577951308232);

        sweepAngleDeg -= startAngleDeg;

        // A sweep under 0.1 degree in magnitude, such as equal start and end angles, becomes a
        // full 360-degree turn.
        sweepAngleDeg = System.Math.Abs(sweepAngleDeg) < 0.1 ? 360f : sweepAngleDeg;

        // The height is negated, so the rectangle spans y = 0 down to y = −height.
        var bounds = new RectangleF(0f, 0f, CdrConversion.ToPixelUnits(_ellipse.Width), -CdrConversion.ToPixelUnits(_ellipse.Height));

        if (_ellipse.Pie)
        {
            return CreatePiePath(bounds, startAngleDeg, sweepAngleDeg);
        }

        return CreateEllipsePath(bounds);
    }

    private CompositeShape CreateEllipsePath(RectangleF bounds)
    {
        var result = new ClosedShape();
        var arc = new ArcGeometry(GeometryConverter2.ToDrawing(bounds));
        result.AddSegments(arc);

        var path = new CompositeShape();
        result.SetIsClosed(true);
        path.AddChild(result);
        return path;
    }

    private CompositeShape CreatePiePath(RectangleF bounds, float startAngle, float sweepAngle)
    {
        var result = new ClosedShape();

        float centreX = bounds.X + bounds.Width / 2f;
        float centreY = bounds.Y + bounds.Height / 2f;

        result.AddSegments(new ArcGeometry(GeometryConverter2.ToDrawing(bounds), (double)startAngle, (double)sweepAngle));
        // The first segment is read as a BezierCurve2 to find where the arc starts; if the shape
        // has no children, PointF.Empty is used.
        PointF startPoint = result.ChildCount() > 0 ? GeometryConverter2.FromDrawing(((BezierCurve2)result[0]).Curve.StartPoint) : PointF.Empty;
        result.AddLine(GeometryConverter2.ToDrawing(new PointF(centreX, centreY)), GeometryConverter2.ToDrawing(startPoint));
        result.SetIsClosed(true);

        var path = new CompositeShape();
        path.AddChild(result);
        return path;
    }
}
