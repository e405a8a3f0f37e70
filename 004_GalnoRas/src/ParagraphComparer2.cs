/*
 * Aligns two lists of paragraph changes into one merged list. CompareParagraphs stores the element
 * factory in a field that SplitLonger later uses, so the factory must be set before merging
 * begins. Any failure is logged and rethrown as a DocumentComparisonException. MergeParagraphs
 * walks both lists with one shared two-cell cursor, letting ComparisonHelpers gather insertions
 * and deletions and keeping a single copy of equal paragraphs. When one caption begins with the
 * other, the longer paragraph is cut in two so that the pieces can be compared on the next pass.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;

internal sealed class ParagraphComparer2
{
    private IDocumentElementFactory factory;

    internal List<StyleChangeBase> CompareParagraphs(IRecordSet first, IRecordSet second, IDocumentElementFactory elementFactory)
    {
        try
        {
            this.factory = elementFactory;
            return MergeParagraphs(first.Rows(), second.Rows());
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in MultiCompareParagraphs" + ex.Message, ex);
            throw new DocumentComparisonException("Error occurred in multi comparing PDF documents");
        }
    }

    private List<StyleChangeBase> MergeParagraphs(List<StyleChangeBase> firstParagraphs, List<StyleChangeBase> secondParagraphs)
    {
        var result = new List<StyleChangeBase>();
        // The cursor is passed as an array so that the helper calls work on the same indices the
        // loop reads.
        var pos = new[] { 0, 0 }; // [firstParPos, secondParPos]

        // Each pass either advances the cursor through a helper or the equal branch, or splits a
        // paragraph without moving the cursor, so the next pass compares the cut-off prefix with
        // the shorter caption.
        while (pos[0] < firstParagraphs.Count && pos[1] < secondParagraphs.Count)
        {
            if (ComparisonHelpers.HasChangeType(firstParagraphs[pos[0]], secondParagraphs[pos[1]], ChangeType.Inserted))
            {
                ComparisonHelpers.CollectInserted(firstParagraphs[pos[0]], secondParagraphs[pos[1]], pos, result);
                continue;
            }

            if (IsPartialMatch(firstParagraphs[pos[0]], secondParagraphs[pos[1]]))
            {
                SplitParagraph(firstParagraphs, secondParagraphs, pos[0], pos[1]);
                continue;
            }

            if (AreEqual(firstParagraphs[pos[0]], secondParagraphs[pos[1]]))
            {
                result.Add(firstParagraphs[pos[0]]);
                pos[0]++;
                pos[1]++;
                continue;
            }

            ComparisonHelpers.CollectDeleted(firstParagraphs[pos[0]], secondParagraphs[pos[1]], pos, result);
        }
        // Once either list runs out, whatever is left in both lists goes to AddRemaining.
        ComparisonHelpers.AddRemaining(firstParagraphs, secondParagraphs, result, pos);

        return result;
    }

    private static bool IsPartialMatch(StyleChangeBase first, StyleChangeBase second)
    {
        if (ContainsOther(first, second))
        {
            return true;
        }

        return ContainsOther(second, first);
    }

    private static bool ContainsOther(StyleChangeBase first, StyleChangeBase second)
    {
        // The caption must be strictly longer, so equal captions are never a partial match; with
        // ordinal comparison "abc" contains "ab" but not "abc".
        return first.Caption().Length > second.Caption().Length &&
               first.Caption().StartsWith(second.Caption(), StringComparison.Ordinal);
    }

    private void SplitParagraph(List<StyleChangeBase> firstParagraphs, List<StyleChangeBase> secondParagraphs, int pos1, int pos2)
    {
        // Only the list that holds the longer caption is edited, and the other list is left
        // unchanged.
        if (ContainsOther(firstParagraphs[pos1], secondParagraphs[pos2]))
        {
            SplitLonger(firstParagraphs, secondParagraphs, pos1, pos2);
            return;
        }

        SplitLonger(secondParagraphs, firstParagraphs, pos2, pos1);
    }

    /// <summary>
    /// This edits the given list in place. Both pieces keep the change type, formatting and style
    /// changes of the original. The cut is at the shorter caption's length, which the longer one
    /// starts with.
    /// </summary>
    private void SplitLonger(IList<StyleChangeBase> firstParagraphs, IList<StyleChangeBase> secondParagraphs, int pos1, int pos2)
    {
        // Cuts at the shorter caption's length, so the captions "Hello world" and "Hello" give the
        // pieces "Hello" and " world".
        var newPara1 = factory.CreateChange(firstParagraphs[pos1].GetChangeType(), firstParagraphs[pos1].GetFormatting() as ITextRunFormat,
            firstParagraphs[pos1].Caption().Substring(0, secondParagraphs[pos2].Caption().Length));
        newPara1.SetStyleChanges(firstParagraphs[pos1].GetStyleChanges());

        var newPara2 = factory.CreateChange(firstParagraphs[pos1].GetChangeType(), firstParagraphs[pos1].GetFormatting() as ITextRunFormat,
            firstParagraphs[pos1].Caption().Substring(secondParagraphs[pos2].Caption().Length));
        newPara2.SetStyleChanges(firstParagraphs[pos1].GetStyleChanges());

        // újrateszek két paragrafust
        // az első paragrafust beillesztem a listába
        firstParagraphs.RemoveAt(pos1);
        // Removing the original and inserting both pieces at pos1 and pos1 + 1 grows the list by
        // one and puts the prefix where the original was.
        firstParagraphs.Insert(pos1, newPara1);
        firstParagraphs.Insert(pos1 + 1, newPara2);
    }

    private static bool AreEqual(StyleChangeBase first, StyleChangeBase second)
    {
        // Captions must match exactly, and the change types may differ only when one is None and
        // the other NotModified, which count as the same.
        return first.Caption() == second.Caption() &&
               (first.GetChangeType() == second.GetChangeType() ||
                first.GetChangeType() == ChangeType.None &&
                second.GetChangeType() == ChangeType.NotModified ||
                second.GetChangeType() == ChangeType.None &&
                first.GetChangeType() == ChangeType.NotModified);
    }
}
