using System;
using System.Collections.Generic;

internal sealed partial class ShapeGrouper : INodeVisitor2
{
    /// <summary>
    /// Last text shape seen that is not yet placed in a group; Merge extends it while following
    /// shapes stay compatible, and it is flushed when anything else arrives.
    /// </summary>
    private ShapeNode2 pendingShape;
    private readonly bool separateSymbolRuns;
    /// <summary>
    /// Passed to every clone call of one build.
    /// </summary>
    private readonly Dictionary<object, object> cloneMap;
    private DrawingBuilder root;
    /// <summary>
    /// Copies of the groups currently open during traversal; the top one receives new children.
    /// </summary>
    private readonly Stack<DrawingBuilder> groups = new Stack<DrawingBuilder>();
    /// <summary>
    /// Buffers reused by HaveCompatibleTransforms, refilled on each call rather than allocated.
    /// </summary>
    private readonly float[] firstElements = new float[6];
    private readonly float[] secondElements = new float[6];

    private ShapeGrouper(bool separateSymbolRuns)
    {
        this.separateSymbolRuns = separateSymbolRuns;
        cloneMap = new Dictionary<object, object>();
    }

    /// <summary>
    /// Traverses the drawable once and returns the copy of the first group begun, or null if no
    /// group was visited.
    /// </summary>
    public static DrawingBuilder Build(Drawable drawable, bool separateSymbolRuns)
    {
        var grouper = new ShapeGrouper(separateSymbolRuns);
        drawable.Accept(grouper);
        return grouper.root;
    }

    public override void Visit(BlockData node)
    {
        BeginGroup(node);
    }

    public override void VisitEnd(BlockData node)
    {
        EndGroup();
    }

    public override void Visit(VisitableBinding node)
    {
        BeginGroup(node);
    }

    public override void VisitEnd(VisitableBinding node)
    {
        EndGroup();
    }

    public override void Visit(LayerGroup node)
    {
        BeginGroup(node);
    }

    public override void VisitEnd(LayerGroup node)
    {
        EndGroup();
    }

    public override void Visit(ShapeGroup node)
    {
        // A group that CanFlatten accepts gets no copy, and its children go into the enclosing
        // group; Visit and VisitEnd must give the same answer for the stack to stay balanced.
        if (!CanFlatten(node))
            BeginGroup(node);
    }

    public override void VisitEnd(ShapeGroup node)
    {
        if (!CanFlatten(node))
            EndGroup();
    }

    public override void Visit(Border3 node)
    {
        AddDrawable(node);
    }

    public override void Visit(DrawingShape node)
    {
        AddDrawable(node);
    }

    public override void Visit(TextAnchor2 node)
    {
        AddDrawable(node);
    }

    public override void Visit(AnchoredPoint node)
    {
        AddDrawable(node);
    }

    public override void Visit(PlacedTextLine node)
    {
        AddDrawable(node);
    }

    public override void Visit(Hyperlink2 node)
    {
        AddDrawable(node);
    }

    public override void Visit(Caption2 node)
    {
        AddDrawable(node);
    }

    public override void Visit(PositionedTextNode node)
    {
        AddDrawable(node);
    }

    public override void Visit(Background node)
    {
        AddDrawable(node);
    }

    public override void Visit(ShapeNode2 node)
    {
        // A shape that cannot join the pending one flushes it and becomes the new pending shape.
        if (pendingShape == null || !CanMerge(pendingShape, node))
        {
            SetPending(node);
            return;
        }

        pendingShape = Merge(pendingShape, node);
    }

    private static bool CanFlatten(ShapeGroup group)
    {
        // An empty group without a link is always flattened, even with a knockout, clip or
        // transform.
        if (group.GetCount() == 0 && group.GetLink() == null)
            return true;

        // A knockout group is never flattened once it has children or a link.
        if (group.IsKnockout())
            return false;

        bool hasTransform = group.GetTransform() != null && !group.GetTransform().IsIdentity();
        return group.GetClip() == null && group.GetLink() == null && !hasTransform && !group.HasOpacity();
    }

    private bool CanMerge(ShapeNode2 first, ShapeNode2 second)
    {
        // Fixed shapes and GlyphSlot shapes never merge; otherwise style and position must match,
        // and with separateSymbolRuns both shapes must also agree on starting with the symbol-font
        // prefix.
        if (first.IsFixed() || second.IsFixed())
            return false;

        if (first is GlyphSlot || second is GlyphSlot)
            return false;

        bool result = HaveSameStyle(first, second) && AreAdjacent(first, second);
        if (result && separateSymbolRuns)
            result = UsesSymbolFont(first) == UsesSymbolFont(second);

        return result;
    }

    private static bool UsesSymbolFont(ShapeNode2 shape)
    {
        return shape.GetFontName().StartsWith(StringTable2.Lookup(-2076937265), StringComparison.Ordinal);
    }

    private static bool AreAdjacent(ShapeNode2 first, ShapeNode2 second)
    {
        bool horizontal;
        // Left-to-right, first's right edge must meet second's left edge within 0.01, e.g. X 10
        // plus width 5.2 against X 15.205; right-to-left compares first's left edge with second's
        // right edge.
        if (!first.IsRightToLeft())
            horizontal = MathUtil.AreClose(first.GetPosition().X + first.GetSize().Width, second.GetPosition().X, 0.01);
        else
            horizontal = MathUtil.AreClose(first.GetPosition().X, second.GetPosition().X + second.GetSize().Width, 0.01);

        bool vertical = MathUtil.AreClose(first.GetPosition().Y, second.GetPosition().Y, 0.01);
        return horizontal & vertical;
    }

    private bool HaveSameStyle(ShapeNode2 first, ShapeNode2 second)
    {
        bool firstEmpty = first.GetPositions() == null || first.GetPositions().Length == 0;
        bool secondEmpty = second.GetPositions() == null || second.GetPositions().Length == 0;
        // Brush and clip are compared by reference, and position arrays only by whether each is
        // empty, not by content.
        return HaveSameFont(first, second)
            && (object)first.GetBrush() == (object)second.GetBrush()
            && (object)first.GetClip() == (object)second.GetClip()
            && firstEmpty == secondEmpty
            && HaveCompatibleTransforms(first.GetTransform(), second.GetTransform());
    }

    private bool HaveCompatibleTransforms(TransformMatrix first, TransformMatrix second)
    {
        // Null and identity count as the same transform; past this check, a single null means the
        // other transform is non-identity.
        if (TransformMatrix.IsNullOrIdentity(first) && TransformMatrix.IsNullOrIdentity(second))
            return true;

        if (first == null || second == null)
            return false;

        if (first.IsDegenerate() || second.IsDegenerate())
            return false;

        // Elements 0, 1, 2 and 5 must be equal and element 3 zero in both; element 4 is not
        // compared and may differ.
        first.CopyElements(firstElements);
        second.CopyElements(secondElements);
        bool scaleX = MathUtil.AreEqual(firstElements[0], secondElements[0]);
        bool shearY = MathUtil.AreEqual(firstElements[1], secondElements[1]);
        bool shearX = MathUtil.AreEqual(firstElements[2], secondElements[2]);
        bool noScaleY = MathUtil.IsZero(firstElements[3]) && MathUtil.IsZero(secondElements[3]);
        bool offsetY = MathUtil.AreEqual(firstElements[5], secondElements[5]);
        return scaleX & shearY & shearX & noScaleY & offsetY;
    }

    private static bool HaveSameFont(ShapeNode2 first, ShapeNode2 second)
    {
        return first.IsRightToLeft() == second.IsRightToLeft()
            && first.GetFont().IsSameAs(second.GetFont())
            && first.GetFontStyle() == second.GetFontStyle()
            && MathUtil.AreEqual(first.GetFontSize(), second.GetFontSize());
    }

    private void SetPending(ShapeNode2 shape)
    {
        // The pending shape is added as is, not cloned, and with no open group it is dropped.
        if (pendingShape != null && groups.Count > 0)
            Current().Add(pendingShape);

        pendingShape = shape;
    }

    private void AddDrawable(Drawable drawable)
    {
        SetPending(null);
        // Drawables outside every group are discarded; the rest are cloned through the shared map.
        if (groups.Count == 0)
            return;
        Drawable copy = drawable.Clone(cloneMap);
        Current().Add(copy);
    }

    private void BeginGroup(DrawingBuilder group)
    {
        SetPending(null);
        DrawingBuilder copy = group.CloneGroup(false, cloneMap);
        // The first group begun becomes the root; later groups are nested under the current one.
        if (root == null)
            root = copy;

        if (groups.Count > 0)
            Current().Add(copy);

        groups.Push(copy);
    }

    private void EndGroup()
    {
        SetPending(null);
        // An empty group is removed from its parent unless it is a ShapeGroup with a link; the
        // root has no parent and is kept even when empty.
        bool hasLink = Current() is ShapeGroup && ((ShapeGroup)Current()).GetLink() != null;
        if (Current().GetCount() == 0 && !hasLink && Current().GetParent() != null)
            Current().GetParent().RemoveAt(Current().GetParent().IndexOf(Current()));

        groups.Pop();
    }

    private DrawingBuilder Current()
    {
        return groups.Peek();
    }
}
