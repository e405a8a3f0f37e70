using System.Drawing;

/// <summary>
/// Keeps the bounds from the last UpdateBounds. They stay empty until the first update.
/// </summary>
internal sealed class BoundsNode : GeometryValue
{
    //==========================================
    private System.Drawing.RectangleF bounds;

    //==========================================
    public BoundsNode() { }

    //------------------------------------------
    protected override void UpdateBounds()
    {
        System.Drawing.RectangleF newBounds = base.dvsi().dayx();
        SetBounds(newBounds);
    }

    //------------------------------------------
    public override Brush4 CreateFrame() { return ShapeFactory2.bqpa(GetBounds()); }
    /// <summary>
    /// RectangleF.IsEmpty is true when width or height is zero or negative.
    /// </summary>
    public override bool IsEmpty() { return GetBounds().IsEmpty; }

    //---
    public RectangleF GetBounds() { return bounds; }
    private void SetBounds(RectangleF value) { bounds = value; }
}
