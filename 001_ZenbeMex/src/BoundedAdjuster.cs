/*
 * Passes ckif() to point.dcvc. Then, when the point's cnha() is larger than ckif() in absolute
 * value, passes ckif() and then true to point.cngz.
 */
using System;

internal sealed class BoundedAdjuster : RunBase
{
    private readonly IPoint point;
    public BoundedAdjuster(float limit, IPoint point) : base(limit, point)
    {
        this.point = point;
    }
    public override void ApplyBounds()
    {
        point.dcvc(ckif());
        if (Math.Abs(point.cnha()) > Math.Abs(ckif()))
        {
            point.cngz(ckif());
            point.cngz(true);
        }
    }
}
