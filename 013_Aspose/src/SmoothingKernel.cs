/*
 * A ScaledGrid kernel whose matrix comes from MatrixMath. It falls back to a default kernel unless
 * the size exceeds 3 or the scale is positive.
 */
using System;

internal sealed class SmoothingKernel : ScaledGrid
{
    private double scale;
    /// <summary>
    /// The size starts at 3, so the parameterless constructor with scale 0 yields the default
    /// kernel.
    /// </summary>
    private int size = 3;

    public SmoothingKernel(int rows, double scaleValue)
    {
        SetRows(rows);
        SetScale(scaleValue);
    }

    public SmoothingKernel()
    {
    }

    public override double[,] Grid()
    {
        // A NaN scale also fails the positive test and selects the default.
        if (NextId() <= 3 && !(Scale() > 0.0))
        {
            return DefaultKernel();
        }
        return MatrixMath.c(NextId(), Scale());
    }

    public override int NextId()
    {
        return size;
    }

    public override void SetRows(int value)
    {
        size = MatrixMath.nwk(value);
    }

    public override double Scale()
    {
        return scale;
    }

    public override void SetScale(double value)
    {
        // Negative scales clamp to 0, which on a size-3 kernel selects the default.
        scale = Math.Max(0.0, value);
    }

    internal override double[,] DefaultKernel()
    {
        return MatrixMath.d();
    }
}
