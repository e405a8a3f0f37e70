/*
 * Compares an original and an obtained styled paragraph node. If the font names differ, the pair
 * is marked as a deletion plus an insertion; otherwise the styles are compared and the children
 * are handed to ComparisonProcessor.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

internal static class ComparisonMarker
{
    internal static void MarkChanges(IStyledParagraphNode originalElement, IStyledParagraphNode obtainedElement, CompareOptions compareOptions)
    {
        if (!originalElement.GetFontName().Equals(obtainedElement.GetFontName()))
        {
            List<IComparisonContainer> changes = new List<IComparisonContainer>(2);
            originalElement.Type = ChangeType.Deleted;
            obtainedElement.Type = ChangeType.Inserted;
            changes.Add((IComparisonContainer)originalElement);
            changes.Add((IComparisonContainer)obtainedElement);
            // Removing the obtained node and then appending both nodes puts them at the end of the
            // parent's child list, original first, rather than in the obtained node's old slot.
            obtainedElement.Parent.ChildsList.Remove((IComparisonContainer)obtainedElement);
            obtainedElement.Parent.ChildsList.AddRange(changes);
            return;
        }

        ComparisonProcessor processor = new ComparisonProcessor();
        ComparisonProcessor.CompareStyles((IComparisonContainer)originalElement, (IComparisonContainer)obtainedElement);
        IComparisonContainer[] originalChildren = originalElement.ChildsList.ToArray();
        IComparisonContainer[] obtainedChildren = obtainedElement.ChildsList.ToArray();
        processor.CompareNodes(originalChildren, obtainedChildren, (IComparisonContainer)obtainedElement, compareOptions);
    }
}
