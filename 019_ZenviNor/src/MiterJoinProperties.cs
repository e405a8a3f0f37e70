/// <summary>
/// Resolver for the clipped miter line join, reporting a fixed weight of 2.
/// </summary>
internal sealed class MiterJoinProperties : ItemResolverBase
{
    internal override double GetWeight()
    {
        return 2d;
    }

    internal override LineJoinStyle GetTypeTag()
    {
        return LineJoinStyle.MiterClipped;
    }
}
