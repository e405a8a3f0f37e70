/// <summary>
/// Extends IResolverHolder by expanding a BigNumber into a BigNumber array.
/// </summary>
internal interface IExpandableHolder : IResolverHolder
{
    BigNumber[] Expand(BigNumber value);
}
