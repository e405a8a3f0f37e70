/*
 * Merges runs of compatible TrackedItemCollection inlines into single collections that hold all
 * their frames. The input comes back unchanged as an array unless two tracked collections are
 * neighbours and no inline has a marked frame. Otherwise, inlines before the first tracked
 * collection are copied as they are. MergeTrackedItems then groups the rest and calls FlushGroup
 * whenever compatibility breaks and at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Notes;

internal static class FieldRunMerger
{
    public static IReadOnlyCollection<Inline2> MergeFieldRuns(IReadOnlyList<Inline2> d)
    {
        if (!FieldRunMerger.HasAdjacentTrackedItems(d) || FieldRunMerger.ContainsMarkedFrames(d))
        {
            return d.ToArray<Inline2>();
        }
        List<Inline2> list = new List<Inline2>();
        FieldRunMerger.CopyLeadingItems(d, list);
        FieldRunMerger.MergeTrackedItems(d, list);
        return list;
    }

    private static bool HasAdjacentTrackedItems(IReadOnlyList<Inline2> d)
    {
        // Checks every neighbouring pair, so fewer than two inlines gives false.
        return d.Count > 1 && Enumerable.Any<int>(Enumerable.Range(1, d.Count - 1), (int po) => d[po - 1] is TrackedItemCollection && d[po] is TrackedItemCollection);
    }

    private static void CopyLeadingItems(IReadOnlyList<Inline2> d, List<Inline2> e)
    {
        foreach (Inline2 inline in d)
        {
            if (inline is TrackedItemCollection)
            {
                break;
            }
            e.Add(inline);
        }
    }

    private static void MergeTrackedItems(IReadOnlyList<Inline2> d, List<Inline2> e)
    {
        TrackedItemCollection[] array = d.OfType<TrackedItemCollection>().ToArray<TrackedItemCollection>();
        new TrackedItemSorter().Prepare(array);
        // e holds exactly the leading items, so d[e.Count] is the first tracked collection, which
        // exists because a tracked pair was found.
        List<Inline2> list = new List<Inline2>
        {
            d[e.Count]
        };
        int i = e.Count + 1;
        while (i < d.Count)
        {
            Inline2 previous = d[i - 1];
            Inline2 current = d[i];
            Inline2 next = (i < d.Count - 1) ? d[i + 1] : null;
            // If previous and next can merge and current's layout is adjacent to previous's,
            // current joins the group with next. For [T1, X, T2] with T1 and T2 compatible, at i =
            // 1 both X and T2 join T1's group and i becomes 3.
            if (FieldRunMerger.CanMerge(previous as TrackedItemCollection, next as TrackedItemCollection) && new AdjacencyCheck(previous.GetLayout(), current.GetLayout()).IsAdjacent())
            {
                list.Add(current);
                list.Add(next);
                i += 2;
            }
            else
            {
                // A compatibility break closes the group. current then starts a new group if it is
                // tracked, or goes to the output otherwise, which keeps the input order.
                if (!FieldRunMerger.CanMerge(previous as TrackedItemCollection, current as TrackedItemCollection))
                {
                    FieldRunMerger.FlushGroup(list, e);
                }
                (((current is TrackedItemCollection) ? list : e)).Add(current);
                i++;
            }
        }
        FieldRunMerger.FlushGroup(list, e);
    }

    private static bool CanMerge(TrackedItemCollection d, TrackedItemCollection e)
    {
        if (d == null || e == null)
        {
            return false;
        }
        // Anchors must match. Note anchors also need identical bullet labels, Comment anchors need
        // d's last and e's first NumberFormatRule linked by CertificatePathComparer.AreLinked, and
        // other anchors merge.
        if (e.GetAnchor() != d.GetAnchor())
        {
            return false;
        }
        string a;
        if (e.GetAnchor() == InternalStep.Note)
        {
            string b = FieldRunMerger.GetListLabel(e);
            a = FieldRunMerger.GetListLabel(d);
            return b.Equals(a, StringComparison.Ordinal);
        }
        if (e.GetAnchor() != InternalStep.Comment)
        {
            return true;
        }
        NumberFormatRule rule = d.GetVisibleItems().Last<FrameSet>().GetContent().GetFormat() as NumberFormatRule;
        NumberFormatRule rule2 = e.GetVisibleItems().First<FrameSet>().GetContent().GetFormat() as NumberFormatRule;
        return CertificatePathComparer.AreLinked(rule, rule2);
    }

    private static bool ContainsMarkedFrames(IReadOnlyList<Inline2> d)
    {
        return d.Any(delegate (Inline2 inline)
        {
            IEnumerable<LayoutItem> source = from n in inline.GetLayout().GetItems()
                                             where n is FrameSet frame && (frame.ToString().Contains(StringTable.GetString(1246908951)) || frame.ToString().Contains(StringTable.GetString(1246908931)))
                                             select n;
            return source.Any<LayoutItem>();
        });
    }

    private static string GetListLabel(TrackedItemCollection collection)
    {
        // Expects the first layout item to be a FrameSet whose format is a BulletListFormat;
        // otherwise an as-cast gives null and the call throws.
        return (((collection.GetLayout().GetItems().First<LayoutItem>() as FrameSet).GetContent().GetFormat()) as BulletListFormat).GetLabel();
    }

    private static void FlushGroup(List<Inline2> d, List<Inline2> e)
    {
        if (!CollectionUtils.HasItems<Inline2>(d))
        {
            return;
        }
        // Every layout item of the grouped inlines is cast to FrameSet. All of them go into one
        // Paragraph4, and the group is then cleared for reuse.
        TrackedItemCollection item = new TrackedItemCollection(new Paragraph4((from FrameSet a in d.SelectMany<Inline2, LayoutItem>((Inline2 inline) => inline.GetLayout().GetItems())
                                                                               select a).Cast<FrameSet>().ToArray<FrameSet>()));
        e.Add(item);
        d.Clear();
    }
}
