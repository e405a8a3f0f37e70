    using System;
    using SelneNo;
    using SelneNo.Extensions;


internal sealed class PieShape3 : PenRendererBase, IGraphicsRenderer
{
    RectangleF rect;
    float angleStart;
    float angleEnd;

    public PieShape3()
    {
    }

    /// <summary>
    /// Gets the bounding rectangle of the pie.
    /// </summary>
    /// <returns>The bounding rectangle.</returns>
    public RectangleF GetBounds()
    {
        return rect;
    }

    /// <summary>
    /// Sets the bounding rectangle of the pie.
    /// </summary>
    /// <param name="value">The bounding rectangle.</param>
    public void SetBounds(RectangleF value)
    {
        rect = value;
    }

    /// <summary>
    /// Gets the start angle.
    /// </summary>
    /// <returns>The start angle.</returns>
    public float GetStartAngle()
    {
        return angleStart;
    }

    /// <summary>
    /// Sets the start angle.
    /// </summary>
    /// <param name="value">The start angle.</param>
    public void SetStartAngle(float value)
    {
        angleStart = value;
    }

    /// <summary>
    /// Gets the sweep angle.
    /// </summary>
    /// <returns>The sweep angle.</returns>
    public float GetSweepAngle()
    {
        // Despite its field name, this value is the sweep angle passed to drawing.
        return angleEnd;
    }

    /// <summary>
    /// Sets the sweep angle.
    /// </summary>
    /// <param name="value">The sweep angle.</param>
    public void SetSweepAngle(float value)
    {
        angleEnd = value;
    }

    /// <summary>
    /// Equals
    /// </summary>
    /// <param name="obj">Given object.</param>
    /// <returns><c>true</c> if the given object is equal to this one; otherwise, <c>false</c>.</returns>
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

        return IsEqualTo((PieShape3) obj);
    }

    /// <summary>
    /// Gets hashcode.
    /// </summary>
    /// <returns>The hash code for this instance.</returns>
    public override int GetHashCode()
    {
        // Unchecked so the multiplications wrap instead of throwing on overflow.
        unchecked
        {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ rect.GetHashCode();
            hashCode = (hashCode * 397) ^ angleStart.GetHashCode();
            hashCode = (hashCode * 397) ^ angleEnd.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Draws.
    /// </summary>
    /// <param name="graphics">Given graphics.</param>
    public void Render(Graphics graphics)
    {
        PathFigureRenderer.StrokeFigure(GdiConversions.PieToFigure(rect, angleStart, angleEnd), GetPen(), graphics.dnzw());
    }

    /// <summary>
    /// Gets the bounds of the pie on the given graphics.
    /// </summary>
    /// <param name="gr">The GDI+ graphics.</param>
    /// <returns>The bounds of the pie.</returns>
    public override Rectangle GetClipBounds(System.Drawing.Graphics gr)
    {
        // Bounds come from the whole rectangle, not just the drawn slice.
        return RasterRenderer.GetBoundsInflated(gr, (System.Drawing.GraphicsUnit) GetUnit(), rect);
    }

    protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics imgGraph, System.Drawing.Pen pen)
    {
        // Angles are in degrees for GDI+ DrawPie; the third argument is the sweep, not an end
        // angle.
        imgGraph.DrawPie(pen, rect.ToGdiRectangle(), angleStart, angleEnd);
    }

    protected bool IsEqualTo(PieShape3 other)
    {
        // All of the base state, rectangle and both angles must match.
        return base.Equals(other) &&
               rect.Equals(other.rect) &&
               angleStart.Equals(other.angleStart) &&
               angleEnd.Equals(other.angleEnd);
    }
}
