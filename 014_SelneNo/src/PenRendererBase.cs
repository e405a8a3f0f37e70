using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// Base renderer that draws raster images with a configured pen.
/// </summary>
internal abstract class PenRendererBase : RasterRenderer
{
    /// <summary>
    /// Stores the pen associated with this renderer.
    /// </summary>
    private Pen toolPen;

    /// <summary>
    /// Initializes a new instance of the <see cref="PenRendererBase"/> class.
    /// </summary>
    protected PenRendererBase()
    {
    }

    /// <summary>
    /// Gets the pen of this renderer.
    /// </summary>
    /// <returns>Pen associated with this renderer.</returns>
    public Pen GetPen()
    {
        return this.toolPen;
    }

    /// <summary>
    /// Sets the pen of this renderer.
    /// </summary>
    /// <param name="value">The pen to associate with this renderer.</param>
    public void SetPen(Pen value)
    {
        this.toolPen = value;
    }

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare with.</param>
    /// <returns><c>true</c> if the objects are equal; otherwise <c>false</c>.</returns>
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

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((PenRendererBase)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="PenRendererBase"/>.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // This is the usual multiply-and-XOR combination with 397; unchecked lets the product
            // overflow without throwing.
            return (base.GetHashCode() * 397) ^ (this.toolPen != null ? this.toolPen.GetHashCode() : 0);
        }
    }

    /// <summary>
    /// Draws the image with a GDI pen converted from the associated pen.
    /// </summary>
    /// <param name="image">The raster image to draw.</param>
    /// <param name="bitmap">The bitmap associated with the image.</param>
    /// <param name="graphics">The graphics surface.</param>
    protected sealed override void RenderOnGraphics(RasterImage image, System.Drawing.Bitmap bitmap,
        System.Drawing.Graphics graphics)
    {
        // The GDI pen is disposed after drawing; GetPen returning null is not handled here.
        using (var gdiPen = this.GetPen().ToGdiPen())
        {
            // draw with ToolPen
            this.DrawWithPen(image, bitmap, graphics, gdiPen);
        }
    }

    /// <summary>
    /// Implements the specified logic for Drawing.
    /// </summary>
    /// <param name="image">The raster image to draw.</param>
    /// <param name="bitmap">The bitmap associated with the image.</param>
    /// <param name="graphics">The graphics surface.</param>
    /// <param name="pen">The pen that was derived from the ToolPen.</param>
    protected abstract void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics,
        System.Drawing.Pen pen);

    /// <summary>
    /// Compares the base state and the pen with another instance.
    /// </summary>
    /// <param name="other">The other instance.</param>
    /// <returns><c>true</c> if equal; otherwise <c>false</c>.</returns>
    private bool IsEqualTo(PenRendererBase other)
    {
        // Equals has already checked that the exact runtime types match.
        return base.Equals(other) && object.Equals(this.toolPen, other.toolPen);
    }
}
