/*
 * Returns the Euclidean length of a 3D vector; for example, (1, 2, 2) gives 3.
 */
using System;
using System.Resources;
internal sealed class VectorMath2 : IInterpolator
{
    public VectorMath2()
    {

    }

    public double Interpolate(double x, double y, double z)
    {
        return Math.Sqrt(x * x + y * y + z * z);
    }
}
