/*
 * Wraps a SelneNo GraphicsPath that is drawn with the inherited pen. The painter method converts
 * the pen and the path and adds the resulting shape as a child of graphics.cwdd(). MeasureBounds
 * rebuilds a GDI+ path to get a padded device rectangle. Equality and hashing combine the base
 * state with the path.
 */
using System;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// DWG Polyline
/// </summary>
internal sealed class PathShape : PenRenderer, IGraphicsPainter
{
    private SelneNo.GraphicsPath path;

    private System.Drawing.Drawing2D.GraphicsPath gdiPath;

    public SelneNo.GraphicsPath GetPath()
    {
        return path;
    }

    public void SetPath(SelneNo.GraphicsPath value)
    {
        path = value;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return EqualsPath((PathShape) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (base.GetHashCode() * 397) ^ (path != null ? path.GetHashCode() : 0);
        }
    }

    public void __n8030d65253cafe937d3586e6(Graphics graphics)
    {
        var pen = ImagingConverter.ToSystemPen(GetPen());
        var shape = GdiConverter.ToGdiPath(GetPath());
        shape.SetPen(pen);
        graphics.cwdd().AddChild(shape);
    }

    public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        if (gdiPath != null)
        {
            // Each call builds a new GDI+ path and keeps only the latest, so the previous one is
            // disposed before it is replaced.
            gdiPath.Dispose();
        }
        gdiPath = path.ToGdiGraphicsPath();

        System.Drawing.RectangleF bounds = gdiPath.GetBounds();
        // Inflate adds a twentieth of the width and height on each side, so a 100 by 40 box grows
        // to 110 by 44.
        bounds.Inflate(bounds.Width / 20, bounds.Height / 20);
        return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, GeometryConverter2.FromDrawing(bounds));
    }

    protected bool EqualsPath(PathShape other)
    {
        return base.Equals(other) && object.Equals(path, other.path);
    }
}
