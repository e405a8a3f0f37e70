internal sealed partial class BoundsAggregator : LayoutContainer
{
    public BoundsAggregator() { }

    /// <summary>
    /// Returns true when GetItems() yields null or no items, so an empty container counts as
    /// passing. Otherwise it is true only if PassesFilter accepts every item, and Enumerable.All
    /// stops at the first item it rejects.
    /// </summary>
    public bool AllPassFilter()
    {
        // The null and Any checks come first because Enumerable.All throws on a null source. The
        // predicate is built on first use, stored in DelegateCache.AllPredicate and reused by
        // later calls.
        if (GetItems() != null && System.Linq.Enumerable.Any<Inline2>(GetItems())) return System.Linq.Enumerable.All<Inline2>(GetItems(), BoundsAggregator.DelegateCache.AllPredicate ?? (BoundsAggregator.DelegateCache.AllPredicate = new System.Func<Inline2, bool>(BoundsAggregator.DelegateCache.Instance.PassesFilter)));
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Drawing.RectangleF GetBounds()
    {
        // AreaMath.Combine receives each item's GetItemBounds rectangle. The selector delegate is
        // cached in BoundsSelector the same way the predicate above is.
        return AreaMath.Combine<Inline2>(GetItems(), BoundsAggregator.DelegateCache.BoundsSelector ?? (BoundsAggregator.DelegateCache.BoundsSelector = new System.Func<Inline2, System.Drawing.RectangleF>(BoundsAggregator.DelegateCache.Instance.GetItemBounds)));
    }

    public System.Drawing.RectangleF UnionBounds()
    {
        // Works like GetBounds but uses each item's GetPaddedBounds rectangle, with the selector
        // cached in PaddedBoundsSelector.
        return AreaMath.Combine<Inline2>(GetItems(), BoundsAggregator.DelegateCache.PaddedBoundsSelector ?? (BoundsAggregator.DelegateCache.PaddedBoundsSelector = new System.Func<Inline2, System.Drawing.RectangleF>(BoundsAggregator.DelegateCache.Instance.GetPaddedBounds)));
    }

    public int SumMatching()
    {
        // Keeps the items that IsCounted accepts and adds up their GetWidth values. No matching
        // items gives 0, and a null GetItems() makes Where throw ArgumentNullException.
        // Enumerable.Sum over int is checked, so a total beyond int range throws
        // OverflowException.
        return System.Linq.Enumerable.Sum<Inline2>(System.Linq.Enumerable.Where<Inline2>(GetItems(), BoundsAggregator.DelegateCache.WherePredicate ?? (BoundsAggregator.DelegateCache.WherePredicate = new System.Func<Inline2, bool>(BoundsAggregator.DelegateCache.Instance.IsCounted))), BoundsAggregator.DelegateCache.WidthSelector ?? (BoundsAggregator.DelegateCache.WidthSelector = new System.Func<Inline2, int>(BoundsAggregator.DelegateCache.Instance.GetWidth)));
    }

    [System.Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// A shared instance whose methods are the targets of the cached delegates below. The
        /// static fields start null and are filled the first time each one is needed.
        /// </summary>
        public static readonly BoundsAggregator.DelegateCache Instance = new BoundsAggregator.DelegateCache();
        public static System.Func<Inline2, bool> AllPredicate;
        public static System.Func<Inline2, System.Drawing.RectangleF> BoundsSelector;
        public static System.Func<Inline2, System.Drawing.RectangleF> PaddedBoundsSelector;
        public static System.Func<Inline2, bool> WherePredicate;
        public static System.Func<LayoutItem, bool> AnjPredicate;
        public static System.Func<Inline2, int> WidthSelector;

        public DelegateCache()
        {
        }
    }
}
