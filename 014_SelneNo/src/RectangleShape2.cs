/*
 * Holds an ellipse's bounding rectangle and fills it with the inherited brush. The painter method
 * wraps one ArcGeometry over the bounds in a ClosedShape and passes it to PathRenderer.FillPath
 * with graphics.cwdd(). DrawTo fills the same ellipse through GDI+ FillEllipse. MeasureBounds
 * converts the bounds without padding.
 */
using System;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// DWG Ellipse
/// </summary>
internal sealed class RectangleShape2 : BrushPainter, IGraphicsPainter
{
    private SelneNo.RectangleF bounds;

    public SelneNo.RectangleF ReadBounds()
    {
        return bounds;
    }

    public void WriteBounds(SelneNo.RectangleF rect)
    {
        bounds = rect;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return EqualsBounds((RectangleShape2) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the product with 397 wrap on overflow instead of throwing, so hashing
            // cannot fail on large base hashes.
            return (base.GetHashCode() * 397) ^ bounds.GetHashCode();
        }
    }

    public void __n8030d65253cafe937d3586e6(Graphics graphics)
    {
        var shape = new ClosedShape();
        var arc = new ArcGeometry(GeometryConverter2.ToDrawing(bounds));
        shape.AddSegments(arc);
        var brush = GetBrush();
        var group = graphics.cwdd();
        PathRenderer.FillPath(shape, brush, group);
    }

    public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, bounds);
    }

    protected override void DrawTo(RasterImage image, System.Drawing.Bitmap imgCache, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        graphics.FillEllipse(brush, bounds.ToGdiRectangle());
    }

    protected bool EqualsBounds(RectangleShape2 other)
    {
        // Equals has already required the exact runtime type; equality here also needs base
        // equality, matching the inputs GetHashCode uses.
        return base.Equals(other) && bounds.Equals(other.bounds);
    }
}
