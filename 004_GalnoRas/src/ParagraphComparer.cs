/*
 * Compares the text of two text nodes and returns one clone of the modified node for each run of
 * consecutive changes of the same kind. CompareParagraphs is the guarded entry point around
 * CompareTexts. CompareTexts removes CRLF pairs and skips diffing when the texts match. Otherwise
 * it picks a differ by detail level and merges adjacent change descriptors of equal kind.
 * CreateParagraphs and CloneWithText then turn each merged run into a node carrying that run's
 * text and change type.
 */
using System;

using GalnoRas.Comparison.Options;
using System.Collections.Generic;

using System.Text;

using System.Linq;

#pragma warning disable 1591
internal sealed class ParagraphComparer
#pragma warning restore 1591
{
#pragma warning disable 1591
    internal List<ITextNode> CompareParagraphs(ITextNode originalChangeItem, ITextNode modifiedChangeItem, CompareOptions compareOptions)
#pragma warning restore 1591
    {
        try
        {
            return CompareTexts(originalChangeItem, modifiedChangeItem, compareOptions);
        }
        catch (Exception ex)
        {
            // Any failure is logged and replaced by a GalnoRasComparisonException without the
            // original as inner exception.
            LoggerHub.LogError("Fatal error in ParagraphDiff" + ex.Message, ex);
            // Callers only ever see GalnoRasComparisonException from this method; the cause is
            // kept solely in the log entry written just before.
            throw new GalnoRasComparisonException();
        }
    }

#pragma warning disable 1591
    internal List<ITextNode> CompareTexts(ITextNode originalTextFragment, ITextNode modifiedTextFragment, CompareOptions compareOptions)
#pragma warning restore 1591
    {
        //Handling new lines \n
        string strOriginalTextFragment = originalTextFragment.Text;
        string strmodifiedTextFragment = modifiedTextFragment.Text;
        // Only "\r\n" pairs are removed; a lone "\n" or "\r" stays, so "a\r\nb" becomes "ab" while
        // "a\nb" is unchanged. Texts that differ only by CRLF breaks therefore compare equal.
        strOriginalTextFragment = strOriginalTextFragment.Contains("\r\n") ? strOriginalTextFragment.Replace("\r\n", "") : strOriginalTextFragment;
        strmodifiedTextFragment = strmodifiedTextFragment.Contains("\r\n") ? strmodifiedTextFragment.Replace("\r\n", "") : strmodifiedTextFragment;
        var changes = new List<ChangeDescriptor>();

        // Equal texts yield a single NotModified descriptor holding the whole text, and neither
        // differ runs.
        if (strOriginalTextFragment == strmodifiedTextFragment)
        {
            changes.Add(new ChangeDescriptor(GalnoRas.Comparison.Options.ChangeType.NotModified, strOriginalTextFragment.Length, strOriginalTextFragment));
        }
        else
        {
            // Low detail uses TextDiffer2.Compare; every other level goes through
            // TextDiffer.CompareLines.
            if (compareOptions.DetalisationLevel == DetalisationLevel.Low)
            {
                TextDiffer2 comparer = new TextDiffer2();
                changes = comparer.Compare(strOriginalTextFragment, strmodifiedTextFragment, compareOptions);
            }
            else
            {
                TextDiffer comparer = new TextDiffer();
                changes = comparer.CompareLines(strOriginalTextFragment, strmodifiedTextFragment, compareOptions);

            }
        }

        StringBuilder mergePart;
        GalnoRas.Comparison.Options.ChangeType mergeType;
        var mergedChanges = new List<ChangeDescriptor>();

        // An empty change list leaves mergedChanges empty, so the result is an empty list.
        // Otherwise runs are joined by kind: descriptors of kinds A "x", A "y", B "z", A "w" merge
        // into A "xy", B "z", A "w".
        if (changes.Count > 0)
        {
            mergeType = changes[0].GetKind();//interested in what ChangeType
            mergePart = new StringBuilder();

            foreach (var compareResultPart in changes)
            {
                if (compareResultPart.GetKind() == mergeType)
                {
                    mergePart.Append(compareResultPart.GetText());
                }
                else
                {
                    mergedChanges.Add(new ChangeDescriptor(mergeType, mergePart.ToString()));
                    mergeType = compareResultPart.GetKind();
                    mergePart = new StringBuilder();
                    mergePart.Append(compareResultPart.GetText());
                }
            }
            // The loop only flushes a run when the kind changes, so the final run is added here.
            mergedChanges.Add(new ChangeDescriptor(mergeType, mergePart.ToString()));
        }

        return CreateParagraphs(mergedChanges, originalTextFragment, modifiedTextFragment);

    }

    internal static List<ITextNode> CreateParagraphs(List<ChangeDescriptor> changes, ITextNode originalTextFragment, ITextNode modifiedTextFragment)
    {

        List<ITextNode> lstGDChangeInfo = new List<ITextNode>();


        foreach (var change in changes)
        {
            // Every node is cloned from the modified fragment, whatever the change kind. A null
            // entry is added when CloneWithText cannot produce an ITextNode.
            lstGDChangeInfo.Add(CloneWithText(change.GetKind(), change.GetText(), modifiedTextFragment));
        }

        return lstGDChangeInfo;
    }

    internal static ITextNode CloneWithText(GalnoRas.Comparison.Options.ChangeType changeType, string text, ITextNode comparedText)
    {

        ITextNode spreadTextItemInfo;

        //Clone the item
        ITextNode spreadTextItem = comparedText.Clone() as ITextNode;

        //clone the properety StyleChangeInfo\Style

        if (spreadTextItem != null)
        {
            spreadTextItemInfo = spreadTextItem;
            spreadTextItemInfo.Text = text;
            spreadTextItemInfo.Type = changeType;
            // StyleChangeInfo and Style are assigned from the source node after cloning, so the
            // result carries the source's values whatever Clone produced for them.
            spreadTextItemInfo.StyleChangeInfo = comparedText.StyleChangeInfo;
            spreadTextItemInfo.Style = comparedText.Style;
            

            return spreadTextItemInfo;
        }
        // Reached when Clone() returns something that is not an ITextNode.
        return null;
    }
}
