using System.Drawing;

/// <summary>
/// Centers bounds vertically relative to the ascent.
/// </summary>
internal sealed class VerticalCenterLayout : BoundsTransform
{
    public override RectangleF AdjustBounds(RectangleF bounds, float ascent)
    {
        // For example, Y 10, height 4 and ascent 12 give a new Y of 14. Bounds taller than the
        // ascent move up, and the size is kept.
        float newY = bounds.Y + (ascent - bounds.Height) / 2;
        return new RectangleF(new PointF(bounds.X, newY), bounds.Size);
    }
}
