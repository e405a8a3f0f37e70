/// <summary>
/// Keeps a rectangle copied from its owner when LoadBounds runs, and bases both its layout path and
/// its emptiness test on that stored rectangle.
/// </summary>
internal sealed class BoundsContainer : BoundedItem
{
    /// <summary>
    /// Holds the default RectangleF until LoadBounds runs, so IsEmpty reports true before then.
    /// </summary>
    private System.Drawing.RectangleF bounds;

    public BoundsContainer()
    {
    }

    protected override void LoadBounds()
    {
        SetBounds(GetOwner().GetRectangle());
    }

    public override PathGroup CreateLayout()
    {
        return BoundsProvider.CreatePath(GetBounds());
    }

    public System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    public override bool IsEmpty()
    {
        return GetBounds().IsEmpty;
    }
}
