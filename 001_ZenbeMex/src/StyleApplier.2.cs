using ZenbeMex;

/// <summary>
/// Applies a style to inline nodes.
/// </summary>
internal sealed class StyleApplier : StyleBase, INodeMerger
{
    /// <summary>
    /// Initializes the instance for the specified style.
    /// </summary>
    internal StyleApplier(StyleIdentifier d, StyleCollection e) : base(d, e)
    {
    }

    /// <summary>
    /// The flag and replacer arguments are ignored; merging depends only on the two nodes.
    /// </summary>
    Node INodeMerger.MergeNodes(Node d, Node e, bool x, INodeReplacer y)
    {
        return MergeNode(d, e);
    }

    protected override void ProcessElement(Inline d, Inline e)
    {
        CopyFormatting(d, e);
    }

    protected override bool ProcessElement(int d, object e, Inline x)
    {
        // Kind 130 is accepted before the base check runs, and symbol elements are accepted only
        // after the base rejects them.
        return IsSpecialKind(d) || base.ProcessElement(d, e, x) || IsElementSymbol(d, e);
    }

    private static bool IsSpecialKind(int d)
    {
        return d == 130;
    }
}
