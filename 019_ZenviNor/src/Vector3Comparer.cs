/*
 * Orders Vector3F values by X, then Y, then Z, and treats a difference within the tolerance as
 * equal on that axis.
 */
using System;
using ZenviNor;

internal sealed class Vector3Comparer : ComparerBase<Vector3F>
{
    public Vector3Comparer(double tolerance = 0.001)
    {
        Weight = tolerance;
    }

    /// <summary>
    /// Example with the default tolerance of 0.001: comparing (1.0005, 5, 0) with (1, 2, 0), X is
    /// within tolerance, so Y decides and the result is 1.
    /// </summary>
    public override int Compare(Vector3F first, Vector3F second)
    {
        double difference = first.X - second.X;
        if (Math.Abs(difference) > Weight)
        {
            return Math.Sign(difference);
        }
        difference = first.Y - second.Y;
        if (Math.Abs(difference) > Weight)
        {
            return Math.Sign(difference);
        }
        difference = first.Z - second.Z;
        if (Math.Abs(difference) > Weight)
        {
            return Math.Sign(difference);
        }
        return 0;
    }
}
