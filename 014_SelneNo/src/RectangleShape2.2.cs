/*
 * Describes a filled rectangle and compares shapes by their base state plus the rectangle. It
 * renders either onto a canvas through a path figure with its own brush, or onto GDI graphics with
 * a supplied brush.
 */
using SelneNo;
using SelneNo.Extensions;

internal sealed class RectangleShape2 : BrushedDrawOperation, IGraphicsRenderer
{
    private RectangleF rect;
    public RectangleShape2()
    {
    }

    public RectangleF GetBounds()
    {
        return this.rect;
    }

    public void SetBounds(RectangleF value)
    {
        this.rect = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        // The cast argument selects the private Equals(RectangleShape2) overload, so this call
        // does not recurse.
        return this.Equals((RectangleShape2)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines the same two parts that Equals compares, so equal shapes get equal hashes.
            return (base.GetHashCode() * 397) ^ this.rect.GetHashCode();
        }
    }

    public void Render(Graphics graphics)
    {
        PathFigureRenderer.FillFigure(Aspose.Rendering.GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(this.rect)), this.GetBrush(), graphics.GetCanvas());
    }

    public override Rectangle GetClipBounds(System.Drawing.Graphics gr)
    {
        return RasterRenderer.GetBoundsInflated(gr, (System.Drawing.GraphicsUnit)this.GetUnit(), this.rect);
    }

    protected override void RenderRaster(RasterImage tileImage, System.Drawing.Bitmap newDrawingSchema, System.Drawing.Graphics rendererFill, System.Drawing.Brush brush)
    {
        // Uses the brush passed in, not GetBrush.
        rendererFill.FillRectangle(brush, this.rect.ToGdiRectangle());
    }

    private bool Equals(RectangleShape2 other)
    {
        return base.Equals(other) && this.rect.Equals(other.rect);
    }
}
