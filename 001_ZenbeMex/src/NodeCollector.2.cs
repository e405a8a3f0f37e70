/// <summary>
/// Returns the nodes that the base awfh expansion yields for a key under default flags, with the
/// key itself appended last.
/// </summary>
internal sealed class NodeCollector : NodeExpanderBase
{
    public NodeCollector(ComparisonSource source, bool isForImages) : base(source, isForImages)
    {
    }

    public override System.Collections.Generic.List<ComparisonKey> CollectNodes(ComparisonKey key)
    {
        System.Collections.Generic.List<ComparisonKey> nodes = this.awfh(default(NodeFlags2), key);
        nodes.Add(key);
        return nodes;
    }
}
