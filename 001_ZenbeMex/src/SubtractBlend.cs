/*
 * Fills in ScaleOperation's four hooks: Fold and Spread subtract their second argument, while
 * Shift and Stretch return one argument unchanged.
 */
using System;

internal sealed class SubtractBlend : ScaleOperation
{
    public SubtractBlend(bool formatting) : base(formatting) { }

    protected override Single Fold(Single p1, Single w)
    {
        return p1 - w;
    }

    protected override Single Spread(Single p2, Single h)
    {
        // Only half of h is subtracted: p2 = 10, h = 4 gives 8.
        return p2 - h / 2;
    }

    protected override Single Shift(Single p1, Single w)
    {
        return p1;
    }

    protected override Single Stretch(Single p2, Single h)
    {
        return h;
    }
}
