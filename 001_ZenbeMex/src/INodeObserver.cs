/// <summary>
/// INodeMerger takes a target, a source, a deep flag and an INodeObserver and returns a node.
/// IRangeObserver adds range changes and, being an INodeObserver, can be passed to Merge.
/// </summary>
internal interface INodeObserver
{
    void NodeChanged(ZenbeMex.Node oldNode, ZenbeMex.Node newNode);
}

internal interface INodeMerger
{
    ZenbeMex.Node Merge(ZenbeMex.Node target, ZenbeMex.Node source, bool deep, INodeObserver observer);
}

internal interface IRangeObserver : INodeObserver
{
    void RangeChanged(NodeRange oldRange, NodeRange newRange);
}
