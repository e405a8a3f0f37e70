/*
 * Compares two strings chunk by chunk and returns change descriptors. Null inputs count as empty
 * text. Identical inputs yield a single NotModified entry; otherwise TextSplitter splits both
 * strings and DiffEngine diffs the full chunk lists.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal static class TextDiffer3
{
    internal static List<ChangeDescriptor> Compare(string a, string b, CompareOptions c)
    {
        string oldText = string.Empty;
        string newText = string.Empty;

        if (a != null)
        {
            oldText = a;
        }

        if (b != null)
        {
            newText = b;
        }

        // Equal texts, including two nulls, skip splitting and diffing.
        if (oldText == newText)
        {
            return new List<ChangeDescriptor> { new ChangeDescriptor(ChangeType.NotModified, oldText) };
        }

        TextSplitter callback = new TextSplitter();

        IList<string> firstWords = callback.SplitIntoChunks(oldText, c.cidi);
        IList<string> secondWords = callback.SplitIntoChunks(newText, c.cidi);

        DiffEngine differ = new DiffEngine();
        // Only High detalisation compares chunks case-sensitively; every other level ignores case.
        return differ.wth(
            firstWords,
            0,
            firstWords.Count,
            secondWords,
            0,
            secondWords.Count,
            c.DetalisationLevel != DetalisationLevel.High ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
    }
}
