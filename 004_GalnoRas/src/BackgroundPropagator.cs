/*
 * Spreads a background colour over the nodes from a first to a last node. Apply first widens each
 * end upward through cell, paragraph or inline parents while the node is the first or last
 * meaningful child there. ApplyToRange then picks one of three ways to colour: fill an unfilled
 * shape that directly holds both ends, shade a single node, or walk the range with the base
 * enumerator. Shading is written only where a node has none of its own.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed class BackgroundPropagator : NodeEnumerator2
{
    private BackgroundPropagator(Node start, Node end) : base(start, end)
    {
    }

    internal static void Apply(Node first, Node last, ArgbColor3 color)
    {
        Node start = FindBoundary(first, last, true);
        // If last lies inside the widened start, start already covers it, so both ends become
        // start.
        Node end = WordNodeHelpers.IsDescendantOf(last, start) ? start : FindBoundary(last, first, false);
        if (start == end)
        {
            // A lone meaningful child keeps rising. For example, a sole run in a paragraph that is
            // the sole child of a cell ends at the cell. The climb stops once the parent is not a
            // cell, paragraph or inline.
            while (IsAtEdge(start, true) && IsAtEdge(start, false))
            {
                start = start.ParentNode;
                end = start;
            }
        }
        ApplyToRange(start, end, color);
    }

    /// <summary>
    /// Climbs while current is at the requested edge of a shadable parent. Once that parent also
    /// holds other, the parent is returned only if other sits at the opposite edge of every level
    /// up to it, so the whole parent is covered. Otherwise current is kept.
    /// </summary>
    private static Node FindBoundary(Node node, Node other, bool atStart)
    {
        if (node == other)
        {
            return node;
        }
        Node current = node;
        while (true)
        {
            if (!IsAtEdge(current, atStart))
            {
                return current;
            }
            if (WordNodeHelpers.IsDescendantOf(other, current.ParentNode))
            {
                if (!IsEdgeUpTo(other, !atStart, current.ParentNode))
                {
                    return current;
                }
                return current.ParentNode;
            }
            current = current.ParentNode;
        }
    }

    /// <summary>
    /// The loop ends only on reaching ancestor, so ancestor must lie above node; ancestor itself is
    /// not tested.
    /// </summary>
    private static bool IsEdgeUpTo(Node node, bool atStart, Node ancestor)
    {
        for (Node current = node; current != ancestor; current = current.ParentNode)
        {
            if (!IsAtEdge(current, atStart))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With atStart true this scans the earlier siblings, otherwise the later ones. Empty runs and
    /// special nodes are ignored, and any other sibling gives false. A parent that cannot carry
    /// shading also gives false, which is what stops the callers' climbing.
    /// </summary>
    private static bool IsAtEdge(Node node, bool atStart)
    {
        for (Node sibling = GetSibling(node, !atStart); sibling != null; sibling = GetSibling(sibling, !atStart))
        {
            bool ignorable = sibling.NodeType == NodeType.Run
                ? string.IsNullOrEmpty(sibling.GetText())
                : WordNodeHelpers.IsSpecialNode(sibling);
            if (!ignorable)
            {
                return false;
            }
        }
        return SupportsShading(node.ParentNode);
    }

    private static Node GetSibling(Node node, bool next)
    {
        if (next)
        {
            return node.NextSibling;
        }
        return node.PreviousSibling;
    }

    /// <summary>
    /// A shared parent shape that is already filled falls through to per-node shading.
    /// </summary>
    private static void ApplyToRange(Node start, Node end, ArgbColor3 color)
    {
        Shape shape = GetUnfilledParentShape(start, end);
        if (shape != null)
        {
            FillShape(shape, color);
            return;
        }
        if (start == end)
        {
            ApplyShading(start, color);
            return;
        }
        new BackgroundPropagator(start, end).ApplyToNodes(color);
    }

    private static Shape GetUnfilledParentShape(Node start, Node end)
    {
        if (start.ParentNode != end.ParentNode)
        {
            return null;
        }
        if (start.ParentNode.NodeType != NodeType.Shape)
        {
            return null;
        }
        Shape shape = (Shape)start.ParentNode;
        if (shape.Filled)
        {
            return null;
        }
        return shape;
    }

    private static void FillShape(Shape shape, ArgbColor3 color)
    {
        shape.Fill.Solid(color.ToColor());
        shape.Fill.Visible = true;
    }

    /// <summary>
    /// The first step passes false; each later step passes ShouldDescend for the node just visited.
    /// Nodes containing either end are skipped, since shading them would colour content outside the
    /// range.
    /// </summary>
    private void ApplyToNodes(ArgbColor3 color)
    {
        for (bool descend = false; MoveNextNode(descend); descend = ShouldDescend())
        {
            if (!IsAncestorOfBoundary())
            {
                ApplyShading(GetCurrentNode(), color);
            }
        }
    }

    private bool IsAncestorOfBoundary()
    {
        if (!GetCurrentNode().IsComposite)
        {
            return false;
        }
        if (WordNodeHelpers.IsDescendantOf(GetNavigator().GetStart().GetNode(), GetCurrentNode()))
        {
            return true;
        }
        if (WordNodeHelpers.IsDescendantOf(GetNavigator().GetEnd().GetNode(), GetCurrentNode()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Existing non-empty shading is kept, and nodes of other types are left alone.
    /// </summary>
    private static void ApplyShading(Node node, ArgbColor3 color)
    {
        if (SupportsShading(node) && !HasOwnShading(node))
        {
            GetShading(node).BackgroundPatternColor = color.ToColor();
        }
    }

    private static bool SupportsShading(Node node)
    {
        NodeType nodeType = node.NodeType;
        if (nodeType == NodeType.Cell || nodeType == NodeType.Paragraph)
        {
            return true;
        }
        return node is Inline;
    }

    private static bool HasOwnShading(Node node)
    {
        return !IsEmptyShading(GetShading(node));
    }

    /// <summary>
    /// Empty means every field is unset: no texture, both colours Color.Empty, both theme colours
    /// None, both tints 0.
    /// </summary>
    private static bool IsEmptyShading(Shading shading)
    {
        return shading.Texture == TextureIndex.TextureNone
            && ColorComparison.AreColorsEqual(shading.ForegroundPatternColor, System.Drawing.Color.Empty)
            && ColorComparison.AreColorsEqual(shading.BackgroundPatternColor, System.Drawing.Color.Empty)
            && shading.ForegroundPatternThemeColor == ThemeColor.None
            && shading.BackgroundPatternThemeColor == ThemeColor.None
            && FloatComparer.AreEqual(shading.ForegroundTintAndShade, 0d)
            && FloatComparer.AreEqual(shading.BackgroundTintAndShade, 0d);
    }

    /// <summary>
    /// Callers must check SupportsShading first, because any node other than a cell or paragraph is
    /// cast to Inline.
    /// </summary>
    private static Shading GetShading(Node node)
    {
        NodeType nodeType = node.NodeType;
        if (nodeType == NodeType.Cell)
        {
            return ((Cell)node).CellFormat.Shading;
        }
        if (nodeType == NodeType.Paragraph)
        {
            return ((Paragraph)node).ParagraphFormat.Shading;
        }
        return ((Inline)node).Font.Shading;
    }

    /// <summary>
    /// The end node and leaves are never entered, while a node holding the end is. Cells and
    /// paragraphs are shaded whole, other blocks are not entered, and other composites are.
    /// </summary>
    private bool ShouldDescend()
    {
        if (GetCurrentNode() == GetNavigator().GetEnd().GetNode())
        {
            return false;
        }
        if (!GetCurrentNode().IsComposite)
        {
            return false;
        }
        if (WordNodeHelpers.IsDescendantOf(GetNavigator().GetEnd().GetNode(), GetCurrentNode()))
        {
            return true;
        }
        NodeType nodeType = GetCurrentNode().NodeType;
        if (nodeType == NodeType.Cell || nodeType == NodeType.Paragraph)
        {
            return false;
        }
        return !WordNodeHelpers.IsBlockNode(GetCurrentNode());
    }
}
