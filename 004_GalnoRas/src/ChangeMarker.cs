/*
 * Compares two comparison runs by their text and returns the changes as a list. Runs with equal
 * text give an empty list. Runs with different text give two entries, source first, then target.
 */
using GalnoRas.Comparison.Options;
using System.Collections.Generic;

internal static class ChangeMarker
{
    internal static List<IComparisonContainer> MarkChanged(IComparisonRun source, IComparisonRun target)
    {
        List<IComparisonContainer> changes = new List<IComparisonContainer>();

        // The text check uses ordinal string equality, so a difference only in case or whitespace
        // still marks both runs.
        if (source.GetRunText() != target.GetRunText())
        {
            source.Type = ChangeType.Deleted;
            target.Type = ChangeType.Inserted;
            changes.Add((IComparisonContainer)source);
            changes.Add((IComparisonContainer)target);
        }

        return changes;
    }
}
