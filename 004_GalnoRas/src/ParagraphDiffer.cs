/*
 * Compares two paragraphs run by run and returns new runs tagged as unchanged, deleted or
 * inserted. ComputeDiff joins each side's run labels into one string and diffs the two strings
 * with TextDiffer2 or TextDiffer, depending on the detail level. It then merges neighbouring
 * results of the same kind. BuildChangeItems cuts each merged piece at the run boundaries of both
 * sides, clones the matching run for each slice, and attaches style differences to the unchanged
 * slices. Run boundaries are tracked as cumulative lengths that are reduced in place as text is
 * consumed.
 */
using System.Text;

internal sealed class ParagraphDiffer
{
    #region methods
    /// <summary>
    /// Any failure inside the comparison is logged and reported as ComparisonException4.
    /// </summary>
    internal System.Collections.Generic.List<IStyledChange> CompareParagraphs(
        ComparableRunContainer es1, ComparableRunContainer es2, GalnoRas.Comparison.Options.CompareOptions settings)
    {
        try
        {
            return ComputeDiff(es1, es2, settings);
        }
        catch (System.Exception e)
        {
            LoggerHub.LogError("Fatal error in ParagraphDiff: ", e);
            throw new ComparisonException4();
        }
    }
    internal System.Collections.Generic.List<IStyledChange> ComputeDiff(
        ComparableRunContainer es1, ComparableRunContainer es2, GalnoRas.Comparison.Options.CompareOptions settings)
    {
        var text1 = BuildText(es1).ToString();
        var text2 = BuildText(es2).ToString();
        System.Collections.Generic.List<ChangeDescriptor> textChanges = new System.Collections.Generic.List<ChangeDescriptor>();
        // Identical text skips the diff. It yields one NotModified descriptor per run of the
        // second paragraph, each carrying that run's own label.
        if (text1 == text2)
        {
            foreach (var item in es2.Runs())
                textChanges.Add(new ChangeDescriptor(
                    GalnoRas.Comparison.Options.ChangeType.NotModified,
                    item.Label2().Length, item.Label2()));
        }
        else if (settings.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.Low)
        {
            TextDiffer2 md = new TextDiffer2();
            textChanges = md.Compare(text1, text2, settings);
        }
        else
        {
            TextDiffer cd = new TextDiffer();
            textChanges = cd.CompareLines(text1, text2, settings);
        }

        // Adjacent descriptors of the same kind are joined. For example, NotModified 'ab',
        // NotModified 'c' and Inserted 'x' become NotModified 'abc' and Inserted 'x'. An empty
        // list stays empty.
        var localTextChanges = new System.Collections.Generic.List<ChangeDescriptor>();
        if (textChanges.Count > 0)
        {
            var changeType = textChanges[0].GetKind();
            System.Text.StringBuilder stringText = new System.Text.StringBuilder();
            foreach (var item in textChanges)
            {
                if (item.GetKind() == changeType)
                {
                    stringText.Append(item.GetText());
                }
                else
                {
                    localTextChanges.Add(new ChangeDescriptor(changeType, stringText.ToString()));
                    changeType = item.GetKind();
                    stringText = new System.Text.StringBuilder();
                    stringText.Append(item.GetText());
                }
            }
            // Flushes the last group, which the loop itself never adds.
            localTextChanges.Add(new ChangeDescriptor(changeType, stringText.ToString()));
        }
        
        // Fresh length arrays are built for this call because BuildChangeItems modifies them.
        return BuildChangeItems(localTextChanges, GetRunLengths(es1), GetRunLengths(es2), es1.Runs(), es2.Runs());
    }

    /// <summary>
    /// Items that are not INamedNode2 add nothing to the text. Every item is cast to IStyledChange
    /// first, so an item that is not an IStyledChange throws InvalidCastException.
    /// </summary>
    private static StringBuilder BuildText(System.Collections.IEnumerable pfas)
    {
        INamedNode2 tb = null;
        var sb = new StringBuilder();
        foreach (var item in pfas)
        {
            var cb = (IStyledChange)item as INamedNode2;
            if (cb == null)
                continue;
            tb = cb;
            sb.Append(tb.Label2());
        }
        return sb;
    }

    /// <summary>
    /// Works through the descriptors in order. Each entry in es1Lengths and es2Lengths starts as
    /// the end offset of a run. After each ShiftLengths call it holds how many characters remain
    /// before that run ends, so entries at or below zero belong to runs already used up. The arrays
    /// and the descriptors' text are changed in place, and that state carries over from one
    /// descriptor to the next.
    /// </summary>
    internal System.Collections.Generic.List<IStyledChange> BuildChangeItems(
        System.Collections.Generic.List<ChangeDescriptor> ctList, int[] es1Lengths, int[] es2Lengths,
        INamedNode2[] bcs1, INamedNode2[] bcs2)
    {
        ChangeDescriptor ct = null;
        int curTextPos2 = default, curTextPos1 = default;
        INamedNode2 bc1 = default;
        INamedNode2 newBc = null;
        System.Collections.Generic.List<IStyledChange> pfes = new System.Collections.Generic.List<IStyledChange>();
        foreach (var item in ctList)
        {
            ct = item;
            // Unchanged text is cut wherever either paragraph's run ends. Positions restart at
            // zero for each descriptor, and SkipEmptyRuns steps over runs already used up.
            // Example: es1 runs 'ab','cd' give [2,4], es2 runs 'abc','d' give [3,4], and the text
            // is 'abcd'. The first pass emits 'ab' and shifts to es1 [0,2], es2 [1,2]. The next
            // pass emits 'c' and shifts to [-1,1], [0,1]. The last pass emits 'd' and stops,
            // giving runs 'ab', 'c' and 'd' cloned from the es2 runs.
            if (ct.GetKind() == GalnoRas.Comparison.Options.ChangeType.NotModified)
            {
                curTextPos2 = 0;
                curTextPos1 = 0;
                while (curTextPos2 < es2Lengths.Length)
                {
                    // The remaining text ends within the current es2 run.
                    if (ct.GetText().Length <= es2Lengths[curTextPos2])
                    {
                        // It also ends within the current es1 run, so it is emitted whole and this
                        // descriptor is done.
                        if (ct.GetText().Length <= es1Lengths[curTextPos1])
                        {
                            var el = CreateChangedRun(ct.GetKind(), ct.GetText(), bcs2[curTextPos2]);
                            {
                                var p1 = bcs1[curTextPos1] as StyleChangeItem;
                                var p2 = bcs2[curTextPos2] as StyleChangeItem;
                                var p1b = el as StyleChangeItem;
                                ApplyStyleChanges((IStyledChange)p1, (IStyledChange)p2, (IStyledChange)p1b);
                            }
                            pfes.Add((IStyledChange)el);
                            ShiftLengths(es1Lengths, es2Lengths, ct.GetText().Length);
                            break;
                        }
                        // Otherwise the es1 run ends first, so its remaining characters are
                        // emitted and the rest of the text is kept. The es1 position advances in
                        // either case.
                        if (es1Lengths[curTextPos1] > 0)
                        {
                            var partRun = CreateChangedRun(ct.GetKind(), ct.GetText().Substring(0, es1Lengths[curTextPos1]), bcs2[curTextPos2]);
                            {
                                var p1 = bcs1[curTextPos1] as StyleChangeItem;
                                var p2 = bcs2[curTextPos2] as StyleChangeItem;
                                var p1b = partRun as StyleChangeItem;
                                ApplyStyleChanges((IStyledChange)p1, (IStyledChange)p2, (IStyledChange)p1b);
                            }
                            pfes.Add((IStyledChange)partRun);
                            ct.SetText(ct.GetText().Substring(es1Lengths[curTextPos1], ct.GetText().Length - es1Lengths[curTextPos1]));
                            ShiftLengths(es1Lengths, es2Lengths, es1Lengths[curTextPos1]);
                        }
                        curTextPos1++;
                    }
                    else if (BoolArrays.AllTrue(new bool[] { es2Lengths[curTextPos2] > 0, es1Lengths[curTextPos1] > 0 }))
                    {
                        // The es2 run ends first, so the slice stops at its end.
                        if (ct.GetText().Length <= es1Lengths[curTextPos1])
                        {
                            bc1 = CreateChangedRun(ct.GetKind(), ct.GetText().Substring(0, es2Lengths[curTextPos2]), bcs2[curTextPos2]);
                            {
                                var p1 = bcs1[curTextPos1] as StyleChangeItem;
                                var p2 = bcs2[curTextPos2] as StyleChangeItem;
                                var p1b = bc1 as StyleChangeItem;
                                ApplyStyleChanges((IStyledChange)p1, (IStyledChange)p2, (IStyledChange)p1b);
                            }
                            pfes.Add((IStyledChange)bc1);
                            ct.SetText(ct.GetText().Substring(es2Lengths[curTextPos2], ct.GetText().Length - es2Lengths[curTextPos2]));
                            ShiftLengths(es1Lengths, es2Lengths, es2Lengths[curTextPos2]);
                            curTextPos2++;
                        }
                        else
                        {
                            // Both runs end before the text does, so the shorter remaining length
                            // sets the slice size. Every run whose remaining length equals that
                            // size is left behind, and both are left when they end together.
                            // AdvanceIfExhausted runs before ShiftLengths so that it compares the
                            // lengths before they are reduced.
                            var minLen = System.Math.Min(es2Lengths[curTextPos2], es1Lengths[curTextPos1]);
                            newBc = CreateChangedRun(ct.GetKind(), ct.GetText().Substring(0, minLen), bcs2[curTextPos2]);
                            {
                                var p1 = bcs1[curTextPos1] as StyleChangeItem;
                                var p2 = bcs2[curTextPos2] as StyleChangeItem;
                                var p1b = newBc as StyleChangeItem;
                                ApplyStyleChanges((IStyledChange)p1, (IStyledChange)p2, (IStyledChange)p1b);
                            }
                            pfes.Add((IStyledChange)newBc);
                            ct.SetText(ct.GetText().Substring(minLen, ct.GetText().Length - minLen));
                            AdvanceIfExhausted(es2Lengths[curTextPos2], minLen, ref curTextPos2);
                            AdvanceIfExhausted(es1Lengths[curTextPos1], minLen, ref curTextPos1);
                            ShiftLengths(es1Lengths, es2Lengths, minLen);
                        }
                    }
                    else if (SkipEmptyRuns(ref curTextPos1, ref curTextPos2, es1Lengths, es2Lengths))
                        break;
                }
            }
            // At most one of these two calls acts, depending on the descriptor's kind; unchanged
            // descriptors pass through both without effect.
            this.AddDeletedRuns(ct, es1Lengths, pfes, bcs1);
            this.AddInsertedRuns(ct, es2Lengths, pfes, bcs2);
        }
        
        return pfes;
    }
    /// <summary>
    /// Style differences are set only when both source runs are present. The new run receives the
    /// comparison of the first paragraph's run against the second paragraph's run.
    /// </summary>
    private static void ApplyStyleChanges(IStyledChange textChange, IStyledChange changedParent, IStyledChange newParent)
    {
        if (changedParent == null)
            return;
        if (textChange == null)
            return;
        newParent.SetStyleChanges(StyleComparer2.CompareStyles(textChange, changedParent));
    }
    private static void AdvanceIfExhausted(int esTextLength, int minLen, ref int curTextPos)
    {
        if (esTextLength == minLen)
            curTextPos++;
    }
    private void AddDeletedRuns(ChangeDescriptor _change, int[] es1Lenghts, System.Collections.Generic.List<IStyledChange> pfes, INamedNode2[] bcs1)
    {
        if (_change.GetKind() != GalnoRas.Comparison.Options.ChangeType.Deleted)
            return;

        SplitIntoRuns(_change, es1Lenghts, pfes, bcs1);
    }
    private void AddInsertedRuns(ChangeDescriptor _change, int[] es2Lengths, System.Collections.Generic.List<IStyledChange> pfes, INamedNode2[] bcs2)
    {
        if (_change.GetKind() != GalnoRas.Comparison.Options.ChangeType.Inserted)
            return;

        SplitIntoRuns(_change, es2Lengths, pfes, bcs2);
    }
    /// <summary>
    /// Returns true, which ends the scan, when either position is past the end of its array.
    /// Otherwise each position steps over one run if that run has nothing left.
    /// </summary>
    private static bool SkipEmptyRuns(ref int curTextPos1, ref int curTextPos2, System.Collections.Generic.IList<int> es1Lengths, System.Collections.Generic.IList<int> es2Lengths)
    {
        if (curTextPos2 >= es2Lengths.Count)
            return true;
        if (es2Lengths[curTextPos2] <= 0)
            curTextPos2++;
        if (curTextPos1 >= es1Lengths.Count)
        {
            return true;
        }
        if (es1Lengths[curTextPos1] <= 0)
            curTextPos1++;
        return false;
    }
    /// <summary>
    /// Subtracts from every entry, including runs already passed, which is why those entries drop
    /// to zero or below.
    /// </summary>
    private static void ShiftLengths(System.Collections.Generic.IList<int> es1Lengths, System.Collections.Generic.IList<int> es2Lengths, int toRemove)
    {
        for (var i = 0; i < es2Lengths.Count; ++i)
            es2Lengths[i] -= toRemove;
        for (var i = 0; i < es1Lengths.Count; ++i)
            es1Lengths[i] -= toRemove;
    }

    /// <summary>
    /// Clones the template run and gives the clone the new text and change kind. It then copies the
    /// style of the template's element onto the clone's element.
    /// </summary>
    internal static INamedNode2 CreateChangedRun(GalnoRas.Comparison.Options.ChangeType changeType, string text, INamedNode2 _bc)
    {
        INamedNode2 newBc = _bc.Copy();
        newBc.__nf1f0e5e41eea6c7020a08366(text);
        ((IStyledChange)newBc).SetChangeKind(changeType);
        ((IStyleHolder)((StyleChangeItem)newBc).Element()).SetStyle(((StyleChangeItem)_bc).Element() as IStyleHolder);
        return newBc;
    }
    
    /// <summary>
    /// Returns cumulative label lengths, so each entry marks where a counted run ends; labels 'Hi',
    /// 'there' and '!' give [2, 7, 8]. IEntryKey containers go through CollectKeyedLengths instead.
    /// </summary>
    private static int[] GetRunLengths(ComparableRunContainer _doc)
    {
        System.Collections.Generic.List<int> lengths = new System.Collections.Generic.List<int>();
        var currentRevisionLevel = 0;
        var cnt = 0;
        lengths = (_doc as IEntryKey) != null ? CollectKeyedLengths(lengths, currentRevisionLevel, cnt, _doc) : CollectLengths(lengths, currentRevisionLevel, cnt, _doc);
        return lengths.ToArray();
    }
    private static System.Collections.Generic.List<int> CollectKeyedLengths(System.Collections.Generic.List<int> lengths, int currentRevisionLevel, int _cnt, ComparableRunContainer _doc)
    {
        IStyledChange bc = null;
        foreach (IStyledChange node in _doc)
        {
            bc = node;
            if (bc is FieldBeginNode)
            {
                var newLevel = currentRevisionLevel + 1;
                currentRevisionLevel = newLevel;
            }

            if (currentRevisionLevel == 0)
            {
                if (bc as INamedNode2 is INamedNode2 _bc)
                {
                    lengths.Add(_bc.Label2().Length);
                    if (_cnt > 0)
                        lengths[_cnt] += lengths[_cnt - 1];
                    _cnt += 1;
                }
            }
            else if (bc is FieldBeginNode)
            {
                currentRevisionLevel -= 1;
            }
        }
        return lengths;
    }
    /// <summary>
    /// Counts INamedNode2 nodes at level zero only. A FieldBeginNode at level zero opens a nested
    /// level. Inside that level, further FieldBeginNodes raise the level and INamedHolder nodes
    /// lower it, and nodes in between add no length.
    /// </summary>
    private static System.Collections.Generic.List<int> CollectLengths(System.Collections.Generic.List<int> lengths, int currentRevisionLevel, int _cnt, ComparableRunContainer _doc)
    {
        IStyledChange bc = null;
        foreach (IStyledChange node in _doc)
        {
            bc = node;
            if (currentRevisionLevel == 0)
            {
                if (bc as INamedNode2 is INamedNode2 _bc && _bc != null)
                {
                    lengths.Add(_bc.Label2().Length);
                    if (_cnt > 0)
                        lengths[_cnt] += lengths[_cnt - 1];
                    _cnt += 1;
                }
                else if (bc is FieldBeginNode)
                    currentRevisionLevel += 1;
            }
            else
            {
                if (bc is FieldBeginNode)
                    currentRevisionLevel += 1;
                if (bc is INamedHolder)
                    currentRevisionLevel -= 1;
            }
        }
        return lengths;
    }

    /// <summary>
    /// Slices deleted or inserted text across one side's runs in order, starting from the first run
    /// and passing over runs whose remaining length is zero or below. Example: lengths [3,5] and
    /// text 'abcd' first emit 'abc' from the first run, leaving [0,2] and 'd'. They then emit 'd'
    /// from the second run, leaving [-1,1].
    /// </summary>
    private static void SplitIntoRuns(
        ChangeDescriptor ct, System.Collections.Generic.IList<int> esLengths, System.Collections.Generic.ICollection<IStyledChange> pfes, 
        System.Collections.Generic.IList<INamedNode2> bcs)
    {
        for (var offsetCounter = 0; offsetCounter != esLengths.Count; offsetCounter++)
        {
            // The remaining text fits in this run, so it is emitted whole and the method returns.
            if (ct.GetText().Length <= esLengths[offsetCounter])
            {
                var bc = CreateChangedRun(ct.GetKind(), ct.GetText(), bcs[offsetCounter]);

                for (var i = 0; i < esLengths.Count; ++i)
                    esLengths[i] -= ct.GetText().Length;

                pfes.Add((IStyledChange)bc);
                return;
            }
            if (esLengths[offsetCounter] > 0)
            {
                var bc = CreateChangedRun(ct.GetKind(), ct.GetText().Substring(0, esLengths[offsetCounter]), bcs[offsetCounter]);
                ct.SetText(ct.GetText().Substring(esLengths[offsetCounter], ct.GetText().Length - esLengths[offsetCounter]));

                var toRemove = esLengths[offsetCounter];

                for (var i = 0; i < esLengths.Count; ++i)
                    esLengths[i] -= toRemove;

                pfes.Add((IStyledChange)bc);
            }
        }
    }
    #endregion
}
