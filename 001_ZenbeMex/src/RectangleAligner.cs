/*
 * Moves a rectangle vertically by the thickness minus its height, keeping X and size unchanged.
 */
using System.Drawing;

internal sealed class RectangleAligner : BoundsTransform
{
    public override RectangleF AdjustBounds(RectangleF aVisibleRect, float aThickness)
    {
        // Example: Y 10, height 4 and thickness 6 give 10 + (6 - 4) = 12.
        float y = aVisibleRect.Y + (aThickness - aVisibleRect.Height);
        return new RectangleF(new PointF(aVisibleRect.X, y), aVisibleRect.Size);
    }
}
