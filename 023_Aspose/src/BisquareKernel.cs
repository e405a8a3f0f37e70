/// <summary>
/// Piecewise quadratic kernel function.
/// </summary>
internal sealed class BisquareKernel : ResampleKernel
{
    public BisquareKernel()
    {
        this.d(1.5);
    }
    public override double Evaluate(double x)
    {
        // Folding x makes the kernel even.
        if (x < 0)
        {
            x = -x;
        }

        // Both pieces give 0.5 at x = 0.5, and the outer one reaches 0 at 1.5, so the curve is
        // continuous.
        if (x < 0.5)
        {
            return 0.75 - (x * x);
        }
        else if (x < 1.5)
        {
            return (0.5 * System.Math.Pow(x - 1.5, 2));
        }
        else
        {
            return (0);
        }
    }
}
