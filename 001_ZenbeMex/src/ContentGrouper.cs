/*
 * Regroups a sequence of layout contexts by merging adjacent run-property locators into single
 * locators whose paragraphs are concatenated. Group returns a plain copy when no neighbouring pair
 * of locators is mergeable, or when any paragraph text contains either of two looked-up strings.
 * Otherwise leading non-locator items are copied as they are. MergeRest then walks the remainder
 * and collects mergeable locators in a pending list, which Flush turns into one new locator.
 * CanMerge decides every pairing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class ContentGrouper
{
    public static IReadOnlyCollection<LayoutContext8> Group(IReadOnlyList<LayoutContext8> items)
    {
        if (!HasMergeableNeighbours(items) || HasBlockingText(items))
        {
            return items.ToArray<LayoutContext8>();
        }
        List<LayoutContext8> result = new List<LayoutContext8>();
        // CopyLeading must run first, because MergeRest uses result.Count as the index of the
        // first locator.
        CopyLeading(items, result);
        MergeRest(items, result);
        return result;
    }

    private static bool HasMergeableNeighbours(IReadOnlyList<LayoutContext8> items)
    {
        // Checks each pair (x-1, x) for x from 1 to Count-1, so lists of zero or one item never
        // count as mergeable.
        return items.Count > 1 && Enumerable.Any<int>(Enumerable.Range(1, items.Count - 1), delegate(int x)
        {
            RunPropertyLocator previous = items[x - 1] as RunPropertyLocator;
            RunPropertyLocator current = items[x] as RunPropertyLocator;
            return previous != null && current != null && CanMerge(previous, current);
        });
    }

    private static void CopyLeading(IReadOnlyList<LayoutContext8> items, List<LayoutContext8> result)
    {
        foreach (LayoutContext8 item in items)
        {
            if (item is RunPropertyLocator)
            {
                // Stops at the first locator, so any later non-locators are left to MergeRest.
                break;
            }
            result.Add(item);
        }
    }

    private static void MergeRest(IReadOnlyList<LayoutContext8> items, List<LayoutContext8> result)
    {
        RunPropertyLocator[] originals = Enumerable.ToArray<RunPropertyLocator>(Enumerable.OfType<RunPropertyLocator>(items));
        new ListNumberingFixer().AppendRange(originals);
        // Index result.Count is the first locator, and it exists because HasMergeableNeighbours
        // found at least one pair of locators.
        List<LayoutContext8> list = new List<LayoutContext8> { items[result.Count] };
        int num = result.Count + 1;
        while (num < items.Count)
        {
            LayoutContext8 previous = items[num - 1];
            LayoutContext8 current = items[num];
            // next is null on the last item, which makes the bridge test below fail.
            LayoutContext8 next = (num < items.Count - 1) ? items[num + 1] : null;
            // A non-locator between two mergeable locators is absorbed when rzh on the neighbours'
            // zjw values reports axgx. Example: take [A, L1, L2, X, L3] where L1 merges with L2
            // and L2 merges with L3. At num 2, L2 joins pending. At num 3, X and L3 both join and
            // num jumps to 5, so the final flush yields [A, merged(L1, L2, X, L3)].
            if (CanMerge(previous as RunPropertyLocator, next as RunPropertyLocator) && new rzh(previous.zjw(), current.zjw()).axgx())
            {
                list.Add(current);
                list.Add(next);
                num += 2;
            }
            else
            {
                // A break in mergeability closes the current group, and Flush ignores an empty
                // pending list.
                if (!CanMerge(previous as RunPropertyLocator, current as RunPropertyLocator))
                {
                    Flush(list, result);
                }
                if (current is RunPropertyLocator)
                {
                    list.Add(current);
                }
                else
                {
                    // Non-locators that are not bridged go straight to result, after any group
                    // flushed just before them.
                    result.Add(current);
                }
                num++;
            }
        }
        // Emits whatever group is still pending at the end.
        Flush(list, result);
    }

    private static bool CanMerge(RunPropertyLocator previous, RunPropertyLocator current)
    {
        if (previous == null || current == null)
        {
            return false;
        }
        // Locators of different stages never merge. For InlineTag the first keys must match
        // ordinally, SdtBlockTag compares bullet info across the boundary, and any other equal
        // stage merges.
        if (current.GetLocated() != previous.GetLocated())
        {
            return false;
        }
        if (current.GetLocated() == OpaqueStage.InlineTag)
        {
            string strA = GetFirstKey(current);
            string b = GetFirstKey(previous);
            return strA.Equals(b, StringComparison.Ordinal);
        }
        if (current.GetLocated() != OpaqueStage.SdtBlockTag)
        {
            return true;
        }
        // Compares the last paragraph of previous with the first paragraph of current, the two
        // that meet at the join.
        BulletInfo lhs = Enumerable.Last<Paragraph2>(previous.GetMatchingItems()).FirstSection().cusn() as BulletInfo;
        BulletInfo rhs = Enumerable.First<Paragraph2>(current.GetMatchingItems()).FirstSection().cusn() as BulletInfo;
        return ParagraphHelper.bhgr(lhs, rhs);
    }

    private static bool HasBlockingText(IReadOnlyList<LayoutContext8> items)
    {
        foreach (LayoutContext8 item in items)
        {
            foreach (Paragraph2 paragraph in Enumerable.OfType<Paragraph2>(item.zjw().GetChildren()))
            {
                string text = paragraph.ToString();
                // Finding either string in any paragraph disables grouping for the whole input.
                if (text.Contains(StringTable2.Lookup(-2076999741)) || text.Contains(StringTable2.Lookup(-2076999681)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static string GetFirstKey(RunPropertyLocator locator)
    {
        // Expects the first child to be a Paragraph2 whose first section's cusn is a tjq.
        return ((Enumerable.First<LayoutElement2>(locator.zjw().GetChildren()) as Paragraph2).FirstSection().cusn() as tjq).eevm();
    }

    private static void Flush(List<LayoutContext8> pending, List<LayoutContext8> result)
    {
        if (CollectionHelpers.HasItems<LayoutContext8>(pending))
        {
            // Concatenates the children of every pending item, in order, as the paragraphs of one
            // new locator, then clears the list for the next group.
            RunPropertyLocator item = new RunPropertyLocator(new ParagraphBoundsGroup(Enumerable.ToArray<Paragraph2>(Enumerable.Cast<Paragraph2>(Enumerable.SelectMany<LayoutContext8, LayoutElement2>(pending, (LayoutContext8 t) => t.zjw().GetChildren())))));
            result.Add(item);
            pending.Clear();
        }
    }
}
