/*
 * Merges several documents' lists of header and footer elements into one list. The lists are
 * folded in pairs: the first is merged with the second, that result with the third, and so on.
 * Each pairwise pass walks both lists with a shared two-slot index array. Modified pairs are
 * merged entry by entry through AnnotationMerger, and the new element is built by the factory in
 * _elementFactory, which the public entry point sets before any merging. Any failure is logged and
 * rethrown as DocumentComparisonException.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;

internal sealed class MarkerBuilder
{
    IDocumentElementFactory _elementFactory;

    /// <summary>
    /// Combines the header and footer elements of several documents into one list.
    /// </summary>
    /// <param name="list">list of documents to be compared. Every document is represented by list of elements</param>
    /// <param name="factory">factory that creates the combined elements</param>
    internal List<IMetadataList> MultiCompareHeadersFooters(List<List<IMetadataList>> list, IDocumentElementFactory factory)
    {
        try
        {
            _elementFactory = factory;
            return MultiCompareHeadersFooters((IList<List<IMetadataList>>)list);
        }
        catch (Exception e)
        {
            LoggerHub.LogError("Fatal error in MultiCompareHeadersFooters" + e.Message, e);
            throw new DocumentComparisonException("Error occurred in multi comparing PDF documents");
        }
    }

    List<IMetadataList> MultiCompareHeadersFooters(IList<List<IMetadataList>> listOfSections)
    {
        // The fold starts from the first document's list, so a single document comes back
        // unchanged. An empty outer list throws here, and the public caller turns that into
        // DocumentComparisonException.
        var resultSections = listOfSections[0];

        for (var i = 1; i < listOfSections.Count; i++)
            resultSections = MultiCompareHeadersFooters(resultSections, listOfSections[i]);

        return resultSections;
    }

    List<IMetadataList> MultiCompareHeadersFooters(List<IMetadataList> firstSectionElements, List<IMetadataList> secondSectionElements)
    {
        var resultSectionElements = new List<IMetadataList>();

        // indices[0] tracks the position in the first list and indices[1] the position in the
        // second. The array is passed to the Collect and AddRemaining helpers so they work from
        // the same positions.
        var indices = new int[2];

        while (indices[0] < firstSectionElements.Count && indices[1] < secondSectionElements.Count)
        {
            // The order of the checks matters: inserted is tested first, then modified, then same
            // change type. Any pair that matches none of these falls through to the deletion
            // branch.
            if (ComparisonHelpers.HasChangeType((ChangeElement)firstSectionElements[indices[0]], (ChangeElement)secondSectionElements[indices[1]], ChangeType.Inserted))
            {
                ComparisonHelpers.CollectInserted(firstSectionElements[indices[0]], secondSectionElements[indices[1]], indices, resultSectionElements);
                // This branch advances no index, so the loop moves on only through what
                // CollectInserted does with indices.
                continue;
            }

            if (ComparisonHelpers.HasChangeType((ChangeElement)firstSectionElements[indices[0]], (ChangeElement)secondSectionElements[indices[1]], ChangeType.Modified))
            {
                // A modified pair becomes one newly merged element, and one element is used up
                // from each list.
                resultSectionElements.Add(MultiCompareHeadersFooters(firstSectionElements[indices[0]], secondSectionElements[indices[1]]));
                indices[0]++;
                indices[1]++;
                continue;
            }

            if (ComparisonHelpers.HaveSameChangeType((ChangeElement)firstSectionElements[indices[0]], (ChangeElement)secondSectionElements[indices[1]]))
            {
                // When both elements have the same change type, the first list's element is kept
                // and its counterpart from the second list is dropped.
                resultSectionElements.Add(firstSectionElements[indices[0]]);
                indices[0]++;
                indices[1]++;
                continue;
            }

            ComparisonHelpers.CollectDeleted(firstSectionElements[indices[0]], secondSectionElements[indices[1]], indices, resultSectionElements);
        }

        // When either list runs out, AddRemaining receives both lists and the final indices, so
        // elements past those positions can still reach the result.
        ComparisonHelpers.AddRemaining(firstSectionElements, secondSectionElements, resultSectionElements, indices);

        return resultSectionElements;
    }

    #region compare, combine elements

    IMetadataList MultiCompareHeadersFooters(IMetadataList firstSectionElement, IMetadataList secondSectionElement)
    {
        var tempComponents = new List<List<IRecordSet>> { firstSectionElement.Entries(), secondSectionElement.Entries() };
        var combiner = new AnnotationMerger();
        var list = combiner.CombineChanges(tempComponents, _elementFactory);

        // The merged element takes its depth, layout and owner from the first list's element, not
        // the second's.
        return CombineWithChanges(firstSectionElement, list);
    }

    /// <summary>
    /// Creates a new element from the combined changes and copies the settings of the given element to it.
    /// </summary>
    /// <param name="element">element whose settings are copied</param>
    /// <param name="changes">combined changes</param>
    /// <returns>the new element</returns>
    IMetadataList CombineWithChanges(IMetadataList element, List<IRecordSet> changes)
    {
        var combined = _elementFactory.CreateCollection(changes);
        ((ChangeElement)combined).SetDepth(element.GetDepth());
        ((ChangeElement)combined).SetLayout(element.GetLayout());
        ((ChangeElement)combined).SetChangeType(GetSectionElementEffect(changes));
        combined.SetOwner(element.Owner());

        return combined;
    }

    /// <summary>
    /// Returns the change type shared by every entry, or Modified when the entries are mixed. An
    /// empty collection gives NotModified. For example, two Inserted entries give Inserted, while
    /// one Inserted and one Deleted give Modified.
    /// </summary>
    ChangeType GetSectionElementEffect(ICollection<IRecordSet> indices)
    {
        if (indices.Count > 0)
        {
            foreach (ChangeType type in Enum.GetValues(typeof(ChangeType)))
            {
                if (CheckIndicesChangeType(indices, type))
                    return type;
            }

            return ChangeType.Modified;
        }

        return ChangeType.NotModified;
    }

    /// <summary>
    /// On an empty sequence this returns true for any type. The caller guards against that by
    /// checking Count first.
    /// </summary>
    bool CheckIndicesChangeType(IEnumerable<IRecordSet> indices, ChangeType type)
    {
        foreach (var change in indices)
        {
            if (change.GetChangeType() != type)
                return false;
        }

        return true;
    }

    #endregion
}
