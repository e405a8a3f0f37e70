using SelneNo.Extensions;

/// <summary>
/// Vector image element - Ellipse.
/// </summary>
internal sealed class RectangleBrushShape : BrushedDrawOperation, IGraphicsRenderer
{
    /// <summary>
    /// Both render paths fill the ellipse inscribed in this rectangle.
    /// </summary>
    private SelneNo.RectangleF bounds;

    public RectangleBrushShape()
    {
    }

    public SelneNo.RectangleF GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(SelneNo.RectangleF rect)
    {
        this.bounds = rect;
    }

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

        // Only an exact type match compares equal, so another shape with equal bounds is not
        // equal.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.EqualsShape((RectangleBrushShape)obj);
    }

    public override int GetHashCode()
    {
        // Combines the same two parts that EqualsShape compares, the base state and the bounds, so
        // equal shapes hash alike.
        return base.GetHashCode() * 397 ^ this.bounds.GetHashCode();
    }

    #region Public Methods

    /// <summary>
    /// Draws this instance.
    /// </summary>
    /// <param name="graphics">
    /// the graphics 
    /// </param>
    /// <remarks>
    /// Internal use only.
    /// </remarks>
    public void Render(SelneNo.Graphics graphics)
    {
        // Builds a figure from a single elliptical arc over the bounds and fills it with the
        // brush. No outline is drawn.
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        EllipticalArc shape = new EllipticalArc(GraphicsConversions.ToDrawing(this.bounds));
        figure.AddGeometry(shape);
        PathFigureRenderer.FillFigure(figure, this.GetBrush(), graphics.GetCanvas());
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <param name="gr">
    /// The gr.
    /// </param>
    /// <returns>
    /// The <see cref="SelneNo.Rectangle"/>.
    /// </returns>
    public override SelneNo.Rectangle GetClipBounds(System.Drawing.Graphics gr)
    {
        return RasterRenderer.GetBoundsInflated(gr, (System.Drawing.GraphicsUnit)this.GetUnit(), this.bounds);
    }

    /// <summary>
    /// Draws the background.
    /// </summary>
    /// <remarks>
    /// Internal use only.
    /// </remarks>
    protected override void RenderRaster(SelneNo.RasterImage _image, System.Drawing.Bitmap image, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        graphics.FillEllipse(brush, this.bounds.ToGdiRectangle());
    }
    #endregion

    protected bool EqualsShape(RectangleBrushShape obj)
    {
        return base.Equals(obj) && this.bounds.Equals(obj.bounds);
    }
}
