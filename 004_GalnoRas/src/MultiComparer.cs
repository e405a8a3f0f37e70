/*
 * Merges several lists of change entries into one by folding them pairwise: the first list with
 * the second, then that result with the third, and so on. Each pairwise merge walks both lists
 * with two indexes and decides for each pair whether to emit insertions, split an entry, take a
 * match or keep both. Splitting edits the input lists in place and builds new entries through the
 * container provider field. ReduceComparisons does not store its provider argument, so splits rely
 * on the provider that CompareAll stored. CompareAll logs any exception and rethrows it as
 * DocumentComparisonException.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;

internal sealed class MultiComparer
{
    private IContainerProvider containerProvider;
    internal List<IChangeInfo> CompareAll(List<List<IChangeInfo>> changeLists, IContainerProvider provider)
    {
        try
        {
            containerProvider = provider;
            return ReduceComparisons(changeLists, provider);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in MultiComparer" + ex.Message, ex);
            throw new DocumentComparisonException("Error occurred in multi comparing Text documents");
        }
    }
    internal List<IChangeInfo> ReduceComparisons(List<List<IChangeInfo>> changeLists, IContainerProvider provider)
    {
        // An empty outer list throws here, and CompareAll wraps that error. A single list is
        // returned as the same instance, unmerged.
        List<IChangeInfo> comparedList = changeLists[0];
        for (int index = 1; index < changeLists.Count; index++)
        {
            comparedList = CompareTwo(comparedList, changeLists[index]);
        }
        return comparedList;
    }
    private List<IChangeInfo> CompareTwo(List<IChangeInfo> left, List<IChangeInfo> right)
    {
        List<IChangeInfo> list = new List<IChangeInfo>();
        int leftIndex = 0;
        int rightIndex = 0;
        // The branch order matters. Insertions are emitted first. Next, a change whose Author()
        // text is longer and starts with the other's is split in place. Then equal pairs are taken once.
        while (leftIndex < left.Count && rightIndex < right.Count)
        {
            if (IsAnyInserted(left[leftIndex], right[rightIndex]))
            {
                AddInserted(left[leftIndex], right[rightIndex], ref leftIndex, ref rightIndex, list);
            }
            else if (IsContained(left[leftIndex], right[rightIndex]))
            {
                // The indexes are not advanced, so the next pass compares the same positions
                // again, now holding the split prefix.
                this.SplitContaining(left, right, leftIndex, rightIndex);
            }
            else if (AreSame(left[leftIndex], right[rightIndex]))
            {
                list.Add(left[leftIndex]);
                leftIndex++;
                rightIndex++;
            }
            else
            {
                // This branch handles a pair with the same Author() and different kinds. A
                // deletion on the left wins; otherwise the right entry is kept. A pair with
                // different Author() texts keeps both entries, left first.
                AddMatching(left[leftIndex], right[rightIndex], ref leftIndex, ref rightIndex, list);
            }
        }
        // The loop stops once either index reaches its end, so leftovers can remain in only one
        // list.
        AppendRemaining(left, right, list, leftIndex, rightIndex);
        return list;
    }

    private static void AppendRemaining(List<IChangeInfo> left, List<IChangeInfo> right, List<IChangeInfo> result, int leftIndex, int rightIndex)
    {
        if (left.Count > leftIndex)
        {
            for (int i = leftIndex; i < left.Count; i++)
            {
                result.Add(left[i]);
            }
            return;
        }
        if (right.Count > rightIndex)
        {
            for (int i = rightIndex; i < right.Count; i++)
            {
                result.Add(right[i]);
            }
        }
    }

    private static bool IsAnyInserted(IChangeInfo left, IChangeInfo right)
    {
        if (left.Kind() == ChangeType.Inserted)
        {
            return true;
        }
        return right.Kind() == ChangeType.Inserted;
    }

    private static bool AreSame(IChangeInfo left, IChangeInfo right)
    {
        // Author() texts are compared by string value, not by reference.
        if (left.Author() == right.Author() && left.Kind() == right.Kind())
        {
            return true;
        }
        return false;
    }

    private static void AddInserted(IChangeInfo left, IChangeInfo right, ref int leftIndex, ref int rightIndex, List<IChangeInfo> result)
    {
        // When both entries are insertions, both are emitted left first and both indexes advance.
        // When only one is an insertion, only that side advances, so the other entry is compared
        // again on the next pass.
        if (left.Kind() == ChangeType.Inserted && right.Kind() == ChangeType.Inserted)
        {
            result.Add(left);
            result.Add(right);
            leftIndex++;
            rightIndex++;
        }
        else if (left.Kind() == ChangeType.Inserted && right.Kind() != ChangeType.Inserted)
        {
            result.Add(left);
            leftIndex++;
        }
        else if (left.Kind() != ChangeType.Inserted && right.Kind() == ChangeType.Inserted)
        {
            result.Add(right);
            rightIndex++;
        }
    }

    private static bool IsContained(IChangeInfo left, IChangeInfo right)
    {
        if (ContainsText(left, right))
        {
            return true;
        }
        if (ContainsText(right, left))
        {
            return true;
        }
        return false;
    }

    private void SplitContaining(List<IChangeInfo> left, List<IChangeInfo> right, int leftIndex, int rightIndex)
    {
        if (ContainsText(left[leftIndex], right[rightIndex]))
        {
            this.SplitChange(left, right, leftIndex, rightIndex);
        }
        else
        {
            this.SplitChange(right, left, rightIndex, leftIndex);
        }
    }

    private void SplitChange(List<IChangeInfo> changes, List<IChangeInfo> others, int changeIndex, int otherIndex)
    {
        // Replaces the longer entry with two new containers of the same kind. The first holds a
        // prefix as long as the other entry's Author() and the second holds the rest; for example,
        // "abcdef" against "abc" becomes "abc" and "def". The other list is not touched.
        IChangeInfo item = containerProvider.Container();
        item.SetKind(changes[changeIndex].Kind());
        item.SetText(changes[changeIndex].Author().Substring(0, others[otherIndex].Author().Length));
        IChangeInfo item2 = containerProvider.Container();
        item2.SetKind(changes[changeIndex].Kind());
        item2.SetText(changes[changeIndex].Author().Substring(others[otherIndex].Author().Length));
        changes.RemoveAt(changeIndex);
        changes.Insert(changeIndex, item);
        changes.Insert(changeIndex + 1, item2);
    }

    /// <summary>
    /// True only when the container's Author() is strictly longer and starts with the other's. Equal
    /// strings are not treated as contained, so they fall through to AreSame.
    /// </summary>
    private static bool ContainsText(IChangeInfo container, IChangeInfo contained)
    {
        if (container.Author().Length > contained.Author().Length && container.Author().StartsWith(contained.Author(), StringComparison.Ordinal))
        {
            return true;
        }
        return false;
    }

    private static void AddMatching(IChangeInfo left, IChangeInfo right, ref int leftIndex, ref int rightIndex, List<IChangeInfo> result)
    {
        if (left.Author() == right.Author() && left.Kind() == ChangeType.Deleted)
        {
            result.Add(left);
        }
        else if (left.Author() == right.Author())
        {
            result.Add(right);
        }
        else
        {
            result.Add(left);
            result.Add(right);
        }
        // Every branch consumes exactly one entry from each side.
        leftIndex++;
        rightIndex++;
    }
}
