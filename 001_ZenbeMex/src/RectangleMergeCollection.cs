internal sealed partial class RectangleMergeCollection : ShapeRegionGroups {
    /// <summary>
    /// Projects each container to its bounds through one delegate, built on first use and kept in a
    /// static field. It then passes the shapes and the rectangles to the base constructor.
    /// </summary>
    internal RectangleMergeCollection(System.Collections.Generic.IEnumerable<PositionedShape> shapes, System.Collections.Generic.IEnumerable<ComplexContainer> containers) : base(shapes, System.Linq.Enumerable.Select<ComplexContainer, System.Drawing.RectangleF>(containers, RectangleMergeCollection.DelegateCache.BoundsSelector ?? (RectangleMergeCollection.DelegateCache.BoundsSelector = new System.Func<ComplexContainer, System.Drawing.RectangleF>(RectangleMergeCollection.DelegateCache.Instance.GetBounds)))) {
    }
    /// <summary>
    /// Sorts each shape into one region group, or leaves it ungrouped. The first choice is a region
    /// that IsSameBounds accepts. The second is the first region IsAdjacent accepts among those the
    /// shape Intersects. Failing both, every touching region records an overlap and the shape joins
    /// the ungrouped list.
    /// </summary>
    protected override void Build(System.Collections.Generic.IEnumerable<PositionedShape> shapes, System.Collections.Generic.IEnumerable<System.Drawing.RectangleF> regions) {
        // Distinct drops repeated rectangles, so two containers with equal bounds form one region.
        System.Collections.Generic.List<System.Drawing.RectangleF> distinctRegions = System.Linq.Enumerable.ToList<System.Drawing.RectangleF>(System.Linq.Enumerable.Distinct<System.Drawing.RectangleF>(regions));
        foreach (PositionedShape shape in shapes) {
            // A fresh matcher per shape carries that shape into the three predicates.
            RectangleMergeCollection.ItemMatcher matcher = new RectangleMergeCollection.ItemMatcher();
            matcher.Shape = shape;
            System.Drawing.RectangleF match = distinctRegions.Find(new System.Predicate<System.Drawing.RectangleF>(matcher.IsSameBounds));
            // Find returns default(RectangleF), which equals RectangleF.Empty, when nothing
            // matches. A region that is itself all zero therefore also reads as no match.
            if (match != System.Drawing.RectangleF.Empty) {
                this.AddToGroup(match, matcher.Shape);
                continue;
            }
            System.Collections.Generic.List<System.Drawing.RectangleF> touching = distinctRegions.FindAll(new System.Predicate<System.Drawing.RectangleF>(matcher.Intersects));
            match = touching.Find(new System.Predicate<System.Drawing.RectangleF>(matcher.IsAdjacent));
            if (match != System.Drawing.RectangleF.Empty) {
                this.AddToGroup(match, matcher.Shape);
                continue;
            }
            foreach (System.Drawing.RectangleF region in touching) {
                AddOverlap(GetOverlaps(), region, matcher.Shape);
            }
            // Ungrouped shapes are added whether or not they touch any region.
            this.GetUngroupedShapes().Add(matcher.Shape);
            // Only a shape that overlaps at least one region without joining a group is switched
            // to Through wrapping.
            if (touching.Count > 0) {
                matcher.Shape.SetWrapType(WrapKind2.Through);
            }
        }
    }
    private static bool IsBorderLine(PositionedShape shape, System.Drawing.RectangleF region) {
        System.Drawing.RectangleF bounds = shape.GetBounds();
        if (bounds.Width > 5f && bounds.Height > 5f) {
            return false;
        }
        if (bounds.Width >= region.Width + 10f || bounds.Height >= region.Height + 10f) {
            return false;
        }
        return FloatComparer.IsWithin((double)bounds.Left, (double)region.Left, 5d)
            || FloatComparer.IsWithin((double)bounds.Left, (double)region.Right, 5d)
            || FloatComparer.IsWithin((double)bounds.Top, (double)region.Top, 5d)
            || FloatComparer.IsWithin((double)bounds.Top, (double)region.Bottom, 5d)
            || FloatComparer.IsWithin((double)bounds.Right, (double)region.Right, 5d)
            || FloatComparer.IsWithin((double)bounds.Right, (double)region.Left, 5d)
            || FloatComparer.IsWithin((double)bounds.Bottom, (double)region.Bottom, 5d)
            || FloatComparer.IsWithin((double)bounds.Bottom, (double)region.Top, 5d);
    }
    [System.Serializable]
    private sealed partial class DelegateCache {
        public static System.Func<ComplexContainer, System.Drawing.RectangleF> BoundsSelector;
        public static readonly RectangleMergeCollection.DelegateCache Instance = new RectangleMergeCollection.DelegateCache();
    }
    private sealed partial class ItemMatcher {
        public PositionedShape Shape;
    }
}
