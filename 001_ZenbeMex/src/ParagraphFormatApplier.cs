/*
 * Applies one color to nodes between two boundary nodes by enumerating a NodeRange built from
 * them. Apply skips nodes the enumerator reports as skipped, as well as immediate repeats of the
 * same node. Only paragraphs and Inline nodes are colored, and only when their properties have no
 * entry at key 160. For a paragraph the paragraph-break font is colored; for an inline node, its
 * own font.
 */
using ZenbeMex;

internal sealed class ParagraphFormatApplier : NodeEnumerator
{
    private ParagraphFormatApplier(Node visitingNodesStart, Node visitingNodesEnd) : base(new NodeRange(visitingNodesStart, visitingNodesEnd), true)
    { }

    internal static void ApplyBetween(Node visitingNodesStart, Node visitingNodesEnd, ColorValue color)
    {
        new ParagraphFormatApplier(visitingNodesStart, visitingNodesEnd).Apply(color);
    }

    private void Apply(ColorValue color)
    {
        Node prevNode = null;
        bool moveNext = true;
        while (MoveNext(moveNext, false))
        {
            // After a Shape node, the next MoveNext call receives false as its first argument; for
            // every other node it receives true.
            moveNext = GetCurrentNode().NodeType != NodeType.Shape;

            // Comparing with prevNode prevents the same node from being colored twice when the
            // enumerator returns it again straight away.
            if (GetCurrentState().IsSkipped() || GetCurrentNode() == prevNode)
                continue;

            ApplyToNode(GetCurrentNode(), color);
            prevNode = GetCurrentNode();
        }
    }

    private static void ApplyToNode(Node visitingNode, ColorValue color)
    {
        if (IsFormattableNode(visitingNode) && !HasSpecialCharacter(visitingNode))
            GetFont(visitingNode).ApplyColor(color);
    }

    private static bool IsFormattableNode(Node node)
    {
        if (node.NodeType == NodeType.Paragraph)
            return true;

        return node is Inline;
    }

    private static bool HasSpecialCharacter(Node node)
    {
        if (node.NodeType == NodeType.Paragraph)
            return ((Paragraph)node).GetParagraphBreakProperties()[160] != null;

        Inline inline = node as Inline;
        return inline != null && inline.GetRunProperties()[160] != null;
    }

    /// <summary>
    /// Call this only on nodes that pass IsFormattableNode, because any other non-paragraph node
    /// would fail the Inline cast.
    /// </summary>
    private static Font GetFont(Node node)
    {
        if (node.NodeType == NodeType.Paragraph)
            return ((Paragraph)node).ParagraphBreakFont;

        return ((Inline)node).Font;
    }
}
