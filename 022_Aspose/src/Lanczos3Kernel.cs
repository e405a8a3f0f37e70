/// <summary>
/// Lanczos window with radius 3. Scale() reports that radius, and Scale(d) returns sinc(d) * sinc(d
/// / 3) for |d| &lt; 3 and 0 beyond, where sinc(x) = sin(pi x) / (pi x) and sinc(0) = 1. For
/// example, d = 1.5 gives about -0.135.
/// </summary>
internal sealed class Lanczos3Kernel : IScalable
{
    public Lanczos3Kernel()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double Scale()
    {
        return 3d;
    }

    public double Scale(double distance)
    {
        if (distance < 0d)
        {
            distance = -distance;
        }
        if (distance < 3d)
        {
            return Sinc(distance) * Sinc(distance / 3d);
        }
        return 0d;
    }

    private double Sinc(double value)
    {
        if (value == 0d)
        {
            return 1d;
        }
        value *= System.Math.PI;
        return System.Math.Sin(value) / value;
    }
}
