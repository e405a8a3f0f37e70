/*
 * Keeps a rectangle that LoadBounds reads from the element's reader and reports it as stored path
 * data through PathData.FromRectangle; the element counts as empty when that rectangle's IsEmpty
 * is true.
 */
using System.Drawing;

/// <summary>
/// Element that holds a bounding rectangle.
/// </summary>
internal sealed class BoundsElement : ElementBase
{
    private RectangleF mBounds;

    public BoundsElement()
    {
    }

    protected override void LoadBounds()
    {
        SetBounds(GetReader().ReadRectangle());
    }

    public override PathData GetStoredValue()
    {
        return PathData.FromRectangle(GetBounds());
    }

    public RectangleF GetBounds()
    {
        return mBounds;
    }

    private void SetBounds(RectangleF bounds)
    {
        mBounds = bounds;
    }

    public override bool IsBoundsEmpty()
    {
        return GetBounds().IsEmpty;
    }
}
