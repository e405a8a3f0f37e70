/// <summary>
/// Stores a kkn from SetValue; GetValue builds a chain from it and pairs douq() with that chain.
/// </summary>
internal sealed class NodeLocator : IValueHolder4
{
    private kkn source;
    public NodeLocator():base()
    {
    }
    public void SetValue(CountedItem d)
    {
        source = (kkn)d;
    }
    public QueryPair GetValue()
    {
        var t0 = ChainBuilder.Create(source);
        return new QueryPair(t0.douq(), t0);
    }
}
