/*
 * Strokes an ellipse inscribed in a stored rectangle, using the pen from PenRendererBase. Render
 * builds a path figure from an elliptical arc over the rectangle and strokes it, while DrawWithPen
 * draws the same ellipse through System.Drawing. GetClipBounds asks RasterRenderer for the
 * rectangle's inflated bounds in the renderer's unit. Equality and hashing combine the base state
 * with the rectangle.
 */
using SelneNo;

internal sealed class RectangleStrokeShape : PenRendererBase, IGraphicsRenderer
{
    private RectangleF _rectangle;

    public RectangleStrokeShape()
    {
    }

    public RectangleF GetRectangle()
    {
        return _rectangle;
    }

    public void SetRectangle(RectangleF rectangle)
    {
        _rectangle = rectangle;
    }

    /// <summary>
    /// Requires the exact same runtime type, then compares the base state and the rectangle.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((RectangleStrokeShape)obj);
    }

    /// <summary>
    /// Multiplying the base hash by 397 before the XOR keeps equal base and rectangle hashes from
    /// cancelling to zero.
    /// </summary>
    public override int GetHashCode()
    {
        return (base.GetHashCode() * 397) ^ _rectangle.GetHashCode();
    }

    public void Render(Graphics graphics)
    {
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(_rectangle));
        figure.AddGeometry(arc);
        PathFigureRenderer.StrokeFigure(figure, GetPen(), graphics.dnzw());
    }

    public override Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        return RasterRenderer.GetBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), _rectangle);
    }

    protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        graphics.DrawEllipse(pen, SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(_rectangle));
    }

    private bool EqualsCore(RectangleStrokeShape other)
    {
        return base.Equals(other) && _rectangle.Equals(other._rectangle);
    }
}
