/// <summary>
/// A fixed-width node that is never valid.
/// </summary>
internal sealed class FixedWidthNode : FixedNodeBase, IFixedNode, IChunkStore
{
    internal FixedWidthNode(BodyProvider provider) : base(provider, 1)
    {
    }

    /// <summary>
    /// Gets a value indicating whether the node is valid. Always false.
    /// </summary>
    public override bool IsValid
    {
        // Callers that check this never treat the node as usable.
        get { return false; }
    }
}
