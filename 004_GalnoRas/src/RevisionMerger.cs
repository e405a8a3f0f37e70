/*
 * Reconciles revision marks between two paragraph-level change items, mostly around paragraph-mark
 * children labelled "\r". MergeDocuments wraps MergeCore, and MergeCore picks one strategy from
 * the change kinds of the two items. The helpers rewrite the items' Children lists in place: they
 * reset kinds to NotModified, remove children whose kind conflicts, relabel or merge neighbours,
 * and insert mark nodes taken from the change provider. Several loops step with a counter that
 * drops to 0 after a removal, so the same index is checked again once the list has shifted.
 */
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Style;
using System;
using System.Collections.Generic;

internal sealed class RevisionMerger
{
    /// <summary>
    /// Supplies each node that a merge step labels "\r" and inserts or uses as a paragraph mark.
    /// </summary>
    private readonly IChangeProvider changeProvider;

    public RevisionMerger(IChangeProvider provider)
    {
        this.changeProvider = provider;
    }

    internal void MergeDocuments(StyleChangeItem first, StyleChangeItem second)
    {
        try
        {
            this.MergeCore(first, second);
        }
        catch (Exception exception)
        {
            // Any failure is logged and replaced by a MergeException built with no arguments, so
            // the original exception reaches only the log.
            LoggerHub.LogError("Fatal error in WordDivision: ", exception);
            throw new MergeException();
        }
    }

    private void MergeCore(StyleChangeItem first, StyleChangeItem second)
    {
        // Both items must be string collections; for any other pair, nothing is changed.
        if (second is IStringCollection && first is IStringCollection)
        {
            if (second.ChangeKind() == ChangeType.NotModified && first.ChangeKind() == ChangeType.Modified)
            {
                RevisionMerger.MergeModified(first);
            }
            else if (first.ChangeKind() == ChangeType.NotModified && second.ChangeKind() == ChangeType.Modified)
            {
                RevisionMerger.MergeModified(second);
            }
            else if (first.ChangeKind() == ChangeType.Modified && second.ChangeKind() != ChangeType.NotModified && second.ChangeKind() != first.ChangeKind())
            {
                this.MergeChangedPair(first, second);
            }
            else if (second.ChangeKind() == ChangeType.Modified && first.ChangeKind() == ChangeType.Modified)
            {
                RevisionMerger.MergeInsertedDeleted(first);
                RevisionMerger.MergeModified(second);
            }
            else if (first is IStringCollection && second is IStringCollection && first.ChangeKind() != ChangeType.NotModified && second.ChangeKind() == ChangeType.Modified && first.Children().Count == 0 && second.Children().Count > ((IStringCollection)first).Runs().Length)
            {
                // Each run index is matched with the child at the same index in second.
                for (int i = 0; i < ((IStringCollection)first).Runs().Length; i++)
                {
                    if (((IStringCollection)first).Runs().Length != 0 && second.Children()[i] is INamedNode2 && second.Children()[i].ChangeKind() != ChangeType.NotModified && second.Children()[i].ChangeKind() != first.ChangeKind())
                    {
                        this.MergeRunAt(first, second, i);
                    }
                    else if (second.Children()[i] is BreakNode)
                    {
                        this.ReplaceWithParagraphMark((IStyledChange)first, second, i);
                    }
                }
            }
        }
    }

    private void ReplaceWithParagraphMark(IStyledChange change, StyleChangeItem target, int index)
    {
        // The new mark takes over the change kind of the first item, and the first item itself
        // becomes unmodified.
        INamedNode2 mark = this.changeProvider.GetResult();
        mark.SetLabel2("\r");
        ((IStyledChange)mark).SetChangeKind(change.ChangeKind());
        change.SetChangeKind(ChangeType.NotModified);
        // Inserting and then removing at index + 1 swaps the old child out for the mark at the
        // same position.
        target.Children().Insert(index, (IStyledChange)mark);
        target.Children().RemoveAt(index + 1);
        // Every other changed child whose text differs from the mark's label is reset, so only the
        // mark keeps a revision.
        for (int i = 0; i < target.Children().Count; i++)
        {
            if (target.Children()[i].ChangeKind() != ChangeType.NotModified && target.Children()[i].Text() != mark.Label2())
            {
                target.Children()[i].SetChangeKind(ChangeType.NotModified);
            }
        }
    }

    private static void FindParagraphMark(StyleChangeItem item)
    {
        // If no mark is found, found stays false and ResolveBreakChanges changes nothing.
        int num = 0;
        bool flag = false;
        for (int i = 0; i < item.Children().Count; i++)
        {
            if (item.Children()[i] is INamedNode2 && ((item.Children()[i] as INamedNode2)?.Label2() == "\r"))
            {
                num = i;
                flag = true;
                break;
            }
        }
        RevisionMerger.ResolveBreakChanges(item, flag, num);
    }

    private static void ResolveBreakChanges(StyleChangeItem item, bool found, int markIndex)
    {
        StyleChangeItem breakItem = null;
        for (int i = 0; i < item.Children().Count; i++)
        {
            if (item.Children()[i] is BreakNode && found)
            {
                breakItem = item.Children()[i] as StyleChangeItem;
                if (breakItem != null)
                {
                    // For a break with a concrete kind different from the mark's, the break is
                    // dropped and the children on either side of the mark, where present, are
                    // reset.
                    if (breakItem.ChangeKind() != item.Children()[markIndex].ChangeKind() && breakItem.ChangeKind() != ChangeType.NotModified && breakItem.ChangeKind() != ChangeType.Modified)
                    {
                        if (markIndex + 1 < item.Children().Count)
                        {
                            item.Children()[markIndex + 1].SetChangeKind(ChangeType.NotModified);
                        }
                        if (markIndex > 0)
                        {
                            item.Children()[markIndex - 1].SetChangeKind(ChangeType.NotModified);
                        }
                        // When the break sits before the mark, removing it shifts the mark down by
                        // one, so markIndex follows it.
                        item.Children().RemoveAt(i);
                        if (i < markIndex)
                        {
                            markIndex--;
                        }
                    }
                    // A break with the same kind as the mark is redundant and is reset.
                    if (breakItem.ChangeKind() == item.Children()[markIndex].ChangeKind())
                    {
                        breakItem.SetChangeKind(ChangeType.NotModified);
                    }
                    for (int j = 0; j < breakItem.Children().Count; j++)
                    {
                        // Inside the break, children with a concrete kind other than the mark's
                        // are dropped, and j is decremented to revisit the shifted slot. Children
                        // matching the mark's kind are reset.
                        if (breakItem.Children()[j].ChangeKind() != ChangeType.NotModified && breakItem.Children()[j].ChangeKind() != item.Children()[markIndex].ChangeKind())
                        {
                            breakItem.Children().RemoveAt(j);
                            j--;
                        }
                        else if (breakItem.Children()[j].ChangeKind() == item.Children()[markIndex].ChangeKind())
                        {
                            breakItem.Children()[j].SetChangeKind(ChangeType.NotModified);
                        }
                    }
                }
            }
        }
    }

    private static void MergeModified(StyleChangeItem item)
    {
        RevisionMerger.FindParagraphMark(item);
        // Only interior children are checked, so both i - 1 and i + 1 exist. The bound is read
        // again on each pass because removals shrink the list.
        for (int i = 1; i < item.Children().Count - 1; i++)
        {
            if (item.Children()[i] is INamedNode2 && item.Children()[i].Text() == "\r" && item.Children()[i].ChangeKind() != ChangeType.NotModified)
            {
                // A changed mark between two children with equal text keeps one of them. For
                // example, [A(Deleted), \r(Deleted), A(Inserted)] becomes [A, \r(Deleted)]: the
                // neighbour sharing the mark's kind is reset, and the other neighbour is removed.
                if (item.Children()[i - 1].Text() == item.Children()[i + 1].Text() && item.Children()[i].ChangeKind() == item.Children()[i - 1].ChangeKind())
                {
                    item.Children()[i - 1].SetChangeKind(ChangeType.NotModified);
                    item.Children().RemoveAt(i + 1);
                }
                else if (item.Children()[i - 1].Text() == item.Children()[i + 1].Text() && item.Children()[i].ChangeKind() == item.Children()[i + 1].ChangeKind())
                {
                    item.Children()[i + 1].SetChangeKind(ChangeType.NotModified);
                    item.Children().RemoveAt(i - 1);
                }
            }
        }
    }

    private void MergeChangedPair(StyleChangeItem first, StyleChangeItem second)
    {
        // The mark is only used if the texts collected below match.
        INamedNode2 mark = this.changeProvider.GetResult();
        mark.SetLabel2("\r");
        string text = null;
        string text2 = null;
        bool flag = false;
        if (second is IStringCollection && first is IStringCollection && ((IStringCollection)second).Runs().Length != 0)
        {
            for (int i = 0; i < first.Children().Count; i++)
            {
                // text collects the children whose kind matches second, each followed by second's
                // text. text2 collects the children with any other concrete kind. Paragraph marks
                // are skipped, and string concatenation treats the starting null as empty.
                if (first.Children()[i].Text() != "\r" && first.Children()[i].ChangeKind() == second.ChangeKind())
                {
                    text += first.Children()[i].Text() + ((IStyledChange)(IStringCollection)second).Text();
                }
                else if (first.Children()[i].Text() != "\r" && first.Children()[i].ChangeKind() != second.ChangeKind() && first.Children()[i].ChangeKind() != ChangeType.NotModified)
                {
                    text2 += first.Children()[i].Text();
                }
            }
            // When no child matches, second's own text is compared with text2. For example, first
            // [X(Deleted)] against second Inserted with text "X" gives "X" == "X", so the mark is
            // appended at the end.
            if (text == null)
            {
                text += ((IStyledChange)(IStringCollection)second).Text();
                if (text != text2)
                {
                    text = null;
                    text2 = null;
                }
                else
                {
                    flag = true;
                }
            }
            // A null or mismatched result leaves both items untouched.
            if (text == text2 && text != null)
            {
                RevisionMerger.ApplyParagraphMarks(first, (IStyledChange)second, flag, (IStyledChange)mark);
            }
        }
    }

    private void MergeRunAt(StyleChangeItem source, StyleChangeItem target, int index)
    {
        INamedNode2 mark = this.changeProvider.GetResult();
        mark.SetLabel2("\r");
        // A run equal to the joined labels of two adjacent children merges them. For example, run
        // "ab" with children "a","b" gives a single child "ab".
        if (((IStringCollection)source).Runs()[index].Label2() == ((INamedNode2)target.Children()[index]).Label2() + ((INamedNode2)target.Children()[index + 1]).Label2())
        {
            INamedNode2 node = (INamedNode2)target.Children()[index];
            node.SetLabel2(node.Label2() + ((INamedNode2)target.Children()[index + 1]).Label2());
            target.Children().RemoveAt(index + 1);
            return;
        }
        if (((IStringCollection)source).Runs()[index].Label2() == target.Children()[index].Text())
        {
            string text = null;
            string text2 = null;
            bool flag = false;
            // text joins all non-null runs of source, and text2 grows one conflicting child label
            // at a time until it equals text. At that point j marks the last child to collapse.
            for (int i = 0; i < ((IStringCollection)source).Runs().Length; i++)
            {
                if (((IStringCollection)source).Runs()[i] != null)
                {
                    INamedNode2 run = ((IStringCollection)source).Runs()[i];
                    text += run.Label2();
                }
            }
            int j = 0;
            while (j < target.Children().Count - 1)
            {
                if (target.Children()[j].ChangeKind() != source.ChangeKind() && target.Children()[j].ChangeKind() != ChangeType.NotModified)
                {
                    text2 += ((INamedNode2)target.Children()[j]).Label2();
                    if (text == text2)
                    {
                        flag = true;
                        break;
                    }
                }
                j++;
            }
            if (flag)
            {
                RevisionMerger.CollapseLeading((IStyledChange)source, target, j, mark);
                return;
            }
            // If the neighbour shares this child's kind, the child becomes a mark carrying the
            // source's kind, and the source is reset. Otherwise the child is dropped.
            if (target.Children()[index + 1].ChangeKind() == target.Children()[index].ChangeKind())
            {
                (target.Children()[index] as INamedNode2).SetLabel2(mark.Label2());
                target.Children()[index].SetChangeKind(source.ChangeKind());
                source.SetChangeKind(ChangeType.NotModified);
                return;
            }
            target.Children().RemoveAt(index);
            return;
        }
        // A run that matches neither case falls back to adjusting the children that follow.
        RevisionMerger.MergeFollowing(source, target, mark, index);
    }

    private static void MergeFollowing(StyleChangeItem source, StyleChangeItem target, INamedNode2 mark, int start)
    {
        int num = 1;
        // Starting at 1 keeps start - 1 a valid index.
        if (start == 0)
        {
            start = 1;
        }
        for (int i = start; i < target.Children().Count - 1; i += num)
        {
            if (num == 0)
            {
                num = 1;
            }
            // When the child before start is a mark, following children of other kinds are removed
            // until one of the mark's kind is reached. That child is then reset, and the walk
            // stops.
            if (((INamedNode2)target.Children()[start - 1]).Label2() == mark.Label2())
            {
                if (target.Children()[i].ChangeKind() == target.Children()[start - 1].ChangeKind())
                {
                    target.Children()[i].SetChangeKind(ChangeType.NotModified);
                    return;
                }
                target.Children().RemoveAt(i);
                num--;
            }
            else if (target.Children()[start - 1].ChangeKind() != ChangeType.NotModified && target.Children()[start].ChangeKind() != ChangeType.NotModified && target.Children()[start - 1].ChangeKind() != target.Children()[start].ChangeKind())
            {
                RevisionMerger.InsertParagraphMark((IStyledChange)source, target, mark);
                return;
            }
        }
    }

    private static void MergeInsertedDeleted(StyleChangeItem item)
    {
        bool flag = false;
        // The scan stops at the first break node. MergeRevisionPairs runs at most once, only if an
        // Inserted child comes before that break and the last child of the item is Deleted.
        for (int i = 0; i < item.Children().Count; i++)
        {
            if (item.Children()[i] is BreakNode)
            {
                break;
            }
            if (item.Children()[i].ChangeKind() == ChangeType.Inserted && item.Children()[item.Children().Count - 1].ChangeKind() == ChangeType.Deleted)
            {
                flag = true;
            }
            if (flag)
            {
                RevisionMerger.MergeRevisionPairs(item);
                return;
            }
        }
    }

    private static void ApplyParagraphMarks(StyleChangeItem item, IStyledChange change, bool append, IStyledChange mark)
    {
        int num = 1;
        for (int i = 0; i < item.Children().Count; i += num)
        {
            if (num == 0)
            {
                num = 1;
            }
            // Children with any other concrete kind are removed, and num drops to 0 so the same
            // index is checked again.
            if (item.Children()[i].ChangeKind() != ChangeType.NotModified && item.Children()[i].ChangeKind() != change.ChangeKind())
            {
                item.Children().RemoveAt(i);
                num--;
            }
            else if (item.Children()[i].ChangeKind() == change.ChangeKind() && item.Children()[i].Text() != "\r")
            {
                // Each matching non-mark child is reset, and the mark is inserted after it with
                // the change's kind. The same mark object is inserted at each such point.
                item.Children()[i].SetChangeKind(ChangeType.NotModified);
                item.Children().Insert(i + 1, mark);
                item.Children()[i + 1].SetChangeKind(change.ChangeKind());
            }
        }
        if (append)
        {
            item.Children().Insert(item.Children().Count, mark);
            item.Children()[item.Children().Count - 1].SetChangeKind(change.ChangeKind());
        }
        // The change itself ends unmodified because its kind now lives on the inserted marks.
        change.SetChangeKind(ChangeType.NotModified);
    }

    private static void CollapseLeading(IStyledChange change, StyleChangeItem target, int end, INamedNode2 mark)
    {
        int num = 1;
        for (int i = 0; i < end + 1; i += num)
        {
            if (num == 0)
            {
                num = 1;
            }
            // Child 0 is relabelled as the mark and takes over the change's kind.
            if (i == 0)
            {
                (target.Children()[i] as INamedNode2).SetLabel2(mark.Label2());
                target.Children()[i].SetChangeKind(change.ChangeKind());
                change.SetChangeKind(ChangeType.NotModified);
            }
            else if (target.Children()[i].ChangeKind() != change.ChangeKind() && target.Children()[i].ChangeKind() != ChangeType.NotModified)
            {
                target.Children().RemoveAt(i);
                num--;
                end--;
            }
        }
    }

    private static void InsertParagraphMark(IStyledChange change, StyleChangeItem target, INamedNode2 mark)
    {
        int num = 1;
        bool flag = false;
        for (int i = 0; i < target.Children().Count - 1; i += num)
        {
            // A num of 2, set after an insertion, steps over both the mark and the reset child;
            // num is then brought back to 1.
            if (num == 0 || num > 1)
            {
                num = 1;
            }
            // After the mark is placed, the first unmodified child ends the walk: child 0 is
            // relabelled as a mark and takes the change's kind.
            if (target.Children()[i].ChangeKind() == ChangeType.NotModified && flag)
            {
                (target.Children()[0] as INamedNode2).SetLabel2(mark.Label2());
                target.Children()[0].SetChangeKind(change.ChangeKind());
                change.SetChangeKind(ChangeType.NotModified);
                return;
            }
            // After the mark is placed, children of other kinds are removed in place.
            if (target.Children()[i].ChangeKind() != change.ChangeKind() && flag)
            {
                target.Children().RemoveAt(i);
                num--;
            }
            else if (target.Children()[i].ChangeKind() == change.ChangeKind() && target.Children()[i + 1].Text() == ((IStringCollection)change).Runs()[0].Label2())
            {
                target.Children()[i].SetChangeKind(ChangeType.NotModified);
                target.Children().Insert(i, (IStyledChange)mark);
                flag = true;
                num++;
            }
        }
    }

    public static void MergeRevisionPairs(StyleChangeItem item)
    {
        // anchor is the latest unmodified named child seen. It stays null until one appears, and
        // in that case MoveCommonPrefix refuses to move text.
        INamedNode2 anchor = null;
        for (int i = 0; i < item.Children().Count; i++)
        {
            if (item.Children()[i] is INamedNode2 && item.Children()[i].ChangeKind() == ChangeType.NotModified)
            {
                anchor = (item.Children()[i] as INamedNode2);
            }
            else if (item.Children()[i] is INamedNode2 && item.Children()[i].ChangeKind() == ChangeType.Inserted && item.Children()[item.Children().Count - 1].ChangeKind() == ChangeType.Deleted)
            {
                for (int j = 0; j < item.Children().Count; j++)
                {
                    // Each Inserted named child is tried against every Deleted named child;
                    // footnote nodes are left out on both sides.
                    if (item.Children()[j].ChangeKind() == ChangeType.Deleted && item.Children()[j] is INamedNode2 && !(item.Children()[j] is FootnoteComparisonNode) && !(item.Children()[i] is FootnoteComparisonNode))
                    {
                        RevisionMerger.MergePair(item, anchor, i, j);
                    }
                }
            }
        }
    }

    private static void MergePair(StyleChangeItem item, INamedNode2 anchor, int inserted, int deleted)
    {
        // Equal labels cancel each other: the insertion is reset, and the deletion is removed.
        if (((INamedNode2)item.Children()[deleted]).Label2() == ((INamedNode2)item.Children()[inserted]).Label2())
        {
            item.Children()[inserted].SetChangeKind(ChangeType.NotModified);
            item.Children().Remove(item.Children()[deleted]);
            // When the removed child was second to last, the child now at that index is moved to
            // just after the inserted child.
            if (deleted == item.Children().Count - 1)
            {
                item.Children().Insert(inserted + 1, item.Children()[deleted]);
                item.Children().RemoveAt(item.Children().Count - 1);
                return;
            }
        }
        else if (((INamedNode2)item.Children()[deleted]).Label2() != "\r" && ((INamedNode2)item.Children()[deleted]).Label2() != " " && ((INamedNode2)item.Children()[inserted]).Label2() != "\r" && ((INamedNode2)item.Children()[inserted]).Label2() != " " && RevisionMerger.MoveCommonPrefix((INamedNode2)item.Children()[inserted], (INamedNode2)item.Children()[deleted], anchor) && item.Children()[deleted].ChangeKind() == ChangeType.Deleted && item.Children()[inserted].ChangeKind() == ChangeType.Inserted && item.Children()[inserted + 1].ChangeKind() == item.Children()[inserted].ChangeKind())
        {
            item.Children().Insert(inserted, item.Children()[deleted]);
            // The Insert shifts every index at or after inserted by one, so a deleted child that
            // came after it is removed at deleted + 1.
            item.Children().RemoveAt(deleted < inserted ? deleted : deleted + 1);
        }
    }

    private static bool MoveCommonPrefix(INamedNode2 first, INamedNode2 second, INamedNode2 anchor)
    {
        if (anchor == null)
        {
            return false;
        }
        TextSplitter splitter = new TextSplitter();
        IList<string> list = splitter.SplitIntoCharacters(first.Label2());
        IList<string> list2 = splitter.SplitIntoCharacters(second.Label2());
        // Only the first character is moved on each call. For example, labels "cat" and "car" with
        // anchor "the " become "at", "ar" and "the c".
        if (list2.Count > 0 && list.Count > 0 && list[0] == list2[0])
        {
            anchor.SetLabel2(anchor.Label2() + list2[0]);
            list2.RemoveAt(0);
            list.RemoveAt(0);
            second.SetLabel2(string.Join(string.Empty, list2));
            first.SetLabel2(string.Join(string.Empty, list));
            return true;
        }
        return false;
    }
}
