/*
 * Resolves the root from a stored NodePair: ResolveRoot returns the pair's Second, and
 * CreateHandle wraps its First in a new NodeHandle on every call.
 */
using ZenbeMex;

internal sealed class RootResolver : NodeResolverBase
{
    private NodePair pair;

    public RootResolver(NodePair pair)
    {
        this.pair = pair;
    }

    public NodeHandle CreateHandle()
    {
        return
        new NodeHandle(pair.First());
    }

    public OrderedMap2 GetSource()
    {
        return pair.Second();
    }

    protected override OrderedMap2 ResolveRoot()
    {
        return GetSource();
    }
}
