/*
 * Marks tags in each group of the parse context's container: the run of tags at the front that
 * match a leading entry becomes Leading, and the run at the back that match a trailing entry
 * becomes Trailing. The leading and trailing entries are filtered out of the context once per
 * Apply. The backward pass stops before it reaches the front run, so no tag gets both kinds.
 */
using System;
using System.Linq;

internal sealed partial class RemoveEmptyRuns : IConsumer<ParseContext>
{
    public void Apply(ParseContext ctx)
    {
        // The filter delegates are cached on first use in PredicateCache, and ToArray fixes each
        // set so the per-tag Any checks don't rerun the filter.
        ItemCollection3[] table = System.Linq.Enumerable.Where(ctx.GetEntries(), PredicateCache.LeadingFilter ?? (PredicateCache.LeadingFilter = PredicateCache.Instance.IsLeading)).ToArray();
        ItemCollection3[] headerFooterLlace = System.Linq.Enumerable.Where(ctx.GetEntries(), PredicateCache.TrailingFilter ?? (PredicateCache.TrailingFilter = PredicateCache.Instance.IsTrailing)).ToArray();
        Process(ctx.GetContext(), table, headerFooterLlace);
    }

    private static void Process(ItemCollection2 container, System.Collections.Generic.ICollection<ItemCollection3> allowedSections, System.Collections.Generic.ICollection<ItemCollection3> allowedHeadersFooters)
    {
        foreach (GroupDescriptor section in container.GetItems())
        {
            int lastCrossingSectionIndex = -1;
            int i = 0;
            foreach (ILayoutItem documentAspect in section.GetTags())
            {
                if (System.Linq.Enumerable.Any(allowedSections, new ForwardScanState { Item = documentAspect }.Matches))
                {
                    documentAspect.SetLevelKind(LevelKind.Leading);
                    lastCrossingSectionIndex = i;
                }
                else
                {
                    break;
                }
                i++;
            }

            // count - 1 is the index of the tag being examined. For example, five tags with
            // leading tags at 0 and 1 give lastCrossingSectionIndex 1; matching tags 4, 3 and 2
            // drop count to 2, and then 1 <= 1 stops the pass.
            int count = section.GetTags().Count;
            foreach (ILayoutItem documentAspect in System.Linq.Enumerable.Reverse(section.GetTags()))
            {
                // The scan stops at the tag at or below the last leading index, so the backward pass
                // never revisits the leading run ahead of it. Without any leading match the index
                // is -1 and the whole group can be scanned.
                if (count - 1 <= lastCrossingSectionIndex)
                {
                    break;
                }

                if (System.Linq.Enumerable.Any(allowedHeadersFooters, new ReverseScanState { Item = documentAspect }.Matches))
                {
                    documentAspect.SetLevelKind(LevelKind.Trailing);
                    count--;
                }
                else
                {
                    break;
                }
            }
        }
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
        public static Func<ItemCollection3, bool> LeadingFilter;
        public static Func<ItemCollection3, bool> TrailingFilter;
        public static readonly PredicateCache Instance = new PredicateCache();
    }

    private sealed partial class ReverseScanState
    {
        /// <summary>
        /// One instance is made per tag, so its Matches predicate can compare that tag with each
        /// trailing entry.
        /// </summary>
        public ILayoutItem Item;
    }

    private sealed partial class ForwardScanState
    {
        public ILayoutItem Item;
    }
}
