/*
 * Splits a text diff of two paragraphs into atoms that follow each side's runs. Compare diffs the
 * whole paragraph strings, then passes each diff chunk to a handler chosen by its kind. Every
 * handler walks an array of cumulative run end offsets and emits one atom for each run the chunk
 * overlaps. It then subtracts the consumed length from every entry, so each array stays relative
 * to the current read point on its side. Compare also sets the fields that the matched handler and
 * the style comparison read, so it must run first.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Each Compare call overwrites both fields, so overlapping calls on one instance would share them.
/// </summary>
internal sealed class DocumentComparer3
{
    /// <summary>
    /// ProcessStyleChanges reads this to decide whether style differences are computed.
    /// </summary>
    CompareOptions compareOptions;
    /// <summary>
    /// The matched-text handler creates atoms through this field. The deleted and inserted handlers
    /// use the factory parameter, which Compare stores here.
    /// </summary>
    IChangeFinder atomFactory;

    internal List<ChangeStateBase> Compare(CompositeNode4 oldParagraph, CompositeNode4 newParagraph, CompareOptions opts, IChangeFinder factory)
    {
        // The test is on the old node, but the width and level copied into atoms below are read
        // from the new node, falling back to 0 when it is not a SettingsBase2.
        bool usePageCoordinatesForAtoms = oldParagraph is SettingsBase2;

        atomFactory = factory;
        compareOptions = opts;

        string oldText = oldParagraph.ItemName;
        string newText = newParagraph.ItemName;

        IEnumerable<ChangeDescriptor> differences = CompareString(oldText, newText, opts);

        List<ChangeStateBase> atoms = new List<ChangeStateBase>();

        // With no runs on either side there is nothing to split.
        if (oldParagraph.GetChildren().Count == 0 && newParagraph.GetChildren().Count == 0)
        {
            return new List<ChangeStateBase>();
        }

        // Each entry is the end offset of a run, e.g. runs "ab" and "cde" give [2,5]. The handlers
        // change these arrays in place as text is consumed.
        int[] oldParagraphAtomTextLengths = CalculateAtomTextLengths(oldParagraph);
        int[] newParagraphAtomTextLengths = CalculateAtomTextLengths(newParagraph);

        // Chunks must be handled in diff order, because every handler assumes its array is already
        // shifted past all earlier text on its side.
        foreach (ChangeDescriptor x in differences)
        {
            switch (x.GetKind())
            {
                case ChangeType.NotModified:
                    ProcessMatchedPart(x, ref newParagraphAtomTextLengths, ref oldParagraphAtomTextLengths, newParagraph, oldParagraph, atoms);
                    break;
                case ChangeType.Deleted:
                    ProcessDeletedOrMovedFromParagraphPart(x, ref oldParagraphAtomTextLengths, oldParagraph, factory, atoms);
                    break;
                case ChangeType.Inserted:
                    ProcessInsertedOrMovedToParagraphPart(x, ref newParagraphAtomTextLengths, newParagraph, factory, atoms);
                    break;
            }
        }

        int offset = 0;
        // foreach casts each element to BoxMetrics. Atoms get consecutive offsets from their text
        // lengths, e.g. "ab", "cd" and "x" get 0, 2 and 4.
        foreach (BoxMetrics atom in atoms)
        {
            if (usePageCoordinatesForAtoms)
            {
                atom.SetWidth(newParagraph is SettingsBase2 ? ((SettingsBase2)newParagraph).Width : 0);
                atom.SetDepth(newParagraph is SettingsBase2 ? ((SettingsBase2)newParagraph).Level : 0);
            }
            atom.SetHeight(offset);
            offset += atom.ItemName.Length;
        }
        return atoms;
    }

    /// <summary>
    /// Builds prefix sums of the child text lengths. A run of length 0 repeats the previous entry.
    /// </summary>
    private static int[] CalculateAtomTextLengths(CompositeNode4 paragraph)
    {
        List<ChangeStateBase> oldAtoms = paragraph.GetChildren();
        int[] oldParagraphAtomTextLengths = new int[oldAtoms.Count];
        // A paragraph without runs gives an empty array, so its side emits no atoms.
        if (oldAtoms.Count == 0)
            return oldParagraphAtomTextLengths;
        oldParagraphAtomTextLengths[0] = oldAtoms[0].ItemName.Length;

        for (int i = 1; i < oldAtoms.Count; ++i)
            oldParagraphAtomTextLengths[i] = oldAtoms[i].ItemName.Length + oldParagraphAtomTextLengths[i - 1];
        return oldParagraphAtomTextLengths;
    }

    private static IEnumerable<ChangeDescriptor> CompareString(string oldText, string newText, CompareOptions opts)
    {
        IEnumerable<ChangeDescriptor> differences = null;
        if (opts.DetalisationLevel == DetalisationLevel.Low)
        {
            TextDiffer2 lowLevelComparer = new TextDiffer2();
            differences = lowLevelComparer.Compare(oldText, newText, opts);
        }
        else
        {
            TextDiffer higherLevelComparer = new TextDiffer();
            differences = higherLevelComparer.CompareLines(oldText, newText, opts);
        }

        return differences;
    }

    /// <summary>
    /// Walks both arrays in step with two indices, which are positions in the arrays despite their
    /// names, and cuts the chunk wherever a run on either side ends. Each piece is created against
    /// the new run's Target and gets its style changes from the old and new runs at the current
    /// indices. SetText trims the descriptor in place after each piece.
    /// </summary>
    private void ProcessMatchedPart(ChangeDescriptor x, ref int[] newParagraphAtomTextLengths, ref int[] oldParagraphAtomTextLengths, CompositeNode4 newParagraph, CompositeNode4 oldParagraph, ICollection<ChangeStateBase> result)
    {
        int oldParagraphAtomTextLength = 0;
        int newParagraphAtomTextLength = 0;

        // With a single run on a side, every piece goes to that run, so the length test for that
        // side is skipped.
        bool anyLength1 = false;
        if (oldParagraphAtomTextLengths.Length == 1)
        {
            anyLength1 = true;
        }

        bool isAny1 = false;
        if (newParagraphAtomTextLengths.Length == 1)
        {
            isAny1 = true;
        }

        while (newParagraphAtomTextLength < newParagraphAtomTextLengths.Length && oldParagraphAtomTextLength < oldParagraphAtomTextLengths.Length)
        {
            // A positive entry is the number of chars left in that run. Entries at or below 0
            // belong to runs that are already consumed.
            if (isAny1 || x.GetText().Length <= newParagraphAtomTextLengths[newParagraphAtomTextLength])
            {
                // If the remainder fits both current runs, it becomes one atom and the walk stops.
                // Otherwise, while the old run still has chars, only those are emitted: with 2
                // left and chunk "abcd" it emits "ab" and keeps "cd" for the next old run.
                if (anyLength1 || x.GetText().Length <= oldParagraphAtomTextLengths[oldParagraphAtomTextLength])
                {
                    BoxMetrics atom = atomFactory.FindChange(x.GetKind(), x.GetText(), newParagraph.GetChildren()[newParagraphAtomTextLength].Target);
                    this.ProcessStyleChanges(oldParagraph.GetChildren()[oldParagraphAtomTextLength] as BoxMetrics, newParagraph.GetChildren()[newParagraphAtomTextLength] as BoxMetrics, atom);
                    result.Add(atom);

                    // Matched text advances both sides equally, so both arrays are shifted.
                    UpdateAtomTextLengthsArray(newParagraphAtomTextLengths, oldParagraphAtomTextLengths, x.GetText().Length);
                    break;
                }
                else if (oldParagraphAtomTextLengths[oldParagraphAtomTextLength] > 0)
                {
                    // divide old paragraph text
                    BoxMetrics atom = atomFactory.FindChange(x.GetKind(), x.GetText().Substring(0, oldParagraphAtomTextLengths[oldParagraphAtomTextLength]), newParagraph.GetChildren()[newParagraphAtomTextLength].Target);
                    this.ProcessStyleChanges(oldParagraph.GetChildren()[oldParagraphAtomTextLength] as BoxMetrics, newParagraph.GetChildren()[newParagraphAtomTextLength] as BoxMetrics, atom);
                    result.Add(atom);

                    // The old run's remaining count is read before the shift, so the cut and the
                    // shift use the same length and text and arrays stay aligned.
                    x.SetText(x.GetText().Substring(oldParagraphAtomTextLengths[oldParagraphAtomTextLength], x.GetText().Length - oldParagraphAtomTextLengths[oldParagraphAtomTextLength]));
                    UpdateAtomTextLengthsArray(newParagraphAtomTextLengths, oldParagraphAtomTextLengths, oldParagraphAtomTextLengths[oldParagraphAtomTextLength]);
                }

                // Reached after a split, or when the old run was already consumed. In both cases
                // the next old run is tried.
                oldParagraphAtomTextLength++;
                if (oldParagraphAtomTextLength >= oldParagraphAtomTextLengths.Length)
                    break;
            }
            else if (newParagraphAtomTextLengths[newParagraphAtomTextLength] > 0 && oldParagraphAtomTextLengths[oldParagraphAtomTextLength] > 0)
            {
                // Here the chunk outruns the new run and both runs still have chars. If it fits
                // the old run, emit up to the new run's end and move to the next new run.
                if (x.GetText().Length <= oldParagraphAtomTextLengths[oldParagraphAtomTextLength])
                {
                    BoxMetrics atom = atomFactory.FindChange(x.GetKind(), x.GetText().Substring(0, newParagraphAtomTextLengths[newParagraphAtomTextLength]), newParagraph.GetChildren()[newParagraphAtomTextLength].Target);
                    this.ProcessStyleChanges(oldParagraph.GetChildren()[oldParagraphAtomTextLength] as BoxMetrics, newParagraph.GetChildren()[newParagraphAtomTextLength] as BoxMetrics, atom);
                    result.Add(atom);

                    x.SetText(x.GetText().Substring(newParagraphAtomTextLengths[newParagraphAtomTextLength], x.GetText().Length - newParagraphAtomTextLengths[newParagraphAtomTextLength]));
                    UpdateAtomTextLengthsArray(newParagraphAtomTextLengths, oldParagraphAtomTextLengths, newParagraphAtomTextLengths[newParagraphAtomTextLength]);
                    newParagraphAtomTextLength++;
                    if (newParagraphAtomTextLength >= newParagraphAtomTextLengths.Length)
                        break;
                }
                else
                {
                    // The chunk outruns both runs, so it is cut at the nearer run end. Example:
                    // new has 3 left, old has 5 left and the chunk has 7 chars. This emits 3,
                    // keeps 4, advances only the new index and leaves the old run with 2.
                    int minLen = Math.Min(newParagraphAtomTextLengths[newParagraphAtomTextLength], oldParagraphAtomTextLengths[oldParagraphAtomTextLength]);
                    BoxMetrics atomEqual = atomFactory.FindChange(x.GetKind(), x.GetText().Substring(0, minLen), newParagraph.GetChildren()[newParagraphAtomTextLength].Target);
                    this.ProcessStyleChanges(oldParagraph.GetChildren()[oldParagraphAtomTextLength] as BoxMetrics, newParagraph.GetChildren()[newParagraphAtomTextLength] as BoxMetrics, atomEqual);
                    result.Add(atomEqual);

                    x.SetText(x.GetText().Substring(minLen, x.GetText().Length - minLen));

                    // These calls must come before the shift, because they compare each run's
                    // unshifted count with minLen to find which run ended.
                    PrepareToNextOneModifiedAtom(newParagraphAtomTextLengths[newParagraphAtomTextLength], minLen, ref newParagraphAtomTextLength);
                    PrepareToNextOneModifiedAtom(oldParagraphAtomTextLengths[oldParagraphAtomTextLength], minLen, ref oldParagraphAtomTextLength);

                    UpdateAtomTextLengthsArray(newParagraphAtomTextLengths, oldParagraphAtomTextLengths, minLen);
                }
            }
            else if (TwoParagraphsAreEqualPart(ref newParagraphAtomTextLength, ref oldParagraphAtomTextLength, newParagraphAtomTextLengths, oldParagraphAtomTextLengths))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Called when a current run has no chars left. It steps past each consumed entry and returns
    /// true to stop once either index is at the end. The new index may step past the end here, and
    /// the caller's loop condition then ends the walk.
    /// </summary>
    private bool TwoParagraphsAreEqualPart(ref int newParagraphAtomTextLength, ref int oldParagraphAtomTextLength, int[] newParagraphAtomTextLengths, int[] oldParagraphAtomTextLengths)
    {
        if (newParagraphAtomTextLength >= newParagraphAtomTextLengths.Length)
        {
            return true;
        }
        if (newParagraphAtomTextLengths[newParagraphAtomTextLength] <= 0)
            newParagraphAtomTextLength++;

        if (oldParagraphAtomTextLength < oldParagraphAtomTextLengths.Length)
        {
            if (oldParagraphAtomTextLengths[oldParagraphAtomTextLength] <= 0)
                oldParagraphAtomTextLength++;
        }
        else
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Subtracts the consumed length from every entry of both arrays. Runs that end at or before
    /// the new read point drop to 0 or below.
    /// </summary>
    static void UpdateAtomTextLengthsArray(int[] newParagraphAtomTextLengths, int[] oldParagraphAtomTextLengths, int len)
    {
        for (int i = 0; i < oldParagraphAtomTextLengths.Length; i++)
        {
            oldParagraphAtomTextLengths[i] = oldParagraphAtomTextLengths[i] - len;
        }
        for (int j = 0; j < newParagraphAtomTextLengths.Length; j++)
        {
            newParagraphAtomTextLengths[j] = newParagraphAtomTextLengths[j] - len;
        }
    }

    /// <summary>
    /// Advances the index only when the piece ended exactly at this run's end, i.e. its remaining
    /// count equals minLen.
    /// </summary>
    static void PrepareToNextOneModifiedAtom(int textLength, int minLen, ref int atomTextLength)
    {
        int textLen = textLength;
        int minTextLen = minLen;
        if (textLen == minTextLen)
            atomTextLength++;
    }

    /// <summary>
    /// Does nothing unless both runs are BoxMetrics. Otherwise it attaches the style differences
    /// and turns the atom's kind into StyleChanged when any exist. With DetectStyleChanges off, the
    /// list is empty rather than null.
    /// </summary>
    void ProcessStyleChanges(ChangeStateBase atomOld, ChangeStateBase atomNew, ChangeStateBase atomResult)
    {
        if (atomOld != null && atomNew != null)
        {
            if (compareOptions.DetectStyleChanges)
            {
                StyleComparer stCmpr = new StyleComparer();
                atomResult.StyleChanges = stCmpr.CompareStyles(atomOld, atomNew);
                atomResult.ChangeType = atomResult.StyleChanges.Count > 0 ? ChangeType.StyleChanged : atomResult.ChangeType;
            }
            else
            {
                atomResult.StyleChanges = new List<StyleChangeInfo>();
            }
        }
    }

    /// <summary>
    /// Splits a deleted chunk over the old runs only, because deleted text has no place on the new
    /// side. Example: array [2,5] and chunk "abcd" give "ab" on run 0, then "cd" on run 1, leaving
    /// [-2,1].
    /// </summary>
    private void ProcessDeletedOrMovedFromParagraphPart(ChangeDescriptor x, ref int[] oldParagraphAtomTextLengths, CompositeNode4 paragraph, IChangeFinder factory, ICollection<ChangeStateBase> result)
    {
        int oldParagraphAtomTextLength = 0;

        bool anyLength1 = false;
        if (oldParagraphAtomTextLengths.Length == 1)
        {
            anyLength1 = true;
        }

        while (oldParagraphAtomTextLength < oldParagraphAtomTextLengths.Length)
        {
            // An entry at or below 0 fails both tests, so the index step at the end skips that
            // consumed run.
            if (anyLength1 || x.GetText().Length <= oldParagraphAtomTextLengths[oldParagraphAtomTextLength])
            {
                BoxMetrics atom = factory.FindChange(x.GetKind(), x.GetText(), paragraph.GetChildren()[oldParagraphAtomTextLength].Target);
                for (int len = 0; len < oldParagraphAtomTextLengths.Length; len++)
                    oldParagraphAtomTextLengths[len] = oldParagraphAtomTextLengths[len] - x.GetText().Length;

                result.Add(atom);
                break;
            }
            else if (oldParagraphAtomTextLengths[oldParagraphAtomTextLength] > 0)
            {
                // divide atom
                BoxMetrics atom = factory.FindChange(x.GetKind(), x.GetText().Substring(0, oldParagraphAtomTextLengths[oldParagraphAtomTextLength]), paragraph.GetChildren()[oldParagraphAtomTextLength].Target);
                x.SetText(x.GetText().Substring(oldParagraphAtomTextLengths[oldParagraphAtomTextLength], x.GetText().Length - oldParagraphAtomTextLengths[oldParagraphAtomTextLength]));
                int len = oldParagraphAtomTextLengths[oldParagraphAtomTextLength];
                for (int i = 0; i < oldParagraphAtomTextLengths.Length; i++)
                    oldParagraphAtomTextLengths[i] = oldParagraphAtomTextLengths[i] - len;

                result.Add(atom);
            }
            oldParagraphAtomTextLength++;
            if (oldParagraphAtomTextLength >= oldParagraphAtomTextLengths.Length)
                break;
        }
    }

    /// <summary>
    /// Mirrors the deleted handler for inserted text. It shifts only the new array and takes each
    /// atom's Target from the new run the piece lands in.
    /// </summary>
    private void ProcessInsertedOrMovedToParagraphPart(ChangeDescriptor x, ref int[] newParagraphAtomTextLengths, CompositeNode4 paragraph, IChangeFinder factory, ICollection<ChangeStateBase> result)
    {
        int newParagraphAtomTextLength = 0;

        bool isAny1 = false;
        if (newParagraphAtomTextLengths.Length == 1)
        {
            isAny1 = true;
        }

        while (newParagraphAtomTextLength < newParagraphAtomTextLengths.Length)
        {
            if (isAny1 || x.GetText().Length <= newParagraphAtomTextLengths[newParagraphAtomTextLength])
            {
                BoxMetrics atom = factory.FindChange(x.GetKind(), x.GetText(), paragraph.GetChildren()[newParagraphAtomTextLength].Target);
                for (int len = 0; len < newParagraphAtomTextLengths.Length; len++)
                    newParagraphAtomTextLengths[len] = newParagraphAtomTextLengths[len] - x.GetText().Length;

                result.Add(atom);
                break;
            }
            else if (newParagraphAtomTextLengths[newParagraphAtomTextLength] > 0)
            {
                // divide atom
                BoxMetrics atom = factory.FindChange(x.GetKind(), x.GetText().Substring(0, newParagraphAtomTextLengths[newParagraphAtomTextLength]), paragraph.GetChildren()[newParagraphAtomTextLength].Target);
                x.SetText(x.GetText().Substring(newParagraphAtomTextLengths[newParagraphAtomTextLength], x.GetText().Length - newParagraphAtomTextLengths[newParagraphAtomTextLength]));
                int len = newParagraphAtomTextLengths[newParagraphAtomTextLength];
                for (int i = 0; i < newParagraphAtomTextLengths.Length; i++)
                    newParagraphAtomTextLengths[i] = newParagraphAtomTextLengths[i] - len;

                result.Add(atom);
            }

            newParagraphAtomTextLength++;
            if (newParagraphAtomTextLength >= newParagraphAtomTextLengths.Length)
                break;
        }
    }
}
