/*
 * Compares document nodes using the InlineCopierBase machinery. CompareNodes ignores its flag and
 * options and returns whatever MatchNodes yields. Each pair of inlines is handed straight to
 * CopyInlineProperties.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Lists;

internal sealed class StyleAwareComparer : InlineCopierBase, INodeComparer
{
    internal StyleAwareComparer(StyleIdentifier styleIdentifier, StyleCollection styles)
        : base(styleIdentifier, styles)
    {
    }

    Node INodeComparer.CompareNodes(Node node1, Node node2, bool flag, ComparisonOptions options)
    {
        return MatchNodes(node1, node2);
    }

    protected override void CompareInlineContents(Inline inline1, Inline inline2)
    {
        CopyInlineProperties(inline1, inline2);
    }

    /// <summary>
    /// Marks tokens that can be ignored during comparison.
    /// </summary>
    protected override bool IsInlineSkippable(int tokenType, object token, Inline inline)
    {
        // A token is skippable if any of three checks holds: type 130, the base class rule, or the
        // shared default rule; evaluation stops at the first true one.
        return IsTokenIgnored(tokenType) || base.IsInlineSkippable(tokenType, token, inline) || InlineCopierBase.IsSkippableByDefault(tokenType, token);
    }

    private static bool IsTokenIgnored(int tokenType)
    {
        return tokenType == 130;
    }
}
