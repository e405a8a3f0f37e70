/*
 * Xna subclass with code 9244 whose value is Pja4TH7k's, capped at vg.T(143.5), and whose copies
 * are filled by yna4TH7yb.
 */
using System;

internal sealed class Zna : Xna
{
    internal Zna()
        : base(9244)
    {
    }

    internal override int yna4TH7ab()
    {
        // When Pja4TH7k returns null, the value starts at 0 before the cap.
        int pageHeightPoints = Pja4TH7k() != null ? Pja4TH7k().Pja4TH7J() : 0;
        int maxPageHeightPoints = vg.T(143.5);
        return Math.Min(pageHeightPoints, maxPageHeightPoints);
    }

    internal override yna yna4TH7Aa()
    {
        yna copy = new Zna();
        yna4TH7yb(copy);
        return copy;
    }
}
