/*
 * Keeps a rectangle and two points copied from aghx() when ywp runs, and turns them into a
 * PathGroup through BoundsProvider.bqpa.
 */
using System.Drawing;

internal sealed class ShapeGeometry : BoundedItem
{
    private RectangleF bounds;

    private PointF origin;

    private PointF anchor;

    public ShapeGeometry()
    {
    }

    protected override void ywp()
    {
        SetBounds(aghx().clyh());
        // Origin and anchor both take clye(), so they are equal after ywp.
        SetOrigin(aghx().clye());
        SetAnchor(aghx().clye());
    }

    public override PathGroup aezw()
    {
        return BoundsProvider.bqpa(GetBounds(), GetOrigin(), GetAnchor());
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public PointF GetOrigin()
    {
        return origin;
    }

    private void SetOrigin(PointF value)
    {
        origin = value;
    }

    public PointF GetAnchor()
    {
        return anchor;
    }

    private void SetAnchor(PointF value)
    {
        anchor = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool afaa()
    {
        // RectangleF.IsEmpty is true when the width or height is zero or less.
        return GetBounds().IsEmpty;
    }
}
