using SelneNo;
using SelneNo.Extensions;

internal sealed class ArcGraphic : PenRenderer, IGraphicsPainter
{
    #region Fieds

    private RectangleF rectangle;

    private float startAngle;

    private float sweepAngle;

    #endregion

    #region Methods

    /// <summary>
    /// Gets the rectangle that defines the bounds of the arc.
    /// </summary>
    /// <returns>The arc bounds.</returns>
    public RectangleF GetBounds()
    {
        return this.rectangle;
    }

    /// <summary>
    /// Sets the rectangle that defines the bounds of the arc.
    /// </summary>
    /// <param name="value">The arc bounds.</param>
    public void SetBounds(RectangleF value)
    {
        this.rectangle = value;
    }

    /// <summary>
    /// Gets the angle in degrees measured clockwise from the x-axis to the starting point of the arc.
    /// </summary>
    /// <returns>The start angle.</returns>
    public float GetStartAngle()
    {
        return this.startAngle;
    }

    /// <summary>
    /// Sets the angle in degrees measured clockwise from the x-axis to the starting point of the arc.
    /// </summary>
    /// <param name="value">The start angle.</param>
    public void SetStartAngle(float value)
    {
        this.startAngle = value;
    }

    /// <summary>
    /// Gets the angle in degrees measured clockwise from the start angle to ending point of the arc.
    /// </summary>
    /// <returns>The sweep angle.</returns>
    public float GetSweepAngle()
    {
        return this.sweepAngle;
    }

    /// <summary>
    /// Sets the angle in degrees measured clockwise from the start angle to ending point of the arc.
    /// </summary>
    /// <param name="value">The sweep angle.</param>
    public void SetSweepAngle(float value)
    {
        this.sweepAngle = value;
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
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

        ArcGraphic arc = obj as ArcGraphic;
        if (arc != null)
        {
            return this.EqualTo(arc);
        }

        return false;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            var result = base.GetHashCode() * 397;
            result = (result ^ this.rectangle.GetHashCode()) * 397;
            result = ((result ^ this.startAngle.GetHashCode()) * 397) ^ this.sweepAngle.GetHashCode();

            return result;
        }
    }

    /// <summary>
    /// Draws itself using the specified graphics.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    public void Draw(Graphics graphics)
    {
        var shape = new ClosedShape();
        var arc = new ArcGeometry(GeometryConverter2.ToDrawing(this.rectangle), this.startAngle, this.sweepAngle);
        shape.AddSegments(arc);
        Pen strokePen = this.GetPen();
        ShapeGroup2 group = graphics.GetShapeGroup();
        PathRenderer.DrawPath(shape, strokePen, group);
    }

    /// <summary>
    /// Returns the bounding box of the arc
    /// </summary>
    /// <param name="graphics">System.Drawing.Graphics object.</param>
    /// <returns>
    /// Bounding box of the arc
    /// </returns>
    public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        return RenderSurfaceBase.ToDeviceRectangle(graphics, this.PageUnit, this.rectangle);
    }

    /// <summary>
    /// Renders the specified raster.
    /// </summary>
    /// <param name="raster">The raster image.</param>
    /// <param name="bitmap">The bitmap.</param>
    /// <param name="graphics">The graphics.</param>
    /// <param name="pen">The pen.</param>
    protected override void RenderRasterData(RasterImage raster, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        graphics.DrawArc(pen, this.rectangle.ToGdiRectangle(), this.startAngle, this.sweepAngle);
    }

    private bool EqualTo(ArcGraphic other)
    {
        return base.Equals(other) && this.rectangle.Equals(other.rectangle) && this.startAngle.Equals(other.startAngle)
               && this.sweepAngle.Equals(other.sweepAngle);
    }
    #endregion
}
