/*
 * Mutable X/Y pair of doubles, built from two values (each defaulting to 0), copied from another
 * pair, or taken from a LongPoint's cayz and caza.
 */
using System.Diagnostics;

internal struct DoublePoint3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double X, Y;

    public DoublePoint3(double a = 0d, double b = 0d)
    {
        this.X = a;
        this.Y = b;
    }

    public DoublePoint3(DoublePoint3 a)
    {
        this.X = a.X;
        this.Y = a.Y;
    }

    public DoublePoint3(LongPoint a)
    {
        this.X = a.cayz;
        this.Y = a.caza;
    }
}
