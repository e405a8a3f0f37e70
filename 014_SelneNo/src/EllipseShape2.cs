using SelneNo.Extensions;

/// <summary>
/// Represents an ellipse graphics object
/// </summary>
internal sealed class EllipseShape2 : PenRenderer, IGraphicsPainter
{
    private SelneNo.RectangleF ellipseRectangle;

    /// <summary>
    /// Gets the ellipse rectangle.
    /// </summary>
    /// <value>
    /// The ellipse rectangle.
    /// </value>
    public SelneNo.RectangleF GetBounds() => this.ellipseRectangle;

    /// <summary>
    /// Sets the ellipse rectangle.
    /// </summary>
    public void SetBounds(SelneNo.RectangleF rectangle) => this.ellipseRectangle = rectangle;

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The exact runtime type is compared, so an ellipse equals only another EllipseShape2.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((EllipseShape2)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            // The multiplication may overflow, and unchecked makes it wrap instead of throw. For
            // example, a base hash of 10 becomes 3970 before the XOR.
            var hashCode = base.GetHashCode() * 397;
            // Hash and equality both combine the base state with the rectangle. Change them
            // together.
            return hashCode ^ this.ellipseRectangle.GetHashCode();
        }
    }

    /// <summary>
    /// Draws the ellipse on the specified graphics.
    /// </summary>
    /// <param name="imageContainer">The graphics to draw on.</param>
    public void Paint(SelneNo.Graphics imageContainer)
    {
        // The outline is built as a closed path whose only segments are the ellipse, then stroked
        // with the current pen. Nothing is filled.
        ClosedShape graphicsPath2D = new ClosedShape();

        // Calculate the destination rectangle.
        ArcGeometry ellipseBounds = new ArcGeometry(GeometryConverter2.ToDrawing(this.ellipseRectangle));

        // Add the path to Graphics
        graphicsPath2D.AddSegments(ellipseBounds);

        // Draw the path outline
        PathRenderer.DrawPath(graphicsPath2D, this.GetPen(), imageContainer.GetShapeGroup());
    }

    /// <summary>
    /// Calculates the bounding rectangle for a graphics part's drawing objects.
    /// </summary>
    /// <param name="graphics">The graphics context object.</param>
    /// <returns>Returns calculated bounding rectangle as integer values.</returns>
    public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics graphics) =>
        RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, this.ellipseRectangle);

    protected override void RenderWithGdi(SelneNo.RasterImage renderableImage, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        // The GDI path draws straight from the rectangle with the supplied pen and does not build
        // a path.
        graphics.DrawEllipse(pen, this.ellipseRectangle.ToGdiRectangle());
    }

    private bool IsEqualTo(EllipseShape2 other)
    {
        // Base equality is checked first, so differing base state short-circuits the rectangle
        // comparison.
        return base.Equals(other) && this.ellipseRectangle.Equals(other.ellipseRectangle);
    }
}
