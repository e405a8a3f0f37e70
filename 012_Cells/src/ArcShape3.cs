/*
 * Models an elliptical arc inside the rectangle given by origin and size, and turns it into cubic
 * Bezier segments. Angles are in degrees and are negated before use, and endAngle acts as a sweep
 * added to startAngle rather than as an absolute end. PointAtAngle places an angle on the ellipse
 * through ParametricAngle, and CreateSegment uses both to find each segment's ends and control
 * handles.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class ArcShape3 : IDrawable
{
    private PointF origin;
    private SizeF size;
    private float startAngle;
    private float endAngle;
    /// <summary>
    /// Angle 0 lands on the ellipse's right-most point, and the stored start angle is negated
    /// before it is converted to radians.
    /// </summary>
    public PointF StartPoint()
    {
        return this.PointAtAngle((float)AngleConversion.ToRadians(-this.GetStartAngle()));
    }
    /// <summary>
    /// The end angle is a sweep, so with start 30 and end 60 the point lies at -90 degrees, not at
    /// -60.
    /// </summary>
    public PointF EndPoint()
    {
        float start = -this.GetStartAngle();
        return this.PointAtAngle((float)AngleConversion.ToRadians(start + -this.GetEndAngle()));
    }
    public PointQuad[] BuildSegments()
    {
        float start = -this.GetStartAngle();
        float sweep = -this.GetEndAngle();
        // Splits the sweep into spans of at most 45 degrees, and each span takes the sweep's sign.
        // The count is capped at 8, so any sweep past a full turn is cut off. For endAngle 100 the
        // sweep is -100, the step is -45, the count is 3, and the spans are -45, -45 and -10.
        float step = 45f;
        if (sweep < 0f)
        {
            step = -step;
        }
        int count = (int)(sweep / step) + 1;
        count = Math.Min(count, 8);
        PointQuad[] segments = new PointQuad[count];
        float angle = start;
        for (int i = 0; i < count; i++)
        {
            float span = Math.Sign(step) * Math.Min(Math.Abs(step), Math.Abs(start + sweep - angle));
            segments[i] = this.CreateSegment(angle, span);
            angle += span;
        }
        return segments;
    }
    private PointQuad CreateSegment(float angle, float span)
    {
        angle = (float)AngleConversion.ToRadians((double)angle);
        span = (float)AngleConversion.ToRadians((double)span);
        float startParameter = this.ParametricAngle(angle);
        float endParameter = this.ParametricAngle(angle + span);
        float delta = endParameter - startParameter;
        float half = delta / 2f;
        // Gives the handle length for a parametric span delta. For a delta of 90 degrees, sin is 1
        // and tan(45) is 1, so the factor is (sqrt(7) - 1) / 3, about 0.549.
        float factor = (float)(Math.Sin((double)delta) * (Math.Sqrt(4.0 + 3.0 * Math.Pow(Math.Tan((double)half), 2.0)) - 1.0) / 3.0);
        PointQuad quad = default(PointQuad);
        quad.TopLeft(this.PointAtAngle(angle));
        quad.BottomRight(this.PointAtAngle(angle + span));
        PointF point = quad.TopLeft();
        SizeF radii = this.HalfSize();
        // TopLeft holds the start and BottomRight the end. TopRight and BottomLeft become the
        // control handles, placed along the tangent: forward from the start and backward from the
        // end.
        float x = point.X - factor * radii.Width * (float)Math.Sin((double)startParameter);
        quad.TopRight(new PointF(x, point.Y - factor * radii.Height * (float)Math.Cos((double)startParameter)));
        point = quad.BottomRight();
        radii = this.HalfSize();
        x = point.X + factor * radii.Width * (float)Math.Sin((double)endParameter);
        quad.BottomLeft(new PointF(x, point.Y + factor * radii.Height * (float)Math.Cos((double)endParameter)));
        return quad;
    }
    internal PointF PointAtAngle(float angle)
    {
        float parameter = this.ParametricAngle(angle);
        PointF center = this.CornerPoint();
        SizeF radii = this.HalfSize();
        return new PointF(center.X + radii.Width * (float)Math.Cos((double)parameter), center.Y - radii.Height * (float)Math.Sin((double)parameter));
    }
    private float ParametricAngle(float angle)
    {
        SizeF radii = this.HalfSize();
        // Turns a polar angle into the ellipse parameter whose point lies on that ray, by scaling
        // sine and cosine by the inverse radii.
        return (float)Math.Atan2(1f / radii.Height * Math.Sin((double)angle), 1f / radii.Width * Math.Cos((double)angle));
    }
    public PointF GetOrigin()
    {
        return this.origin;
    }
    public void SetOrigin(PointF value)
    {
        this.origin = value;
    }
    public SizeF GetSize()
    {
        return this.size;
    }
    public void SetSize(SizeF value)
    {
        this.size = value;
    }
    public float GetStartAngle()
    {
        return this.startAngle;
    }
    public void SetStartAngle(float value)
    {
        this.startAngle = value;
    }
    public float GetEndAngle()
    {
        return this.endAngle;
    }
    public void SetEndAngle(float value)
    {
        this.endAngle = value;
    }
    public SizeF HalfSize()
    {
        SizeF fullSize = this.GetSize();
        return new SizeF(fullSize.Width / 2f, fullSize.Height / 2f);
    }
    public PointF CornerPoint()
    {
        // Returns the rectangle's center, which is origin plus half the size.
        PointF location = this.GetOrigin();
        SizeF radii = this.HalfSize();
        return new PointF(location.X + radii.Width, location.Y + radii.Height);
    }
    public override void Accept(ReportVisitor visitor)
    {
        visitor.VisitBegin(this);
    }
    public override void WriteDescription(TextWriter writer)
    {
        writer.WriteLine(StringPool.Lookup(-187857074));
    }
}
