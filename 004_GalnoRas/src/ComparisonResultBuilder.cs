/*
 * Splits the diff of two run-based texts into styled change runs, so that each piece of text keeps
 * the formatting, layout and style differences of the run it came from. BuildChanges chooses a
 * text differ, diffs the plain texts of both record sets, and turns each record set's run captions
 * into running end offsets. BuildChangeRuns then walks the change descriptors in order. Unchanged
 * text is cut wherever a source or a target run ends. Deleted text is cut only at source run
 * boundaries and inserted text only at target run boundaries. Both offset arrays are shared,
 * mutable state: every emitted piece subtracts its length from them, so they always measure from
 * the current text position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

internal sealed class ComparisonResultBuilder
{
    /// <summary>
    /// Low detalisation uses TextDiffer2.Compare; every other level uses TextDiffer.CompareLines.
    /// The offset arrays and the run arrays are built from separate Rows() enumerations, so both
    /// must yield the runs in the same order.
    /// </summary>
    internal List<StyleChangeBase> BuildChanges(IRecordSet source, IRecordSet target, CompareOptions options, IDocumentElementFactory factory)
    {
        string sourceText = source.GetText();
        string targetText = target.GetText();
        List<ChangeDescriptor> changes;
        if (options.DetalisationLevel == DetalisationLevel.Low)
        {
            TextDiffer2 differ = new TextDiffer2();
            changes = differ.Compare(sourceText, targetText, options);
        }
        else
        {
            TextDiffer differ = new TextDiffer();
            changes = differ.CompareLines(sourceText, targetText, options);
        }
        // Offsets are computed from run captions, so the diffed text from GetText() must be the
        // captions joined in row order, or the cuts will not land on run boundaries.
        int[] sourceLengths = GetCumulativeLengths(source);
        int[] targetLengths = GetCumulativeLengths(target);
        return BuildChangeRuns(changes, sourceLengths, targetLengths, source.Rows().ToArray(), target.Rows().ToArray(), factory);
    }

    /// <summary>
    /// Trace with target runs "Hello"," world" (offsets [5,11]), source runs "Hello wor","ld"
    /// ([9,11]) and an unchanged "Hello world". First, 11 fits neither current run, and common is
    /// 5, giving "Hello". The target index advances, and the offsets become [0,6] and [4,6]. Next,
    /// 6 fits target run 1 but not source run 0, giving " wor"; the offsets become [-4,2] and
    /// [0,2]. Last, "ld" fits both current runs. Result: "Hello", " wor", "ld".
    /// </summary>
    internal static List<StyleChangeBase> BuildChangeRuns(List<ChangeDescriptor> changes, int[] sourceLengths, int[] targetLengths, StyleChangeBase[] sourceRuns, StyleChangeBase[] targetRuns, IDocumentElementFactory factory)
    {
        List<StyleChangeBase> result = new List<StyleChangeBase>();
        foreach (ChangeDescriptor change in changes)
        {
            // Only unchanged text is split against both documents and gets a style comparison.
            // Deleted and inserted descriptors skip this loop and go straight to AddDeletedRuns or
            // AddInsertedRuns.
            if (change.GetKind() == ChangeType.NotModified)
            {
                int targetIndex = 0;
                int sourceIndex = 0;
                while (true)
                {
                    // Each array entry holds the characters left from the current position to the
                    // end of that run. Zero or less means the run has already been used up.
                    if (change.GetText().Length <= targetLengths[targetIndex])
                    {
                        if (change.GetText().Length <= sourceLengths[sourceIndex])
                        {
                            // The rest of the text fits in both current runs, so it is emitted
                            // whole. Layout, depth, opacity and offset are taken from the target
                            // run, and the style changes compare the source run against the target
                            // run.
                            StyleChangeBase run = factory.CreateChange(change.GetKind(), targetRuns[targetIndex].GetFormatting() as ITextRunFormat, change.GetText());
                            run.SetLayout(ScaleLayout(targetRuns[targetIndex].GetLayout() as Quad, targetRuns[targetIndex]));
                            run.SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)sourceRuns[sourceIndex], (ChangeElement)targetRuns[targetIndex]));
                            run.SetDepth(targetRuns[targetIndex].GetDepth());
                            run.Opacity(targetRuns[targetIndex].GetOpacity());
                            run.SetOffset(targetRuns[targetIndex].GetOffset());
                            result.Add(run);
                            ShiftLengths(sourceLengths, targetLengths, change.GetText().Length);
                            break;
                        }
                        // The text goes past the current source run, so only that run's remainder
                        // is emitted. The source index then advances while the target index stays
                        // put.
                        if (sourceLengths[sourceIndex] > 0)
                        {
                            StyleChangeBase run = factory.CreateChange(change.GetKind(), targetRuns[targetIndex].GetFormatting() as ITextRunFormat, change.GetText().Substring(0, sourceLengths[sourceIndex]));
                            run.SetLayout(ScaleLayout(targetRuns[targetIndex].GetLayout() as Quad, targetRuns[targetIndex]));
                            run.SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)sourceRuns[sourceIndex], (ChangeElement)targetRuns[targetIndex]));
                            run.SetDepth(targetRuns[targetIndex].GetDepth());
                            run.Opacity(targetRuns[targetIndex].GetOpacity());
                            run.SetOffset(targetRuns[targetIndex].GetOffset());
                            result.Add(run);
                            // The text is cut before ShiftLengths runs, because the cut needs the
                            // remaining length before it is reduced to zero.
                            change.SetText(change.GetText().Substring(sourceLengths[sourceIndex], change.GetText().Length - sourceLengths[sourceIndex]));
                            ShiftLengths(sourceLengths, targetLengths, sourceLengths[sourceIndex]);
                        }
                        sourceIndex++;
                        continue;
                    }
                    // The text goes past the current target run. If both current runs still have
                    // characters, the piece ends at the nearer boundary. Otherwise SkipEmpty moves
                    // past spent runs, and the loop ends once either index runs off its array.
                    if (BoolArrays.AllTrue(new bool[] { targetLengths[targetIndex] > 0, sourceLengths[sourceIndex] > 0 }))
                    {
                        if (change.GetText().Length <= sourceLengths[sourceIndex])
                        {
                            // The text fits the source run but not the target run, so the piece
                            // stops at the target boundary and only the target index moves on.
                            StyleChangeBase run = factory.CreateChange(change.GetKind(), targetRuns[targetIndex].GetFormatting() as ITextRunFormat, change.GetText().Substring(0, targetLengths[targetIndex]));
                            run.SetLayout(ScaleLayout(targetRuns[targetIndex].GetLayout() as Quad, targetRuns[targetIndex]));
                            run.SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)sourceRuns[sourceIndex], (ChangeElement)targetRuns[targetIndex]));
                            run.SetDepth(targetRuns[targetIndex].GetDepth());
                            run.Opacity(targetRuns[targetIndex].GetOpacity());
                            run.SetOffset(targetRuns[targetIndex].GetOffset());
                            result.Add(run);
                            change.SetText(change.GetText().Substring(targetLengths[targetIndex], change.GetText().Length - targetLengths[targetIndex]));
                            ShiftLengths(sourceLengths, targetLengths, targetLengths[targetIndex]);
                            targetIndex++;
                        }
                        else
                        {
                            // The text is longer than both current runs, so the piece ends at
                            // whichever run ends first. For example, with 5 and 9 characters
                            // remaining, common is 5.
                            int common = Math.Min(targetLengths[targetIndex], sourceLengths[sourceIndex]);
                            StyleChangeBase run = factory.CreateChange(change.GetKind(), targetRuns[targetIndex].GetFormatting() as ITextRunFormat, change.GetText().Substring(0, common));
                            run.SetLayout(ScaleLayout(targetRuns[targetIndex].GetLayout() as Quad, targetRuns[targetIndex]));
                            run.SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)sourceRuns[sourceIndex], (ChangeElement)targetRuns[targetIndex]));
                            run.SetDepth(targetRuns[targetIndex].GetDepth());
                            run.Opacity(targetRuns[targetIndex].GetOpacity());
                            run.SetOffset(targetRuns[targetIndex].GetOffset());
                            result.Add(run);
                            change.SetText(change.GetText().Substring(common, change.GetText().Length - common));
                            // These checks must run before ShiftLengths, while the entries still
                            // hold the pre-cut remainders. An index advances only when its run
                            // ends exactly at the cut, and both advance when the two runs end
                            // together.
                            AdvanceIfEqual(targetLengths[targetIndex], common, ref targetIndex);
                            AdvanceIfEqual(sourceLengths[sourceIndex], common, ref sourceIndex);
                            ShiftLengths(sourceLengths, targetLengths, common);
                        }
                    }
                    else if (SkipEmpty(ref sourceIndex, ref targetIndex, sourceLengths, targetLengths))
                    {
                        break;
                    }
                }
            }
            // At most one of these two calls emits anything, depending on the kind. Each one
            // shifts only its own document's offsets, because deleted text exists only in the
            // source and inserted text only in the target.
            AddDeletedRuns(change, sourceLengths, result, sourceRuns, factory);
            AddInsertedRuns(change, targetLengths, result, targetRuns, factory);
        }
        return result;
    }

    private static void AdvanceIfEqual(int length, int consumed, ref int index)
    {
        if (length == consumed)
        {
            index = index + 1;
        }
    }

    private static void AddDeletedRuns(ChangeDescriptor change, IList<int> lengths, ICollection<StyleChangeBase> result, IList<StyleChangeBase> runs, IDocumentElementFactory factory)
    {
        if (change.GetKind() == ChangeType.Deleted)
        {
            AddRuns(change, lengths, result, runs, factory);
        }
    }

    private static void AddInsertedRuns(ChangeDescriptor change, IList<int> lengths, ICollection<StyleChangeBase> result, IList<StyleChangeBase> runs, IDocumentElementFactory factory)
    {
        if (change.GetKind() == ChangeType.Inserted)
        {
            AddRuns(change, lengths, result, runs, factory);
        }
    }

    /// <summary>
    /// Returns true to stop the splitting loop when the target index, or after that the source
    /// index, is already past its array. Otherwise it steps over at most one spent run on each side
    /// per call.
    /// </summary>
    private static bool SkipEmpty(ref int sourceIndex, ref int targetIndex, IList<int> sourceLengths, IList<int> targetLengths)
    {
        if (targetIndex >= targetLengths.Count)
        {
            return true;
        }
        if (targetLengths[targetIndex] <= 0)
        {
            targetIndex = targetIndex + 1;
        }
        if (sourceIndex < sourceLengths.Count)
        {
            if (sourceLengths[sourceIndex] <= 0)
            {
                sourceIndex = sourceIndex + 1;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both arrays are always shifted by the same amount, so source and target offsets stay
    /// measured from the same point of the unchanged text.
    /// </summary>
    private static void ShiftLengths(IList<int> first, IList<int> second, int amount)
    {
        for (int i = 0; i < second.Count; i++)
        {
            second[i] -= amount;
        }
        for (int i = 0; i < first.Count; i++)
        {
            first[i] -= amount;
        }
    }

    /// <summary>
    /// Returns a new Quad whose third value is divided by the run's caption length; for example, 40
    /// with the caption "abcd" gives 10. An empty caption makes this double division give infinity
    /// or NaN rather than throw. A null quad gives null.
    /// </summary>
    private static Quad ScaleLayout(Quad quad, StyleChangeBase run)
    {
        if (quad != null)
        {
            double opacity = quad.Opacity() / run.Caption().Length;
            return new Quad(quad.Radius(), quad.Spacing(), opacity, quad.Thickness());
        }
        return null;
    }

    /// <summary>
    /// Turns caption lengths into running end offsets; for example, captions "ab", "cde", "f" give
    /// [2,5,6]. No rows gives an empty array.
    /// </summary>
    private static int[] GetCumulativeLengths(IRecordSet records)
    {
        List<int> lengths = new List<int>();
        int index = 0;
        foreach (StyleChangeBase row in records.Rows())
        {
            lengths.Add(row.Caption().Length);
            if (index > 0)
            {
                lengths[index] += lengths[index - 1];
            }
            index++;
        }
        return lengths.ToArray();
    }

    /// <summary>
    /// Scans the runs from the first one. Runs already spent by earlier changes have no remainder
    /// left, so they produce no pieces. Each piece that ends before the text is done trims the text
    /// and shifts every offset. The method returns once the remaining text fits in the current run.
    /// </summary>
    private static void AddRuns(ChangeDescriptor change, IList<int> lengths, ICollection<StyleChangeBase> result, IList<StyleChangeBase> runs, IDocumentElementFactory factory)
    {
        int index = 0;
        while (true)
        {
            if (change.GetText().Length <= lengths[index])
            {
                StyleChangeBase run = factory.CreateChange(change.GetKind(), runs[index].GetFormatting() as ITextRunFormat, change.GetText());
                if (runs[index].GetLayout() != null)
                {
                    // The layout is rebuilt through the factory from the run's opacity and offset
                    // plus its layout's values, and is then scaled by the run's caption length,
                    // like unchanged pieces.
                    Quad rectangle = (Quad)factory.CreateRectangle(runs[index].GetOpacity(), runs[index].GetOffset(), runs[index].GetLayout().Opacity(), runs[index].GetLayout().Thickness());
                    run.SetLayout(ScaleLayout(rectangle, runs[index]));
                }
                for (int i = 0; i < lengths.Count; i++)
                {
                    lengths[i] -= change.GetText().Length;
                }
                run.SetDepth(runs[index].GetDepth());
                // Unlike unchanged pieces, these runs get no style comparison. They only inherit
                // the depth and formatting of the run they were cut from.
                CopyFormatting((ChangeElement)run, (ChangeElement)runs[index]);
                result.Add(run);
                LoggerHub.LogTrace("Run (" + run.Caption() + ") was " + run.GetChangeType().ToString() + ".");
                return;
            }
            if (lengths[index] > 0)
            {
                StyleChangeBase run = factory.CreateChange(change.GetKind(), runs[index].GetFormatting() as ITextRunFormat, change.GetText().Substring(0, lengths[index]));
                if (runs[index].GetLayout() != null)
                {
                    Quad rectangle = (Quad)factory.CreateRectangle(runs[index].GetOpacity(), runs[index].GetOffset(), runs[index].GetLayout().Opacity(), runs[index].GetLayout().Thickness());
                    run.SetLayout(ScaleLayout(rectangle, runs[index]));
                }
                change.SetText(change.GetText().Substring(lengths[index], change.GetText().Length - lengths[index]));
                int consumed = lengths[index];
                for (int i = 0; i < lengths.Count; i++)
                {
                    lengths[i] -= consumed;
                }
                run.SetDepth(runs[index].GetDepth());
                CopyFormatting((ChangeElement)run, (ChangeElement)runs[index]);
                result.Add(run);
                LoggerHub.LogTrace("Run (" + run.Caption() + ") was " + run.GetChangeType().ToString() + ".");
            }
            index++;
        }
    }

    /// <summary>
    /// When the source formatting is a hyperlink, the flag and URL are first written into the
    /// target's existing formatting object, so that object must already be a non-null
    /// ITextRunFormat. The target then takes the source's formatting.
    /// </summary>
    private static void CopyFormatting(ChangeElement target, ChangeElement source)
    {
        if (source.GetFormatting() != null && ((ITextRunFormat)source.GetFormatting()).IsHyperlink)
        {
            CopyHyperlink(target, source);
        }
        target.SetFormatting(source.GetFormatting());
    }

    private static void CopyHyperlink(ChangeElement target, ChangeElement source)
    {
        ITextRunFormat format = (ITextRunFormat)target.GetFormatting();
        format.IsHyperlink = true;
        format.HyperlinkUrl = ((ITextRunFormat)source.GetFormatting()).HyperlinkUrl;
    }
}
