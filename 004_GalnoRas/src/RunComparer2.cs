/*
 * Compares two lists of text runs as whole texts and then maps the result back onto run
 * boundaries. Each list is joined into one node that carries its first run's properties, and
 * ParagraphComparer compares the two nodes. The result is split along each side's runs and given
 * their styles, adjacent nodes of equal type and style are merged, and the two projections are
 * combined into one list in which unchanged pieces are checked for style differences. The input
 * lists are changed in place, must be non-empty and must hold text nodes.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Diagram.Core;

internal static class RunComparer2
{
    /// <summary>
    /// Compares two runs.
    /// </summary>
    /// <param name="a">The first run.</param>
    /// <param name="b">The second run.</param>
    /// <param name="options">Comparison settings.</param>
    /// <returns>Content differences.</returns>
    internal static List<IComparisonNode2> CompareRuns(List<IComparisonNode2> a, List<IComparisonNode2> b, CompareOptions options)
    {
        LoggerHub.LogTrace("Start comparing runs.");

        // Drops Inserted nodes from the first list and Deleted nodes from the second, which
        // changes the caller's lists.
        RemoveMarkersFromBothSources(new[] { a, b });
        var result = CompareSpecifiedRuns(a, b, options);
        RemoveMarkersFromCompareResult(result);

        // At low detalisation, every remaining change is reported as a style change.
        if (options.DetalisationLevel == DetalisationLevel.Low)
            SetChangesAsStyleChanges(result);

        LoggerHub.LogTrace("End comparing runs.");

        return result;
    }

    private static void RemoveMarkersFromBothSources(IList<List<IComparisonNode2>> compareArray)
    {
        compareArray[0].RemoveAll(c => c.Type == ChangeType.Inserted);
        compareArray[1].RemoveAll(c => c.Type == ChangeType.Deleted);
    }

    private static void RemoveMarkersFromCompareResult(List<IComparisonNode2> result)
    {
        result.RemoveAll(c => c.Type == ChangeType.Title);
    }

    private static void SetChangesAsStyleChanges(List<IComparisonNode2> result)
    {
        result.ForEach(c => c.Type = ChangeType.StyleChanged);
    }

    private static List<IComparisonNode2> CompareSpecifiedRuns(List<IComparisonNode2> a, List<IComparisonNode2> b, CompareOptions c)
    {
        // Both lists need at least one node, and each node must be an ITextNode.
        var rA = ((ITextNode)a[0]).Clone();
        var rB = ((ITextNode)b[0]).Clone();

        var aText = String.Empty;
        for (var i = 0; i < a.Count; i++)
            aText += ((ITextNode)a[i]).Text;

        var bText = "";
        for (var i = 0; i < b.Count; i++)
            bText += ((ITextNode)b[i]).Text;

        // The joined texts take the properties of each side's first run.
        var newRA = (ITextNode)((ITextNode)rA).Clone();
        newRA.Text = aText;

        var newRB = (ITextNode)((ITextNode)rB).Clone();
        newRB.Text = bText;

        var alg = new ParagraphComparer();
        var result = alg.CompareParagraphs(newRA, newRB, c).ConvertAll(p => (IComparisonNode2)p);

        return CalculateChanges(result, a, b);
    }

    private static List<IComparisonNode2> CalculateChanges(List<IComparisonNode2> result, List<IComparisonNode2> a, List<IComparisonNode2> b)
    {
        // Projects the diff onto the first list's runs, passing Inserted pieces through, and onto
        // the second list's runs, passing Deleted pieces through.
        var ins = CompareSeparateChanges(result, a, ChangeType.Inserted);
        var del = CompareSeparateChanges(result, b, ChangeType.Deleted);

        // A List argument resolves to the IList overload below, which merges neighbours, not to
        // the two-list overload above.
        RemoveMarkersFromBothSources(ins);
        RemoveMarkersFromBothSources(del);
        RemoveMarkersFromCompareResult(ins);
        RemoveMarkersFromCompareResult(del);

        var r = CollectChanges(ins, del);
        return r;
    }

    private static List<IComparisonNode2> CopyCollection(ICollection<IComparisonNode2> s)
    {
        // Cloning lets CompareSeparateChanges split nodes without altering the comparer's result.
        var res = new List<IComparisonNode2>(s.Count);
        foreach (var i in s)
            res.Add(((ITextNode)i).Clone());
        return res;
    }

    private static void RemoveMarkersFromBothSources(IList<IComparisonNode2> list)
    {
        // Merges a node into its predecessor when the type and style are equal, and stays at the
        // same index after a merge. The sweep wraps to the start and stops at a wrap that follows
        // a non-merge. For example, bold "x", bold "y" and plain "z" of one type become bold "xy"
        // and plain "z". Lists with fewer than two nodes are left unchanged.
        var i = 0;
        var run = true;
        var deleteBlock = false;

        while (run)
        {
            if (list.Count - 2 < 0) break;
            if (i > list.Count - 2)
            {
                i = 0;
                if (deleteBlock) run = false;
            }

            if (list[i].Type == list[i + 1].Type &&
                ((ITextNode)list[i]).Style.Equals(((ITextNode)list[i + 1]).Style))
            {
                ((ITextNode)list[i]).Text += ((ITextNode)list[i + 1]).Text;
                list.Remove(list[i + 1]);
                deleteBlock = false;
                continue;
            }
            else
            {
                deleteBlock = true;
            }

            i++;
        }
    }

    private static List<IComparisonNode2> CollectChanges(List<IComparisonNode2> a, List<IComparisonNode2> b)
    {
        var fromIns = false;
        var compareArray = a;
        var merge = b;

        // The longer list is walked, and on a tie the first list is walked; fromIns records that
        // the second list was chosen.
        if (b.Count > a.Count)
        {
            compareArray = b;
            merge = a;
            fromIns = true;
        }

        // textPos counts the unchanged characters walked so far, and deletedPos counts the changed
        // ones.
        var textPos = 0;
        var deletedPos = 0;
        var list = new List<IComparisonNode2>();
        for (var j = 0; j < compareArray.Count; j++)
        {
            var run = compareArray[j] as ITextNode;
            if (run != null && run.Type != ChangeType.NotModified)
            {
                // Changes of the walked list's own passthrough type are kept; the other type pulls
                // in the nodes of the other list that start at offset deletedPos.
                if (!fromIns)
                {
                    if (run.Type == ChangeType.Deleted)
                    {
                        list.Add((IComparisonNode2)run);
                    }
                    else if (run.Type == ChangeType.Inserted)
                    {
                        InsertMarkerToPosition(merge, deletedPos, list);
                    }
                }
                else
                {
                    if (run.Type == ChangeType.Inserted)
                    {
                        list.Add((IComparisonNode2)run);
                    }
                    else if (run.Type == ChangeType.Deleted)
                    {
                        InsertMarkerToPosition(merge, deletedPos, list);
                    }
                }

                deletedPos += run.Text.Length;
            }
            else
            {
                // Unchanged nodes take the matching piece of the other list's unchanged text; a
                // return of -1 means no piece was found.
                textPos += FindMatchingPositions(run, merge, textPos, list, fromIns);
            }
        }

        // Every collected node gets the parent of the second list's first node as its
        // VirtualParent.
        SetNewParent(list, b[0].Parent);
        return list;
    }

    private static void SetNewParent(IEnumerable<IComparisonNode2> changes, IComparisonNode2 parent)
    {
        foreach (var c in changes)
            ((ITextNode)c).VirtualParent = parent;
    }

    private static void InsertMarkerToPosition(List<IComparisonNode2> list, int componentPos, List<IComparisonNode2> newList)
    {
        // Adds each node that starts exactly at character componentPos; with lengths 3, 0 and 2
        // and position 3, the second and third nodes are added.
        var extraTextPos = 0;

        list.ForEach(c =>
        {
            if (extraTextPos == componentPos)
                newList.Add(c);
            extraTextPos += ((ITextNode)c).Text.Length;
        });
    }

    private static int FindMatchingPositions(ITextNode run, IList<IComparisonNode2> merge, int textPos, ICollection<IComparisonNode2> list, bool fromIns)
    {
        // mergePos is the end offset of the unchanged merge text seen so far, and the first node
        // ending past textPos holds textPos. For example, with unchanged "hello" and "world",
        // textPos 7 and run length 2, the piece is "rl" and 2 is returned. With run length 4, the
        // piece is cut at the node's end to "rld" and 3 is returned.
        var mergePos = 0;

        for (var i = 0; i < merge.Count; i++)
        {
            var mergeRun = merge[i] as ITextNode;

            if (mergeRun == null || mergeRun.Type != ChangeType.NotModified)
                continue;

            mergePos += mergeRun.Text.Length;

            if (mergePos <= textPos)
                continue;

            var sub = mergePos - textPos;
            var startIndexOfRange = mergeRun.Text.Length - sub;
            string changesTextRange;
            bool flag;

            if (startIndexOfRange + run.Text.Length > mergeRun.Text.Length)
            {
                changesTextRange = mergeRun.Text.Substring(startIndexOfRange, sub);
                flag = true;
            }
            else
            {
                changesTextRange = mergeRun.Text.Substring(startIndexOfRange, run.Text.Length);
                flag = false;
            }

            ITextNode addedChange;
            // The copy comes from the merge node or from the run, depending on direction, and is
            // marked StyleChanged when the styles differ.
            if (!fromIns)
            {
                addedChange = (ITextNode)mergeRun.Clone();
                addedChange.StyleChangeInfo = StylesComparer.CompareStyles(run, addedChange);
            }
            else
            {
                addedChange = (ITextNode)run.Clone();
                addedChange.StyleChangeInfo = StylesComparer.CompareStyles(mergeRun, addedChange);
            }

            addedChange.Text = changesTextRange;

            if (addedChange.StyleChangeInfo.Length > 0)
                addedChange.Type = ChangeType.StyleChanged;

            list.Add((IComparisonNode2)addedChange);

            if (flag)
                return sub;
            return run.Text.Length;
        }

        return -1;
    }

    private static List<IComparisonNode2> CompareSeparateChanges(ICollection<IComparisonNode2> s, IList<IComparisonNode2> m, ChangeType type)
    {
        // Walks the result pieces against each run of m. Pieces of the given type are copied as
        // they are and use up no length. Other pieces are cloned and given the run's style, and a
        // piece that crosses the run's end is split, with the rest left in place for the next run.
        // For example, runs bold "ab" and plain "cd" against one piece "abcd" give bold "ab" and
        // plain "cd".
        var clonedS = CopyCollection(s);
        ITextNode c;
        var res = new List<IComparisonNode2>();
        var index = 0;

        for (var i = 0; i < m.Count; i++)
        {
            var l = ((ITextNode)m[i]).Text.Length;
            var style = ((ITextNode)m[i]).Style;
            var fullLength = 0;

            for (var j = index; j < clonedS.Count; j++, index++)
            {
                var ms = clonedS[j] as ITextNode;
                if (ms == null || ms.Type == type)
                {
                    res.Add(clonedS[j]);
                    continue;
                }
                // This check comes after the passthrough test, so pieces of that type that follow
                // a filled run are still added.
                if (fullLength >= l)
                    break;
                c = (ITextNode)ms.Clone();
                var cText = c.Text;
                var currentLength = c.Text.Length;
                fullLength += currentLength;

                if (l >= fullLength)
                {
                    c.Style = style;
                    res.Add((IComparisonNode2)c);
                }
                else
                {
                    var charactersLeft = currentLength - (fullLength - l);
                    var changesTextRange = cText.Substring(0, charactersLeft);

                    c.Text = changesTextRange;
                    c.Style = style;

                    res.Add((IComparisonNode2)c);
                    index = j;
                    var remainingTextRange = cText.Substring(charactersLeft, cText.Length - charactersLeft);
                    ms.Text = remainingTextRange;

                    break;
                }
            }
        }

        return res;
    }
}
