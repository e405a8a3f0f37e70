/// <summary>
/// Walks a node range and gathers the nodes whose type is in a given set; subclasses can narrow the
/// result through AcceptNode. CollectNodes is the one-shot entry point: it builds a collector, runs
/// Collect, and disposes the collector even when collecting throws.
/// </summary>
internal class NodeCollector3 : NodeEnumerator
{
    protected NodeCollector3(NodeRange range, params ZenbeMex.NodeType[] types)
        : base(range)
    {
        nodeTypes = new UniqueSet<ZenbeMex.NodeType>(types.Length);
        foreach (ZenbeMex.NodeType type in types)
        {
            nodeTypes.Add(type);
        }
        nodes = new System.Collections.Generic.List<ZenbeMex.Node>();
    }

    internal static System.Collections.Generic.IList<ZenbeMex.Node> CollectNodes(NodeRange range, ZenbeMex.NodeType[] types)
    {
        NodeCollector3 collector = new NodeCollector3(range, types);
        System.Collections.Generic.IList<ZenbeMex.Node> result;
        try
        {
            result = collector.Collect();
        }
        finally
        {
            ((System.IDisposable)collector).Dispose();
        }
        return result;
    }

    internal System.Collections.Generic.IList<ZenbeMex.Node> Collect()
    {
        // Clearing and resetting first makes every call start over, so repeated calls do not pile
        // up nodes.
        GetNodes().Clear();
        Reset();
        while (MoveToNext())
        {
            // NodeType.Any in the set accepts every type; AcceptNode is consulted only for nodes
            // whose type already matched.
            if ((nodeTypes.Contains(GetCurrentNode().NodeType) || nodeTypes.Contains(ZenbeMex.NodeType.Any)) && AcceptNode())
            {
                GetNodes().Add(GetCurrentNode());
            }
        }
        // Returns a copy, so later calls, or subclass changes to the internal list, do not alter a
        // result already returned.
        return new System.Collections.Generic.List<ZenbeMex.Node>(GetNodes());
    }

    protected virtual bool AcceptNode() => true;

    protected System.Collections.Generic.IList<ZenbeMex.Node> GetNodes() => nodes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.IList<ZenbeMex.Node> nodes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<ZenbeMex.NodeType> nodeTypes;
}
