/*
 * Holds the settings of a noise image filter (a distribution, a monochromatic flag and a noise
 * amount), and range-checks the amount when it is set.
 */
using System;

[Tag]
internal sealed class NoiseFilter : ImageFilter
{
    private NoiseDistribution distribution;
    private bool isMonochromatic;
    /// <summary>
    /// Starts at 0.1, the lowest value the AmountNoise setter accepts, so a new instance holds a
    /// valid amount without being set.
    /// </summary>
    private double amountNoise = 0.1;
    public NoiseFilter()
    {
    }
    internal NoiseFilter(ClassDefinition source)
        : base(source)
    {
    }
    public override string Name
    {
        get
        {
            return StringDecoder.DecodeString(312889196);
        }
    }
    public override int FilterId => 1097092723;
    public NoiseDistribution Distribution
    {
        get
        {
            return distribution;
        }
        set
        {
            distribution = value;
        }
    }
    public double AmountNoise
    {
        get
        {
            return amountNoise;
        }
        set
        {
            // Accepts 0.1 through 400.0 inclusive; a value outside that range throws and leaves
            // the previous amount unchanged.
            if (value < 0.1 || value > 400.0)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312889208));
            }
            amountNoise = value;
        }
    }
    public bool IsMonochromatic
    {
        get
        {
            return isMonochromatic;
        }
        set
        {
            isMonochromatic = value;
        }
    }
}
