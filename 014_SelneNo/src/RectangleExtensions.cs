/// <summary>
/// Mirrors a rectangle vertically within an area of the given height.
/// </summary>
internal static class RectangleExtensions
{
    public static SelneNo.Rectangle FlipRectangle(SelneNo.Rectangle bounds, int height)
    {
        // For example, Y 10 and height 20 in an area of height 100 gives Y 70.
        return new SelneNo.Rectangle(bounds.X, height - bounds.Y - bounds.Height, bounds.Width, bounds.Height);
    }

    public static SelneNo.Rectangle FlipRectangle(Bounds2 bounds, int height)
    {
        return new SelneNo.Rectangle(bounds.GetRight(), height - bounds.GetBottom() - bounds.Height(), bounds.Width(), bounds.Height());
    }
}
