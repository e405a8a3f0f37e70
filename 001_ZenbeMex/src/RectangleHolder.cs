/*
 * Caches a rectangle taken from dnds().bgwt() when zjf runs and exposes it both as path geometry
 * and as an emptiness test.
 */
using System.Drawing;

internal sealed class RectangleHolder : ElementBase
{
    private System.Drawing.RectangleF bounds;

    public RectangleHolder() { }

    protected override void zjf()
    {
        SetBounds(dnds().bgwt());
    }

    public override PathData acqx()
    {
        return GeometryFactory.FromRectangle(GetBounds());
    }

    public System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    /// <summary>
    /// Until zjf runs, the bounds keep their all-zero default, so this reports empty.
    /// </summary>
    public override bool acqy()
    {
        return GetBounds().IsEmpty;
    }
}
