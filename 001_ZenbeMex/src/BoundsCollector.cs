/*
 * Walks a shape-group tree and collects rectangular link regions for groups and shapes that carry
 * hyperlinks, placed relative to the root group. CollectTargets builds a collector, lets the root
 * accept it as a visitor, then flattens what it gathered. A depth counter tracks nesting and
 * regions are stored by depth. A group that starts outside any linked group cuts its bounds out of
 * regions already recorded at its depth or shallower, so content visited later takes priority over
 * earlier links. The result lists deeper regions before shallower ones.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class BoundsCollector : INodeVisitor2
{
    /// <summary>
    /// Regions keyed by nesting depth; SortedList keeps keys ascending, which SubtractFromLevels
    /// relies on to stop early.
    /// </summary>
    private readonly SortedList<int, List<RectangleRegion>> levelTargets;
    private int depth;
    private readonly ShapeGroup root;
    /// <summary>
    /// Depth of the outermost linked group being visited, or -1 when none; while it is set, nested
    /// groups do not trim recorded regions.
    /// </summary>
    private int clipDepth;

    private BoundsCollector(ShapeGroup rootGroup) {
        root = rootGroup;                                         
        levelTargets = new SortedList<int, List<RectangleRegion>>();
        // Both start at -1, so the first block start brings depth to 0 and no clip depth is
        // marked.
        depth = -1;
        clipDepth = -1;
    }

    internal static List<RectangleRegion> CollectTargets(ShapeGroup rootGroup) {
        BoundsCollector collector = new BoundsCollector(rootGroup);
        rootGroup.Accept(collector);
        return collector.GetTargets();
    }

    public override void VisitBlockStart(ShapeGroup group) {
        depth++;
        base.VisitBlockStart(group);

        RectangleF bounds = GetBounds(group, root);

        if (!HasClipDepth()) {
            this.SubtractFromLevels(bounds);
        }

        if (group.GetLink() == null) {
            return;
        }

        this.AddTarget(group, bounds);

        // MarkClipDepth keeps only the outermost linked group, so an inner linked group ending
        // does not clear its parent's mark.
        this.MarkClipDepth();
    }

    public override void VisitBlockEnd(ShapeGroup group) {
        // Clears the mark only when leaving the group that set it, because depth here still equals
        // that group's depth before the decrement.
        if (depth == clipDepth) {
            ResetClipDepth();
        }

        depth--;
        base.VisitBlockEnd(group);    
    }

    public override void VisitShapeStart(ShapeNode2 shape) {
        // Hidden or unlinked shapes add nothing; a shape never trims other regions or changes the
        // clip state.
        if (shape.IsHidden() || shape.GetHyperlink() == null) {
            return;
        }

        // The shape's region is filed one level below its parent group, then depth is restored.
        depth++;

        RectangleF bounds = GetBounds(shape, root);

        this.AddTarget(shape, bounds);

        depth--;
    }

    private void MarkClipDepth() {
        if (!HasClipDepth()) {
            clipDepth = depth;
        }
    }

    private bool HasClipDepth() {
        return clipDepth >= 0;
    }

    private void ResetClipDepth() {
        clipDepth = -1;
    }

    private List<RectangleRegion> GetTargets() {
        List<RectangleRegion> result = new List<RectangleRegion>();
        // Deepest level first and newest region first within a level; e.g. levels 0:[A,B] and
        // 1:[C] give C, B, A.
        for (int levelIndex = levelTargets.Count - 1; levelIndex >= 0; levelIndex--) {
            List<RectangleRegion> regions = levelTargets.Values[levelIndex];

            for (int regionIndex = regions.Count - 1; regionIndex >= 0; regionIndex--) {
                result.Add(regions[regionIndex]);
            }
        }

        return result;
    }

    private List<RectangleRegion> GetLevelList(int level) {
        List<RectangleRegion> regions;
        if (!levelTargets.TryGetValue(depth, out regions)) {
            regions = new List<RectangleRegion>();
            levelTargets.Add(level, regions);
        }

        return regions;
    }

    /// <summary>
    /// GetLevelList runs before the hyperlink check, so a group whose link is not HyperlinkData
    /// still leaves an empty list at its level.
    /// </summary>
    private void AddTarget(Drawable drawable, RectangleF bounds) {
        List<RectangleRegion> regions = this.GetLevelList(depth);

        HyperlinkData hyperlink = GetHyperlink(drawable);
        if (hyperlink == null) {
            return;
        }

        string target = hyperlink.GetTarget();

        // Local hyperlinks get the "_GoBack|" prefix ahead of their target text.
        if (hyperlink.IsLocal()) {
            target = string.Concat("_GoBack|", target);
        }

        RectangleRegion region = new RectangleRegion(target, bounds);
        regions.Add(region);
    }

    private void SubtractFromLevels(RectangleF bounds) {
        for (int index = 0; index < levelTargets.Count; index++) {
            int level = levelTargets.Keys[index];

            // Keys are ascending, so the first key above the current depth ends the loop; e.g.
            // depth 1 with levels 0, 1, 3 trims levels 0 and 1 only.
            if (level > depth) {
                break;
            }

            foreach (RectangleRegion region in this.levelTargets[level]) {
                region.Subtract(bounds);
            }
        }
    }

    private static RectangleF GetBounds(Drawable drawable, Drawable stopAt) {
        BoundsCalculator calculator = new BoundsCalculator();
        RectangleF rect = calculator.Calculate(drawable);

        PointF location = new PointF(rect.Left, rect.Top);

        // Adds each ancestor's GetFirstColor offsets up to, but not including, stopAt, so
        // positions are relative to the root; width and height stay as calculated.
        for (Drawable parent = drawable.GetParent(); parent != null && parent != stopAt; parent = parent.GetParent()) {
            if (parent is IColorPair && ((IColorPair)parent).GetFirstColor() != null) {
                TransformMatrix matrix = ((IColorPair)parent).GetFirstColor();
                location = new PointF(location.X + matrix.GetOffsetX(), location.Y + matrix.GetOffsetY());
            }
        }

        return new RectangleF(location.X, location.Y, rect.Width, rect.Height);
    }

    private static HyperlinkData GetHyperlink(Drawable drawable) {
        if (drawable is ShapeNode2) {
            return ((ShapeNode2)drawable).GetHyperlink();    
        }

        if (drawable is ShapeGroup) {
            return ((ShapeGroup)drawable).GetLink() as HyperlinkData;
        }

        return null;
    }
}
