/// <summary>
/// Piecewise cubic resampling weight over the distance |t|, zero from 2 outward, which matches the
/// support of 2 set in the constructor.
/// </summary>
internal sealed class CubicFilterKernel : ResizeKernel
{
    public CubicFilterKernel()
        : base()
    {
        this.SetSupport(2);
    }

    public override double Weight(double t)
    {
        if (t < 0)
        {
            t = -t;
        }

        double t2 = t * t;
        if (t < 1)
        {
            // Weight(0) = 5.3333/6 ≈ 0.889, and at t = 1 both branches give 0.3333/6 ≈ 0.056.
            t = 7 * (t * t2) + -12 * t2 + 5.333333333333333;
            return t / 6;
        }

        if (t < 2)
        {
            t = -2.3333333333333335 * (t * t2) + 12 * t2 + -20 * t + 10.666666666666666;
            return t / 6;
        }

        return 0;
    }
}
