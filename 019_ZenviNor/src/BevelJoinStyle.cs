/// <summary>
/// Resolver for the bevel line join, reporting LineJoinStyle.Bevel as its type tag and a fixed
/// weight of 5.0.
/// </summary>
internal sealed class BevelJoinStyle : ItemResolverBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetWeight()
    {
        return 5.0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineJoinStyle GetTypeTag()
    {
        return LineJoinStyle.Bevel;
    }
}
