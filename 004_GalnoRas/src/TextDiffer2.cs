/*
 * Compares two strings by splitting each into tokens with a regex chosen by the options, then
 * diffing the full token lists with DiffEngine. Null inputs count as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

internal sealed class TextDiffer2
{
    internal List<ChangeDescriptor> Compare(String textA, String textB, CompareOptions comparisonOptions)
    {
        var sourceText = String.Empty;
        var targetText = String.Empty;
        if (textA != null)
            sourceText = textA;
        if (textB != null)
            targetText = textB;

        // This ordinal equality shortcut returns one NotModified entry holding the whole text,
        // which also covers two nulls or null against empty. Texts that differ only in case skip
        // it and go to the diff.
        if (sourceText == targetText)
            return new List<ChangeDescriptor>() { new ChangeDescriptor(ChangeType.NotModified, sourceText) };

        var splitter = new TextSplitter();
        IList<string> firstTextCompareTokens = splitter.SplitByRegex(sourceText, comparisonOptions.cidi);
        IList<string> secondTextCompareTokens = splitter.SplitByRegex(targetText, comparisonOptions.cidi);
        var diffBuilder = new DiffEngine();
        // Any detalisation level other than High compares tokens ignoring case, so "Word" and
        // "word" match there.
        return diffBuilder.wth(firstTextCompareTokens,
            0, firstTextCompareTokens.Count, 
            secondTextCompareTokens,
            0, secondTextCompareTokens.Count,
            comparisonOptions.DetalisationLevel != DetalisationLevel.High ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
    }
}
