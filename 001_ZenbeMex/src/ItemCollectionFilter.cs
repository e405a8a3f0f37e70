internal sealed partial class ItemCollectionFilter {
    /// <summary>
    /// Set by each FilterItems call and read by SpansAllEntries; it keeps its value after the call
    /// returns.
    /// </summary>
    private ComplexContainer container;
    /// <summary>
    /// Colors of the items chosen in the first pass, read by HasMatchingColor.
    /// </summary>
    private System.Collections.Generic.IReadOnlyCollection<ColorValue> colors;
    public ItemCollectionFilter() {
    }
    /// <summary>
    /// Returns the items whose layout range count equals the header or the footer entry count,
    /// followed by the other items for which HasMatchingColor finds a match among the colors of
    /// that first group. When the first group is empty the result is empty and colors keeps its
    /// earlier value. Except also drops repeated items from the second group.
    /// </summary>
    public System.Collections.Generic.IReadOnlyCollection<FloatingObject> FilterItems(ComplexContainer container, System.Collections.Generic.IReadOnlyCollection<FloatingObject> items) {
        this.container = container;
        System.Collections.Generic.List<FloatingObject> result = new System.Collections.Generic.List<FloatingObject>(System.Linq.Enumerable.Where<FloatingObject>(items, new System.Func<FloatingObject, bool>(SpansAllEntries)));
        if (CollectionUtils.HasItems<FloatingObject>(result)) {
            // The converter delegate is created on first use and kept in a static field.
            colors = System.Linq.Enumerable.ToArray<ColorValue>(System.Linq.Enumerable.Select<FloatingObject, ColorValue>(result, ConverterCache.converter ?? (ConverterCache.converter = new System.Func<FloatingObject, ColorValue>(ConverterCache.instance.GetColor))));
            result.AddRange(System.Linq.Enumerable.Where<FloatingObject>(System.Linq.Enumerable.Except<FloatingObject>(items, result), new System.Func<FloatingObject, bool>(HasMatchingColor)));
        }
        return result;
    }
    private bool SpansAllEntries(FloatingObject item) {
        return item.GetLayout().GetRange().GetCount() == System.Linq.Enumerable.Count<EntryNodeValue>(container.GetHeaderEntries()) || item.GetLayout().GetRange().GetCount() == System.Linq.Enumerable.Count<EntryNodeValue>(container.GetFooterEntries());
    }
    private bool HasMatchingColor(FloatingObject item) {
        PredicateContext predicate = new PredicateContext();
        predicate.owner = this;
        predicate.item = item;
        return System.Linq.Enumerable.Any<ColorValue>(colors, new System.Func<ColorValue, bool>(predicate.Matches));
    }
    /// <summary>
    /// Two nulls count as equal; otherwise both must be non-null and Equals must hold.
    /// </summary>
    private bool ColorsEqual(ColorValue first, ColorValue second) {
        return first == null && second == null || first != null && second != null && first.Equals((object)second);
    }
    private sealed partial class ConverterCache {
        public static System.Func<FloatingObject, ColorValue> converter;
        public static readonly ConverterCache instance = new ConverterCache();
        public ConverterCache() {
        }
    }
    private sealed partial class PredicateContext {
        public ItemCollectionFilter owner;
        public FloatingObject item;
        public PredicateContext() {
        }
    }
}
