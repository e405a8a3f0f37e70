/// <summary>
/// Applies a formatting object to the fonts of paragraph and inline nodes reached while walking a
/// node range with the inherited walker. Nodes whose attribute 160 is already set keep their font,
/// and the walk does not descend into shapes.
/// </summary>
internal sealed class Dab : GY
{
    private Dab(ZenbeMex.Node start, ZenbeMex.Node end) : base(new rva(start, end), true)
    {
    }

    internal static void a(ZenbeMex.Node start, ZenbeMex.Node end, Uh formatting)
    {
        new Dab(start, end).ApplyToRange(formatting);
    }

    private void ApplyToRange(Uh formatting)
    {
        ZenbeMex.Node lastNode = null;
        bool enterChildren = true;
        while (this.n(enterChildren, false))
        {
            // A shape's children are skipped on the next step; the walk descends into all other
            // nodes.
            enterChildren = !(this.A().NodeType == ZenbeMex.NodeType.Shape);

            // lastNode keeps a node reported on consecutive steps from being formatted twice.
            // Steps where D().l() is true are skipped.
            if (!this.D().l() && this.A() != lastNode)
            {
                ApplyToNode(this.A(), formatting);
                lastNode = this.A();
            }
        }
    }

    private static void ApplyToNode(ZenbeMex.Node node, Uh formatting)
    {
        // Paragraphs take the format on their paragraph-break font, and inlines take it on their
        // own font.
        if (CanHoldFont(node) && !IsAttributeSet(node))
        {
            GetFont(node).O(formatting);
        }
    }

    private static bool CanHoldFont(ZenbeMex.Node node)
    {
        ZenbeMex.NodeType nodeType = node.NodeType;
        if (nodeType == ZenbeMex.NodeType.Paragraph)
        {
            return true;
        }

        return node is ZenbeMex.Inline;
    }

    private static bool IsAttributeSet(ZenbeMex.Node node)
    {
        ZenbeMex.NodeType nodeType = node.NodeType;
        if (nodeType == ZenbeMex.NodeType.Paragraph)
        {
            return ((ZenbeMex.Paragraph)node).P()[160] != null;
        }

        ZenbeMex.Inline inline = node as ZenbeMex.Inline;
        return inline != null && inline.h()[160] != null;
    }

    private static ZenbeMex.Font GetFont(ZenbeMex.Node node)
    {
        ZenbeMex.NodeType nodeType = node.NodeType;
        if (nodeType == ZenbeMex.NodeType.Paragraph)
        {
            return ((ZenbeMex.Paragraph)node).ParagraphBreakFont;
        }

        return ((ZenbeMex.Inline)node).Font;
    }
}
