/*
 * Provides two helpers for comparison text: carrying action values between two change lists, and
 * collapsing repeated spaces.
 */
using GalnoRas.Comparison.Result;

internal static class ComparisonTextHelper
{
    internal static ChangeInfo[] MergeChanges(
        ChangeInfo[] newChanges,
        ChangeInfo[] originalChanges)
    {
        var merged = new System.Collections.Generic.List<ChangeInfo>();
        // Walks originalChanges and keeps each entry whose Id matches one in newChanges, setting
        // its ComparisonAction from the first match; unmatched entries are dropped and the order
        // follows originalChanges.
        foreach (ChangeInfo newChange in originalChanges)
        {
            foreach (ChangeInfo originalChange in newChanges)
            {
                if (!originalChange.Id.Equals(newChange.Id))
                    continue;
                newChange.ComparisonAction = originalChange.ComparisonAction;
                merged.Add(newChange);
                break;
            }
        }
        return merged.ToArray();
    }

    /// <summary>
    /// Only spaces collapse; five become three, then two, then one.
    /// </summary>
    internal static string CollapseSpaces(string text)
    {
        var normalized = text;
        // Convert the input text to a normal form having at most one whitespace between tokens.
        while (normalized.IndexOf("  ", System.StringComparison.Ordinal) != -1)
            normalized = normalized.Replace("  ", " ");
        return normalized;
    }
}
