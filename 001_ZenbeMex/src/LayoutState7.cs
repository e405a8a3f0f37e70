/// <summary>
/// Layout state for one group shape: two rectangles that stay empty until set, and a polygon tag
/// that stays null until SetTag. The owner is fixed at construction; the other values are plain
/// get/set pairs.
/// </summary>
internal sealed class LayoutState7
{
    private readonly GroupShape4 owner;
    private System.Drawing.RectangleF bounds;
    private System.Drawing.RectangleF layoutBounds;
    private Polygon tag;

    internal LayoutState7(GroupShape4 shape)
    {
        owner = shape;
        bounds = System.Drawing.RectangleF.Empty;
        layoutBounds = System.Drawing.RectangleF.Empty;
    }

    internal GroupShape4 GetOwner() => owner;

    internal Polygon GetTag() => tag;

    internal void SetTag(Polygon value)
    {
        tag = value;
    }

    internal System.Drawing.RectangleF GetBounds() => bounds;

    internal void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    internal System.Drawing.RectangleF GetLayoutBounds() => layoutBounds;

    internal void SetLayoutBounds(System.Drawing.RectangleF value)
    {
        layoutBounds = value;
    }
}
