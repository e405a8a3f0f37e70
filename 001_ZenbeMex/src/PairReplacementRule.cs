/// <summary>
/// Swaps one exact color for another. Transform maps any color equal to first onto second and
/// returns every other color unchanged, and ApplyTransform passes the single first-to-second pair
/// to the encoder.
/// </summary>
sealed class PairReplacementRule : ByteFilter
{
    private readonly ColorValue first;
    private readonly ColorValue second;
    private readonly EndpointPair2[] rules;

    public PairReplacementRule(ColorValue first, ColorValue second)
    {
        this.first = first;
        this.second = second;
        // The rule array is built once here, and GetRules returns this same array on every call.
        rules = new EndpointPair2[1]
        {
            new EndpointPair2(GetFirst(), GetSecond())
        };
    }

    public override void ApplyTransform(ImageEncoder encoder)
    {
        encoder.ajsi().cyzj(GetRules());
    }

    public override ColorValue Transform(ColorValue color)
    {
        if (!color.Equals(GetFirst()))
        {
            return color;
        }
        return GetSecond();
    }

    public ColorValue GetFirst()
    {
        return first;
    }

    public ColorValue GetSecond()
    {
        return second;
    }

    public EndpointPair2[] GetRules()
    {
        return rules;
    }
}
