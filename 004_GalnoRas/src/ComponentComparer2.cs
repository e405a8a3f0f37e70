/*
 * Compares two trees of spreadsheet components position by position and records on the target tree
 * what was inserted, deleted, unchanged or modified. CompareComponents is both the entry point and
 * the recursion point. CompareElements walks two aligned arrays, Compare picks a handler by the
 * target's runtime type, and each handler collects the child arrays of the pair, feeds them back
 * through CompareComponents and stores the result as the target's children via ApplyDiffs. Grids
 * and ranges are first aligned by rows and columns in AlignGrids, and hidden cells become null so
 * they count as unmatched. Returned lists mix target items with base items marked Deleted.
 */
using Aspose.Cells.Drawing;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ComponentComparer2
{
    /// <summary>
    /// Nested comparisons also re-enter through this method, so an error deep in the tree is caught
    /// and logged again at each enclosing level before it surfaces.
    /// </summary>
    internal List<ChangeStateBase> CompareComponents(ChangeStateBase[] baseComponents, ChangeStateBase[] targetComponents, CompareOptions options, IChangeFinder diffModel)
    {
        try
        {
            return this.CompareElements(baseComponents, targetComponents, options, diffModel);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in CompareComponents" + ex.Message, ex);
            // The new exception carries only a fixed message. The caught exception survives only
            // in the log entry written just above.
            throw new GalnoRas.Comparison.Common.Exceptions.DocumentComparisonException("Error occurred in comparing Cell documents");
        }
    }

    /// <summary>
    /// Returns how many positions CompareElements visits. This is the full base count, or at most
    /// 30 when either side holds a SettingsBase2 cell and IsLicensed() returns false. For example,
    /// 45 such base items give 30, and 12 give 12.
    /// </summary>
    static int GetComparisonLimit(ICollection<ChangeStateBase> baseComponents, IEnumerable<ChangeStateBase> targetComponents)
    {
        var inputs = new ComparisonInputs { FirstItems = baseComponents, SecondItems = targetComponents };
        return (ContainsCells(ref inputs) && !IsLicensed()) ? ((baseComponents.Count < 30) ? baseComponents.Count : 30) : baseComponents.Count;
    }


    /// <summary>
    /// Walks both arrays by shared index. The result holds matched and inserted target items plus
    /// deleted base items, in index order.
    /// </summary>
    internal List<ChangeStateBase> CompareElements(ChangeStateBase[] baseComponents, ChangeStateBase[] targetComponents, CompareOptions options, IChangeFinder diffModel)
    {
        ChangeStateBase[] balas = baseComponents;
        ChangeStateBase[] tabas = targetComponents;
        var diffs = new List<ChangeStateBase>();
        
        
        StyleComparer config = new StyleComparer();
        // Both pairs are passed by reference, so the arrays can be replaced here. From this point
        // tabas must be at least as long as the limit taken from balas, because the loop indexes
        // both by the same i.
        AlignInputs(ref balas, ref tabas, ref baseComponents, ref targetComponents, options);
        
        int count = GetComparisonLimit(balas, tabas);
        for (int i = 0; i < count; i++)
        {
            // A null on either side, or a type mismatch below, is treated as a removal plus an
            // insertion rather than a modification.
            if (tabas[i] != null && balas[i] != null) 
            {
                // Target items already flagged Added are taken as they are, with no style or child
                // comparison.
                if (tabas[i].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Added)
                {
                    diffs.Add(tabas[i]);
                    LoggerHub.LogTrace($"Add {targetComponents[i].GetType().Name} as {targetComponents[i].ChangeType().ToString()} with position {i}.");
                }
                else if(tabas[i].GetType().Name == balas[i].GetType().Name) {
                    // Setting NotModified first matters: ApplyDiffs inside the nested Compare can
                    // only raise the status to Modified, so the item stays unchanged unless a
                    // child change is found.
                    tabas[i].ChangeType(GalnoRas.Comparison.Options.ChangeType.NotModified);
                    diffs.Add(tabas[i]);
                    if (tabas[i].ItemName() != null)
                    {
                        // Names longer than 30 characters are cut to their first 30 for the trace.
                        LoggerHub.LogTrace("Add " + tabas[i].GetType().Name + " (" + tabas[i].ItemName().Substring(0, (tabas[i].ItemName().Length >= 30 ? 30 : tabas[i].ItemName().Length)) + ")");
                    }
                    else
                    {
                        LoggerHub.LogTrace("Add " + tabas[i].GetType().Name + string.Empty + " as " + tabas[i].ChangeType().ToString() + " with position " + i + ".");
                    }
                    TraceComponent("Start comparing style of ", i, tabas[i]);
                    // With style detection off, an empty list is stored so the item never keeps
                    // stale style changes.
                    tabas[i].StyleChanges(options.DetectStyleChanges ? config.CompareStyles(balas[i], tabas[i]) : new List<GalnoRas.Comparison.Result.StyleChangeInfo>());
                    TraceComponent("End comparing style of ", i, tabas[i]);
                    TraceComponent("Start comparing ", i, tabas[i]);
                    Compare(balas[i], tabas[i], options, diffModel);
                    TraceComponent("End comparing ", i, tabas[i]);
                }
                else
                {
                    // Same position but different types, so the base item is reported Deleted and
                    // the target item Inserted.
                    this.HandleUnmatched((IList<ChangeStateBase>)balas, tabas, diffs, i, options);
                }

            }
            else
            {
                this.HandleUnmatched((IList<ChangeStateBase>)balas, tabas, diffs, i, options);
            }
        }

        return diffs;
    }

    /// <summary>
    /// Logs the component's name cut to 30 characters when it has one, otherwise its change type
    /// and position.
    /// </summary>
    static void TraceComponent(string text, int position, ChangeStateBase component)
    {
        if (component.ItemName() != null)
        {
            LoggerHub.LogTrace(text + component.GetType().Name + " (" + component.ItemName().Substring(0, (component.ItemName().Length >= 30 ? 30 : component.ItemName().Length)) + ")");
        }
        else
        {
            LoggerHub.LogTrace(text + component.GetType().Name + string.Empty + " as " + component.ChangeType().ToString() + " with position " + position + ".");
        }
    }

    /// <summary>
    /// Dispatches on the target's type and casts the base with as. The first matching branch wins,
    /// so the order of the checks decides the handler for any type that passes several of them.
    /// </summary>
    void Compare(ChangeStateBase a, ChangeStateBase b, CompareOptions c, IChangeFinder l)
    {
        if (b is ComparisonSourceBase v)
        {
            this.CompareWorkbooks(a as ComparisonSourceBase, v, c, l);
        }
        else if (b is DocumentPartBase v2)
        {
            this.ComparePages(a as DocumentPartBase, v2, c, l);
        }
        else if (b is GroupBase && !(b is CellRange))
        {
            // CellRange is a GroupBase but is excluded here and handled by CompareRanges, which
            // also recomputes the range bounds.
            this.CompareGrids(a as GroupBase, (GroupBase)b, c, l);
        }
        else if (b is SettingsBase2 v3)
        {
            // SettingsBase2 and ItemBase pairs share CompareCells. Only SettingsBase2 pairs get
            // the extra fill comparison inside it.
            this.CompareCells(a as SettingsBase2, v3, c, l);
        }
        else if (b is ResourceBase2 v4)
        {
            this.CompareShapes(a as ResourceBase2, v4, c, l);
        }
        else if (b is ItemBase v5)
        {
            this.CompareCells(a as ItemBase, v5, c, l);
        }
        else if (b is CellRange)
        {
            this.CompareRanges(a as CellRange, b as CellRange, c, l);
        }
        else if (b is HeaderItem v6)
        {
            CompareHeaders(a as HeaderItem, v6, c, l);
        }
        else if (b is FooterItem v7)
        {
            CompareFooters(a as FooterItem, v7, c, l);
        }
        else if (b is SeriesItem v8)
        {
            this.CompareSeries(a as SeriesItem, v8, c, l);
        }
        else if (b is BoxStyleBase v9)
        {
            CompareLayouts(a as BoxStyleBase, v9, c, l);
        }
    }

    /// <summary>
    /// Footers and headers take the same route. DocumentComparer3 produces the child diffs, and
    /// ApplyDiffs attaches them to the target.
    /// </summary>
    static void CompareFooters(CompositeNode4 baseComponent, CompositeNode4 target, CompareOptions options, IChangeFinder model)
    {
        DocumentComparer3 comparer = new DocumentComparer3();
        List<ChangeStateBase> diffs = comparer.Compare(baseComponent, target, options, model);
        ApplyDiffs(target, diffs);
    }

    static void CompareHeaders(CompositeNode4 baseComponent, CompositeNode4 target, CompareOptions options, IChangeFinder model)
    {
        DocumentComparer3 comparer = new DocumentComparer3();
        List<ChangeStateBase> diffs = comparer.Compare(baseComponent, target, options, model);
        ApplyDiffs(target, diffs);
    }

    /// <summary>
    /// Aligns the two ranges into matching cell lists, resizes the target range to the merged grid,
    /// then compares the cells position by position.
    /// </summary>
    void CompareRanges(CellRange baseHeaderFooter, CellRange targetHeaderFooter, CompareOptions options, IChangeFinder model)
    {
        List<SettingsBase2>[] cells = AlignGrids(baseHeaderFooter, targetHeaderFooter, options, model);

        // The bounds follow the merged row and column counts. For example, StartRow 2 with 5
        // merged items gives EndRow 6.
        targetHeaderFooter.EndRow(targetHeaderFooter.StartRow() + targetHeaderFooter.Items().Length - 1);
        targetHeaderFooter.EndColumn(targetHeaderFooter.StartColumn() + targetHeaderFooter.Fields().Length - 1);

        ChangeStateBase[] balas = cells[0].ToArray();
        ChangeStateBase[] tabas = cells[1].ToArray();

        List<ChangeStateBase> diffs = this.CompareComponents(balas, tabas, options, model);
        ApplyDiffs(targetHeaderFooter, diffs);
    }

    /// <summary>
    /// Sheets of both workbooks are compared position by position, and any changed sheet marks the
    /// workbook Modified.
    /// </summary>
    void CompareWorkbooks(ComparisonSourceBase baseWorkbook, ComparisonSourceBase targetWorkbook, CompareOptions options, IChangeFinder model)
    {
        ChangeStateBase[] balas = baseWorkbook.GetSubdivisions();
        ChangeStateBase[] tabas = targetWorkbook.GetSubdivisions();

        List<ChangeStateBase> sheetDiffs = this.CompareComponents(balas, tabas, options, model);
        ApplyDiffs(targetWorkbook, sheetDiffs);
    }

    /// <summary>
    /// Content diffs come from DocumentComparer3. For cell pairs, the fills are then compared as
    /// one-element arrays and appended to those diffs.
    /// </summary>
    void CompareCells(CompositeNode4 a, CompositeNode4 b, CompareOptions c, IChangeFinder l)
    {
        DocumentComparer3 comparer = new DocumentComparer3();
        List<ChangeStateBase> diffs = comparer.Compare(a, b, c, l);
        if (a is SettingsBase2 leftCell && b is SettingsBase2 rightCell)
        {
            var balas = new ChangeStateBase[] { leftCell.Fill() };
            var tabas = new ChangeStateBase[] { rightCell.Fill() };

            // When only one side has a fill, CompareElements sees a null and reports the fill as
            // Inserted or Deleted.
            if (balas[0] != null || tabas[0] != null)
            {
                diffs.AddRange(this.CompareComponents(balas, tabas, c, l));
            }
        }
        ApplyDiffs(b, diffs);
    }

    /// <summary>
    /// Returns false only for a BinaryBlockBase whose first style element has a non-empty ItemName.
    /// Every other shape counts as empty.
    /// </summary>
    static bool IsEmptyImage(ResourceBase2 shape)
    {
        BinaryBlockBase drawingObject = shape as BinaryBlockBase;
        if (drawingObject != null)
        {
            if (drawingObject.Style().Elements()[0].ItemName().Length > 0 || drawingObject.Style().Elements()[0].ItemName().Length > 0)
            {
                return false;
            }
        }

        return true;
    }

    void CompareShapes(ResourceBase2 a, ResourceBase2 b, GalnoRas.Comparison.Options.CompareOptions c, IChangeFinder l)
    {
        // Both group shapes are ungrouped in place before their parts are compared.
        if (a.Value().ToString() == "Aspose.Cells.Drawing.GroupShape" && b.Value().ToString() == "Aspose.Cells.Drawing.GroupShape")
        {
            ((a.Value() as GroupShape)).Ungroup();
            ((b.Value() as GroupShape)).Ungroup();
        }
        

        // The target is cast to ContainerBase without a test, relying on CompareElements having
        // matched the two types by name.
        if (a as ContainerBase is ContainerBase u)
        {
            var compares = new List<ChangeStateBase>();
            ChangeStateBase[] balas = u.Sections().ToArray();
            ChangeStateBase[] tabas = ((ContainerBase)b).Sections().ToArray();
            compares.AddRange(this.CompareComponents(balas, tabas, c, l));
            // The layouts are wrapped in one-element arrays so a layout present on one side only
            // is reported as inserted or deleted.
            compares.AddRange(this.CompareComponents(new ChangeStateBase[] { ((ContainerBase)a).Layout() }, new ChangeStateBase[] { ((ContainerBase)b).Layout() }, c, l));

            ApplyDiffs(b, compares);
            return;
        }
        
        if (a is ImageElement == true && IsEmptyImage(a))
        {
            // An empty image gets an empty child list and keeps whatever change type it already
            // has.
            b.SetChildren(new List<ChangeStateBase>());
            return;
        }

        var baseShapes = a.Style().Elements();
        var targetShapes = b.Style().Elements();
        var diffs = this.CompareComponents(baseShapes, targetShapes, c, l);
        ApplyDiffs(b, diffs);
    }

    /// <summary>
    /// Chart points of the two series are compared position by position and stored as the target
    /// series' children.
    /// </summary>
    void CompareSeries(SeriesItem a, SeriesItem b, CompareOptions c, IChangeFinder l)
    {
        List<ChangeStateBase> diffs = new List<ChangeStateBase>();
        var balas = a.Points().ToArray();
        var tabas = b.Points().ToArray();

        diffs.AddRange(this.CompareComponents(balas, tabas, c, l));
        ApplyDiffs(b, diffs);
    }

    /// <summary>
    /// Layout boxes are compared by DocumentComparer3 and the result becomes the target's children.
    /// </summary>
    static void CompareLayouts(BoxStyleBase a, BoxStyleBase b, CompareOptions c, IChangeFinder l)
    {
        DocumentComparer3 comparer = new DocumentComparer3();
        var diffs = comparer.Compare(a, b, c, l);
        ApplyDiffs(b, diffs);
    }

    /// <summary>
    /// Builds one diff list for a page from several child groups. Because ApplyComments changes
    /// header cells, the comments must be applied before the header is compared.
    /// </summary>
    void ComparePages(DocumentPartBase a, DocumentPartBase b, CompareOptions c, IChangeFinder l)
    {
        ChangeStateBase[] balas;
        var diffs = new List<ChangeStateBase>();

        diffs.AddRange(this.CompareComponents(a.Tables(), b.Tables(), c, l));
        balas = a.Images();
        // Arguments are evaluated left to right, so the first argument holds the base images
        // before balas is overwritten with the target images.
        diffs.AddRange(this.CompareComponents(balas, balas = b.Images(), c, l));
        
        // When this option is off, the target's hyperlinks and footers are reset to NotModified
        // and added without any comparison against the base.
        if (c.HeaderFootersComparison)
        {
            diffs.AddRange(this.CompareComponents(balas = a.Hyperlinks(), balas = b.Hyperlinks(), c, l));
            diffs.AddRange(this.CompareComponents(balas = a.Footers(),balas = b.Footers() , c, l));
        }
        else{
            diffs.AddRange(ResetHeaders(b.Hyperlinks()));
            diffs.AddRange(ResetFooters(b.Footers()));
        }

        // CellRange comment regions are applied to both pages' header cells before the header
        // comparison below.
        ApplyComments(a);
        ApplyComments(b);

        // The headers are wrapped in one-element arrays, so a header on one side only becomes
        // Inserted or Deleted.
        diffs.AddRange(this.CompareComponents(new ChangeStateBase[] { a.Header() }, new ChangeStateBase[] { b.Header() }, c, l));
        // Styles are compared only when the base page has no header.
        if (a.Header() == null)
        {
            diffs.AddRange(this.CompareComponents(balas = a.Styles(), balas = b.Styles(), c, l));
        }
        diffs.AddRange(this.CompareComponents(balas = a.Paragraphs(),balas = b.Paragraphs() , c, l));
        ApplyDiffs(b, diffs);
    }

    /// <summary>
    /// Marks each non-null entry NotModified, reloads its children from GetChildren, and returns
    /// the entries in order with the nulls dropped.
    /// </summary>
    static HeaderItem[] ResetHeaders(IEnumerable<HeaderItem> components)
    {
        HeaderItem clone = null;

        var copie = new List<HeaderItem>();
        foreach (HeaderItem component in components)
        {
            if (component == null)
            {
                continue;
            }

            clone = component;
            clone.ChangeType(GalnoRas.Comparison.Options.ChangeType.NotModified);
            clone.children = clone.GetChildren();
            copie.Add(clone);
        }

        return copie.ToArray();
    }

    /// <summary>
    /// Does the same for footers as ResetHeaders: nulls are skipped, and the rest are marked
    /// NotModified with their children reloaded.
    /// </summary>
    static FooterItem[] ResetFooters(FooterItem[] components)
    {
        var copie = new List<FooterItem>();
        foreach (FooterItem component in components)
        {
            if (component == null)
            {
                continue;
            }

            component.ChangeType(GalnoRas.Comparison.Options.ChangeType.NotModified);
            component.children = component.GetChildren();
            copie.Add(component);
        }

        return copie.ToArray();
    }

    /// <summary>
    /// Does nothing for a page without a header. Every item in Images() is iterated as a CellRange
    /// and its comment is copied onto the header cells inside it.
    /// </summary>
    static void ApplyComments(DocumentPartBase page)
    {
        if (page.Header() == null)
        {
            return;
        }

        foreach (CellRange comments in page.Images())
        {
            foreach (SettingsBase2 cell in page.Header().Children())
            {
                // Width serves as the column and Level as the row, with both bounds inclusive. For
                // a range of rows 1–3 and columns 2–4, a cell with Width 3 and Level 2 gets the
                // comment.
                if (cell.Width() >= comments.StartColumn() && cell.Width() <= comments.EndColumn()
                && cell.Level() >= comments.StartRow() && cell.Level() <= comments.EndRow())
                {
                    cell.SetVisible(true);
                    cell.SetComment(comments.CommentText());
                }
            }
        }
    }

    /// <summary>
    /// Copies both aligned cell lists, putting null in place of hidden or missing cells. This keeps
    /// every position, so the pairing by index survives and hidden cells fall through to
    /// HandleUnmatched.
    /// </summary>
    static void SplitVisibleCells(List<SettingsBase2>[] cells, List<ChangeStateBase> baseResult, List<ChangeStateBase> targetResult)
    {
        foreach (SettingsBase2 cell in cells[0])
        {
            if (cell != null)
            {
                if (cell.IsHidden())
                {
                    baseResult.Add(null);
                    continue;
                }

                baseResult.Add(cell);
                continue;
            }

            baseResult.Add(null);
        }

        foreach (SettingsBase2 cell in cells[1])
        {
            if (cell != null)
            {
                if (cell.IsHidden())
                {
                    targetResult.Add(null);
                    continue;
                }

                targetResult.Add(cell);
                continue;
            }

            targetResult.Add(null);
        }
    }

    /// <summary>
    /// Aligns the two grids, blanks out hidden cells, compares the cells position by position, and
    /// stores the result on the target grid.
    /// </summary>
    void CompareGrids(GroupBase a, GroupBase b, CompareOptions c, IChangeFinder l)
    {
        List<ChangeStateBase> baseResult, targetResult;
        List<SettingsBase2>[] cells = AlignGrids(a, b, c, l);

        baseResult = new List<ChangeStateBase>();
        targetResult = new List<ChangeStateBase>();
        SplitVisibleCells(cells, baseResult, targetResult);
        List<ChangeStateBase> diffs = this.CompareComponents(baseResult.ToArray(), targetResult.ToArray(), c, l);
        ApplyDiffs(b, diffs);
    }

    /// <summary>
    /// Prepares two alignment requests in different ways and keeps the one whose first left list
    /// times first right list is smaller. A tie goes to the second. The chosen rows and columns are
    /// merged onto the target group before the aligner produces the paired cell lists, base first
    /// and target second.
    /// </summary>
    static List<SettingsBase2>[] AlignGrids(GroupBase baseGroup, GroupBase targetGroup, GalnoRas.Comparison.Options.CompareOptions options, IChangeFinder model)
    {
        ComponentComparer aligner = new ComponentComparer(options);
        ComparisonRequest firstRequest = new ComparisonRequest(baseGroup, targetGroup, options);
        PrepareRequest(firstRequest);
        ComparisonRequest secondRequest = new ComparisonRequest(baseGroup, targetGroup, options);
        PrepareAlternateRequest(secondRequest);

        List<ItemListBase>[] items;
        List<ItemNameBuilder>[] fields;
        // For example, products of 12 for the second request and 9 for the first select the first
        // request.
        if (secondRequest.GetLeftItems()[0].Count * secondRequest.GetRightItems()[0].Count > firstRequest.GetLeftItems()[0].Count * firstRequest.GetRightItems()[0].Count)
        {
            items = firstRequest.GetLeftItems();
            fields = firstRequest.GetRightItems();
        }
        else
        {
            items = secondRequest.GetLeftItems();
            fields = secondRequest.GetRightItems();
        }

        List<ItemNameBuilder> mergedFields = Merge(fields);
        targetGroup.SetFields(mergedFields.ToArray());
        List<ItemListBase> mergedItems = Merge(items);
        targetGroup.SetItems(mergedItems.ToArray());
        // The map is built from the unmerged pairs so the aligner can still tell which side each
        // row or column came from.
        GridMergeMap map = new GridMergeMap(fields, items);

        bool isRange = targetGroup is CellRange;
        return aligner.AlignComponents(map, baseGroup, targetGroup, options, isRange, model);
    }
    

    /// <summary>
    /// Builds one list from a pair of aligned lists, preferring the second entry at each index and
    /// falling back to the first when the second is null. For example, [a, null, c] and [x, y,
    /// null] give [x, y, c]. The output length always equals the first list's count.
    /// </summary>
    static List<T> Merge<T>(IList<List<T>> rowsOrColumns)
    {
        var inserting = new List<T>();

        for (int i = 0; i < rowsOrColumns[0].Count; i++)
        {
            // When both entries are null the null from the second list is kept, so positions never
            // shift.
            if (rowsOrColumns[0][i] != null && rowsOrColumns[1][i] != null || rowsOrColumns[0][i] == null)
            {
                inserting.Add(rowsOrColumns[1][i]);
            }
            else if (rowsOrColumns[1][i] == null)
            {
                inserting.Add(rowsOrColumns[0][i]);
            }
        }

        return inserting;
    }

    /// <summary>
    /// Reports whichever side exists at this index, even when both do. A target item becomes
    /// Inserted and a base item Deleted, each added to the diff list with its subtree marked. When
    /// both are null, nothing is added.
    /// </summary>
    void HandleUnmatched(IList<ChangeStateBase> baseComponents, IList<ChangeStateBase> targetComponents, ICollection<ChangeStateBase> diffList, int index, CompareOptions options)
    {

        if (targetComponents[index] != null)
        {
            if (targetComponents[index].ItemName() != null)
            {
                LoggerHub.LogTrace(targetComponents[index].GetType().Name + " (" + (targetComponents[index].ItemName().Length >= 30 ? targetComponents[index].ItemName().Substring(0, 30) : targetComponents[index].ItemName()) + ")");
            }
            else
            {
                LoggerHub.LogTrace(targetComponents[index].GetType().Name + string.Empty + " was added as " + targetComponents[index].ChangeType().ToString() + " with position " + index + ".");
            }
            targetComponents[index].ChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);

            if (targetComponents[index] is CompositeNode4)
            {
                this.MarkChildren(targetComponents[index] as CompositeNode4, GalnoRas.Comparison.Options.ChangeType.Inserted, options);
            }

            diffList.Add(targetComponents[index]);
        }

        // The base item is checked independently, so a type mismatch adds two entries: the
        // insertion first, then the deletion.
        if (baseComponents[index] != null)
        {
            if (baseComponents[index].ItemName() != null)
            {
                LoggerHub.LogTrace(baseComponents[index].GetType().Name + " (" + (baseComponents[index].ItemName().Length >= 30 ? baseComponents[index].ItemName().Substring(0, 30) : baseComponents[index].ItemName()) + ")");
            }
            else
            {
                LoggerHub.LogTrace(baseComponents[index].GetType().Name + string.Empty + " was added as " + baseComponents[index].ChangeType().ToString() + " with position " + index + ".");
            }
            baseComponents[index].ChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);

            if (baseComponents[index] is CompositeNode4)
            {
                this.MarkChildren(baseComponents[index] as CompositeNode4, GalnoRas.Comparison.Options.ChangeType.Deleted, options);
            }

            diffList.Add(baseComponents[index]);
        }
    }

    /// <summary>
    /// Recursively marks every descendant. With MarkNestedContent off, descendants are set to
    /// NotModified so only the top item carries the change.
    /// </summary>
    void MarkChildren(CompositeNode4 component, GalnoRas.Comparison.Options.ChangeType type, CompareOptions options)
    {
        ChangeStateBase child;
        List<ChangeStateBase> elements = component.GetChildren();
        foreach (ChangeStateBase element in elements)
        {
            child = element;
            if (options.MarkNestedContent)
            {
                child.ChangeType(type);
            }
            else
            {
                child.ChangeType(GalnoRas.Comparison.Options.ChangeType.NotModified);
            }

            if (child is CompositeNode4)
            {
                this.MarkChildren(child as CompositeNode4, type, options);
            }
        }
        component.SetChildren(elements);
    }

    /// <summary>
    /// Walks the right lists, counting only positions where the second list is non-null. The
    /// running count is recorded wherever the first list is also non-null. For example, first [a,
    /// b, c] and second [x, null, z] from 0 record [0, 1]. The counter is a copy, so the caller's
    /// value does not advance.
    /// </summary>
    static void CollectRightIndexes(ComparisonRequest result, List<int> results, int indexElement)
    {
        for (int i = 0; i < result.GetRightItems()[0].Count; i++)
        {
            if (result.GetRightItems()[1][i] != null)
            {
                if (result.GetRightItems()[0][i] != null)
                {
                    results.Add(indexElement);
                    
                }
                indexElement++;
            }
        }
    }

    /// <summary>
    /// Applies the same counting to the left lists: positions null in the second list are skipped,
    /// and the counter is recorded where both lists are non-null.
    /// </summary>
    static void CollectLeftIndexes(ComparisonRequest result, List<int> results, int indexElement)
    {
        for (int i = 0; i < result.GetLeftItems()[0].Count; i++)
        {
            if (result.GetLeftItems()[1][i] != null)
            {
                if (result.GetLeftItems()[0][i] != null)
                {
                    results.Add(indexElement);
                }
                indexElement++;
            }
        }
    }

    /// <summary>
    /// Returns true if either sequence holds a T. The target sequence is scanned only when the base
    /// has none, and null entries never match.
    /// </summary>
    static bool ContainsType<T>(IEnumerable<ChangeStateBase> baseComponents, IEnumerable<ChangeStateBase> targetComponents)
    {
        bool isActionSheet = false;

        foreach (ChangeStateBase item in baseComponents)
        {
            if (item is T)
            {
                isActionSheet = true;
                break;
            }
        }

        if (!isActionSheet)
        {
            foreach (ChangeStateBase item in targetComponents)
            {
                if (item is T)
                {
                    isActionSheet = true;
                    break;
                }
            }
        }
        return isActionSheet;
    }

    /// <summary>
    /// Replaces the node's children with the diffs. The node is raised to Modified if any diff is
    /// not NotModified, and a node that is already Modified is never lowered.
    /// </summary>
    static void ApplyDiffs(CompositeNode4 placeholderModelName11, List<ChangeStateBase> diffs)
    {
        if (placeholderModelName11.ChangeType() != GalnoRas.Comparison.Options.ChangeType.Modified)
        {
            foreach (ChangeStateBase component in diffs)
            {
                if (component.ChangeType() != GalnoRas.Comparison.Options.ChangeType.NotModified)
                {
                    placeholderModelName11.ChangeType(GalnoRas.Comparison.Options.ChangeType.Modified);
                    break;
                }
            }
        }

        placeholderModelName11.SetChildren(diffs);
    }

    static bool ContainsCells(ref ComparisonInputs besim)
    {
        return ContainsType<SettingsBase2>(besim.FirstItems, besim.SecondItems);
    }

    /// <summary>
    /// Returns License.IsTrialLicense unchanged, so GetComparisonLimit caps the count when that
    /// value is false.
    /// </summary>
    internal static bool IsLicensed()
    {
        return License.IsTrialLicense;
    }

    /// <summary>
    /// Carries the two component collections as one value for ContainsCells. The fields are hidden
    /// from the debugger view.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    struct ComparisonInputs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ICollection<ChangeStateBase> FirstItems;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public IEnumerable<ChangeStateBase> SecondItems;
    }

}
