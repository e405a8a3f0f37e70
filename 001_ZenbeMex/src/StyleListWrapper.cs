/// <summary>
/// Wraps a NodeRangeSet. The constructor builds the resolver once from the set's first item, Expand
/// passes the set's third item and the value to fyb.bkmx, and IsReady always returns true.
/// </summary>
internal sealed class StyleListWrapper : IExpandableHolder, IResolverHolder
{
    protected readonly NodeRangeSet styleSource;
    protected readonly IResolver2 itemList;

    public StyleListWrapper(ExpressionContext context, NodeRangeSet source)
    {
        styleSource = source;
        itemList = new she(context.aafm(source.GetFirst()));
    }

    public BigNumber[] Expand(BigNumber value)
    {
        return fyb.bkmx(styleSource.GetThird(), value);
    }

    public IResolver2 Resolver()
    {
        return itemList;
    }

    public bool IsReady()
    {
        return true;
    }
}
