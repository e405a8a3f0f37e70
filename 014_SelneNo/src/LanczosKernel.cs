/// <summary>
/// The Lanczos resampling kernel of size a
/// </summary>
internal sealed class LanczosKernel : FilterKernelProvider {
    public LanczosKernel()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double SupportRadius()
    {
        return 3d;
    }

    public double Evaluate(double x)
    {
        // Negative x mirrors positive x, so the kernel is symmetric.
        if (x < 0d)
        {
            x = -x;
        }

        if (x < 3d)
        {
            // Nonzero only inside the support radius of 3. For example, x 1.5 gives
            // sinc(1.5)·sinc(0.5) ≈ -0.212·0.637 ≈ -0.135.
            return Sinc(x) * Sinc(x / 3d);
        }

        return 0d;
    }

    private double Sinc(double x)
    {
        // This is the limit of sin(πx)/(πx) at 0, which avoids computing 0/0.
        if (x == 0d)
        {
            return 1d;
        }

        x *= 3.141592653589793;
        return System.Math.Sin(x) / x;
    }
}
