/*
 * Draws a straight line between two stored points using the pen inherited from PenRenderer. Render
 * sends the line through the shared path renderer, Draw paints it straight onto a GDI+ Graphics,
 * and MeasureBounds reports the two endpoints as device-space bounds. Equality and hashing combine
 * the base pen state with both endpoints, so two segments are equal only when they are the same
 * runtime type with equal pens and equal points.
 */
using System;
using SelneNo.Extensions;

///<summary>
/// Represents line, which connects two points.
///</summary>
internal sealed class LineSegment4 : PenRenderer, IGraphicsPainter
{
    private SelneNo.PointF _ptStartPoint;
    private SelneNo.PointF _ptEndPoint;

    /// <summary>
    /// Gets start point of line.
    /// </summary>
    public SelneNo.PointF GetStartPoint()
    {
        return _ptStartPoint;
    }

    /// <summary>
    /// Sets start point of line.
    /// </summary>
    public void SetStartPoint(SelneNo.PointF value)
    {
        _ptStartPoint = value;
    }

    /// <summary>
    /// Gets end point of line.
    /// </summary>
    public SelneNo.PointF GetEndPoint()
    {
        return _ptEndPoint;
    }

    /// <summary>
    /// Sets end point of line.
    /// </summary>
    public void SetEndPoint(SelneNo.PointF value)
    {
        _ptEndPoint = value;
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

        // Comparing exact runtime types, not using is, keeps Equals symmetric if a derived type
        // ever appears.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsSegment((LineSegment4)obj);
    }

    public override int GetHashCode()
    {
        // unchecked lets the multiply by 397 wrap on overflow instead of throwing.
        unchecked
        {
            int result = base.GetHashCode();
            result = (result * 397) ^ this._ptStartPoint.GetHashCode();
            result = (result * 397) ^ this._ptEndPoint.GetHashCode();
            return result;
        }
    }

    public void Render(SelneNo.Graphics graphics)
    {
        PathRenderer.DrawPath(ClosedShape.FromLine(GeometryConverter2.ToDrawing(GetStartPoint()), GeometryConverter2.ToDrawing(_ptEndPoint)), GetPen(), graphics.GetRenderContext());
    }

    public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        // Converts the endpoints using this shape's PageUnit, so bounds match the units the points
        // were set in.
        return RenderSurfaceBase.ToDevicePointsBounds(graphics, this.PageUnit, new [] { this._ptStartPoint, this._ptEndPoint });
    }

    protected override void Draw(SelneNo.RasterImage image, System.Drawing.Bitmap rasterBitmap, System.Drawing.Graphics gdiGraphics, System.Drawing.Pen pen)
    {
        gdiGraphics.DrawLine(pen, this._ptStartPoint.ToGdiPoint(), this._ptEndPoint.ToGdiPoint());
    }

    protected bool EqualsSegment(LineSegment4 other)
    {
        // Points are compared only after the base pen state matches.
        if (base.Equals(other))
        {
            return _ptStartPoint.Equals(other._ptStartPoint) && _ptEndPoint.Equals(other._ptEndPoint);
        }

        return false;
    }
}
