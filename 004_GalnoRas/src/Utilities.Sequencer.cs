/*
 * Aligns old and new annotation sequences with a generic sequence differ that is given an ordering
 * callback and an equality callback. The options are kept in a field that Compare reads during the
 * diff, and any failure is logged and rethrown as AlignmentException2.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using GalnoRas.Comparison.Options;
using System.Collections.Generic;
using System.Xml.XPath;

/// <summary>
/// Aligns the annotations of two documents so that matching items are paired.
/// </summary>
internal sealed class DocumentAligner
{
    private CompareOptions mOptions;

    private int Compare<T>(T item1, T item2)
    {
        AlignedItem annotationItem2 = null;

        var generalComparer = new TextComparer(mOptions);
        // The general object comparison decides first. Trimmed joined texts are compared only when
        // it returns 0 and both items are AlignedItem; otherwise the items count as equal.
        int result = generalComparer.CompareObjects(item1, item2);

        if (result != 0)
            return result;

        bool cond = item2 is AlignedItem;
        if (cond)
            annotationItem2 = item2 as AlignedItem;
        if (annotationItem2 != null && item1 is AlignedItem item1ItCl)
            return generalComparer.CompareTexts(
                item1ItCl.JoinedText.Trim(),
                annotationItem2.JoinedText.Trim(),
                mOptions.TextSplitRegex, mOptions.TextSeparators, false, 12, true);
        return 0;
    }

    internal List<AlignedItem>[] AlignAnnotations(IList<AlignedItem> oldSeq, IList<AlignedItem> newSeq, CompareOptions options)
    {
        try
        {
            return InnerAlign(oldSeq, newSeq, options);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in Aligner" + ex.Message, ex);
            throw new AlignmentException2("Error occurred in align document's annotations");
        }
    }

    internal static bool AreEqual<T>(T val1, T val2)
    {
        // Delegates to the first value's Equals, so a null first reference throws, and
        // AlignAnnotations then wraps that exception.
        return val1.Equals(val2);
    }
    private List<AlignedItem>[] InnerAlign(IList<AlignedItem> oldSeq, IList<AlignedItem> newSeq, CompareOptions options)
    {
        // Must be set before Align runs, because Compare reads it for every pair.
        mOptions = options;

        SequenceDiffer2<AlignedItem> diff = new SequenceDiffer2<AlignedItem>(new SequenceDiffer2<AlignedItem>.AlignDelegate(Compare), new SequenceDiffer2<AlignedItem>.EqualityDelegate(AreEqual));
        return diff.Align(oldSeq, newSeq);
    }
}
