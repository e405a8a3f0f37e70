/*
 * WlmPair only carries two BigNumber2 values. RunMerger rewrites a bundle's entries by splitting
 * each list of four or more items into groups of similar neighbours. Items are walked in order:
 * each joins the current group, or failing that the previous group, which then becomes current;
 * otherwise it starts a new group. Groups with fewer than two items are dropped, and if no group
 * survives the original list is kept unchanged.
 */
using System.Linq;

internal sealed class WlmPair
{
    private readonly BigNumber2 first;

    private readonly BigNumber2 second;

    public WlmPair(BigNumber2 attrWrapper, BigNumber2 sourceAttrWrapper)
    {
        first = attrWrapper;
        second = sourceAttrWrapper;
    }

    public BigNumber2 GetSecond()
    {
        return second;
    }

    public BigNumber2 GetFirst()
    {
        return first;
    }
}
internal sealed partial class RunMerger : IConsumer<MessageBundle>
{
    public void Consume(MessageBundle bundle)
    {
        // SelectMany flattens the results, so one list may become several entries, kept in their
        // original order.
        bundle.SetEntries(bundle.GetEntries().SelectMany<OrderedItemList, OrderedItemList>(SplitList).ToArray());
    }

    private static bool ShouldSplit(OrderedItemList l)
    {
        // Lists with fewer than four items are never split.
        if (l.GetCount() >= 4)
        {
            return !IsUniform(l);
        }
        return false;
    }

    private static bool IsUniform(OrderedItemList l)
    {
        int[] array = l.GetItems().Select(MergeCache.KeySelector ?? (MergeCache.KeySelector = new System.Func<FormattedValue, int>(MergeCache.Instance.GetKey))).Distinct().ToArray();
        // A list counts as uniform only if it has exactly one distinct key and that key is
        // accepted, e.g. keys 3,3,3,3 with IsAccepted(3) false still get split.
        if (array.Count() == 1)
        {
            return array.All(MergeCache.UniformPredicate ?? (MergeCache.UniformPredicate = new System.Func<int, bool>(MergeCache.Instance.IsAccepted)));
        }
        return false;
    }

    private static void Swap(ref OrderedItemList l1, ref OrderedItemList l2)
    {
        OrderedItemList l = l2;
        l2 = l1;
        l1 = l;
    }

    private static void AddIfMultiple(OrderedItemList l, System.Collections.Generic.ICollection<OrderedItemList> target)
    {
        if (l != null && l.GetCount() >= 2)
        {
            target.Add(l);
        }
    }

    private static System.Collections.Generic.IEnumerable<OrderedItemList> SplitList(OrderedItemList l)
    {
        if (!ShouldSplit(l))
        {
            return new System.Collections.Generic.List<OrderedItemList>
        {
            l
        };
        }
        OrderedItemList paragraph;
        System.Collections.Generic.ICollection<OrderedItemList> groups = new System.Collections.Generic.List<OrderedItemList>();
        OrderedItemList previous = null;
        paragraph = null;
        foreach (FormattedValue item in l.GetItems())
        {
            if (paragraph == null)
            {
                paragraph = new OrderedItemList(new FormattedValue[1]
                {
                item
            }, RunOptions.None);
                continue;
            }
            // Example with items A, B, C, where B is unlike A and C is like A: B fails here and
            // with the null previous group, so previous becomes [A] and paragraph becomes [B]. C
            // then fails [B], joins [A], and the swap makes [A, C] current again.
            if (TryAppend(item, paragraph))
            {
                continue;
            }
            if (TryAppend(item, previous))
            {
                Swap(ref paragraph, ref previous);
                continue;
            }
            // The group pushed out of the previous slot is kept only if it has at least two items,
            // so a lone item disappears from the output.
            AddIfMultiple(previous, groups);
            previous = paragraph;
            paragraph = new OrderedItemList(new FormattedValue[1]
            {
                item
            }, RunOptions.None);
        }
        AddIfMultiple(previous, groups);
        AddIfMultiple(paragraph, groups);
        System.Collections.Generic.ICollection<OrderedItemList> result;
        if (!groups.Any())
        {
            result = new System.Collections.Generic.List<OrderedItemList>
        {
            l
        };
        }
        else
        {
            System.Collections.Generic.ICollection<OrderedItemList> result2 = groups;
            result = result2;
        }
        return result;
    }

    private static bool TryAppend(FormattedValue curRun, OrderedItemList prevParagraph)
    {
        // The gap is the item's decimals minus the group's last distinct key, so with key 5,
        // decimals 7 passes (gap 2) and 8 fails (gap 3); negative gaps always pass. The texts are
        // then compared after FormatWith(string.Empty).
        bool flag = prevParagraph != null && curRun != null && curRun.GetDecimals() - prevParagraph.GetDistinctKeys().Last() <= 2 && IsSimilar(prevParagraph.GetItems().Last().FormatWith(string.Empty), curRun.FormatWith(string.Empty));
        if (flag)
        {
            prevParagraph.AddItem(curRun);
        }
        return flag;
    }

    private static bool IsSimilar(string s1, string s2)
    {
        // The limit is inclusive, so a distance of exactly 4 still counts as similar.
        return EditDistance.Compute(s1, s2) <= 4;
    }

    [System.Serializable]
    private sealed partial class MergeCache
    {
        /// <summary>
        /// Both delegates are filled on first use by IsUniform and then reused.
        /// </summary>
        public static System.Func<FormattedValue, int> KeySelector;

        public static System.Func<int, bool> UniformPredicate;

        public static readonly MergeCache Instance = new MergeCache();
    }
}
