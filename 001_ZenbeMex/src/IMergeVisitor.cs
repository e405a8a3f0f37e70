/// <summary>
/// Extends INodeReplacer by merging two NodeRange values.
/// </summary>
internal interface IMergeVisitor : INodeReplacer
{
    void Merge(NodeRange first, NodeRange second);
}
