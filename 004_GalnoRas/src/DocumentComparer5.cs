/*
 * Builds an Aspose.Cells workbook from a tree of comparison items, marking inserted, deleted and
 * style-changed content in cells, tables, comments, hyperlinks, charts, captions and headers or
 * footers. Convert sets the options and style applier, then ConvertItems walks the tree:
 * ConvertContainer filters each item by change type, ConvertSpecific dispatches on the item's
 * type, and ConvertStructure recurses into children. Handlers share state through fields such as
 * the current worksheet, cell, chart title and the cell lookup used by charts, so an item depends
 * on earlier ones having set them. Before an item's change type is forced to NotModified, its
 * state is saved so Convert can restore the tree afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using Aspose.Cells.Drawing.Texts;
using Aspose.Cells.Tables;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System.Text.RegularExpressions;
using Color = System.Drawing.Color;

/// <summary>
/// Implements convert logic for object oriented document and result containers
/// </summary>
internal sealed class DocumentComparer5
{
    #region Fields
    /// <summary>
    /// Output target; created in ConvertItems and replaced in ConvertSpecific when a source item
    /// holds a workbook, so it ends up with that workbook's file format.
    /// </summary>
    private Workbook _outputWorkbook;
    /// <summary>
    /// Sheet added by ConvertSummary for the latest worksheet item; every later cell, table,
    /// hyperlink, chart point and header or footer write goes to it.
    /// </summary>
    private Worksheet _worksheet;
    /// <summary>
    /// Shape whose text body receives caption formatting, comment markers and appended runs in
    /// ConvertCaption, ConvertComment and ConvertText.
    /// </summary>
    private Shape _shape;
    private Chart _chart;
    /// <summary>
    /// Cell located by ConvertCell; CheckTextCell, SetCellStyle and ConvertText for the runs under
    /// that cell all write to it, so it must be set before those runs are handled.
    /// </summary>
    private Cell _cell;
    /// <summary>
    /// Paragraph of the latest caption item; its StartIndex and Length give the text range that
    /// ConvertCaption formats.
    /// </summary>
    private TextParagraph _textParagraph;
    /// <summary>
    /// Incremented once per worksheet in ConvertSummary and passed to SetIndex for each item in
    /// ConvertContainer, so items take the level of the sheet they follow.
    /// </summary>
    private int _indentLevel;
    
    /// <summary>
    /// Last series added by ConvertChart.
    /// </summary>
    private Series _series;

    /// <summary>
    /// Visible cells by key, filled in ConvertCell and cleared per group in SetTableStyleOptions;
    /// ConvertChart and ConvertChartPoint use it to turn series and point names into cell
    /// addresses.
    /// </summary>
    private Dictionary<string, SettingsBase2> _comparisonCells = new Dictionary<string, SettingsBase2>();
    
    private CompareOptions _compareOptions;
    private StyleApplier3 _styleApplier;
    /// <summary>
    /// Items whose state was saved before their change type was overwritten; while null,
    /// SetNonModifiedType saves nothing.
    /// </summary>
    private List<ChangeStateBase> _compareItems;
    /// <summary>
    /// Title of the chart being built; ConvertTitle empties its text, ConvertText appends runs to
    /// it and ConvertTitleRuns styles its characters.
    /// </summary>
    private Aspose.Cells.Charts.Title _chartTitle;
    #endregion

    /// <summary>
    /// A list passed here receives the saved states, and Convert leaves them for the caller to
    /// restore; only a list that Convert creates is restored and dropped by it.
    /// </summary>
    public DocumentComparer5(List<ChangeStateBase> compareItems = null)
    {
        _compareItems = compareItems;            
    }

    /// <summary>
    /// Converts comparison results to a workbook.
    /// </summary>
    /// <param name="rootComparison">Root of comparison.</param>
    /// <param name="comparisonData">Compare options.</param>
    /// <returns>Created document.</returns>
    public Workbook Convert(List<ChangeStateBase> rootComparison, CompareOptions comparisonData)
    {
        // Any failure is logged and rethrown as ConverterException, which wraps the cause only
        // when it is a ComparisonException.
        try
        {
            // True only when the list of saved items is created here, which makes this call
            // responsible for restoring them.
            var needToDispose = false;
            if (_compareItems == null)
            {
                _compareItems = new List<ChangeStateBase>();
                needToDispose = true;
            }

            _compareOptions = comparisonData;
            _styleApplier = new StyleApplier3(_compareOptions);
            LoggerHub.LogTrace("Start converting to document.");
            Workbook document;
            try
            {
                document = ConvertItems(rootComparison);
                LoggerHub.LogTrace("End converting to document.");
            }
            finally
            {
                // Runs even when conversion fails, so every item whose change type was overwritten
                // gets its saved state back and the caller's tree is left as it came in.
                if (needToDispose)
                {
                    foreach (var item in _compareItems)
                    {
                        item.RestoreState();
                    }

                    // Cleared so the next call creates and restores its own list again.
                    _compareItems = null;
                }
            }

            return document;
        }
        catch (Exception ex)
        {
            // The full exception text goes into the log message, since the rethrown exception may
            // not carry it.
            LoggerHub.LogError(@"Fatal error in Converter " + ex, ex);
            if (ex is ComparisonException)
            {
                throw new ConverterException(ex);
            }

            throw new ConverterException();
        }            
    }

    internal Workbook ConvertItems(List<ChangeStateBase> rootComparison)
    {
        // Starts from a factory workbook; ConvertSpecific swaps it when the tree holds a source
        // workbook.
        _outputWorkbook = WorkbookFactory4.CreateWorkbook();
        
        // The root list's first item serves as parent of the top-level items; an empty list makes
        // this index throw, and Convert turns that into a ConverterException.
        this.ConvertContainer(rootComparison, rootComparison[0]);

        // A summary page is built only when the option is set and
        // GalnoRas.Comparison.License.IsTrialLicense is true.
        if (_compareOptions.GenerateSummaryPage && GalnoRas.Comparison.License.IsTrialLicense)
        {
            string summary = "Adding summary page to document.";
            LoggerHub.LogTrace(summary);
            {
                var ss = new ComparisonReportBuilder();
                ss.BuildSummaryPage(rootComparison, _outputWorkbook, _compareOptions);
                LoggerHub.LogTrace("Summary page was added.");
            }

        }

        // Runs after all content, so the document properties come from the options and not from
        // any source workbook that replaced the output.
        this.SaveDocumentProperties();
        // The flag passed is true when the license is a trial or has expired.
        NativeHandleLocator.CompareHandle(_outputWorkbook, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);

        return _outputWorkbook;
    }

    private void SaveDocumentProperties()
    {
        // Each property reads GetAuthorMetadata again; the values for author, last saver, company
        // and the three times all come from the options.
        this._outputWorkbook.BuiltInDocumentProperties.Author = _compareOptions.GetAuthorMetadata().Author;
        this._outputWorkbook.BuiltInDocumentProperties.LastSavedBy = _compareOptions.GetAuthorMetadata().LastSaveBy;
        this._outputWorkbook.BuiltInDocumentProperties.Company = _compareOptions.GetAuthorMetadata().Company;
        this._outputWorkbook.BuiltInDocumentProperties.CreatedTime = _compareOptions.GetAuthorMetadata().GetCreatedTime();
        this._outputWorkbook.BuiltInDocumentProperties.LastSavedTime = _compareOptions.GetAuthorMetadata().GetLastSavedTime();
        this._outputWorkbook.BuiltInDocumentProperties.LastPrinted = _compareOptions.GetAuthorMetadata().GetLastPrinted();
    }

    /// <summary>
    /// Converts a list of comparison items to the document.
    /// </summary>
    /// <param name="container">Comparison items.</param>
    /// <param name="parentStructure">Parent item.</param>
    private void ConvertContainer(List<ChangeStateBase> container, ChangeStateBase parentStructure)
    {
        // A null list is ignored, but an empty non-null list fails at the index below and surfaces
        // as ConversionException2 from the caller's catch.
        if (container != null)
        {
            // Only the first element's type is checked; when it is a CellComparisonItem2 the whole
            // list is filtered.
            if (container[0] is CellComparisonItem2)
            {
                // Keeps only entries whose Key is not null, in their original order.
                container = ReconstructNestedItems(container);
            }

            ChangeStateBase cont = null;
            foreach (ChangeStateBase containable in container)
            {
                cont = containable;
                try
                {
                    // The index is set before the filters, so items that are skipped still receive
                    // the current level.
                    cont.SetIndex(_indentLevel);
                    // Deleted and inserted items are skipped when the options hide them, and items
                    // with ChangeType.None are always skipped; a skipped item's children are not
                    // visited either.
                    if (cont.ChangeType() == ChangeType.Deleted && !_compareOptions.ShowDeletedContent)
                    {
                        continue;
                    }

                    if (cont.ChangeType() == ChangeType.Inserted && !_compareOptions.ShowInsertedContent)
                    {
                        continue;
                    }

                    if (cont.ChangeType().Equals(ChangeType.None))
                    {
                        continue;
                    }
                    // The handler reports whether the children should be skipped; only the cell
                    // handler can set this.
                    var skipNested = this.ConvertSpecific(cont, parentStructure);
                    ConvertStructure(cont, skipNested);
                }
                catch (Exception ex)
                {
                    // Any failure, including one already wrapped by a nested call, is logged and
                    // replaced by a new ConversionException2 without the original exception.
                    LoggerHub.LogError(@"Fatal error in Converter" + ex.Message, ex);
                    throw new ConversionException2();
                }
            }
        }
    }

    private void ConvertStructure(ChangeStateBase container, bool skipNestedItems)
    {
        // Recursion happens only for composite items that have children and were not flagged by
        // the handler, such as inserted or deleted cells whose content was already written whole.
        if (container is CompositeNode4 && (container as CompositeNode4).children.Count > 0 && !skipNestedItems)
        {
            this.ConvertContainer((container as CompositeNode4).children, container);
            // Chart titles are styled after their children, because ConvertTitleRuns formats text
            // that the child runs appended to the title in ConvertText.
            if (!(container is BoxStyleBase)) 
                return;

            try
            {
                this.ConvertTitleRuns((BoxStyleBase)container);
            }
            catch (Exception ex)
            {
                LoggerHub.LogError(@"Fatal error in Converter" + ex.Message, ex);
                throw new ConversionException2();
            }

        }
    }

    /// <summary>
    /// Returns a new list, so the caller's container is not modified.
    /// </summary>
    private static List<ChangeStateBase> ReconstructNestedItems(List<ChangeStateBase> container)
    {
        List<ChangeStateBase> nestedContainer = new List<ChangeStateBase>();
        for (int i = 0; i < container.Count; i++)
        {
            if ((container[i] as CellComparisonItem2).Key() != null)
            {
                nestedContainer.Add(container[i]);
            }
        }
        return nestedContainer;
    }

    private bool ConvertSpecific(ChangeStateBase cont, ChangeStateBase parentStructure)
    {
        var skipNestedItems = false;
        // A source item carrying a workbook replaces the output with a new workbook of the same
        // file format.
        if (cont is ComparisonSourceBase)
        {
            var workbook = cont.Value() as Workbook;
            if (workbook != null)
            {
                _outputWorkbook = new Workbook(workbook.FileFormat);
                // The new workbook's first sheet is removed so sheets come only from worksheet
                // items added later.
                if (_outputWorkbook.Worksheets.Count > 0)
                {
                    _outputWorkbook.Worksheets.RemoveAt(0);
                }

                this.ConvertHelper(cont, workbook, string.Empty);
            }
        }

        // Dispatch continues for every item, including source items, with the skip flag starting
        // as false.
        return this.ConvertSpecific(cont, parentStructure, skipNestedItems);
    }

    private bool ConvertSpecific(ChangeStateBase cont, ChangeStateBase parentStructure, bool skipNested)
    {
        var skipNestedItems = skipNested;
        // The first matching type wins, so the order of these checks decides which handler an item
        // of several base types gets; CellRange is excluded from the GroupBase branch so that
        // tables reach ConvertTableMap.
        if (cont is DocumentPartBase)
        {
            this.ConvertSummary(cont);
        }
        else if (cont is NamedComponentBase)
        {
            this.ConvertHyperlink(cont);
        }
        else if (cont is ResourceBase2)
        {
            // ConvertComment does not assign the flag, so comment children are still visited.
            this.ConvertComment(cont, ref skipNestedItems);
        }
        else if (cont is SeriesItem)
        {
            this.ConvertChart(cont as SeriesItem);
        }
        else if (cont is GroupBase && !(cont is CellRange))
        {
            // Resets the chart cell lookup, sizes rows and columns, merges cells and passes the
            // group's index to descendants whose index is still 0; the group must also be a
            // CompositeNode4 for that cast.
            this.SetTableStyleOptions(this._worksheet, cont as GroupBase);
            MarkMergeCells(this._worksheet, (cont as GroupBase).Entries());
            this.PropagateIndex((cont as CompositeNode4).children, cont.Index());
            this.ConvertHelper<object>(cont, new object(), string.Empty);
        }
        else if (cont is SettingsBase2)
        {
            // Only this branch can change the flag; it is true when the cell was written as
            // inserted or deleted.
            skipNestedItems = this.ConvertCell(cont, parentStructure);
        }
        else if (cont is BlockItem)
        {
            this.ConvertCaption(cont as BlockItem);
        }
        else if (cont is BoxMetrics)
        {
            this.ConvertText(cont, parentStructure);
        }
        else if (cont is CellRange)
        {
            this.ConvertTableMap(cont as CellRange);
        }
        else if (cont is ShapeBase2)
        {
            this.ConvertHeaderFooter(cont as ShapeBase2);
        }
        else if (cont is NamedBase)
        {
            this.ConvertChartPoint(cont);
        }
        else if (cont is BoxStyleBase)
        {
            this.ConvertTitle(cont as BoxStyleBase);
        }

        return skipNestedItems;
    }

    /// <summary>
    /// Marks the text of a header or footer and writes it to the page setup.
    /// </summary>
    /// <param name="shape">Header or footer item.</param>
    private void ConvertHeaderFooter(ShapeBase2 shape)
    {
        // The header or footer text first becomes the concatenation of its text items.
        shape.SetValue(StyleApplier3.ConcatenateTexts(shape.GetTextItems().ToArray()));
        // Outside Middle detail, an inserted item gets its name plus a styled marker built from
        // its type name with "Comparison" removed; a type named ComparisonHeader would give "
        // [Header was inserted]". The deleted marker has no leading space.
        if (shape.ChangeType() == ChangeType.Inserted && _compareOptions.DetalisationLevel != DetalisationLevel.Middle)
        {
            shape.SetValue(shape.ItemName() + StyleApplier3.BuildHeaderFooter(" [" + shape.GetType().Name.Replace("Comparison", "") + " was inserted]", _compareOptions.InsertedItemStyle, ChangeType.Inserted));
        }
        else if (shape.ChangeType() == ChangeType.Deleted && _compareOptions.DetalisationLevel != DetalisationLevel.Middle)
        {
            shape.SetValue(shape.ItemName() + StyleApplier3.BuildHeaderFooter("[" + shape.GetType().Name.Replace("Comparison", "") + " was deleted]", _compareOptions.DeletedItemStyle, ChangeType.Deleted));
        }
        else if (shape.ChangeType() == ChangeType.Modified)
        {
            // For a modified item the children are recolored first and their texts concatenated
            // again, overwriting the value set above.
            shape.children = _styleApplier.ApplyItemColors(shape.children);
            shape.SetValue(StyleApplier3.ConcatenateTexts(shape.children.ToArray()));
        }

        // Written to the current worksheet's page setup using the item's name and section.
        this.ConvertHeader(shape);
        // Without nested marking, the children of an inserted or deleted header or footer are
        // saved and set to NotModified, so the recursion does not mark them a second time.
        if (!_compareOptions.MarkNestedContent)
        {
            if (shape.ChangeType() == ChangeType.Inserted || shape.ChangeType() == ChangeType.Deleted)
            {
                foreach (ChangeStateBase item in shape.children)
                {
                    this.SetNonModifiedType(item);
                    item.ChangeType(ChangeType.NotModified);
                }
            }
        }
    }

    /// <summary>
    /// Writes a header or footer to the page setup.
    /// </summary>
    /// <param name="prop">Header or footer item.</param>
    private void ConvertHeader(ShapeBase2 prop)
    {
        // The HeaderItem and FooterItem checks are independent; a picture is set only when the
        // item has one, in the same section as the text.
        var setting = this._worksheet.PageSetup;
        if (prop is HeaderItem)
        {
            setting.SetHeader(prop.GetSection(), prop.ItemName());
            if (prop.GetPicture() != null)
            {
                setting.SetHeaderPicture(prop.GetSection(), prop.GetPicture().Data);
            }
        }
        if (prop is FooterItem)
        {
            setting.SetFooter(prop.GetSection(), prop.ItemName());
            if (prop.GetPicture() != null)
            {
                setting.SetFooterPicture(prop.GetSection(), prop.GetPicture().Data);
            }
        }
    }

    /// <summary>
    /// Converts table comparison info to a list object of the worksheet.
    /// </summary>
    /// <param name="tablePair">Table comparison info.</param>
    private void ConvertTableMap(CellRange tablePair)
    {
        // The table is moved below existing content first, so the grid assignment and list object
        // use the final rows; once the list object is added, Enum.Parse must find TableType among
        // TableStyleType names or it throws.
        this.ResizeOldTable(tablePair);

        var position = 0;
        // Children receive positions in row-major order; for rows 2 to 3 and columns 1 to 2,
        // children 0 to 3 get (2,1), (2,2), (3,1) and (3,2), with Level as row and Width as
        // column.
        for (var r = tablePair.StartRow(); r <= tablePair.EndRow(); r++)
        {
            var c = tablePair.StartColumn();
            while (c <= tablePair.EndColumn())
            {
                // Missing cells are filled with empty CellComparisonItem2 entries so every grid
                // cell has a child; children beyond the grid keep their earlier row and column.
                if (position >= tablePair.children.Count)
                {
                    // Insert a dummy cell to fit the table size 
                    tablePair.children.Add(new CellComparisonItem2((string)null));
                }

                (tablePair.children[position] as SettingsBase2).SetLevel(r);
                (tablePair.children[position] as SettingsBase2).SetWidth(c);
                // The grid position advances after each column, so it equals the number of cells
                // assigned so far.
                position++;
                c = c + 1;
            }
        }

        // Insert the table 
        this._worksheet.ListObjects.Add(
            tablePair.StartRow(), 
            tablePair.StartColumn(),
            tablePair.EndRow(), 
            tablePair.EndColumn(), tablePair.HeaderVisible());

        // Define the table style 
        this._worksheet.ListObjects[this._worksheet.ListObjects.Count - 1].TableStyleType = 
            (TableStyleType)Enum.Parse(
                typeof(TableStyleType), (tablePair.Target() as TableEntryBase).TableType);

        // Marks the table's whole range for an inserted, deleted or style-changed table, after the
        // list object exists.
        this.ConvertTableTextSpan(tablePair);

        // Clear the title row cells so that the table fits in 
        foreach (Cell c in this._worksheet.Cells)
        {
            // A cell is cleared only when it lies on the table's first row within its columns and
            // no Added child sits in that spot.
            if (BoolArrays.AllTrue(new bool[]
                {
                    c.Row == tablePair.StartRow(),
                    c.Column >= tablePair.StartColumn(),
                    c.Column <= tablePair.EndColumn(),
                    !CheckTextInCell(c, tablePair)
                }))
            {
                // Clearing lets the list object's header row replace the text of the first row.
                c.Value = null;
            }
        }

        // For an unmodified table without nested marking, the children are saved and reset so
        // their own changes are not marked again inside the already marked range.
        if (!_compareOptions.MarkNestedContent && tablePair.ChangeType() != ChangeType.Modified)
        {
            foreach (ChangeStateBase sb in tablePair.children)
            {
                this.SetNonModifiedType(sb);
                sb.ChangeType(ChangeType.NotModified);
            }
        }
    }

    /// <summary>
    /// Matches children by column first, then requires the same row and ChangeType.Added; any other
    /// child at that spot does not protect the cell.
    /// </summary>
    private static bool CheckTextInCell(Cell c, CellRange tablePair)
    {
        foreach (SettingsBase2 sb in tablePair.children)
        {
            if (sb.Width() != c.Column)
            {
                continue;
            }

            if (sb.Level() == c.Row && sb.ChangeType() == ChangeType.Added)
            {
                // Cell already contains a value, do not override. 
                return true;
            }
        }

        // Nothing 
        return false;
    }

    /// <summary>
    /// Moves a table below any existing content. 
    /// </summary>
    /// <param name="tablePair">Table comparison info.</param>
    private void ResizeOldTable(CellRange tablePair)
    {
        // Get the size 
        var colWidth = tablePair.Items().Length;

        // If content exists, move the table so that it does not overlap 
        for (var found = this.FindLowestRowIndex(tablePair); found != -1; found = this.FindLowestRowIndex(tablePair))
        {
            // Each pass moves the start one row below the lowest filled row and sets the end to
            // start plus Items().Length minus 1; with rows 1 to 4, four items and content on row
            // 3, the table moves to rows 4 to 7 and is checked again until the area is empty.
            tablePair.StartRow(found + 1);
            tablePair.EndRow(tablePair.StartRow() + colWidth - 1);
        }
    }

    /// <summary>
    /// Finds the lowest row of the table area that contains a value.
    /// </summary>
    /// <param name="tablePair">Table comparison info.</param>
    /// <returns>The lowest non-empty row, or -1.</returns>
    private int FindLowestRowIndex(CellRange tablePair)
    {
        // Scans from the bottom row upward and right to left, so the first filled cell found lies
        // in the lowest filled row of the area.
        for (var rowIndex = tablePair.EndRow(); rowIndex >= tablePair.StartRow(); rowIndex--)
        {
            for (var colIndex = tablePair.EndColumn(); colIndex >= tablePair.StartColumn(); colIndex--)
            {
                if (this._worksheet.Cells[rowIndex, colIndex] != null && this._worksheet.Cells[rowIndex, colIndex].Value != null)
                {
                    return rowIndex;
                }
            }
        }

        // Nothing; return 
        return -1;
    }

    /// <summary>
    /// Marks all text of the table.
    /// </summary>
    /// <param name="comparisonTable">Table comparison info.</param>
    private void ConvertTableTextSpan(CellRange comparisonTable)
    {
        // Inserted takes precedence over deleted, and both over style changes; a table with none
        // of these is left unmarked.
        if (comparisonTable.ChangeType() == ChangeType.Inserted)
        {
            StyleApplier3.ApplyRangeStyles(comparisonTable, this._worksheet, this._compareOptions.InsertedItemStyle, ChangeType.Inserted);
        }
        else if (comparisonTable.ChangeType() == ChangeType.Deleted)
        {
            StyleApplier3.ApplyRangeStyles(comparisonTable, this._worksheet, this._compareOptions.DeletedItemStyle, ChangeType.Deleted);
        }
        else if (comparisonTable.StyleChanges().Count > 0)
        {
            StyleApplier3.ApplyRangeStyles(comparisonTable, this._worksheet, this._compareOptions.ChangedItemStyle, ChangeType.StyleChanged);
        }
    }

    /// <summary>
    /// Converts a caption paragraph.
    /// </summary>
    /// <param name="caption">Caption item.</param>
    private void ConvertCaption(BlockItem caption)
    {
        // Only a TextParagraph caption is handled; anything else leaves the shape untouched.
        this._textParagraph = caption.Value() as TextParagraph;
        if (_textParagraph == null)
        {
            return;
        }
        
        var font = _textParagraph.Font;

        // A deleted or inserted caption gets the matching change style applied to the paragraph's
        // font; other change types keep it as is.
        if (caption.ChangeType() == ChangeType.Deleted)
        {
            font = StyleApplier3.ApplyFontStyle(font, this._compareOptions.DeletedItemStyle);
        }
        else if (caption.ChangeType() == ChangeType.Inserted)
        {
            font = StyleApplier3.ApplyFontStyle(font, this._compareOptions.InsertedItemStyle);
        }

        // The first call passes a StyleFlag with no flags set, while the second applies all font
        // attributes to the same paragraph range of the current shape.
        this._shape.TextBody.Format(
            this._textParagraph.StartIndex,
            this._textParagraph.Length,
            font,
            new StyleFlag());

        var flag = new StyleFlag { All = true };

        this._shape.TextBody.Format(this._textParagraph.StartIndex, this._textParagraph.Length, font, flag);
        // Bounds are resolved against the current shape after it has been formatted.
        this.ConvertHelper(caption, this._shape, string.Empty);

        // For an unmodified caption without nested marking, its children are saved and reset to
        // NotModified.
        if (!this._compareOptions.MarkNestedContent && caption.ChangeType() != ChangeType.Modified)
        {
            foreach (ChangeStateBase sb in caption.children)
            {
                this.SetNonModifiedType(sb);
                sb.ChangeType(ChangeType.NotModified);
            }
        }
    }

    /// <summary>
    /// On a name clash, the decimal digits of one Random.Next value are appended once, so "Sheet1"
    /// becomes "Sheet1" followed by those digits; the new name is not compared again.
    /// </summary>
    private string FixWorksheetName(string name)
    {
        var worksheetName = name;
        foreach (var sht in this._outputWorkbook.Worksheets)
        {
            if (name.Equals(sht.Name))
            {
                var r = new Random();
                worksheetName += r.Next().ToString();
                break;
            }
        }

        return worksheetName;
    }

    /// <summary>
    /// Converts a worksheet element.
    /// </summary>
    /// <param name="containerInfo">Worksheet comparison info.</param>
    private void ConvertSummary(ChangeStateBase containerInfo)
    {
        // Items whose value is not a Worksheet add no sheet and leave the level and current sheet
        // unchanged.
        Worksheet worksheet = containerInfo.Value() as Worksheet;

        if (worksheet == null)
        {
            return;
        }

        // The level rises before SetIndex, so the sheet and all items after it carry the new
        // level.
        _indentLevel = _indentLevel + 1;
        containerInfo.SetIndex(_indentLevel);

        var worksheetName = this.FixWorksheetName(worksheet.Name);
        // From here on, every handler writes into this newly added sheet.
        this._worksheet = this._outputWorkbook.Worksheets.Add(worksheetName);
        this.ConvertHelper(containerInfo, worksheet, string.Empty);
        // With nested marking, the whole sheet is marked by its own change type; inserted and
        // deleted sheets also get a tab color from the font color of their style.
        if (_compareOptions.MarkNestedContent)
        {
            // A modified sheet keeps these defaults: default style settings and no hyperlink
            // prefix.
            StyleSettings textOptions = new StyleSettings();
            var changeType = containerInfo.ChangeType();
            string markString = string.Empty;
            if (containerInfo.ChangeType() == ChangeType.Inserted)
            {
                _worksheet.TabColor = _compareOptions.InsertedItemStyle.FontColor;
                markString = "Inserted Hyperlink: ";
                textOptions = _compareOptions.InsertedItemStyle;
                // Item names in log messages are cut to at most 30 characters.
                LoggerHub.LogTrace("ComparisonWorksheet (" + containerInfo.ItemName().Substring(0, containerInfo.ItemName().Length >= 30 ? 30 : containerInfo.ItemName().Length) + ") marked as Inserted.");
            }
            else if (containerInfo.ChangeType() == ChangeType.Deleted)
            {
                _worksheet.TabColor = _compareOptions.DeletedItemStyle.FontColor;
                markString = "Deleted Hyperlink: ";
                textOptions = _compareOptions.DeletedItemStyle;
                LoggerHub.LogTrace("ComparisonWorksheet (" + containerInfo.ItemName().Substring(0, containerInfo.ItemName().Length >= 30 ? 30 : containerInfo.ItemName().Length) + ") marked as Deleted.");
            }

            // mark cells
            foreach (Cell cell in _worksheet.Cells)
            {
                Style style = cell.GetStyle();
                _styleApplier.ApplyCellStyle(style, textOptions, changeType);
                cell.SetStyle(style);
            }

            foreach (Shape comparisonShape in this._worksheet.Shapes)
            {
                _styleApplier.ApplyShapeStyle(comparisonShape, textOptions, changeType);
            }

            foreach (Hyperlink link in this._worksheet.Hyperlinks)
            {
                // Same area parsing as ConvertHyperlink: the text between the parentheses, cut to
                // the first cell of a range.
                var str = link.Area.ToString();
                var index = str.IndexOf("(", StringComparison.Ordinal) + 1;
                var lastIndex = str.IndexOf(")", StringComparison.Ordinal) - 1;
                str = str.Substring(index, lastIndex - index + 1);
                if (str.Contains(":"))
                {
                    str = str.Split(':')[0];
                }
                if (this._compareOptions.DetalisationLevel != DetalisationLevel.Middle)
                {
                    // In any detail level except Middle, the hyperlink's address is appended with
                    // the prefix to the comment on the link's first cell.
                    StyleApplier3.AppendCommentText(this._worksheet, str, markString + link.Address + "\n");
                }
            }
        }
    }

    /// <summary>
    /// Converts a hyperlink element.
    /// </summary>
    /// <param name="cont">Hyperlink comparison info.</param>
    private void ConvertHyperlink(ChangeStateBase cont)
    {
        // Used only for the inserted and deleted checks below; a null result just skips them.
        NamedComponentBase linkComparison = cont as NamedComponentBase;

        Hyperlink link = cont.Value() as Hyperlink;
        if (link == null)
        {
            return;
        }

        // The area's text form holds the range in parentheses.
        var str = link.Area.ToString();

        // Example of area: (A1:C3) 
        var index = str.IndexOf("(", StringComparison.Ordinal) + 1;
        // For "(A1:C3)" the indices are 1 and 5, so Substring(1, 5) gives "A1:C3".
        var lastIndex = str.IndexOf(")", StringComparison.Ordinal) - 1;
        str = str.Substring(index, lastIndex - index + 1);

        // For a range, use its first cell
        if (str.Contains(":"))
        {
            // "A1:C3" becomes "A1", the cell that anchors the link and the comment.
            str = str.Split(':')[0];
        }

        // Insert the hyperlink
        this._worksheet.Hyperlinks.Add(str, str, link.Address, link.TextToDisplay, link.ScreenTip);
        // The anchor cell's value is set to an empty string.
        this._worksheet.Cells[str].Value = string.Empty;

        // Mark as inserted or deleted
        this.ConvertHelper(cont, this._worksheet, str);
        // Inserted and deleted links get a comment naming the address on the anchor cell; other
        // change types get none.
        if (linkComparison != null && linkComparison.ChangeType() == ChangeType.Inserted)
        {
            StyleApplier3.AppendCommentText(this._worksheet, str, "Inserted Hyperlink: " + link.Address + "\n");
            LoggerHub.LogTrace("ComparisonComment (" + linkComparison.ItemName().Substring(0, 
                linkComparison.ItemName().Length >= 30 ? 30 : linkComparison.ItemName().Length) + ") marked as Inserted.");
        }
        else if (linkComparison != null && linkComparison.ChangeType() == ChangeType.Deleted)
        {
            StyleApplier3.AppendCommentText(this._worksheet, str, "Deleted Hyperlink: " + link.Address + "\n");
            LoggerHub.LogTrace("ComparisonComment (" + linkComparison.ItemName().Substring(0, 
                linkComparison.ItemName().Length >= 30 ? 30 : linkComparison.ItemName().Length) + ") marked as Deleted.");
        }
    }

    /// <summary>
    /// Convert comparison info to a comment
    /// </summary>
    /// <param name="cont">Comment comparison info.</param>
    /// <param name="skipNestedComparisons">Whether nested items are skipped.</param>
    private void ConvertComment(ChangeStateBase cont, ref bool skipNestedComparisons)
    {
        // Only a current comment shape outside Middle detail gets a marker; the text is appended
        // after whatever the comment already holds.
        if (this._shape is CommentShape && this._compareOptions.DetalisationLevel != DetalisationLevel.Middle)
        {
            if (cont.ChangeType() == ChangeType.Inserted)
            {
                this._shape.TextBody.AppendText("This comment is inserted:\n");
                LoggerHub.LogTrace("ComparisonComment (" + cont.ItemName().Substring(0, 
                    cont.ItemName().Length >= 30 ? 30 : cont.ItemName().Length) + ") marked as Inserted.");
            }

            if (cont.ChangeType() == ChangeType.Deleted)
            {
                this._shape.TextBody.AppendText("This comment is Deleted:\n");
                LoggerHub.LogTrace("ComparisonComment (" + cont.ItemName().Substring(0, 
                    cont.ItemName().Length >= 30 ? 30 : cont.ItemName().Length) + ") marked as Deleted.");
            }
        }
    }

    /// <summary>
    /// Collects the addresses of the cells whose keys match series names; names not in the lookup
    /// are skipped, and at least one must match or nameList[0] below throws.
    /// </summary>
    private void ConvertChart(SeriesItem chart)
    {
        var nameList = new List<string>();
        var areTitlesSet = false;
        foreach (string key in chart.Names())
        {
            if (this._comparisonCells.ContainsKey(key))
            {
                nameList.Add(this._comparisonCells[key].Title());
                // For cells that are not modified, a display string that parses as a double is
                // written back as a number, so the series reads numeric values.
                if (this._comparisonCells[key].ChangeType() != ChangeType.Modified)
                {
                    var seriesValue = 0.0;
                    var parsed = double.TryParse(
                        this._worksheet.Cells[this._comparisonCells[key].Title()].DisplayStringValue, out seriesValue);
                    if (parsed)
                    {
                        this._worksheet.Cells[this._comparisonCells[key].Title()].Value = seriesValue;
                    }
                }

                // While every matched cell's address equals its key, the category range and the
                // chart's name become the label range and source name; the first cell where they
                // differ clears both and stops them from being set again.
                if (this._comparisonCells[key].Title() == this._comparisonCells[key].Key())
                {
                    if (chart.CategoryRange() != null && !areTitlesSet)
                    {
                        chart.LabelRange(chart.CategoryRange());
                    }

                    if (chart.ItemName() != string.Empty && !areTitlesSet)
                    {
                        chart.SourceName(chart.ItemName());
                    }
                }
                else
                {
                    areTitlesSet = true;
                    chart.LabelRange((string)null);
                    chart.SourceName(string.Empty);
                }
            }
        }

        // The label range is realigned when its row span differs from the span of the series
        // cells.
        if (chart.LabelRange() != null)
        {
            var listWithSheets = new List<KeyValuePair<string, int>>();
            var listWithOnlyLetters = new List<string>();
            var regexNumbers = new Regex("^[A-Z]?");
            foreach (var cell in chart.LabelRange().Split(':'))
            {
                // The pattern removes at most one leading capital letter, so "B12" becomes 12; the
                // rest must be digits for Convert.ToInt32, as with single-letter column addresses.
                var returnNumbers = System.Convert.ToInt32(regexNumbers.Replace(cell, string.Empty));
                listWithSheets.Add(new KeyValuePair<string, int>(cell, returnNumbers));
            }

            listWithOnlyLetters.Add(regexNumbers.Replace(nameList[0], string.Empty));
            listWithOnlyLetters.Add(regexNumbers.Replace(nameList[nameList.Count - 1], string.Empty));
            // Series cells A2 to A5 give a span of 3; a label range "B2:B4" gives 2, so the spans
            // differ.
            var amountOfRowsWithValues = System.Convert.ToInt32(listWithOnlyLetters[listWithOnlyLetters.Count - 1]) - System.Convert.ToInt32(listWithOnlyLetters[0]);
            var amountOfRowsFromChart = listWithSheets[listWithSheets.Count - 1].Value - listWithSheets[0].Value;
            if (amountOfRowsWithValues != amountOfRowsFromChart)
            {
                // The row numbers in the label range ends are replaced by those of the first and
                // last series cells, so "B2:B4" becomes "B2:B5" in the example above.
                var axisFixedStart = listWithSheets[0].Key.Replace(System.Convert.ToString(listWithSheets[0].Value), listWithOnlyLetters[0]);
                var axisFixedEnd = listWithSheets[listWithSheets.Count - 1].Key.Replace(System.Convert.ToString(listWithSheets[listWithSheets.Count - 1].Value), listWithOnlyLetters[listWithSheets.Count - 1]);
                chart.LabelRange(axisFixedStart + ":" + axisFixedEnd);
            }
        }

        // The series covers the first to the last matched cell, such as "A2:A5"; the item's value
        // must be a Series for its IsVerticalValues.
        var seriesLine = nameList[0] + ":" + nameList[nameList.Count - 1];
        var index1 = this._chart.NSeries.Add(seriesLine, ((Series)chart.Value()).IsVerticalValues);
        // Category data is set only for the first series with a label range; later series keep
        // what is already there.
        if (chart.LabelRange() != null && this._chart.NSeries.CategoryData == null)
        {
            this._chart.NSeries.CategoryData = chart.LabelRange();
        }

        if (chart.LabelRange() != null)
        {
            this._chart.NSeries[index1].XValues = chart.LabelRange();
        }

        if (chart.SourceName() != string.Empty)
        {
            this._chart.NSeries[index1].Name = chart.SourceName();
        }

        this._series = this._chart.NSeries[index1];

        // For an unmodified series without nested marking, the whole subtree is saved and reset.
        if (!_compareOptions.MarkNestedContent && chart.ChangeType() != ChangeType.Modified)
        {
            this.SetNonModifiedRecursive(chart);
        }
    }

    /// <summary>
    /// A point is marked only when its name matches a cell that is Modified and detail is not
    /// Middle.
    /// </summary>
    private void ConvertChartPoint(ChangeStateBase cont)
    {
        NamedBase chartPoint = (NamedBase)cont;
        var key = chartPoint.Name();
        if (this._comparisonCells.ContainsKey(key))
        {
            if (this._comparisonCells[key].ChangeType() == ChangeType.Modified && this._compareOptions.DetalisationLevel != DetalisationLevel.Middle)
            {
                var cell = this._worksheet.Cells[this._comparisonCells[key].Title()];
                // A comment is added at the matched cell; the new text is formatted from where any
                // existing text ends.
                var comment = this._worksheet.Comments.Add(cell.Row, cell.Column);
                // Any change type other than Deleted produces the "inserted" message.
                var value = chartPoint.ChangeType() == ChangeType.Deleted 
                    ? "Chart point '" + chartPoint.ItemName() + "' was deleted.\n" : "Chart point '" + chartPoint.ItemName() + "' was inserted.\n";

                var start = this._worksheet.Comments[comment].CommentShape.TextBody.Text != null ? this._worksheet.Comments[comment].CommentShape.TextBody.Text.Length : 0;
                start = start < 0 ? 0 : start;
                this._worksheet.Comments[comment].CommentShape.TextBody.AppendText(value);

                var font = this._worksheet.Comments[comment].CommentShape.Font;
                // Deleted points are colored red, all others blue, over the appended range only.
                font.Color = chartPoint.ChangeType() == ChangeType.Deleted ? Color.Red : Color.Blue;
                this._worksheet.Comments[comment].CommentShape.TextBody.Format(
                    start,
                    value.Length,
                    font,
                    new StyleFlag { All = true });
            }
        }
    }

    private void ConvertTitle(BoxStyleBase cont)
    {
        // Copies direction, auto-text and font size from the source title and empties the text,
        // because ConvertText rebuilds it by appending runs.
        this._chartTitle = this._chart.Title;
        var title = cont.Value() as Aspose.Cells.Charts.Title;
        this._chartTitle.TextDirection = title.TextDirection;
        this._chartTitle.IsAutoText = title.IsAutoText;
        this._chartTitle.Font.Size = title.Font.Size;
        this._chartTitle.Text = string.Empty;

        // Children are reset only when nested marking is off and the title is not Modified.
        if (_compareOptions.MarkNestedContent || cont.ChangeType() == ChangeType.Modified)
        {
            return;
        }

        foreach (ChangeStateBase item in cont.children)
        {
            this.SetNonModifiedType(item);
            item.ChangeType(ChangeType.NotModified);
        }
    }

    /// <summary>
    /// Marks a cell as inserted, deleted or with a style changed.
    /// </summary>
    /// <param name="comparisonCell">Cell comparison info.</param>
    /// <param name="structure">Original comparison info.</param>
    /// <param name="style">Style to copy changes onto.</param>
    /// <returns>true if the cell was inserted or deleted.</returns>
    private bool CheckTextCell(SettingsBase2 comparisonCell, ChangeStateBase structure, Style style)
    {
        // Inserted and deleted cells get their Tag as the value and the matching style, and return
        // true so ConvertStructure skips their children.
        if (comparisonCell.ChangeType().Equals(ChangeType.Deleted))
        {
            this._cell.Value = comparisonCell.Tag();

            _styleApplier.ApplyCellStyle(style, _compareOptions.DeletedItemStyle, ChangeType.Deleted);
            LoggerHub.LogTrace("ComparisonCell (" + comparisonCell.ItemName().Substring(0, 
                comparisonCell.ItemName().Length >= 30 ? 30 : comparisonCell.ItemName().Length) + ") marked as Deleted.");
            return true;
        }

        if (comparisonCell.ChangeType().Equals(ChangeType.Inserted))
        {
            this._cell.Value = comparisonCell.Tag();

            _styleApplier.ApplyCellStyle(style, _compareOptions.InsertedItemStyle, ChangeType.Inserted);
            LoggerHub.LogTrace("ComparisonCell (" + comparisonCell.ItemName().Substring(0, 
                comparisonCell.ItemName().Length >= 30 ? 30 : comparisonCell.ItemName().Length) + ") marked as Inserted.");
            return true;
        }

        // Style changes save and mark the original item, not the clone, as StyleChanged, and the
        // children are still processed.
        if (comparisonCell.StyleChanges().Count > 0)
        {
            this.SetNonModifiedType(structure);
            structure.ChangeType(ChangeType.StyleChanged);
            _styleApplier.ApplyCellStyle(style, _compareOptions.ChangedItemStyle, ChangeType.StyleChanged);
            LoggerHub.LogTrace("ComparisonCell (" + comparisonCell.ItemName().Substring(0, 
                comparisonCell.ItemName().Length >= 30 ? 30 : comparisonCell.ItemName().Length) + ") marked as StyleChanged.");
        }

        return false;
    }

    /// <summary>
    /// Converts cell comparison info to a worksheet cell.
    /// </summary>
    /// <param name="prop">Cell comparison info.</param>
    /// <param name="parentStructure">Parent comparison info.</param>
    /// <returns>True if skip nested.</returns>
    private bool ConvertCell(ChangeStateBase prop, ChangeStateBase parentStructure)
    {
        var skipNestedComparisons = false;
        var cellsFactory = new CellsFactory();
        Style sourceFormat = cellsFactory.CreateStyle();
        var comparisonCell = prop as SettingsBase2;

        // Level is the row index and Width the column index, as set by ConvertTableMap for table
        // cells.
        this._cell = this._worksheet.Cells[comparisonCell.Level(), comparisonCell.Width()];
        // The title becomes the cell's address, such as "B3", which ConvertChart and
        // ConvertChartPoint use to find the cell; it is set before cloning so the registered item
        // carries it.
        comparisonCell.SetTitle(this._cell.Name);

        if (comparisonCell.Visible())
        {
            // On duplicate keys the first registered cell stays in the lookup.
            if (!this._comparisonCells.ContainsKey(comparisonCell.Key()))
            {
                this._comparisonCells.Add(comparisonCell.Key(), comparisonCell);
            }
        }

        // The clone gets the style target, so SetTarget does not change the item in the tree.
        comparisonCell = (SettingsBase2)comparisonCell.Clone();
        IShapeStyle data = comparisonCell.Target() as CellStyleBase;
        comparisonCell.SetTarget(data);

        // Added cells start from the cell's current style with thick gray borders on all four
        // sides; all others copy the compared cell's style.
        if (prop.ChangeType() == ChangeType.Added)
        {
            sourceFormat = this._cell.GetStyle(false);
            sourceFormat.SetBorder(BorderType.BottomBorder, CellBorderType.Thick, Color.Gray);
            sourceFormat.SetBorder(BorderType.LeftBorder, CellBorderType.Thick, Color.Gray);
            sourceFormat.SetBorder(BorderType.TopBorder, CellBorderType.Thick, Color.Gray);
            sourceFormat.SetBorder(BorderType.RightBorder, CellBorderType.Thick, Color.Gray);
        }
        else
        {
            sourceFormat.Copy((comparisonCell.Target() as CellStyleBase).GetAsposeObject() as Style);
        }

        // Marking must come before SetCellStyle, since it changes the style object that is then
        // written to the cell.
        skipNestedComparisons = this.CheckTextCell(comparisonCell, prop, sourceFormat);
        this.SetCellStyle(sourceFormat, comparisonCell, parentStructure);

        this.ConvertHelper(prop, this._cell, string.Empty);
        // Without nested marking, the children are reset unless both the cell and its parent are
        // Modified: an inserted cell, or a modified cell under an unmodified parent, has its runs
        // reset.
        if (!this._compareOptions.MarkNestedContent)
        {
            foreach (ChangeStateBase sb in comparisonCell.children)
            {
                if (comparisonCell.ChangeType() != ChangeType.Modified ||
                    (parentStructure.ChangeType() != ChangeType.Modified && 
                    comparisonCell.ChangeType() == ChangeType.Modified))
                {
                    this.SetNonModifiedType(sb);
                    sb.ChangeType(ChangeType.NotModified);
                }
            }
        }

        return skipNestedComparisons;
    }

    /// <summary>
    /// Sets comparison info style onto a cell.
    /// </summary>
    /// <param name="sourceFormat">Style to set.</param>
    /// <param name="prop">Content to copy style from.</param>
    /// <param name="itemWithStyleFlag">Table styles are handled slightly differently. </param>
    private void SetCellStyle(Style sourceFormat, SettingsBase2 prop, ChangeStateBase itemWithStyleFlag)
    {
        // Inside a table every cell gets its style, including Added ones; elsewhere Added cells
        // are not restyled, so their gray borders are not applied.
        if (itemWithStyleFlag is CellRange)
        {
            this.MarkOnTableStyleFlag(sourceFormat, prop);
            this._cell.SetStyle(sourceFormat);
            return;
        }

        if (prop.ChangeType() != ChangeType.Added)
        {
            this._cell.SetStyle(sourceFormat);
        }
    }

    /// <summary>
    /// Keeps the original borders of an unchanged table cell.
    /// </summary>
    /// <param name="sourceFormat">Style to set to.</param>
    /// <param name="prop">Content to copy from.</param>
    private void MarkOnTableStyleFlag(Style sourceFormat, SettingsBase2 prop)
    {
        // Only cells without style changes that are NotModified or Modified keep their current
        // four borders, so the table's borders are not replaced by the copied style.
        if (prop.StyleChanges().Count == 0)
        {
            if (prop.ChangeType() == ChangeType.NotModified || prop.ChangeType() == ChangeType.Modified)
            {
                var orgStyle = _cell.GetStyle(true);

                sourceFormat.Borders[BorderType.BottomBorder].LineStyle = orgStyle.Borders[BorderType.BottomBorder].LineStyle;
                sourceFormat.Borders[BorderType.BottomBorder].Color = orgStyle.Borders[BorderType.BottomBorder].Color;

                sourceFormat.Borders[BorderType.RightBorder].LineStyle = orgStyle.Borders[BorderType.RightBorder].LineStyle;
                sourceFormat.Borders[BorderType.RightBorder].Color = orgStyle.Borders[BorderType.RightBorder].Color;

                sourceFormat.Borders[BorderType.LeftBorder].LineStyle = orgStyle.Borders[BorderType.LeftBorder].LineStyle;
                sourceFormat.Borders[BorderType.LeftBorder].Color = orgStyle.Borders[BorderType.LeftBorder].Color;

                sourceFormat.Borders[BorderType.TopBorder].LineStyle = orgStyle.Borders[BorderType.TopBorder].LineStyle;
                sourceFormat.Borders[BorderType.TopBorder].Color = orgStyle.Borders[BorderType.TopBorder].Color;
            }
        }
    }

    /// <summary>
    /// Wraps the text of a run in the separators of its change type.
    /// </summary>
    /// <param name="r">Run comparison info</param>
    private void ConvertRun(BoxMetrics r)
    {
        // The run's value becomes its name wrapped in the start and end separators of the style
        // that matches its change type; at most one branch can match.
        if (r.ChangeType() == ChangeType.Deleted)
        {
            r.SetValue(_compareOptions.DeletedItemStyle.StartStringSeparator + r.ItemName() + _compareOptions.DeletedItemStyle.EndStringSeparator);
            LoggerHub.LogTrace("ComparisonRun (" + r.ItemName().Substring(0, 
                r.ItemName().Length >= 30 ? 30 : r.ItemName().Length) + ") marked as Deleted.");
        }

        if (r.ChangeType() == ChangeType.Inserted)
        {
            r.SetValue(_compareOptions.InsertedItemStyle.StartStringSeparator + r.ItemName() + _compareOptions.InsertedItemStyle.EndStringSeparator);
            LoggerHub.LogTrace("ComparisonRun (" + r.ItemName().Substring(0, 
                r.ItemName().Length >= 30 ? 30 : r.ItemName().Length) + ") marked as Inserted.");
        }

        if (r.ChangeType() == ChangeType.StyleChanged)
        {
            r.SetValue(_compareOptions.ChangedItemStyle.StartStringSeparator + r.ItemName() + _compareOptions.ChangedItemStyle.EndStringSeparator);
            LoggerHub.LogTrace("ComparisonRun (" + r.ItemName().Substring(0, 
                r.ItemName().Length >= 30 ? 30 : r.ItemName().Length) + ") marked as StyleChanged.");
        }
    }

    /// <summary>
    /// Converts a text run to a shape, a cell or a chart title.
    /// </summary>
    /// <param name="txt">Text run comparison info.</param>
    /// <param name="parentStructure">Parent comparison info.</param>
    private void ConvertText(ChangeStateBase txt, ChangeStateBase parentStructure)
    {
        BoxMetrics Comparison = txt as BoxMetrics;

        var styleFlag = new StyleFlag { All = true };
        // In Middle detail, a run consisting of a single whitespace that is inserted, deleted or
        // style-changed is saved and reset, with its style changes cleared, so it is not marked.
        if (BoolArrays.AllTrue(new bool[]
            {
                ValueHelpers2.IsSingleWhitespace(txt.ItemName()),
                BoolArrays.AnyTrue(new bool[]
                {
                    txt.ChangeType() == ChangeType.Inserted,
                    txt.ChangeType() == ChangeType.Deleted,
                    txt.StyleChanges().Count > 0
                }),
                this._compareOptions.DetalisationLevel == DetalisationLevel.Middle
            }))
        {
            this.SetNonModifiedType(txt);
            txt.ChangeType(ChangeType.NotModified);
            txt.StyleChanges(new List<StyleChangeInfo>());
        }

        this.ConvertRun(Comparison);

        if (parentStructure is BlockItem)
        {
            // The start is the shape's text length before appending, so only the new run is
            // formatted.
            var start = this._shape.TextBody.Text.Length;
            start = start < 0 ? 0 : start;

            // Annotate by adding text to shape
            this._shape.TextBody.AppendText(Comparison.ItemName());
            this.ConvertHelper(txt, this._shape, string.Empty);

            // Changed runs get the change style over their own font; unchanged runs keep their
            // original font.
            var font = this.MergeRunFont((Comparison.Target() as FontBase).GetAsposeObject() as Font, Comparison);

            this._shape.TextBody.Format(start, Comparison.ItemName().Length, font, styleFlag);
        }
        else if (parentStructure is SettingsBase2)
        {
            // If the cell shows "ab" and the run is "cd", formatting starts at index 2 for 2
            // characters of the new value "abcd".
            var endChars = this._cell.DisplayStringValue.Length;
            var sb = new StringBuilder();
            sb.Append(this._cell.DisplayStringValue);
            sb.Append(Comparison.ItemName());

            if (_compareOptions.CalculateCoordinates)
            {
                // Runs inside a cell take the cell's bounds when coordinates are calculated.
                txt.SetBounds(parentStructure.Bounds());
            }

            // Existing character formatting is read before the value changes, so it can be put
            // back afterwards.
            var chars = this._cell.GetCharacters();
            // This writes the run alone to measure its width and stores it as the run's offset;
            // the combined text below then replaces it.
            this.AddToCommentSection(Comparison);
            this._cell.PutValue(sb.ToString());
            // If the combined value displays as "#VALUE!", character formatting is skipped.
            if (this._cell.DisplayStringValue != "#VALUE!")
            {
                if (chars != null)
                {
                    this._cell.SetCharacters(chars);
                }

                var font = this.MergeRunFont(
                    this._cell.Characters(endChars, Comparison.ItemName().Length).Font, 
                    Comparison);

                DocumentComparer5.ApplyFont(
                    this._cell.Characters(endChars, Comparison.ItemName().Length).Font, 
                    font);
            }
        }
        else if (parentStructure is BoxStyleBase)
        {
            // Runs under a chart title are appended with their marks; ConvertTitleRuns later
            // formats the characters.
            var caption = new StringBuilder();
            if (this._chartTitle.Text != null)
            {
                caption.Append(this._chartTitle.Text);
            }

            caption.Append(GetMarkedRunText(Comparison));
            this._chartTitle.Text = caption.ToString();
        }
    }

    private static string GetMarkedRunText(BoxMetrics txt)
    {
        // Inserted text is shown in parentheses and deleted text in brackets, so "abc" becomes
        // "(abc)" or "[abc]"; other runs are returned unchanged.
        if (txt.ChangeType() == ChangeType.Inserted)
        {
            return "(" + txt.ItemName() + ")";
        }

        if (txt.ChangeType() == ChangeType.Deleted)
        {
            return "[" + txt.ItemName() + "]";
        }

        return txt.ItemName();
    }

    /// <summary>
    /// Copies ten font properties from the second font onto the first.
    /// </summary>
    private static void ApplyFont(Font font, Font asposeObject)
    {
        font.Name = asposeObject.Name;
        font.Color = asposeObject.Color;
        font.IsBold = asposeObject.IsBold;
        font.IsItalic = asposeObject.IsItalic;
        font.IsNormalizeHeights = asposeObject.IsNormalizeHeights;
        font.IsStrikeout = asposeObject.IsStrikeout;
        font.IsSubscript = asposeObject.IsSubscript;
        font.IsSuperscript = asposeObject.IsSuperscript;
        font.Size = asposeObject.Size;
        font.Underline = asposeObject.Underline;
    }

    /// <summary>
    /// Merges the change style of a text run with the original font
    /// </summary>
    /// <param name="font">Original format</param>
    /// <param name="txt">Text run</param>
    /// <returns>Merged format</returns>
    private Font MergeRunFont(Font font, BoxMetrics txt)
    {
        // Changed runs have the matching style applied to the passed font, which is returned;
        // unchanged runs get their own original font instead.
        if (txt.ChangeType() == ChangeType.Inserted)
        {
            StyleApplier3.ApplyFontStyle(font, this._compareOptions.InsertedItemStyle);
        }
        else if (txt.ChangeType() == ChangeType.Deleted)
        {
            StyleApplier3.ApplyFontStyle(font, this._compareOptions.DeletedItemStyle);
        }
        else if (txt.StyleChanges().Count > 0)
        {
            StyleApplier3.ApplyFontStyle(font, this._compareOptions.ChangedItemStyle);
        }
        else
        {
            return (txt.Target() as FontBase).GetAsposeObject() as Font;
        }

        return font;
    }

    /// <summary>
    /// Sets row heights and column widths of the sheet.
    /// </summary>
    /// <param name="sheet">Sheet to convert to.</param>
    /// <param name="txt">Table comparison info</param>
    private void SetTableStyleOptions(Worksheet sheet, GroupBase txt)
    {
        // The lookup is reset so chart series and points resolve only against cells of the current
        // group.
        this._comparisonCells = new Dictionary<string, SettingsBase2>();

        // Apply row and column attributes to the sheet 
        var rows = txt.Items();
        var cols = txt.Fields();
        // Row heights are set from index Columns() up to Items().Length minus 1, and column widths
        // from index Rows() up to Fields().Length minus 1.
        for (var i = txt.Columns(); i < rows.Length; i++)
        {
            sheet.Cells.Rows[i].Height = rows[i].Scale();
        }

        for (var i = txt.Rows(); i < cols.Length; i++)
        {
            sheet.Cells.Columns[i].Width = cols[i].DefaultSize();
        }
    }

    /// <summary>
    /// Puts the text of a run into the current cell and stores its width.
    /// </summary>
    /// <param name="txt">Text run.</param>
    private void AddToCommentSection(BoxMetrics txt)
    {
        // The value is overwritten with the run alone, so the measured width is that of the run's
        // text.
        this._cell.PutValue(txt.ItemName());
        txt.SetOffset(this._cell.GetWidthOfValue());
    }

    /// <summary>
    /// Merge all merged cells.
    /// </summary>
    /// <param name="sheet">Worksheet to convert to.</param>
    /// <param name="mergedCells">Merged cells to merge.</param>
    private static void MarkMergeCells(Worksheet sheet, List<BoundingBox> mergedCells)
    {
        // GetHeight and GetWidth serve as the last row and column, so Y 2 and height 4 merge 3
        // rows.
        foreach (BoundingBox info in mergedCells)
        {
            // Cannot mark changes to cells already merged.
            sheet.Cells.Merge(info.GetY(), info.GetX(), 
                info.GetHeight() - info.GetY() + 1, info.GetWidth() - info.GetX() + 1);
        }
    }

    /// <summary>
    /// Resolves the bounds of a comparison item when coordinates are calculated.
    /// </summary>
    /// <param name="structure">Comparison item.</param>
    /// <param name="outputObj">Output object.</param>
    /// <param name="highlightedString">Highlighted text.</param>
    private void ConvertHelper<T>(ChangeStateBase structure, T outputObj, string highlightedString) where T : class
    {
        // Bounds are resolved only when the options ask for coordinates; a new resolver is created
        // for each call.
        if (this._compareOptions.CalculateCoordinates)
        {
            ShapeBoundsResolver boundsResolver = new ShapeBoundsResolver();
            boundsResolver.ResolveBounds<T>(structure, outputObj, highlightedString);
        }
    }

    /// <summary>
    /// Applies the change styles to the characters of the chart title.
    /// </summary>
    /// <param name="title">Chart title comparison info.</param>
    private void ConvertTitleRuns(BoxStyleBase title)
    {
        // A title changed as a whole gets one style over its first ItemName().Length characters,
        // and the runs are not formatted separately.
        if (title.ChangeType() == ChangeType.Inserted)
        {
            StyleApplier3.ApplyFontStyle(this._chartTitle.Characters(0, title.ItemName().Length).Font, this._compareOptions.InsertedItemStyle);
            return;
        }

        if (title.ChangeType() == ChangeType.Deleted)
        {
            StyleApplier3.ApplyFontStyle(this._chartTitle.Characters(0, title.ItemName().Length).Font, this._compareOptions.DeletedItemStyle);
            return;
        }

        if (title.StyleChanges().Count > 0)
        {
            StyleApplier3.ApplyFontStyle(this._chartTitle.Characters(0, title.ItemName().Length).Font, this._compareOptions.ChangedItemStyle);
            return;
        }

        // Each run formats the next stretch of characters by the length of its name, so runs "ab"
        // and "cde" cover ranges (0,2) and (2,3).
        var start = 0;
        foreach (BoxMetrics run in title.children)
        {
            var font = this.MergeRunFont(this._chartTitle.Characters(start, run.ItemName().Length).Font, run);
            ApplyFont(this._chartTitle.Characters(start, run.ItemName().Length).Font, font);
            start += run.ItemName().Length;
        }
    }

    /// <summary>
    /// Descends into composites before the item itself; only items whose index is still 0 take the
    /// given index, so indexes set earlier stay.
    /// </summary>
    private void PropagateIndex(IEnumerable<ChangeStateBase> items, int index)
    {
        foreach (ChangeStateBase item in items)
        {
            if (item is CompositeNode4)
            {
                this.PropagateIndex(((CompositeNode4)item).children, index);
            }

            if (item.Index() == 0)
            {
                item.SetIndex(index);
            }
        }
    }

    /// <summary>
    /// Resets every descendant at any depth, saving each one first.
    /// </summary>
    private void SetNonModifiedRecursive(CompositeNode4 node)
    {
        foreach (ChangeStateBase item in node.children)
        {
            this.SetNonModifiedType(item);
            item.ChangeType(ChangeType.NotModified);
            if (item is CompositeNode4)
            {
                this.SetNonModifiedRecursive(item as CompositeNode4);
            }
        }
    }

    /// <summary>
    /// Must be called before an item's change type is overwritten, so the saved state is the one
    /// Convert restores; while no list exists, nothing is saved.
    /// </summary>
    private void SetNonModifiedType(ChangeStateBase item)
    {
        if (_compareItems == null)
        {
            return;
        }

        item.SaveState();
        _compareItems.Add(item);
    }
}
