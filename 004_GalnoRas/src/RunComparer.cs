/*
 * Compares the child runs of two containers as text and returns new runs marked unchanged,
 * inserted, deleted or style-changed. The runs' texts are joined, diffed at the chosen detail
 * level, and adjacent changes of the same kind are merged. The merged pieces are then cut back
 * along the original run edges. Each side's runs are described by cumulative end offsets, and
 * every emitted piece subtracts its length from them, so they always give the distance from the
 * current position to each run's end.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class RunComparer
{

    internal List<IComparisonContainer> CompareRuns(IComparisonContainer source, IComparisonContainer target, GalnoRas.Comparison.Options.CompareOptions options)
    {
        List<IComparisonContainer> result = new List<IComparisonContainer>();
        // Either side having no child runs yields an empty list without any diffing.
        if (source.ChildsList.Count > 0)
        {
            if (target.ChildsList.Count > 0)
            {
                LoggerHub.LogTrace("Start comparing runs.");

                IEnumerable<IComparisonContainer> changedRuns = this.CompareChildren(source, target, options);

                LoggerHub.LogTrace("End comparing runs.");

                foreach (var run in changedRuns)
                {
                    result.Add(run);
                }
            }
        }
        return result;
    }

    private IEnumerable<IComparisonContainer> CompareChildren(IComparisonContainer source, IComparisonContainer target, GalnoRas.Comparison.Options.CompareOptions options)
    {
        var sourceText = JoinText(source).ToString();
        var targetText = JoinText(target).ToString();
        var changes = new List<ChangeDescriptor>();
        // Identical texts skip the differs and keep each target run as one unchanged piece.
        if (sourceText == targetText) {
            foreach (var child in target.ChildsList) {
                changes.Add(new ChangeDescriptor(GalnoRas.Comparison.Options.ChangeType.NotModified, child.Text.Length, child.Text));
            }
        }
        else if (options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.High) {
            changes = TextDiffer3.Compare(sourceText, targetText, options);
        }
        else if (options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.Middle) {
            var middleDiffer = new TextDiffer2();
            changes = middleDiffer.Compare(sourceText, targetText, options);
        }
        else {
            var lineDiffer = new TextDiffer();
            changes = lineDiffer.CompareLines(sourceText, targetText, options);
        }
        var mergedChanges = new List<ChangeDescriptor>();
        if ((changes.Count > 0))
        {
            // Adjacent changes of the same kind are merged into one descriptor. For example,
            // unchanged "a", unchanged "b", inserted "c" become unchanged "ab", inserted "c".
            var currentKind = changes[0].GetKind();
            var currentText = new StringBuilder();
            foreach (var change in changes)
            {
                if (change.GetKind() == currentKind)
                {
                    currentText.Append(change.GetText());
                }
                else {
                    mergedChanges.Add(new ChangeDescriptor(currentKind, currentText.ToString()));
                    currentKind = change.GetKind();
                    currentText = new StringBuilder();
                    currentText.Append(change.GetText());
                }
            }
            mergedChanges.Add(new ChangeDescriptor(currentKind, currentText.ToString()));
        }
        var sourceBoundaries = GetRunBoundaries(source);
        var targetBoundaries = GetRunBoundaries(target);
        return this.MapChanges(mergedChanges, sourceBoundaries, targetBoundaries, source.ChildsList.ToArray(), target.ChildsList.ToArray());
    }

    internal static IComparisonContainer CreateChangedRun(GalnoRas.Comparison.Options.ChangeType kind, string text, IComparisonContainer container)
    {
        var original = container;
        var run = original.Clone();
        run.Text = text;
        run.Type = kind;
        // The new run gets its own clone of the container's style instead of sharing it. The
        // as-cast leaves Style null if the clone is not an IComparisonStyle.
        run.Style = container.Style.Clone() as GalnoRas.Comparison.Html.Contracts.Style.IComparisonStyle;
        return run;
    }

    /// <summary>
    /// Both boundary arrays are shared across all changes and mutated, so the changes must come in
    /// text order. Unchanged text advances both arrays, inserted text only the target's, and
    /// deleted text only the source's. NotModified, Inserted and Deleted each reach one of the
    /// calls below; any other kind adds nothing.
    /// </summary>
    internal List<IComparisonContainer> MapChanges(List<ChangeDescriptor> changes, int[] sourceBoundaries, int[] targetBoundaries, IComparisonContainer[] sources, IComparisonContainer[] targets)
    {
        var result = new List<IComparisonContainer>();
        ChangeDescriptor current = default;
        foreach (var change in changes)
        {
            current = change;
            try
            {
                AddUnchanged(current, targetBoundaries, sourceBoundaries, sources, targets, result);
                this.AddInserted(current, targetBoundaries, result, targets);
                this.AddDeleted(current, sourceBoundaries, result, sources);
            }
            catch (Exception)
            {
                throw;
            }
        }
        return result;
    }

    private void AddDeleted(ChangeDescriptor change, int[] boundaries, List<IComparisonContainer> result, IComparisonContainer[] runs)
    {
        if ((change.GetKind() == GalnoRas.Comparison.Options.ChangeType.Deleted))
        {
            SplitChange(change, boundaries, result, runs);
        }
    }

    private void AddInserted(ChangeDescriptor change, int[] boundaries, List<IComparisonContainer> result, IComparisonContainer[] runs)
    {
        if ((change.GetKind() == GalnoRas.Comparison.Options.ChangeType.Inserted))
        {
            SplitChange(change, boundaries, result, runs);
        }
    }

    /// <summary>
    /// Walks source and target runs together and cuts the unchanged text at whichever run edge
    /// comes first, so each piece lies inside one source run and one target run. Each piece is
    /// cloned from the target run, and its styles are compared against the source run. For example,
    /// source runs "ab","cd" ({2, 4}) and target runs "abc","d" ({3, 4}) split "abcd" into "ab",
    /// then "c", then "d".
    /// </summary>
    private static void AddUnchanged(ChangeDescriptor change, int[] targetBoundaries, int[] sourceBoundaries, IList<IComparisonContainer> sources, IList<IComparisonContainer> targets, ICollection<IComparisonContainer> result)
    {
        if ((change.GetKind() == GalnoRas.Comparison.Options.ChangeType.NotModified))
        {
            for (int targetIndex = 0, sourceIndex = 0; ((targetIndex < targets.Count) && (sourceIndex < sources.Count)); ) {
                // The remaining text ends inside the current target run.
                if ((change.GetText().Length <= targetBoundaries[targetIndex]))
                {
                    // It also ends inside the current source run, so it is emitted whole and the
                    // walk stops.
                    if ((change.GetText().Length <= sourceBoundaries[sourceIndex]))
                    {
                        var wholeRun = CreateChangedRun(change.GetKind(), change.GetText(), targets[targetIndex]);
                        CompareStyles((IComparisonNode)sources[sourceIndex], (IComparisonNode)targets[targetIndex], (IComparisonNode)wholeRun);
                        result.Add(wholeRun);
                        ShiftBoundaries(sourceBoundaries, targetBoundaries, change.GetText().Length);
                        break;
                    }
                    else {
                        // Otherwise the part up to the source run's end is emitted. An exhausted
                        // source run, whose boundary is zero or less, is simply skipped.
                        if ((sourceBoundaries[sourceIndex] > 0))
                        {
                            var sourcePart = CreateChangedRun(change.GetKind(), change.GetText().Substring(0, sourceBoundaries[sourceIndex]), targets[targetIndex]);
                            CompareStyles((IComparisonNode)sources[sourceIndex], (IComparisonNode)targets[targetIndex], (IComparisonNode)sourcePart);
                            result.Add(sourcePart);
                            change.SetText(change.GetText().Substring(sourceBoundaries[sourceIndex], change.GetText().Length - sourceBoundaries[sourceIndex]));
                            ShiftBoundaries(sourceBoundaries, targetBoundaries, sourceBoundaries[sourceIndex]);
                        }
                        sourceIndex++;
                    }
                }
                else if (BoolArrays.AllTrue(new bool[] { targetBoundaries[targetIndex] > 0, sourceBoundaries[sourceIndex] > 0 }))
                {
                    if ((change.GetText().Length <= sourceBoundaries[sourceIndex]))
                    {
                        var targetPart = CreateChangedRun(change.GetKind(), change.GetText().Substring(0, targetBoundaries[targetIndex]), targets[targetIndex]);
                        CompareStyles((IComparisonNode)sources[sourceIndex], (IComparisonNode)targets[targetIndex], (IComparisonNode)targetPart);
                        result.Add(targetPart);
                        change.SetText(change.GetText().Substring(targetBoundaries[targetIndex], change.GetText().Length - targetBoundaries[targetIndex]));
                        ShiftBoundaries(sourceBoundaries, targetBoundaries, targetBoundaries[targetIndex]);
                        // The target index stays on the last run instead of moving past the end of
                        // the array.
                        targetIndex = ((targetBoundaries.Length - 1) == targetIndex ? targetIndex : targetIndex + 1);
                    }
                    else {
                        // Neither run edge covers the whole text, so the run that ends sooner
                        // decides the cut.
                        int length = Math.Min(targetBoundaries[targetIndex], sourceBoundaries[sourceIndex]);
                        var commonPart = CreateChangedRun(change.GetKind(), change.GetText().Substring(0, length), targets[targetIndex]);
                        CompareStyles((IComparisonNode)sources[sourceIndex], (IComparisonNode)targets[targetIndex], (IComparisonNode)commonPart);
                        result.Add(commonPart);
                        change.SetText(change.GetText().Substring(length, change.GetText().Length - length));
                        // The indices are advanced before ShiftBoundaries, while the boundaries
                        // still hold their old values. After the shift, the matching run's
                        // boundary would be zero rather than equal to length.
                        IncrementIfEqual(targetBoundaries[targetIndex], length, ref targetIndex);
                        IncrementIfEqual(sourceBoundaries[sourceIndex], length, ref sourceIndex);
                        ShiftBoundaries(sourceBoundaries, targetBoundaries, length);
                    }
                }
                else if (AdvanceIndices(ref sourceIndex, ref targetIndex, sourceBoundaries, targetBoundaries))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cuts an inserted or deleted text along one side's runs. boundaries[index] is the remaining
    /// length to the end of run index, and consumed runs (zero or less) are skipped. For example,
    /// boundaries {2, 5} and text "abcd" give "ab" from run 0, leaving {0, 3}, then "cd" from run
    /// 1, leaving {-2, 1}.
    /// </summary>
    private static void SplitChange(ChangeDescriptor change, IList<int> boundaries, ICollection<IComparisonContainer> result, IList<IComparisonContainer> runs)
    {
        for (int index = 0; ((index < boundaries.Count) && (index < runs.Count)); ) {
            if ((change.GetText().Length <= boundaries[index]))
            {
                var run = CreateChangedRun(change.GetKind(), change.GetText(), runs[index]);
                for (int position = 0; (position < boundaries.Count); position++) {
                    boundaries[position] -= change.GetText().Length;
                }
                result.Add(run);
                break;
            }
            else {
                if (boundaries[index] > 0)
                {
                    var run = CreateChangedRun(change.GetKind(), change.GetText().Substring(0, boundaries[index]), runs[index]);
                    change.SetText(change.GetText().Substring(boundaries[index], change.GetText().Length - boundaries[index]));
                    int length = boundaries[index];
                    for (int position = 0; (position < boundaries.Count); position++) {
                        boundaries[position] -= length;
                    }
                    result.Add(run);
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Returns cumulative end offsets of the runs: child texts "ab", "cde", "f" give {2, 5, 6}.
    /// offset is never changed, so only null children are left out.
    /// </summary>
    private static int[] GetRunBoundaries(IComparisonContainer container)
    {
        var boundaries = new List<int>();
        int offset = 0;
        int count = 0;
        foreach (var child in container.ChildsList)
        {
            if (BoolArrays.AllTrue(new bool[] { offset == 0, child != null })) {
                boundaries.Add(child.Text.Length);
                if ((count > 0))
                {
                    boundaries[count] += boundaries[(count - 1)];
                }
                count++;
            }
        }
        return boundaries.ToArray();
    }

    private static void CompareStyles(IComparisonNode source, IComparisonNode target, IComparisonNode result)
    {
        // Only element nodes are compared; "#text" nodes and null nodes get no style information.
        if (((source != null) && (target != null) && (BoolArrays.AllTrue(new bool[] { true, true, target.NodeName != "#text", source.NodeName != "#text" }))))
        {
            List<GalnoRas.Comparison.Result.StyleChangeInfo> styleChanges = new List<GalnoRas.Comparison.Result.StyleChangeInfo>();
            object oldValue;
            object newValue;
            GalnoRas.Comparison.Html.Contracts.Style.IComparisonStyle sourceStyle = source.Style;
            GalnoRas.Comparison.Html.Contracts.Style.IComparisonStyle targetStyle = target.Style;
            if ((sourceStyle != null))
            {
                if ((targetStyle != null))
                {
                    // Every public property of the source style's runtime type is read from both
                    // styles by reflection. Pairs of generic values are passed to dci.ahdb with
                    // the list. Other pairs are recorded when object.Equals says they differ.
                    foreach (var property in sourceStyle.GetType().GetProperties())
                    {
                        oldValue = property.GetGetMethod().Invoke(sourceStyle, new object[0]);
                        newValue = property.GetGetMethod().Invoke(targetStyle, new object[0]);
                        if ((oldValue != null && newValue != null && oldValue.GetType().IsGenericType && newValue.GetType().IsGenericType))
                        {
                            dci.ahdb(oldValue, newValue, styleChanges);
                        }
                        else if (!object.Equals(oldValue, newValue))
                        {
                            GalnoRas.Comparison.Result.StyleChangeInfo changeInfo = new GalnoRas.Comparison.Result.StyleChangeInfo();
                            changeInfo.PropertyName = property.Name;
                            changeInfo.OldValue = oldValue;
                            changeInfo.NewValue = newValue;
                            styleChanges.Add(changeInfo);
                        }
                    }
                }
            }
            // StyleChanged is always set; it is empty when either style is null or nothing
            // differs. The run's type becomes StyleChanged only when something differs, replacing
            // the kind it was created with.
            result.StyleChanged = styleChanges.ToArray();
            if ((styleChanges.Count != 0))
            {
                result.Type = GalnoRas.Comparison.Options.ChangeType.StyleChanged;
            }
        }
    }

    /// <summary>
    /// Returns true when the walk must stop because either index is, or becomes, out of range.
    /// Otherwise it moves past whichever current run has a boundary of zero or less.
    /// </summary>
    private static bool AdvanceIndices(ref int sourceIndex, ref int targetIndex, IList<int> sourceBoundaries, IList<int> targetBoundaries)
    {
        if (targetIndex >= targetBoundaries.Count)
        {
            return true;
        }
        if (targetBoundaries[targetIndex] <= 0)
        {
            targetIndex = (targetIndex + 1);
        }
        if ((sourceIndex < sourceBoundaries.Count))
        {
            if ((sourceBoundaries[sourceIndex] <= 0))
            {
                sourceIndex = (sourceIndex + 1);
            }
        }
        else {
            return true;
        }
        if ((BoolArrays.AnyTrue(new bool[] { sourceIndex >= sourceBoundaries.Count, targetIndex >= targetBoundaries.Count })))
        {
            return true;
        }
        return false;
    }

    private static void ShiftBoundaries(IList<int> sourceBoundaries, IList<int> targetBoundaries, int length)
    {
        // Subtracting the emitted length from every boundary keeps all of them relative to the
        // current position.
        for (int index = 0; (index < targetBoundaries.Count); index++) {
            targetBoundaries[index] -= length;
        }
        for (int index = 0; (index < sourceBoundaries.Count); index++) {
            sourceBoundaries[index] -= length;
        }
    }

    private static void IncrementIfEqual(int boundary, int length, ref int index)
    {
        if (boundary == length)
        {
            index = (index + 1);
        }
    }

    /// <summary>
    /// Joins the child texts in order; this joined text is what the boundary offsets index into.
    /// </summary>
    private static StringBuilder JoinText(IComparisonContainer container)
    {
        IComparisonContainer current = default;
        var text = new StringBuilder();
        foreach (var child in container.ChildsList)
        {
            current = child;
            text.Append(current.Text);
        }
        return text;
    }
}
