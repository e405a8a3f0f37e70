/*
 * A two-component float vector whose Ratio is the sum of the absolute components; for (3, -4) it
 * returns 7.
 */
using System;
using ZenbeMex;

internal sealed class PlanarVector : IRatioMetric
{
    private readonly float horizontal;

    private readonly float vertical;

    public PlanarVector(float horizontal, float vertical)
    {
        this.horizontal = horizontal;
        this.vertical = vertical;
    }

    public float Ratio()
    {
        return Math.Abs(horizontal) + Math.Abs(vertical);
    }
}
