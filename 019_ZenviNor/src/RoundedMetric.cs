/// <summary>
/// Fixes the scale at 6 and the join style at round.
/// </summary>
internal sealed class RoundedMetric : ItemResolverBase
{
    internal override double GetScale()
    {
        return 6d;
    }

    internal override LineJoinStyle GetTypeTag()
    {
        return LineJoinStyle.Round;
    }
}
