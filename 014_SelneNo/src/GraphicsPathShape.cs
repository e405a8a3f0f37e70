/// <summary>
/// Brush-filled shape defined by a GraphicsPath outline. Equality and hashing combine the base
/// painter's state with the outline. Painting converts the brush and outline into a composite shape
/// and adds it to the target graphics. MeasureBounds builds a GDI+ path to measure and keeps it
/// until its next call.
/// </summary>
internal sealed class GraphicsPathShape : BrushPainter, IGraphicsPainter
{
    private SelneNo.GraphicsPath outline;

    private System.Drawing.Drawing2D.GraphicsPath gdiPath;

    public SelneNo.GraphicsPath GetOutline()
    {
        return outline;
    }

    public void SetOutline(SelneNo.GraphicsPath value)
    {
        outline = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return EqualsCore((GraphicsPathShape)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying by 397 before the XOR stops equal base and outline hashes from cancelling
        // each other to zero.
        int hash = base.GetHashCode() * 397;
        int outlineHash = outline != null ? outline.GetHashCode() : 0;
        return hash ^ outlineHash;
    }

    public void __n8030d65253cafe937d3586e6(SelneNo.Graphics graphics)
    {
        BrushDescriptor brush = BrushConverter3.ToBrushDefinition(GetBrush());
        CompositeShape shape = GdiConverter.ToGdiPath(GetOutline());
        shape.SetBrush(brush);
        graphics.cwdd().AddChild(shape);
    }

    public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        // Disposes the path built by the previous call before replacing it.
        if (gdiPath != null)
        {
            gdiPath.Dispose();
        }
        gdiPath = SelneNo.Extensions.GraphicsPathExtensions.ToGdiGraphicsPath(outline);
        System.Drawing.RectangleF rectangleF = gdiPath.GetBounds(new System.Drawing.Drawing2D.Matrix());
        // Inflate grows each side by a 33rd of the size; for example, a box 66 wide gains 2 on the
        // left and 2 on the right, becoming 70.
        rectangleF.Inflate(rectangleF.Width / 33f, rectangleF.Height / 33f);
        return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, GeometryConverter2.FromDrawing(rectangleF));
    }

    private bool EqualsCore(GraphicsPathShape other)
    {
        if (!base.Equals(other))
        {
            return false;
        }
        // object.Equals counts two null outlines as equal.
        return object.Equals(outline, other.outline);
    }
}
