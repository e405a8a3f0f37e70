/// <summary>
/// The filter which uses the two-pixel Catmull-Rom kernel for upscaling and downscaling
/// </summary>
internal sealed class CatmullRomFilter : ResampleFilter2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CatmullRomFilter"/> class.
    /// </summary>
    public CatmullRomFilter()
    {
        // A radius of 2 covers the nonzero range of the kernel, |x| < 2.
        SetRadius(2);
    }

    /// <summary>
    /// Return the filtered value at <paramref name="x" />
    /// </summary>
    public override double Apply(double x)
    {
        // Examples: Apply(0)=1, Apply(1)=0, Apply(0.5)=0.5625, Apply(1.5)=-0.0625.
        if (x < 0)
        {
            x = -x;
        }

        double xSquared = x * x;
        if (x <= 1)
        {
            return (1.5 * xSquared * x) - (2.5 * xSquared) + 1;
        }
        else if (x <= 2)
        {
            return (-0.5 * xSquared * x) + (2.5 * xSquared) - (4 * x) + 2;
        }
        else
        {
            return 0;
        }
    }
}
