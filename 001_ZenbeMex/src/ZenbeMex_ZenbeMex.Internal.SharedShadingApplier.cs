/*
 * Applies a shading color to the nodes between two nodes. ApplyShading first widens each end
 * upward through its ancestors for as long as IsAtEdge says the end sits at the matching edge of
 * its parent. ApplyShadingToRange then takes one of three paths: fill an unfilled shape that both
 * ends share, shade a single node, or walk the range with this enumerator. Only cells, paragraphs
 * and inlines without direct shading of their own receive the color.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using System;
using ZenbeMex.Markup;
using System.Diagnostics;

internal sealed class SharedShadingApplier : NodeEnumerator
{
    private SharedShadingApplier(Node d, Node e) : base(new NodeRange(d, e), true)
    {
    }
    /// <summary>
    /// A default-constructed Shading that HasOwnShading compares against. A direct shading equal to
    /// it counts as no shading.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly static Shading EmptyShading = new Shading();

    internal static void ApplyShading(Node d, Node e, ColorValue2 x)
    {
        Node y = FindOuterNode(d, e, true);

        // The end is y itself when e.fgzg(y) holds. Otherwise it is widened from e toward the
        // opposite edge.
        Node node = ((e.fgzg(y))) ? (y) : (FindOuterNode(e, d, false));

        // If both ends reduce to one node, keep climbing while that node is at both edges. For
        // example, a run with only empty runs or boundary nodes on both sides becomes its
        // paragraph.
        if (ReferenceEquals(y, node))
        {
            while (IsAtEdge(y, true) && IsAtEdge(y, false))
            {
                y = y.ParentNode;
                node = y;
            }
        }

        ApplyShadingToRange(y, node, x);
    }

    private static Node FindOuterNode(Node d, Node e, bool x)
    {
        // Identical ends need no widening.
        if (ReferenceEquals(d, e))
        {
            return d;
        }

        Node node = d;
        // Climbs from d and returns the first ancestor that is no longer at edge x.
        for (; ; node = node.ParentNode)
        {
            if (!IsAtEdge(node, x))
            {
                return node;
            }
            // Once e.fgzg holds for the parent, the parent is returned only if e is at the
            // opposite edge all the way up to it. Otherwise the loop breaks and the current node
            // is returned.
            if (((e.fgzg(node.ParentNode))))
            {
                if (!IsEdgeUpTo(e, (!x), node.ParentNode))
                {
                    break;
                }
                return node.ParentNode;
            }
        }

        return node;
    }

    private static bool IsEdgeUpTo(Node d, bool e, Node x)
    {
        // Returns true at once when d is x. The node x itself is never tested.
        for (Node node = d; !ReferenceEquals(node, x); node = node.ParentNode)
        {
            if (!IsAtEdge(node, e))
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsAtEdge(Node d, bool e)
    {
        // Walks the fgyy(!e) chain. Runs with null or empty text, and nodes that
        // NodeUtils.IsBoundaryNode accepts, do not break the edge.
        for (Node node = d.fgyy(!e); node != null; node = node.fgyy(!e))
        {
            if (!((node.NodeType == NodeType.Run) ?
                (string.IsNullOrEmpty(node.GetText())) : NodeUtils.IsBoundaryNode(node)))
            {
                return false;
            }
        }

        // Even with nothing beside it, d counts as at the edge only when its parent is a cell,
        // paragraph or inline. Climbing therefore stops below any other container.
        return IsShadingTarget(d.ParentNode);
    }
    private static void ApplyShadingToRange(Node d, Node e, ColorValue2 x)
    {
        // When both ends share an unfilled shape as their parent, the shape is filled instead of
        // its contents being shaded.
        Shape shape = GetUnfilledShape(d, e);

        if (shape != null)
        {
            ApplyShapeShading(shape, x);
        }
        else if (ReferenceEquals(d, e))
        {
            ApplyNodeShading(d, x);
        }
        else
        {
            new SharedShadingApplier(d, e).ApplyToNodes(x);
        }
    }

    private static Shape GetUnfilledShape(Node d, Node e)
    {
        if (!ReferenceEquals(d.ParentNode, e.ParentNode))
        {
            return null;
        }

        if (d.ParentNode.NodeType != NodeType.Shape)
        {
            return null;
        }

        Shape shape = (Shape)d.ParentNode;

        if (shape.Filled)
        {
            return null;
        }

        return shape;
    }

    private static void ApplyShapeShading(Shape d, ColorValue2 e)
    {
        // DML shapes get a ShadingNode fill style built from the converted color. Other shapes get
        // a visible solid fill with the shading color as fore color.
        if (d.MarkupLanguage == ShapeMarkupLanguage.Dml)
        {
            ((IStyleSet)d.feqe()).Assign((FillStyle3)new ShadingNode(ColorConverter4.fbvb(e)));
        }
        else
        {
            d.feol().FillType(ChoiceSetFourteen.Solid);
            d.feol().Visible(true);
            d.feol().ForeColor(e);
        }
    }

    private void ApplyToNodes(ColorValue2 d)
    {
        // Nothing is skipped before the first node. After that, ShouldSkipChildren sets the flag
        // for the next move.
        bool e = false;

        while (MoveNextNodeOrSkip(e))
        {
            // Composite nodes for which the start or end node's fgzg holds are not shaded
            // themselves.
            if (!IsPartialComposite())
            {
                ApplyNodeShading(GetCurrentNode(), d);
            }

            e = ShouldSkipChildren();
        }
    }

    private bool IsPartialComposite()
    {
        if (!GetCurrentNode().IsComposite)
        {
            return false;
        }

        if (GetRangeSource().StartPoint().dczu().fgzg(GetCurrentNode()))
        {
            return true;
        }

        if (GetRangeSource().EndPoint().dczu().fgzg(GetCurrentNode()))
        {
            return true;
        }

        return false;
    }

    private static void ApplyNodeShading(Node d, ColorValue2 e)
    {
        // Existing direct shading is left as it is.
        if (IsShadingTarget(d) && !HasOwnShading(d))
        {
            GetShading(d).fike(e);
        }
    }

    private static bool IsShadingTarget(Node d)
    {
        NodeType nodeType = d.NodeType;
        if (nodeType == NodeType.Cell || nodeType == NodeType.Paragraph)
        {
            return true;
        }

        return d is Inline;
    }

    private static bool HasOwnShading(Node d)
    {
        object obj = GetDirectShading(d);
        // A direct shading that is unset, or equal to the default, counts as none.
        return obj != null && !EmptyShading.Equals((Shading)obj);
    }

    private static object GetDirectShading(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Cell:
                return ((Cell)d).fisv().bvuf(3170);
            case NodeType.Paragraph:
                return ((Paragraph)d).fhfa().bvuf(1460);
            // Only inlines reach this branch when the caller has already checked IsShadingTarget.
            // Any other node type would fail the cast.
            default:
                return ((Inline)d).ffyk().bvuf(370);
        }
    }

    private static Shading GetShading(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Cell:
                return ((Cell)d).CellFormat.Shading;
            case NodeType.Paragraph:
                return ((Paragraph)d).ParagraphFormat.Shading;
            default:
                return ((Inline)d).Font.Shading;
        }
    }

    private bool ShouldSkipChildren()
    {
        // The range's end node never returns true here.
        if (ReferenceEquals(GetCurrentNode(), GetRangeSource().EndPoint().dczu()))
        {
            return false;
        }

        if (!GetCurrentNode().IsComposite)
        {
            return false;
        }

        // Returns true for composites for which the end node's fgzg holds. Apart from that,
        // composites other than cells and paragraphs return true unless NodeUtils treats them as
        // inline-level markup.
        if (GetRangeSource().EndPoint().dczu().fgzg(GetCurrentNode()))
        {
            return true;
        }

        NodeType nodeType = GetCurrentNode().NodeType;
        if (nodeType == NodeType.Cell || nodeType == NodeType.Paragraph)
        {
            return false;
        }

        return !NodeUtils.IsInlineLevelMarkup(GetCurrentNode());
    }
}
