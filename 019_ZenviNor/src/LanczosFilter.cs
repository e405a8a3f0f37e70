using System;

/// <summary>
/// Implements a Lanczos filter.
/// </summary>
internal sealed class LanczosFilter : IRealValue
{
    /// <summary>
    /// Gets 3.0 as the radius of the filter.
    /// </summary>
    /// <returns>Radius</returns>
    public double GetValue()
    {
        return 3.0;
    }

    /// <summary>
    /// Returns the filter weight for the specified sample
    /// </summary>
    /// <param name="t">The distance from the sample to the center the filter</param>
    /// <returns>Filter weight</returns>
    public double SetValue(double t)
    {
        // The kernel is symmetric, so only the distance matters.
        if (t < 0)
        {
            t = -t;
        }

        if (t < 3.0d)
        {
            // Lanczos with a of 3: sinc(t) times sinc(t/3); at t of 1.5 the first factor is about
            // -0.212.
            return this.Sinc(t) * this.Sinc(t / 3.0d);
        }

        return 0;
    }

    private double Sinc(double value)
    {
        // sin(x)/x is undefined at zero, where its limit is 1.
        if (value == 0d)
        {
            return 1;
        }

        value *= Math.PI;
        return Math.Sin(value) / value;
    }
}
