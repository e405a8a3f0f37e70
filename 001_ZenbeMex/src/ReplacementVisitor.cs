/*
 * Merging only records the target with a per-instance MoveTracker and returns that same target.
 */
using ZenbeMex;


internal sealed class ReplacementVisitor : INodeMerger
{
    private readonly MoveTracker tracker = new MoveTracker();

    Node INodeMerger.MergeNodes(Node source, Node target, bool option, INodeReplacer replacer)
    {
        tracker.ayvc(target);
        return target;
    }
}
