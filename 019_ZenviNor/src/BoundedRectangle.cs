/*
 * Holds a scaled rectangle with a captured flag and turns its two scale values into a start and an
 * end point through GeometryHelper2.PointOnArc, fed with the top-left, top-right and bottom-left
 * corners. The start uses the first scale value and the end uses the sum of both.
 */
using System;
using ZenviNor;

[Serializable]
internal sealed class BoundedRectangle : ScaledRectangle, ICursorState
{
    private bool captured;

    public BoundedRectangle(RectangleF rectangle, float scaleX, float scaleY, bool captured) : base(rectangle, scaleX, scaleY)
    {
        this.captured = captured;
    }

    public PointF GetPosition()
    {
        return GeometryHelper2.PointOnArc(GetTopLeft(), GetTopRight(), GetBottomLeft(), GetScaleX());
    }

    public PointF GetEndPosition()
    {
        return GeometryHelper2.PointOnArc(GetTopLeft(), GetTopRight(), GetBottomLeft(), GetScaleX() + GetScaleY());
    }

    public bool IsCaptured()
    {
        return captured;
    }

    public void SetCaptured(bool value)
    {
        captured = value;
    }

    /// <summary>
    /// Swaps start and end. With scales 0.2 and 0.5 the result is 0.7 and -0.5, so the start now
    /// uses 0.7 and the end uses 0.7 - 0.5 = 0.2.
    /// </summary>
    public void Reverse()
    {
        SetScaleX(GetScaleX() + GetScaleY());
        SetScaleY(-GetScaleY());
    }
}
