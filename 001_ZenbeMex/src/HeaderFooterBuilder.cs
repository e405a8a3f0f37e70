internal sealed partial class HeaderFooterBuilder
{
    private readonly SectionRepository sections;
    private readonly HeaderFooterFactory factory;
    public HeaderFooterBuilder(SectionRepository sections, HeaderFooterFactory factory)
    {
        this.sections = sections;
        this.factory = factory;
    }
    /// <summary>
    /// Builds a container whose content is the context's primary value, then appends the factory's
    /// items for each section entry in the order sections.efzr returns them.
    /// </summary>
    public ContainerNode BuildHeaderFooters(ReportContext context)
    {
        ContainerNode container = new ContainerNode();
        container.SetContent(context.GetPrimary());
        System.Collections.Generic.IReadOnlyCollection<SectionEntry> entries = sections.efzr(context.GetItems());
        // Mirroring runs only if at least one entry passes the cona filter, and then only on the
        // entries passing conb.
        if (System.Linq.Enumerable.Any(entries, PredicateCache.AnyFilter ?? (PredicateCache.AnyFilter = new System.Func<SectionEntry, bool>(PredicateCache.Instance.cona))))
        {
            MirrorHeaderFooters(System.Linq.Enumerable.Where(entries, PredicateCache.WhereFilter ?? (PredicateCache.WhereFilter = new System.Func<SectionEntry, bool>(PredicateCache.Instance.conb))));
        }
        foreach (SectionEntry entry in entries)
        {
            System.Collections.Generic.IReadOnlyCollection<HeaderFooterItem> items = factory.akhp(entry);
            container.abcz(items);
        }
        return container;
    }
    /// <summary>
    /// For each entry, every header or footer type that lacks its primary/even counterpart gains
    /// that counterpart, pointing at the same BoundsAggregator; for example, a lone HeaderPrimary
    /// gains HeaderEven. Additions are collected first and applied after the scan, because a
    /// Dictionary cannot be changed while it is being enumerated.
    /// </summary>
    private static void MirrorHeaderFooters(System.Collections.Generic.IEnumerable<SectionEntry> entries)
    {
        foreach (SectionEntry entry in entries)
        {
            System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, BoundsAggregator> added = new System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, BoundsAggregator>();
            foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.HeaderFooterType, BoundsAggregator> pair in entry.chzl())
            {
                ZenbeMex.HeaderFooterType? counterpart = GetCounterpart(pair.Key);
                if (counterpart != null && !entry.chzl().ContainsKey(counterpart.Value))
                {
                    added.Add(counterpart.Value, pair.Value);
                }
            }
            foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.HeaderFooterType, BoundsAggregator> pair in added)
            {
                entry.chzl().Add(pair.Key, pair.Value);
            }
        }
    }
    /// <summary>
    /// Pairs primary with even for headers and for footers; every other type returns null and is
    /// never mirrored.
    /// </summary>
    private static ZenbeMex.HeaderFooterType? GetCounterpart(ZenbeMex.HeaderFooterType type)
    {
        switch (type)
        {
            case ZenbeMex.HeaderFooterType.HeaderPrimary:
                return ZenbeMex.HeaderFooterType.HeaderEven;
            case ZenbeMex.HeaderFooterType.HeaderEven:
                return ZenbeMex.HeaderFooterType.HeaderPrimary;
            case ZenbeMex.HeaderFooterType.FooterPrimary:
                return ZenbeMex.HeaderFooterType.FooterEven;
            case ZenbeMex.HeaderFooterType.FooterEven:
                return ZenbeMex.HeaderFooterType.FooterPrimary;
            default:
                return null;
        }
    }
    [System.Serializable]
    private sealed partial class PredicateCache
    {
        /// <summary>
        /// BuildHeaderFooters fills these on first use, and every later call reuses the same
        /// delegate.
        /// </summary>
        public static System.Func<SectionEntry, bool> AnyFilter;
        public static System.Func<SectionEntry, bool> WhereFilter;
        public static readonly HeaderFooterBuilder.PredicateCache Instance = new HeaderFooterBuilder.PredicateCache();
        public PredicateCache()
        {
        }
    }
}
