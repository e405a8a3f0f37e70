/*
 * Pair of single-precision coordinates, with a second constructor that accepts doubles.
 */
using System.Diagnostics;

internal struct FloatPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float Y;

    public FloatPair(float x, float y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Doubles are narrowed to float, so any extra precision is lost.
    /// </summary>
    public FloatPair(double x, double y)
        : this((float)x, (float)y)
    {
    }
}
