internal sealed partial class HeaderFooterManager : IPartCollection
{
    /// <summary>
    /// AddItems, RemoveItems, Process and both lookups all act on this store. Reset replaces it
    /// with a new chs instead of clearing it.
    /// </summary>
    private chs store = new chs();
    public HeaderFooterManager()
    {
    }
    public void AddItems(EntryInput input, System.Collections.Generic.IEnumerable<Paragraph4> paragraphs)
    {
        store.aprr(input, paragraphs);
    }
    public void RemoveItems(EntryInput input, System.Collections.Generic.IEnumerable<Paragraph4> paragraphs)
    {
        store.aprs(input, paragraphs);
    }
    /// <summary>
    /// The store is first run through a pipeline of ich and then pbl. After that, each
    /// ExecutionOptions returned by store.aprs() is wrapped in its own MessageBundle and given a
    /// fixed chain of stages. The stages are registered in the order written, so moving a Use call
    /// changes where that stage sits in the chain.
    /// </summary>
    public void Process()
    {
        new CommandPipeline<chs>().Add(store).Use<ich>().Use<pbl>();
        foreach (ExecutionOptions options in store.aprs())
        {
            MessageBundle bundle = new MessageBundle(options);
            IFluentChain<MessageBundle> chain = new CommandPipeline<MessageBundle>().Add(bundle);
            chain.Use<erk>();
            chain.Use<LayoutProcessor>();
            chain.Use<SeriesPairFlattener>();
            chain.Use<RunMerger>();
            chain.Use<wlh>();
            chain.Use<RunGroupBuilder>();
            chain.Use<sxp>();
            chain.Use<qap>();
            chain.Use<FilterNode>();
            chain.Use<kgh>();
            chain.Use<iyz>();
            chain.Use<rkq>();
            chain.Use<cay>();
            chain.Use<OddRunFormatter>();
            chain.Use<lpu>();
            chain.Use<gvh>();
        }
    }
    public void Reset()
    {
        store = new chs();
    }
    /// <summary>
    /// Finds the entry at index and takes its first FormattedValue that esuq accepts for the given
    /// frames. It then maps that value's kind to a header or footer type. A missing entry, or an
    /// entry with no match, falls through to the default below.
    /// </summary>
    public bool TryGetHeaderFooter(int index, FrameSet frames, out ZenbeMex.HeaderFooterType type)
    {
        HeaderFooterManager.FirstMatchState state = new HeaderFooterManager.FirstMatchState();
        state.Frames = frames;
        LayoutEntry entry;
        if (store.aprr(index, out entry))
        {
            FormattedValue match = System.Linq.Enumerable.FirstOrDefault<FormattedValue>((System.Collections.Generic.IEnumerable<FormattedValue>)entry.cfep(), new System.Func<FormattedValue, bool>(state.esuq));
            if (match != null)
            {
                return TryMapHeaderFooterType(match.GetCulture(), out type);
            }
        }
        // On failure type still holds HeaderEven, the same value a real even-page header gives, so
        // callers must check the false return.
        type = ZenbeMex.HeaderFooterType.HeaderEven;
        return false;
    }
    /// <summary>
    /// True when any stored LayoutEntry passes esut for the given frames; an empty store gives
    /// false.
    /// </summary>
    public bool HasHeaderFooter(FrameSet frames)
    {
        HeaderFooterManager.AnyMatchState state = new HeaderFooterManager.AnyMatchState();
        state.Frames = frames;
        return System.Linq.Enumerable.Any<LayoutEntry>((System.Collections.Generic.IEnumerable<LayoutEntry>)store.aprr(), new System.Func<LayoutEntry, bool>(state.esut));
    }
    /// <summary>
    /// Kinds 3 to 8 map to the six header and footer types; for example, kind 5 gives HeaderEven
    /// and true. Any other kind also gives HeaderEven but with false, so only the bool tells
    /// whether a match was found.
    /// </summary>
    private static bool TryMapHeaderFooterType(nkc kind, out ZenbeMex.HeaderFooterType type)
    {
        EndpointPair<ZenbeMex.HeaderFooterType, bool> mapping;
        switch (kind)
        {
        case (nkc)3:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.HeaderPrimary, true);
            break;
        case (nkc)4:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.FooterPrimary, true);
            break;
        case (nkc)5:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.HeaderEven, true);
            break;
        case (nkc)6:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.FooterEven, true);
            break;
        case (nkc)7:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.HeaderFirst, true);
            break;
        case (nkc)8:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.FooterFirst, true);
            break;
        default:
            mapping = new EndpointPair<ZenbeMex.HeaderFooterType, bool>(ZenbeMex.HeaderFooterType.HeaderEven, false);
            break;
        }
        EndpointPair<ZenbeMex.HeaderFooterType, bool> result = mapping;
        ZenbeMex.HeaderFooterType mappedType = result.dcpw;
        bool found = result.dcpx;
        type = mappedType;
        return found;
    }
    /// <summary>
    /// Only kinds 3 to 6 count here: kinds 7 and 8, which TryMapHeaderFooterType accepts, are
    /// treated as neither header nor footer. A null value gives false.
    /// </summary>
    private static bool IsHeaderOrFooter(FormattedValue value)
    {
        return value != null && (IsHeader(value.GetCulture()) || IsFooter(value.GetCulture()));
    }
    private static bool IsHeader(nkc kind)
    {
        return kind == (nkc)3 || kind == (nkc)5;
    }
    private static bool IsFooter(nkc kind)
    {
        return kind == (nkc)4 || kind == (nkc)6;
    }
    private sealed partial class FirstMatchState
    {
        /// <summary>
        /// Frames captured so the esuq predicate used by TryGetHeaderFooter can compare against
        /// them.
        /// </summary>
        public FrameSet Frames;
        public FirstMatchState()
        {
        }
    }
    private sealed partial class AnyMatchState
    {
        /// <summary>
        /// Frames captured for the esut predicate that HasHeaderFooter runs over every entry.
        /// </summary>
        public FrameSet Frames;
        public System.Func<FormattedValue, bool> MatchPredicate;
        public AnyMatchState()
        {
        }
    }
}
