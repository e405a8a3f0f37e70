using ZenbeMex;

/// <summary>
/// Remaps comment identifiers of the nodes being merged.
/// </summary>
internal sealed class TrackingNodeHandler : INodeMerger
{
    private readonly CommentIdRemapper mCommentIdRemapper = new CommentIdRemapper();

    public TrackingNodeHandler()
    {
    }

    /// <summary>
    /// Only dstNode's comment identifiers are remapped; srcNode, isImportingStyles and observer are
    /// ignored. One remapper is shared by all Merge calls on this handler.
    /// </summary>
    Node INodeMerger.Merge(Node srcNode, Node dstNode, bool isImportingStyles, INodeObserver observer)
    {
        mCommentIdRemapper.RemapCommentIds(dstNode);
        return dstNode;
    }
}
