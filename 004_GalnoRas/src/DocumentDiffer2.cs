/*
 * Merges several parallel lists of comparison nodes, each tagged with a change type, into one
 * list. CompareAll and MatchCharSequences keep one read index per input list and one output column
 * per list. Inserted or added nodes become rows of their own, with null in every other column.
 * Other nodes fill rows that are built for all columns at once, after which the indexes advance
 * together. The final pass picks one node per row. The Safe wrappers log any exception with the
 * class name and return an empty list instead.
 */
using System;
using System.Collections.Generic;

using GalnoRas.Comparison.Options;

internal sealed partial class DocumentDiffer2
{
    /// <summary>
    /// Callers cannot tell a caught failure from a comparison that produced nothing, since both
    /// yield an empty list.
    /// </summary>
    internal List<ComparisonNode3> SafeCompare(List<ComparisonNode3>[] comparingLists)
    {
        List<ComparisonNode3> result;

        try
        {
            result = CompareAll(comparingLists);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);

            result = new List<ComparisonNode3>();
        }

        return result;
    }

    /// <summary>
    /// Example with lists A=[x NotModified, y Inserted], B=[x NotModified]: the first pass adds x
    /// to both columns and advances to [1,1]; the next pass moves y into A with null in B, and A's
    /// end stops the loop; the result is [x, y].
    /// </summary>
    internal List<ComparisonNode3> CompareAll(List<ComparisonNode3>[] comparingLists)
    {
        int[] currentIndexList = new int[comparingLists.Length];
        List<ComparisonNode3>[] changesList = CreateArrayOfChangesLists(currentIndexList.Length);

        while (true)
        {
            // Collects this row's Modified nodes for ProcessCharSequences; it is rebuilt every
            // pass.
            List<ComparisonNode3> changes = new List<ComparisonNode3>();
            GetDirectlyInsertedChanges(
                changesList, comparingLists, currentIndexList);

            // Termination depends only on list 0; the other lists are read only while their own
            // index is in range.
            if (currentIndexList[0] >= comparingLists[0].Count)
            {
                break;
            }

            bool modifiedFlag = GetModifiedChanges(
                comparingLists, currentIndexList, changes);

            // When any column is Modified, every in-range column gets null here and the modified
            // nodes are handled through ProcessCharSequences instead.
            AddDirectlyDeletedChanges(
                changesList, comparingLists, currentIndexList, modifiedFlag);

            if (modifiedFlag)
            {
                ProcessCharSequences(changesList, changes);
            }

            // All indexes move together, including those of lists already past their end.
            for (int i = 0; i < currentIndexList.Length; i++)
            {
                currentIndexList[i]++;
            }
        }

        return MakeResultList(changesList, comparingLists.Length);
    }

    /// <summary>
    /// Creates result list
    /// </summary>
    private static List<ComparisonNode3> MakeResultList(
        IList<List<ComparisonNode3>> matchingArray, int count)
    {
        // The row count comes from column 0; each row contributes the first non-null node across
        // columns, and an all-null row contributes nothing.
        List<ComparisonNode3> result = new List<ComparisonNode3>();

        for (int i = 0; i < matchingArray[0].Count; i++)
        {
            for (int j = 0; count > j; j++)
            {
                if (matchingArray[j][i] != null)
                {
                    result.Add(matchingArray[j][i]);
                    break;
                }
            }
        }

        return result;
    }

    private static List<ComparisonNode3>[] CreateArrayOfChangesLists(int count)
    {
        var changesLists = new List<ComparisonNode3>[count];

        for (var i = 0; i < count; i++)
        {
            changesLists[i] = new List<ComparisonNode3>();
        }

        return changesLists;
    }

    /// <summary>
    /// Makes provided changes in all lists
    /// </summary>
    private void ProcessCharSequences(List<ComparisonNode3>[] changesLists, List<ComparisonNode3> changes)
    {
        // Each modified node gets its own list of its children, and containTable records whether
        // any BlockStyleBase node has a StyleBase2 child.
        if (changes.Count == 0)
        {
            return;
        }

        bool containTable = false;
        List<ComparisonNode3>[] listsOfComparingChanges = new List<ComparisonNode3>[changes.Count];
        for (int i = 0; listsOfComparingChanges.Length > i; i++)
        {
            listsOfComparingChanges[i] = new List<ComparisonNode3>();
        }

        for (int i = 0; i < changes.Count; i++)
        {
            if (changes[i].ReadChildren().Count > 0)
            {
                listsOfComparingChanges[i].AddRange(changes[i].ReadChildren());
            }

            // The scan stops at the first StyleBase2 child, since one is enough to set the flag.
            if (BoolArrays.AnyTrue(new bool[] { changes[i] is BlockStyleBase }))
            {
                foreach (var child in changes[i].ReadChildren())
                {
                    if (child is StyleBase2)
                    {
                        containTable = true;
                        break;
                    }
                }
            }
        }

        if (listsOfComparingChanges.Length != 0)
        {
            // containTable is passed by ref, so the callee can change the flag.
            AssignProcessedChanges(changesLists, ref containTable, listsOfComparingChanges, changes);
        }
    }

    private List<ComparisonNode3> MatchCharSequencesSafely(List<ComparisonNode3>[] comparingLists)
    {
        List<ComparisonNode3> result;

        try
        {
            result = MatchCharSequences(comparingLists);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);

            result = new List<ComparisonNode3>();
        }

        return result;
    }

    /// <summary>
    /// Splits the changes so that the char sequences of all lists have equal lengths
    /// </summary>
    private static List<ComparisonNode3> MatchCharSequences(List<ComparisonNode3>[] comparingLists)
    {
        // Mutates the input lists: a longer run is replaced by its unmatched remainder. Example: A
        // holds "Hello", B holds "He","llo". In row 1 the minimum is 2, so A emits a clone "He"
        // and keeps "llo" while B emits "He" and advances. In row 2 both hold "llo" and advance.
        // Every node read here must be a StyleBase2, or the cast throws and the safe wrapper
        // returns empty.
        int[] currentIndexList = new int[comparingLists.Length];
        List<ComparisonNode3>[] changesLists = CreateArrayOfChangesLists(currentIndexList.Length);

        while (true)
        {
            GetDirectlyInsertedChanges(changesLists, comparingLists, currentIndexList);

            if (currentIndexList[0] >= comparingLists[0].Count)
            {
                break;
            }

            // Seeded from list 0; the loop below revisits index 0 harmlessly.
            int minLength = ((StyleBase2)comparingLists[0][currentIndexList[0]]).GetText().Length;
            for (int i = 0; i < comparingLists.Length; i++)
            {
                int length = ((StyleBase2)comparingLists[i][currentIndexList[i]]).GetText().Length;
                if (minLength > length)
                {
                    minLength = length;
                }
            }

            for (int i = 0; i < comparingLists.Length; i++)
            {
                ComparisonNode3 current = comparingLists[i][currentIndexList[i]];
                string text = ((StyleBase2)current).GetText();

                if (text.Length > minLength)
                {
                    changesLists[i].Add(CreateChange(text.Substring(0, minLength), current));
                    // The remainder is inserted before the original, which shifts to index + 1 and
                    // is removed; the index stays, so the next row sees the remainder.
                    comparingLists[i].Insert(currentIndexList[i], CreateChange(text.Substring(minLength), current));
                    comparingLists[i].RemoveAt(currentIndexList[i] + 1);
                }
                else
                {
                    changesLists[i].Add(current);
                    currentIndexList[i]++;
                }
            }
        }

        return PrepareCharSequencesOptimized(changesLists);
    }

    /// <summary>
    /// Finds min char sequence and combines the changes
    /// </summary>
    private static List<ComparisonNode3> PrepareCharSequencesOptimized(IList<List<ComparisonNode3>> listsOfChanges)
    {
        // For rows where column 0 holds a node, that node is used and is rewritten as Deleted when
        // any column's node in the row is Deleted, e.g. "He" NotModified in A and "He" Deleted in
        // B yields A's "He" marked Deleted.
        var result = new List<ComparisonNode3>();

        for (var i = 0; i < listsOfChanges[0].Count; i++)
        {
            if (listsOfChanges[0][i] == null)
            {
                var index = 0;

                // A null in column 0 comes from GetDirectlyInsertedChanges, which places the node
                // in exactly one other column, so this scan stops there.
                while (listsOfChanges[index][i] == null)
                {
                    index++;
                }

                result.Add(listsOfChanges[index][i]);

                continue;
            }

            for (var listIndex = 0; listIndex < listsOfChanges.Count; listIndex++)
            {
                if (listsOfChanges[listIndex][i] == null ||
                    listsOfChanges[listIndex][i].ReadChangeType() != ChangeType.Deleted)
                {
                    continue;
                }

                listsOfChanges[0][i].WriteChangeType(ChangeType.Deleted);

                break;
            }

            result.Add(listsOfChanges[0][i]);
        }

        return result;
    }

    private static ComparisonNode3 CreateChange(string text, ComparisonNode3 change)
    {
        // The split piece is a clone that keeps the original's change type and style; only its
        // text differs.
        StyleBase2 comparingChange = ((StyleBase2)change).Clone();
        comparingChange.WriteChangeType(change.ReadChangeType());
        comparingChange.SetText(text);

        ((IStyleSettable)comparingChange.ReadStyleTarget()).SetStyle(change.ReadStyleTarget());

        return comparingChange;
    }

    /// <summary>
    /// Processes non null changes
    /// </summary>
    private static void GetDirectlyInsertedChanges(
            List<ComparisonNode3>[] changesLists, IList<List<ComparisonNode3>> comparingLists, IList<int> currentIndexList)
    {
        // Consumes every consecutive Inserted or Added node of each column, each as a separate row
        // with nulls elsewhere, advancing only that column's index.
        for (int i = 0; i < currentIndexList.Count; i++)
        {
            while (currentIndexList[i] < comparingLists[i].Count &&
                ((comparingLists[i][currentIndexList[i]].ReadChangeType() == ChangeType.Inserted)
                || (comparingLists[i][currentIndexList[i]].ReadChangeType() == ChangeType.Added)))
            {
                changesLists[i].Add(comparingLists[i][currentIndexList[i]]);
                AddNullChange(changesLists, i);
                currentIndexList[i]++;
            }
        }
    }

    /// <summary>
    /// Adds changes to all list
    /// </summary>
    private static void AddDirectlyDeletedChanges(
            IList<List<ComparisonNode3>> changesLists,
            IList<List<ComparisonNode3>> comparingLists,
            IList<int> currentIndexList,
            bool deleteFlagToGet)
    {
        // A column's node is copied only when it is Deleted or NotModified and no column was
        // Modified in this row; otherwise null is added. Columns past their end receive nothing.
        for (int i = 0; i < currentIndexList.Count; i++)
        {
            if (currentIndexList[i] < comparingLists[i].Count)
            {
                changesLists[i].Add(((comparingLists[i][currentIndexList[i]].ReadChangeType() == ChangeType.Deleted)
                                            || (comparingLists[i][currentIndexList[i]].ReadChangeType() == ChangeType.NotModified))
                                        && !deleteFlagToGet
                    ? comparingLists[i][currentIndexList[i]]
                    : null);
            }
        }
    }

    /// <summary>
    /// Gets modified changes
    /// </summary>
    private static bool GetModifiedChanges(IList<List<ComparisonNode3>> listList, IList<int> currentIndexList, ICollection<ComparisonNode3> modifiedValues)
    {
        // Every column whose current node is Modified contributes that node; the result is true if
        // at least one did.
        bool modifiedFlag = false;
        for (int i = 0; i < currentIndexList.Count; i++)
        {
            if (currentIndexList[i] >= listList[i].Count ||
                listList[i][currentIndexList[i]].ReadChangeType() != ChangeType.Modified) continue;

            modifiedValues.Add(listList[i][currentIndexList[i]]);
            modifiedFlag = true;
        }

        return modifiedFlag;
    }

    private static void StructureAlign(IList<ComparisonNode3> changesList)
    {
        // Running maxima start from node 0's four counts; when a later node exceeds one, its
        // collection is passed to node 0 through the paired call and the maximum rises. Every node
        // must be a ChartDataBase.
        int firstCount = ((ChartDataBase)changesList[0]).LeftOffsets().Count;

        int headerCountInFirst = ((ChartDataBase)changesList[0]).TopOffsets().Count;

        int footerCountInFirst = ((ChartDataBase)changesList[0]).RightOffsets().Count;

        int numberCountInFirst = ((ChartDataBase)changesList[0]).BottomOffsets().Count;


        for (int index = 1; index < changesList.Count; index++)
        {
            if (((ChartDataBase)changesList[index]).LeftOffsets().Count > firstCount)
            {
                ((ChartDataBase)changesList[0]).RowItems(((ChartDataBase)changesList[index]).LeftOffsets());

                firstCount = ((ChartDataBase)changesList[index]).LeftOffsets().Count;
            }

            if (((ChartDataBase)changesList[index]).TopOffsets().Count > headerCountInFirst)
            {
                ((ChartDataBase)changesList[0]).ColumnItems(((ChartDataBase)changesList[index]).TopOffsets());

                headerCountInFirst = ((ChartDataBase)changesList[index]).TopOffsets().Count;
            }

            if (((ChartDataBase)changesList[index]).RightOffsets().Count > footerCountInFirst)
            {
                ((ChartDataBase)changesList[0]).LeftOffsets(((ChartDataBase)changesList[index]).RightOffsets());

                footerCountInFirst = ((ChartDataBase)changesList[index]).RightOffsets().Count;
            }

            if (((ChartDataBase)changesList[index]).BottomOffsets().Count > numberCountInFirst)
            {
                ((ChartDataBase)changesList[0]).TopOffsets(((ChartDataBase)changesList[index]).BottomOffsets());

                numberCountInFirst = ((ChartDataBase)changesList[index]).BottomOffsets().Count;
            }
        }
    }

    private static void AddNullChange(IList<List<ComparisonNode3>> changesList, int index)
    {
        // Keeps rows aligned by padding every column except index with null.
        for (int i = 0; i < changesList.Count; i++)
        {
            if (i != index)
            {
                changesList[i].Add(null);
            }
        }
    }
}
