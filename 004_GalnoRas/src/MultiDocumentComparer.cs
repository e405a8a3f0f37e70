/*
 * Merges the aligned comparison results of several documents into one list by folding them
 * pairwise: the first two are compared, then that result with the third, and so on. ComparePair
 * walks both lists with two cursors and, for each pair, takes an insertion, merges a modification,
 * keeps a matching item or takes a deletion. The element factory lives in a field that each
 * CompareMultiple call overwrites, because MergeModified needs it inside the fold.
 */
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;

internal sealed class MultiDocumentComparer
{
    private IDocumentElementFactory elementFactory;

    internal List<AlignedItem> CompareMultiple(List<List<AlignedItem>> documents, IDocumentElementFactory factory)
    {
        List<AlignedItem> result = default;
        try
        {
            elementFactory = factory;
            result = CompareAll(documents);
        }
        catch (Exception ex)
        {
            // Any failure is logged and rethrown as DocumentComparisonException. This includes an
            // empty document list and an item that is not a ChangeElement.
            LoggerHub.LogError("Fatal error in MultiCompareAnnotations" + ex.Message, ex);
            throw new DocumentComparisonException("Error occurred in multi comparing PDF documents");
        }
        return result;
    }

    private List<AlignedItem> CompareAll(IList<List<AlignedItem>> documents)
    {
        // With a single document, its list is returned as the same instance; with documents A, B
        // and C, the result is ComparePair(ComparePair(A, B), C).
        List<AlignedItem> result = documents[0];
        int index = 1;
        while (index < documents.Count)
        {
            result = ComparePair(result, documents[index]);
            index++;
        }
        return result;
    }

    private List<AlignedItem> ComparePair(List<AlignedItem> first, List<AlignedItem> second)
    {
        List<AlignedItem> result = new List<AlignedItem>();
        // Both cursors sit in one array so the helper methods can advance either or both of them.
        int[] positions = new int[2];
        while (positions[0] < first.Count && positions[1] < second.Count)
        {
            // Insertion is tested before modification, and the same-change-type case applies only
            // when neither matched.
            if (ComparisonHelpers.HasChangeType((ChangeElement)first[positions[0]], (ChangeElement)second[positions[1]], ChangeType.Inserted))
            {
                ComparisonHelpers.CollectInserted<AlignedItem>(first[positions[0]], second[positions[1]], positions, result);
            }
            else if (ComparisonHelpers.HasChangeType((ChangeElement)first[positions[0]], (ChangeElement)second[positions[1]], ChangeType.Modified))
            {
                result.Add(MergeModified(first[positions[0]], second[positions[1]]));
                positions[0] += 1;
                positions[1] += 1;
            }
            else if (ComparisonHelpers.HaveSameChangeType((ChangeElement)first[positions[0]], (ChangeElement)second[positions[1]]))
            {
                result.Add(first[positions[0]]);
                positions[0] += 1;
                positions[1] += 1;
            }
            else
            {
                ComparisonHelpers.CollectDeleted<AlignedItem>(first[positions[0]], second[positions[1]], positions, result);
            }
        }
        ComparisonHelpers.AddRemaining<AlignedItem>(first, second, result, positions);
        return result;
    }

    private AlignedItem MergeModified(AlignedItem first, AlignedItem second)
    {
        // The first item's runs are merged before the second's, and style and formatting come from
        // the second item.
        List<List<IRecordSet>> runs = new List<List<IRecordSet>>();
        runs.Add(first.Runs);
        runs.Add(second.Runs);
        AnnotationMerger merger = new AnnotationMerger();
        List<IRecordSet> merged = merger.Merge(runs, elementFactory);
        AnnotationChange change = new AnnotationChange();
        change.Runs = merged;
        change.SetChangeType(ChangeType.Modified);
        change.SetStyleChanges(second.GetStyleChanges());
        change.SetFormatting(second.GetFormatting());
        return change;
    }
}
