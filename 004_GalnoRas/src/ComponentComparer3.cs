using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;

/// <summary>
/// Class represent composite components comparison
/// </summary>
internal sealed partial class ComponentComparer3
{
    /// <summary>
    /// Compare options instance
    /// </summary>
    private CompareOptions compareOptions;
    /// <summary>
    /// Public method for all composite components comparison
    /// </summary>
    /// <returns>Returns composite comparison result</returns>
    internal List<IStyledChange> CompareComponents(IStyledChange[] leftComponents, IStyledChange[] rightComponents, CompareOptions compareOptions, IChangeProvider changeProvider)
    {
        List<IStyledChange> compareResult = new List<IStyledChange>();
        // Any failure is logged and rethrown as DocumentComparisonException with a fixed message;
        // because the nested comparison re-enters this method, the wrapping happens again at each
        // recursion level.
        try
        {
            // Kept on the instance because IsModifyNeeded, the sensitivity check and the
            // intermediate-paragraph step read the field rather than a parameter; nested calls
            // store the same options object again.
            this.compareOptions = compareOptions;

            compareResult = AlignComponents(leftComponents, rightComponents, compareOptions, changeProvider);
        }
        catch (Exception e)
        {
            LoggerHub.LogError("Fatal error in CompareComponents: ", e);
            throw new DocumentComparisonException("Error occurred in comparing Word documents");
        }
        return compareResult;
    }
    /// <summary>
    ///  Комп. рекурсивный метод для сравнения составляющих
    /// </summary>
    /// <param name="leftComponents">левый документ</param>
    /// <param name="rightComponents">правый документ</param>
    /// <returns>результат сравнения составляющих</returns>
    internal List<IStyledChange> AlignComponents(IStyledChange[] leftComponents, IStyledChange[] rightComponents, CompareOptions compareOptions, IChangeProvider changeProvider)
    {
        List<IStyledChange> resultContent = new List<IStyledChange>();
        IStyledChange[] leftComponent = leftComponents;
        IStyledChange[] rightComponent = rightComponents;
        // With both sides non-empty the pair lists are compared position by position; with one
        // side empty every item becomes Deleted (left) or Inserted (right); with both empty an
        // empty list is returned.
        if (leftComponents.Length != 0 && rightComponents.Length != 0)
        {
            const string aligningStarted = "Start aligning subcomponents.";
            LoggerHub.LogTrace(aligningStarted);

            List<IStyledChange>[] alignResult = CompareComponents(leftComponents, rightComponents, compareOptions);
            
            LoggerHub.LogTrace("End aligning subcomponents");
            // A null result leaves the original arrays, which StartComparison then pairs purely by
            // index.
            if (alignResult != null)
            {
                leftComponent = alignResult[0].ToArray();
                rightComponent = alignResult[1].ToArray();
            }
            resultContent = StartComparison(leftComponent, rightComponent, compareOptions, changeProvider);
        }
        else if (leftComponent.Length != 0)
        {
            foreach (IStyledChange component in leftComponent)
            {
                component.SetChangeKind(ChangeType.Deleted);
                resultContent.Add(component);
                LoggerHub.LogTrace("Add " + component.GetType().Name + " as Deleted.");
                // Every item here must be a StyleChangeItem for the cast; only its direct children
                // take the parent's kind, deeper descendants are left as they are.
                foreach (IStyledChange child in ((StyleChangeItem)resultContent[resultContent.Count - 1]).Children())
                {
                    child.SetChangeKind(resultContent[resultContent.Count - 1].ChangeKind());
                }
            }
        }
        else if (rightComponent.Length != 0)
        {
            foreach (IStyledChange component in rightComponent)
            {
                component.SetChangeKind(ChangeType.Inserted);
                resultContent.Add(component);
                LoggerHub.LogTrace("Add " + component.GetType().Name + " as Inserted.");
                foreach (IStyledChange child in ((StyleChangeItem)resultContent[resultContent.Count - 1]).Children())
                {
                    child.SetChangeKind(resultContent[resultContent.Count - 1].ChangeKind());
                }
            }
        }
      
        return resultContent;
    }
    /// <summary>
    /// Метод для сравнения составляющих
    /// </summary>
    private List<IStyledChange> StartComparison(IStyledChange[] leftComponents, IStyledChange[] rightComponents,
        CompareOptions compareOptions, IChangeProvider changeProvider)
    {

        List<IStyledChange> contentWithOutStyles = new List<IStyledChange>();
        List<IStyledChange> resultContent = new List<IStyledChange>();
        // Indexes run over the left array and read the right array at the same position, so the
        // right array must be at least as long; a pair with a null on either side goes to Compare
        // instead.
        for (int i = 0; i < leftComponents.Length; i++)
        {
            if (rightComponents[i] != null && leftComponents[i] != null)
            {
                // A right item already marked Added is emitted as it is, and the left item at that
                // index is not emitted.
                if (rightComponents[i].ChangeKind() == ChangeType.Added)
                {
                    resultContent.Add(rightComponents[i]);
                    LoggerHub.LogTrace("Add " + rightComponents[i].GetType().Name + " as " + rightComponents[i].ChangeKind() + " with position " + i + ".");
                }
                else if (rightComponents[i].Label().Equals(leftComponents[i].Label())) // textual comparsion
                {
                    bool isHandled = false;

                    LoggerHub.LogTrace("Comparing styles of " + rightComponents[i].GetType().Name + " with position " + i + ".");
                    (rightComponents[i] as StyleChangeItem).SetStyleChanges(StyleComparer2.CompareStyles(
                                leftComponents[i], rightComponents[i]));
                    LoggerHub.LogTrace("End comparing styles of " + rightComponents[i].GetType().Name + " with position " + i + ".");
                    rightComponents[i].SetChangeKind(ChangeType.NotModified);

                    resultContent.Add(rightComponents[i]);
                    LoggerHub.LogTrace("Add " + rightComponents[i].GetType().Name + " as " + rightComponents[i].ChangeKind() + " with position " + i + ".");

                    // The empty defaults mean a branch that sets neither array ends in a recursive
                    // comparison of two empty lists, which yields an empty child result.
                    IStyledChange[] leftComponent = new IStyledChange[0];
                    IStyledChange[] rightComponent = new IStyledChange[0];
                    if (rightComponents[i] is IComparisonCollection)
                    {
                        leftComponent = (leftComponents[i] as IComparisonCollection).GetSections();
                        rightComponent = (rightComponents[i] as IComparisonCollection).GetSections();
                    }
                    else if (rightComponents[i] is ComparableBreak || rightComponents[i] is ComparableDrawing || rightComponents[i] is IChangeCollection
                        || rightComponents[i] is ComparableFootnote || rightComponents[i] is IChangeList || rightComponents[i] is BookmarkItem
                        || (rightComponents[i] is CommentItem && compareOptions.HeaderFootersComparison))
                    {
                        // These kinds, and CommentItem only when HeaderFootersComparison is set,
                        // compare their direct sub-components through the recursive call below.
                        leftComponent = (leftComponents[i] as IChangeGroup).GetSubComponents(false);
                        rightComponent = (rightComponents[i] as IChangeGroup).GetSubComponents(false);
                    }
                    else if (rightComponents[i] is IChartItem)
                    {
                        if (ChangeDetector.CompareItems(leftComponents[i] as IChartItem, rightComponents[i] as IChartItem, resultContent))
                            continue;
                        leftComponent = (leftComponents[i] as IChangeGroup).GetSubComponents(false);
                        rightComponent = (rightComponents[i] as IChangeGroup).GetSubComponents(false);
                    }
                    else if (rightComponents[i] is Drawing2)
                    {
                        LoggerHub.LogTrace("Start comparing officeMath. Position " + i + ".");
                        // The math results go straight into the output; the recursion below then
                        // runs on two empty arrays, so this pair's child result is empty.
                        resultContent.AddRange(new MathComparer().CompareOfficeMathComponents(leftComponents[i], rightComponents[i]));
                        LoggerHub.LogTrace("End comparing officeMath. Position " + i + ".");
                    }
                    else if (rightComponents[i] is BreakNode)
                    {
                        LoggerHub.LogTrace("Start comparing hyperlink Position " + i + ".");
                        // Setting isHandled stops the generic recursion below from overwriting the
                        // result.
                        isHandled = true;
                        contentWithOutStyles = new DocumentComparer6().Compare(leftComponents[i] as BreakNode, rightComponents[i] as BreakNode, compareOptions);
                        LoggerHub.LogTrace("End comparing hyperlink Position " + i + ".");
                    }
                    else if (rightComponents[i] is IEntryKey)
                    {
                        // isHandled is true only when either side has a child of one of the kinds
                        // listed in the group check; then the entry is compared as text runs,
                        // otherwise its sub-components are compared recursively.
                        isHandled = CompareComponents((IChangeGroup)(leftComponents[i] as IEntryKey), (IChangeGroup)(rightComponents[i] as IEntryKey));
                        if (isHandled)
                        {
                            // Date entries with equal text add nothing more. Otherwise the right
                            // item, already added as NotModified, is relabelled Inserted, the left
                            // is appended as Deleted, and the later checks are skipped.
                            if ((rightComponents[i] as IEntryKey).Identifier() == "Date")
                            {
                                if (leftComponents[i].GetText() == rightComponents[i].GetText())
                                    continue;
                                rightComponents[i].SetChangeKind(ChangeType.Inserted);
                                leftComponents[i].SetChangeKind(ChangeType.Deleted);
                                resultContent.Add(leftComponents[i]);
                                continue;
                            }
                            // When the first run on both sides has a Label2 containing "CITATION",
                            // both labels are blanked before the run comparison; both items must
                            // be ComparableRunContainer with at least one run.
                            if ((rightComponents[i] as IEntryKey).Identifier() == "Citation"
                                && (rightComponents[i] as ComparableRunContainer).Runs()[0].Label2().Contains("CITATION")
                                && (leftComponents[i] as ComparableRunContainer).Runs()[0].Label2().Contains("CITATION"))
                            {
                                (rightComponents[i] as ComparableRunContainer).Runs()[0].SetLabel2("");
                                (leftComponents[i] as ComparableRunContainer).Runs()[0].SetLabel2("");
                            }
                            contentWithOutStyles = new DocumentComparer7().CompareDocuments(leftComponents[i] as ComparableRunContainer, rightComponents[i] as ComparableRunContainer,
                                compareOptions, changeProvider);
                        }
                        else
                        {
                            leftComponent = (leftComponents[i] as IChangeGroup).GetSubComponents(false);
                            rightComponent = (rightComponents[i] as IChangeGroup).GetSubComponents(false);
                        }
                    }
                    else if (rightComponents[i] is IGroupCollection)
                    {
                        // Tables, rows and columns go through TableDiffBuilder, whose two returned
                        // lists become the left and right inputs of the recursive comparison
                        // below.
                        LoggerHub.LogTrace("Start comparing table. Position " + i + ".");
                        List<IChangeCollection>[] tableComponents =
                            new TableDiffBuilder() 
                                .CompareSequences(leftComponents[i], rightComponents[i], i, compareOptions, changeProvider);
                        LoggerHub.LogTrace("End comparing table. Position " + i + ".");
                        leftComponent = tableComponents[0].ToArray();
                        rightComponent = tableComponents[1].ToArray();
                    }
                    else if (rightComponents[i] is ISegmentCollection)
                    {
                        LoggerHub.LogTrace("Start comparing row. Position " + i + ".");
                        List<IChangeCollection>[] tableRowComponents =
                            new TableDiffBuilder()
                                .CompareRows(leftComponents[i], rightComponents[i], i, compareOptions);
                        LoggerHub.LogTrace("End comparing row. Position " + i + ".");
                        leftComponent = tableRowComponents[0].ToArray();
                        rightComponent = tableRowComponents[1].ToArray();
                    }
                    else if (rightComponents[i] is IChangeTree)
                    {
                        LoggerHub.LogTrace("Start comparing column. Position " + i + ".");
                        List<IChangeCollection>[] tableRowComponents =
                            new TableDiffBuilder()
                                .CompareSequences(leftComponents[i], rightComponents[i], i, compareOptions);
                        LoggerHub.LogTrace("End comparing column. Position " + i + ".");
                        leftComponent = tableRowComponents[0].ToArray();
                        rightComponent = tableRowComponents[1].ToArray();
                    }
                    else if (rightComponents[i] is IStringCollection)
                    {
                        // The log shows at most the first 30 characters of the paragraph text.
                        LoggerHub.LogTrace("Start comparing paragraph. (" + rightComponents[i].GetText().Substring(0, (rightComponents[i].GetText().Length >= 30 ? 30 : rightComponents[i].GetText().Length)) + "). Position "  + i + ".");
                        contentWithOutStyles = new DocumentComparer7().CompareDocuments(leftComponents[i] as ComparableRunContainer, rightComponents[i] as ComparableRunContainer,
                            compareOptions, changeProvider);
                        LoggerHub.LogTrace("End comparing paragraph. Position " + i + ".");
                    }

                    // Paragraphs and handled entries already hold their child result; every other
                    // kind obtains it by recursing into CompareComponents, which re-enters
                    // AlignComponents and StartComparison one level down.
                    if (!(rightComponents[i] is IStringCollection) && !isHandled)
                    {
                        contentWithOutStyles = CompareComponents(leftComponent, rightComponent, compareOptions, changeProvider);
                    }

                    CheckStyles(contentWithOutStyles, rightComponents[i]);
                    resultContent = CheckBlankTablesWithInsertDeletion(leftComponents[i], rightComponents[i],
                        contentWithOutStyles, resultContent);
                }
            }
            else resultContent = Compare(leftComponents[i], rightComponents[i], resultContent, i);
        }
        // Intermediate paragraphs are built only when either input array holds an
        // IStringCollection item; the builder receives the stored options, the result list and the
        // change provider.
        if (CompareComponents<IStringCollection>(leftComponents, rightComponents))
        {
            IntermediateParagraphBuilder paragraphBuilder = new IntermediateParagraphBuilder(this.compareOptions);
            paragraphBuilder.AddIntermediateParagraphs(resultContent, changeProvider);
        }
        return resultContent;
    }

    private static void CheckStyles(List<IStyledChange> a, IStyledChange b)
    {
        // The first child that is not an unchanged item without style changes marks b Modified,
        // and only then is the child list attached as b's children. Example: children [NotModified
        // with no styles, Inserted] make b Modified; all unchanged children leave b with its
        // original children.
        IStyledChange last = default(IStyledChange);
        foreach (var ch in a)
        {
            last = ch;
            if (last.ChangeKind() == ChangeType.NotModified && last.StyleChanges().Length == 0) continue;
            if (b.ChangeKind() != ChangeType.Modified)
            {
                b.SetChangeKind(ChangeType.Modified);
                break;
            }
        }
        if (b.ChangeKind() == ChangeType.Modified)
        {
            ((StyleChangeItem) b).ReplaceChildren(a);
        }
    }

    private static bool CompareComponents(IChangeGroup a, IChangeGroup b)
    {
        // True when either group has a direct sub-component that is an INamedNode2, IChartItem,
        // Drawing2, FieldBeginNode, FieldEnd2 or INamedHolder; the left group is scanned only if
        // the right one has none.
        bool del = false;
        foreach (var child in b.GetSubComponents(false))
        {
            if (child is INamedNode2 || child is IChartItem || child is Drawing2 || child is FieldBeginNode ||
                child is FieldEnd2 || child is INamedHolder)
            {
                del = true;
                break;
            }
        }
        if (!del)
        {
            foreach (var child in a.GetSubComponents(false))
            {
                if (child is INamedNode2 || child is IChartItem || child is Drawing2 || child is FieldBeginNode ||
                child is FieldEnd2 || child is INamedHolder)
                {
                    del = true;
                    break;
                }
            }
        }
        return del;
    }
    private List<IStyledChange> CheckBlankTablesWithInsertDeletion(IStyledChange a, IStyledChange b, List<IStyledChange> c, List<IStyledChange> l)
    {
        // Picks a check by the right item's type: ComparableBreak uses the cell count,
        // IGroupCollection the all-children-changed test, IStringCollection the sensitivity
        // threshold, and other kinds return the list unchanged. Each replacement removes the last
        // list entry, which is expected to be b as StartComparison added it.
        if (b is ComparableBreak)
        {
            return CheckDeleteInsertInTables(a, b, c, l);
        }
        if (b is IGroupCollection)
        {
            return CheckDeleteInsertInParagraph(a, b, c, l);
        }
        if (b is IStringCollection)
        {
          return  CheckDeleteInsertBySensitivity(a, b, c, l);
        }
        return l;
    }
    private static List<IStyledChange> CheckDeleteInsertInTables(IStyledChange a, IStyledChange b, IEnumerable<IStyledChange> c, List<IStyledChange> l)
    {
      
        // ref0 counts grandchildren that are Deleted, Inserted or unchanged blank
        // IStringCollection items, ref1 only the blank ones, cellsCount all of them. An unchanged
        // child with non-blank text stops the scan and keeps the pair. Example: 3 inserted and 1
        // blank grandchild give ref0 4, ref1 1, cellsCount 4, so the pair is replaced.
        var ref0 = 0;
        var ref1 = 0;
        var cellsCount = 0;
        bool isCellText = false;
        foreach (IStyledChange component in c)
        {
            if (component.ChangeKind() == ChangeType.NotModified && component.GetText().Trim() != "")
            {
                isCellText = true;
                break;
            }
            foreach (IStyledChange child in ((StyleChangeItem)component).Children())
            {
                if (child.ChangeKind() == ChangeType.Deleted || child.ChangeKind() == ChangeType.Inserted)
                {
                    ref0++;
                }

                if (child.ChangeKind() == ChangeType.NotModified && child is IStringCollection && child.GetText().Trim() == "")
                {
                    ref0++;
                    ref1++;
                }
                cellsCount++;
            }
        }
        if (ref0 == cellsCount && cellsCount != 0 && !isCellText && cellsCount != ref1)
        {
            // b loses its children and style changes and is re-added as Inserted, followed by a as
            // Deleted without children, so the element shows as wholly replaced.
            l.RemoveAt(l.Count - 1);
            b.SetChangeKind(ChangeType.Inserted);
            ((StyleChangeItem)b).ReplaceChildren(new List<IStyledChange>());
            b.SetStyleChanges(new StyleChangeInfo[0]);
            l.Add(b);
            a.SetChangeKind(ChangeType.Deleted);
            ((StyleChangeItem)a).ReplaceChildren(new List<IStyledChange>());
            l.Add(a);
        }
        return l;
    }
    private static List<IStyledChange> CheckDeleteInsertInParagraph(IStyledChange a, IStyledChange b, IEnumerable<IStyledChange> c, List<IStyledChange> l)
    {
        // ref0 counts Deleted, Inserted or Added children, ref1 all children; the pair is replaced
        // only when every child, and at least one, is changed. Example: three Inserted children
        // are replaced; with one NotModified among them the pair is kept.
        int ref0 = 0;
        int ref1 = 0;
        foreach (IStyledChange child in c)
        {
            if (child.ChangeKind() == ChangeType.Deleted || child.ChangeKind() == ChangeType.Inserted || child.ChangeKind() == ChangeType.Added)
            {
                ref0++;
            }
            ref1++;
        }
        if (ref0 == ref1 && ref1 != 0)
        {
            // Unlike the table check, b keeps its style changes here.
            l.RemoveAt(l.Count - 1);
            b.SetChangeKind(ChangeType.Inserted);
            ((StyleChangeItem)b).ReplaceChildren(new List<IStyledChange>());
            l.Add(b);
            a.SetChangeKind(ChangeType.Deleted);
            ((StyleChangeItem)a).ReplaceChildren(new List<IStyledChange>());
            l.Add(a);
        }
        return l;
    }
    private List<IStyledChange> CheckDeleteInsertBySensitivity(IStyledChange a, IStyledChange b, List<IStyledChange> c, List<IStyledChange> l)
    {
        // Compares trimmed text lengths: ref1 sums changed children, ref2 all children, and ref0
        // is SensitivityOfComparison as a fraction. Example: sensitivity 75 with 40 of 50
        // characters changed gives 40 > 37.5, so the pair becomes a deletion plus insertion; 30
        // changed would keep it. A child result without non-blank text never triggers it.
        double ref0;
        int ref1 = 0;
        var ref2 = 0;
        foreach (IStyledChange component in c)
        {
            if (component.ChangeKind() == ChangeType.Deleted || component.ChangeKind() == ChangeType.Inserted || component.ChangeKind() == ChangeType.Added)
            {
                ref1 += component.GetText().Trim().Length;
            }
            ref2 += component.GetText().Trim().Length;
        }
        ref0 = compareOptions.SensitivityOfComparison / 100d;
        if (ref1 > ref2 * ref0 && ref2 != 0)
        {
            l.RemoveAt(l.Count - 1);
            b.SetChangeKind(ChangeType.Inserted);
            ((StyleChangeItem)b).ReplaceChildren(new List<IStyledChange>());
            l.Add(b);
            a.SetChangeKind(ChangeType.Deleted);
            ((StyleChangeItem)a).ReplaceChildren(new List<IStyledChange>());
            l.Add(a);
        }
        return l;
    }

    private List<IStyledChange> Compare(IStyledChange a, IStyledChange b, List<IStyledChange> List1, int l)
    {
        // Handles a position where one side is null: the right item is added first, then the left,
        // as Inserted or Deleted, except a CommentItem while HeaderFootersComparison is off, which
        // is added as NotModified.
        if (b != null)
        {
            if (IsModifyNeeded(b))
            {
                b.SetChangeKind(ChangeType.Inserted);
            }
            else
            {
                b.SetChangeKind(ChangeType.NotModified);
            }

            List1.Add(b);
            LoggerHub.LogTrace(b.GetType().Name + " was added as " + b.ChangeKind().ToString() + " with position " + l + ".");
        }
        if (a != null)
        {
            if (IsModifyNeeded(a))
            {
                a.SetChangeKind(ChangeType.Deleted);
            }
            else
            {
                a.SetChangeKind(ChangeType.NotModified);
            }
            List1.Add(a);
            LoggerHub.LogTrace(a.GetType().Name + " was added as " + a.ChangeKind().ToString() + " with position " + l + ".");
        }
        // Only the item added last passes its kind to its direct children.
        foreach (IStyledChange child in ((StyleChangeItem)List1[List1.Count - 1]).Children())
        {
            child.SetChangeKind(List1[List1.Count - 1].ChangeKind());
        }
        return List1;
    }

    private bool IsModifyNeeded(IStyledChange a)
    {
        // True for every item except a CommentItem, which counts only when HeaderFootersComparison
        // is set; it reads the options stored by the public CompareComponents.
        if (!(a is CommentItem))
        {
            return true;
        }
        if (!compareOptions.HeaderFootersComparison)
        {
            return false;
        }
        return true;
    }
    private static bool CompareComponents<T>(IEnumerable<IStyledChange> leftNodes, IEnumerable<IStyledChange> rightNodes)
    {
        // True when any item on either side is a T; the right side is scanned only if the left has
        // none.
        bool del = false;
        foreach (var child in leftNodes)
        {
            if (child is T)
            {
                del = true;
                break;
            }
        }
        if (!del)
        {
            foreach (var child in rightNodes)
            {
                if (child is T)
                {
                    del = true;
                    break;
                }
            }
        }
        return del;
    }
}
