/*
 * Narrows a parse context's entries to those kept by a FilterState. The state is loaded first with
 * the context's included groups, each mapped from its index to its values, and IsKept is then
 * called on every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class SeriesFilter : IConsumer<ParseContext>
{
    public void Apply(ParseContext context)
    {
        FilterState state = new FilterState();
        ICollection<ItemCollection3> entries = context.GetEntries();
        // The three delegates are made on first use and kept in static fields, so later calls
        // reuse them. ToDictionary throws if two included groups report the same index.
        state.ItemsByIndex = context.GetContext().GetGroups()
            .Where(DelegateCache.WherePredicate ?? (DelegateCache.WherePredicate = new Func<GroupDescriptor, bool>(DelegateCache.Instance.IsIncluded)))
            .ToDictionary(
                DelegateCache.IndexSelector ?? (DelegateCache.IndexSelector = new Func<GroupDescriptor, int>(DelegateCache.Instance.GetIndex)),
                DelegateCache.ValuesSelector ?? (DelegateCache.ValuesSelector = new Func<GroupDescriptor, IEnumerable<Paragraph2>>(DelegateCache.Instance.GetValues)));
        // ToList runs the filter at once, while the state is loaded, and hands SetEntries a new
        // list in place of the old collection.
        context.SetEntries(entries.Where(new Func<ItemCollection3, bool>(state.IsKept)).ToList());
    }

    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Lazily filled caches that wrap DelegateCache.Instance methods; null means not yet
        /// created.
        /// </summary>
        public static Func<GroupDescriptor, bool> WherePredicate;
        public static Func<GroupDescriptor, int> IndexSelector;
        public static Func<ParagraphBoundsGroup, IEnumerable<LayoutElement2>> SeriesSelector;
        public static Func<GroupDescriptor, IEnumerable<Paragraph2>> ValuesSelector;
        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed partial class FilterState
    {
        /// <summary>
        /// Maps a group index to that group's values; Apply fills it before any entry is tested.
        /// </summary>
        public Dictionary<int, IEnumerable<Paragraph2>> ItemsByIndex;
        public Func<ILayoutItem, bool> ItemPredicate;
    }
}
