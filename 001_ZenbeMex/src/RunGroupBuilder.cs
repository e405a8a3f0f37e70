/*
 * Filters a bundle's entries. Consume first builds a dictionary from the context's layout entries
 * that pass a cached predicate, with an int key selector and a frame-set value selector. It then
 * replaces the bundle's entries with a new list of those that FilterClosure.Matches accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class RunGroupBuilder : IConsumer<MessageBundle>
{
	public void Consume(MessageBundle bundle)
	{
		FilterClosure closure = new FilterClosure();
		ICollection<OrderedItemList> entries = bundle.GetEntries();
		// ToDictionary throws if two included layout entries produce the same key, so keys must be
		// unique among the included entries.
		closure.groupedItems = ((IEnumerable<LayoutEntry>)bundle.GetContext().GetLayoutEntries())
			.Where(DelegateCache.filterPredicate ?? (DelegateCache.filterPredicate = new Func<LayoutEntry, bool>(DelegateCache.Instance.IsIncluded)))
			.ToDictionary(
				DelegateCache.keySelector ?? (DelegateCache.keySelector = new Func<LayoutEntry, int>(DelegateCache.Instance.GetKey)),
				DelegateCache.valueSelector ?? (DelegateCache.valueSelector = new Func<LayoutEntry, IEnumerable<FrameSet>>(DelegateCache.Instance.GetFrames)));
		// The entries are filtered into a new list passed to SetEntries rather than edited in
		// place.
		bundle.SetEntries(entries.Where(new Func<OrderedItemList, bool>(closure.Matches)).ToList());
	}

	[Serializable]
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Each delegate is created on first use and kept in a static field, so later Consume calls
		/// reuse it.
		/// </summary>
		public static Func<LayoutEntry, bool> filterPredicate;

		public static Func<LayoutEntry, int> keySelector;

		public static Func<Paragraph4, IEnumerable<LayoutItem>> flattenSelector;

		public static Func<LayoutEntry, IEnumerable<FrameSet>> valueSelector;

		public static readonly DelegateCache Instance = new DelegateCache();
	}

	private sealed partial class FilterClosure
	{
		/// <summary>
		/// Consume fills this before Matches runs over the entries.
		/// </summary>
		public Dictionary<int, IEnumerable<FrameSet>> groupedItems;

		public Func<FormattedValue, bool> predicate;
	}
}
