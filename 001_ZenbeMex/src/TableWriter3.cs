/*
 * Emits OpenDocument table markup through visitor callbacks for table, row and cell starts and
 * ends. When IsTextMode is true it writes style:style definitions through the page writer. When
 * IsStylesMode is true it writes table:table, row and cell content to the content writer. Style
 * names come from counters held on the converter and from the id provider, so style and content
 * output line up only if both are produced over the same nodes in the same order. Nested tables
 * are tracked on a stack of TableScope objects that each table start pushes and each table end
 * pops. Tables judged to be in a frame are still pushed and popped but produce no markup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

/// <summary>Writes tables for the OpenDocument writer.</summary>
internal sealed class TableWriter3
{
    internal TableWriter3(OdtWriter fileConverter, IdProvider idProvider, PageWriter pageWriter)
    {
        mFileConverter = fileConverter;
        mPropertyGenerator = idProvider;
        mLoWriter = pageWriter;
    }

    internal VisitorAction VisitTableStart(Table tbl)
    {
        // A childless table is skipped before any scope is pushed, so no scope exists for it.
        if (!tbl.HasChildNodes)
        {
            mFileConverter.UpdateCurrentNode(tbl, null);
            return VisitorAction.SkipThisNode;
        }

        // The scope is pushed before the frame check, so VisitTableEnd's Pop is balanced for
        // framed tables too.
        mTableInfoStack.Push(new TableScope(tbl, ScopeKind2.Table));

        if (IsInFrame(tbl))
            return VisitorAction.Continue;

        CurrentTableInfo.OpenTable();

        int[] columnWidths = CurrentTableInfo.GetColumnWidths();

        // The two mode checks are independent; when both are true, styles are written first and
        // then content.
        if (mFileConverter.IsTextMode())
            GenerateTableStyles(tbl, columnWidths);

        if (mFileConverter.IsStylesMode())
            GenerateTableContent(columnWidths);

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Opens table:table, which VisitTableEnd closes. Each name call advances a shared counter, so
    /// these names match the ones GenerateTableProperties and GenerateTableStyles produced only if
    /// the counters were at the same values in that pass.
    /// </summary>
    private void GenerateTableContent(int[] columnWidths)
    {
        Xml.WriteStartElement("table:table");
        Xml.WriteAttribute("table:style-name", GetNextTableName());

        for (int i = 0; i < columnWidths.Length; i++)
            Xml.WriteElement("table:table-column", new object[] { "table:style-name", GetNextTableColumnStyleName() });
    }

    private void GenerateTableStyles(Table tbl, int[] columnWidths)
    {
        GenerateTableProperties(tbl);
        GenerateTableStyles(columnWidths);
    }

    /// <summary>
    /// Writes one column style per width. With AllowAutoFit true, the last two array slots are null
    /// in place of the use-optimal-column-width attribute and its false value.
    /// </summary>
    private void GenerateTableStyles(int[] columnWidths)
    {
        bool allowAutoFit = CurrentTableInfo.GetTable().AllowAutoFit;

        for (int i = 0; i < columnWidths.Length; i++)
        {
            mLoWriter.WriteSimpleElement(GetNextTableColumnStyleName(), "table-column");

            Xml.WriteElement("style:table-column-properties", new object[]
            {
                "style:column-width", mFileConverter.FormatTwips(columnWidths[i]),
                allowAutoFit ? null : "style:use-optimal-column-width",
                allowAutoFit ? null : new BoolResult(false)
            });
            Xml.WriteEndElement("style:style");
        }
    }

    /// <summary>
    /// GetNextTableName advances the same counter that GenerateTableContent uses, keeping the style
    /// name and the table's style-name reference in step.
    /// </summary>
    private void GenerateTableProperties(Table tbl)
    {
        mLoWriter.WriteSimpleElement(GetNextTableName(), StringTable.GetString(1247037764));

        mLoWriter.WriteSectionMarker(null, false, true);

        GenerateTableStyle(tbl);

        Xml.WriteEndElement("style:style");
    }

    private void GenerateTableStyle(Table tbl)
    {
        WarnUnsupportedRowAttributes(tbl.GetTableRowFormat());

        Xml.WriteStartElement("style:table-properties");
        Xml.WriteAttribute("table:align", DocumentCodeTables.TableAlignmentToCode(tbl.Alignment));

        Xml.WriteAttribute("style:width", mFileConverter.FormatTwips(CurrentTableInfo.GetTableWidth()));

        if (tbl.PreferredWidth.IsPercent())
            Xml.WriteAttribute("style:rel-width", string.Format(CultureInfo.InvariantCulture, "{0}%", tbl.PreferredWidth.Value));

        Xml.WriteAttribute("fo:margin-left", ToMarginLengthString());

        // Inherited attribute 4380 on the first row decides may-break-between-rows: true writes
        // "false" and false writes "true". If it is unset, the attribute is omitted.
        object repeat = tbl.FirstRow.GetRowFormat().FetchInheritedAttr(4380);
        if (repeat != null)
            Xml.WriteAttribute("style:may-break-between-rows", (bool)repeat ? "false" : "true");

        Xml.WriteEndElement("style:table-properties");
    }

    /// <summary>
    /// Walks every entry in the row format that has a non-null value. Keys 5000 and 5010 are
    /// ignored silently. The long key list reports a loss with flags (true, false), keys 4400 and
    /// 5015 report with (false, true), and any other key produces nothing.
    /// </summary>
    private void WarnUnsupportedRowAttributes(RowFormat rowFormat)
    {
        for (int i = 0; i < rowFormat.GetCount(); i++)
        {
            int key = rowFormat.GetKey(i);
            if (rowFormat.GetValue(i) == null)
                continue;

            switch (key)
            {
                case 5000:
                case 5010:
                    break;
                case 4005:
                case 4140:
                case 4150:
                case 4160:
                case 4170:
                case 4180:
                case 4190:
                case 4200:
                case 4210:
                case 4220:
                case 4230:
                case 4240:
                case 4250:
                case 4260:
                case 4270:
                case 4280:
                case 4290:
                case 4330:
                case 4350:
                case 4500:
                case 4510:
                case 4520:
                case 5100:
                case 5101:
                case 5102:
                case 5103:
                case 5111:
                    mFileConverter.WarnFormattingLoss(key, StringTable.GetString(1247037764), true, false);
                    break;
                case 4400:
                case 5015:
                    mFileConverter.WarnFormattingLoss(key, StringTable.GetString(1247037764), false, true);
                    break;
            }
        }
    }

    internal VisitorAction VisitTableEnd(Table tbl)
    {
        // Closes table:table under the same frame and mode conditions that opened it. The scope is
        // popped in every case.
        if (!IsInFrame(tbl))
        {
            if (mFileConverter.IsStylesMode())
                Xml.WriteEndElement("table:table");
        }

        mTableInfoStack.Pop();
        mFileConverter.UpdateCurrentNode(tbl, null);

        return VisitorAction.Continue;
    }

    internal VisitorAction VisitRowStart(Row row)
    {
        if (IsInFrame(row.ParentTable))
            return VisitorAction.Continue;

        CurrentTableInfo.OpenRow();

        if (mFileConverter.IsTextMode())
            GenerateTableRowStyles(row);

        if (mFileConverter.IsStylesMode())
        {
            GenerateTableRowStart(row);

            // Before the row's own cells, writes an empty table:table-cell for each pending
            // position in the cell run, advancing the run each time.
            while (CurrentTableInfo.GetCellRun().HasPendingCells())
            {
                Xml.WriteEmptyElement("table:table-cell");
                CurrentTableInfo.MoveToNextCell();
            }
        }

        return VisitorAction.Continue;
    }

    private void GenerateTableRowStart(Row row)
    {
        // Each heading row opens its own table-header-rows wrapper, which VisitRowEnd closes after
        // the row.
        if (row.GetRowFormat().IsHeading())
            Xml.WriteStartElement("table:table-header-rows");

        Xml.WriteStartElement("table:table-row");
        Xml.WriteAttribute("table:style-name", GetNextTableRowStyleName());
    }

    /// <summary>
    /// Uses the parent row format when one exists. The properties element is skipped only when
    /// AllowAutoFit is on and IsAllowAutoFitHeightSet holds, so such a row gets an empty style.
    /// </summary>
    private void GenerateTableRowStyles(Row row)
    {
        // Output row's format props.
        mLoWriter.WriteSimpleElement(GetNextTableRowStyleName(), "table-row");

        RowFormat fe = GetRowFormatForRow(row);

        bool allowAutoFit = CurrentTableInfo.GetTable().AllowAutoFit;

        if (!allowAutoFit || !IsAllowAutoFitHeightSet(fe))
        {
            Xml.WriteStartElement("style:table-row-properties");
            // With key 4120 set, rule Exactly writes row-height and AtLeast writes min-row-height.
            // Any other rule writes no height.
            if (fe[4120] != null)
            {
                string height = mFileConverter.FormatTwips(fe.GetHeight());
                if (fe.GetHeightRule() == HeightRule.Exactly)
                    Xml.WriteAttribute("style:row-height", height);
                else if (fe.GetHeightRule() == HeightRule.AtLeast)
                    Xml.WriteAttribute("style:min-row-height", height);
            }

            if (!allowAutoFit)
                Xml.WriteAttribute("style:use-optimal-row-height", false);

            if (!fe.GetAllowBreakAcrossPages())
                Xml.WriteAttribute("fo:keep-together", "always");

            Xml.WriteEndElement("style:table-row-properties");
        }

        Xml.WriteEndElement("style:style");
    }

    private static RowFormat GetRowFormatForRow(Row row)
    {
        RowFormat fe = row.GetRowFormat();
        RowFormat parentRowFormat = fe.GetParentRowFormat();
        if (parentRowFormat != null)
            fe = parentRowFormat;

        return fe;
    }

    /// <summary>
    /// True when key 4120 is unset or the height rule is Auto, and the row may also break across
    /// pages.
    /// </summary>
    private static bool IsAllowAutoFitHeightSet(RowFormat fe)
    {
        return ((fe[4120] == null) || (fe.GetHeightRule() == HeightRule.Auto)) && fe.GetAllowBreakAcrossPages();
    }

    internal VisitorAction VisitRowEnd(Row row)
    {
        if (!IsInFrame(row.ParentTable) && mFileConverter.IsStylesMode())
        {
            Xml.WriteEndElement("table:table-row");
            if (row.GetRowFormat().IsHeading())
                Xml.WriteEndElement("table:table-header-rows");
        }

        // ProcessEndOfRow runs even for framed tables, where VisitRowStart skipped OpenRow.
        CurrentTableInfo.ProcessEndOfRow();

        mFileConverter.UpdateCurrentNode(row, null);

        return VisitorAction.Continue;
    }

    internal VisitorAction VisitCellStart(Cell cell)
    {
        if (IsInFrame(cell.GetParentTable()))
            return VisitorAction.Continue;

        if (mFileConverter.IsTextMode())
            GenerateCellStyles(cell);

        if (mFileConverter.IsStylesMode())
            GenerateCellStart();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Writes nothing when the run has no cell. A cell merged into the previous one becomes a
    /// covered-table-cell; any other cell gets table-cell with span attributes only for spans above
    /// 1. Each element draws a new id from the provider.
    /// </summary>
    private void GenerateCellStart()
    {
        CellPadding cellRun = CurrentTableInfo.GetCellRun();
        if (cellRun.GetCell() != null)
        {
            if (cellRun.GetCellFormat().GetHorizontalMerge() != CellMerge.Previous)
            {
                Xml.WriteStartElement("table:table-cell");
                Xml.WriteAttribute("table:style-name", mPropertyGenerator.GetNextId());

                if (cellRun.GetHorizontalSpan() > 1)
                    Xml.WriteAttribute("table:number-columns-spanned", cellRun.GetHorizontalSpan());
                if (cellRun.GetVerticalSpan() > 1)
                    Xml.WriteAttribute("table:number-rows-spanned", cellRun.GetVerticalSpan());
            }
            else
            {
                Xml.WriteStartElement("table:covered-table-cell");
                Xml.WriteAttribute("table:style-name", mPropertyGenerator.GetNextId());
            }
        }
    }

    private void GenerateCellStyles(Cell cell)
    {
        // Draws an id from the same provider as GenerateCellStart, so the cell style names match
        // the content references only when both passes visit the same cells.
        mLoWriter.WriteSimpleElement(mPropertyGenerator.GetNextId(), StringTable.GetString(1247610040));
        CellWriter ft = new CellWriter(mFileConverter);
        ft.TrackCellFormatting(cell);
        Xml.WriteEndElement("style:style");
    }

    internal VisitorAction VisitCellEnd(Cell cell)
    {
        if (ShouldGenerateCellContentXml(cell))
        {
            CellPadding thisCellRun = CurrentTableInfo.GetCellRun();
            // The span is read before MoveToNextCell, because the run then refers to the next
            // cell.
            int horizontalSpan = thisCellRun.GetHorizontalSpan();

            if (thisCellRun.GetCell() != null)
            {
                if (thisCellRun.GetCellFormat().GetHorizontalMerge() != CellMerge.Previous)
                    Xml.WriteEndElement("table:table-cell");
                else
                    Xml.WriteEndElement("table:covered-table-cell");
                CurrentTableInfo.MoveToNextCell();
            }

            // Fills the remaining spanned columns. With a horizontal span of 3, the cell is closed
            // and two covered cells follow, giving three moves in total.
            for (int i = 1; i < horizontalSpan; i++)
            {
                Xml.WriteEmptyElement("table:covered-table-cell");
                CurrentTableInfo.MoveToNextCell();
            }
        }

        mFileConverter.UpdateCurrentNode(cell, null);
        return VisitorAction.Continue;
    }

    private bool ShouldGenerateCellContentXml(Cell cell)
    {
        return !IsInFrame(cell.GetParentTable()) && mFileConverter.IsStylesMode();
    }

    /// <summary>
    /// Returns the next unused name for a new table in the document.
    /// </summary>
    private string GetNextTableName()
    {
        // The converter's paragraph index serves as the table counter. It is incremented before
        // formatting, so an index of 4 yields Table5.
        mFileConverter.SetParagraphIndex(mFileConverter.GetParagraphIndex() + 1);
        return string.Format("Table{0}", mFileConverter.GetParagraphIndex());
    }

    /// <summary>
    /// Returns the next unused name for a new table column in the document.
    /// </summary>
    private string GetNextTableColumnStyleName()
    {
        // The run index is reused as the column style counter and advanced once per column.
        mFileConverter.SetRunIndex(mFileConverter.GetRunIndex() + 1);
        return string.Format("TableColumn{0}", mFileConverter.GetRunIndex());
    }

    /// <summary>
    /// Returns the next unused name for a new table row in the document.
    /// </summary>
    private string GetNextTableRowStyleName()
    {
        // The footnote index is reused as the row style counter, advanced once in each pass that
        // names a row.
        mFileConverter.SetFootnoteIndex(mFileConverter.GetFootnoteIndex() + 1);
        return string.Format("TableRow{0}", mFileConverter.GetFootnoteIndex());
    }

    /// <summary>
    /// Determines the left margin to use for the current table.
    /// </summary>
    private string ToMarginLengthString()
    {
        int margin;
        // Free space is the area width converted to twips minus the table width. If that
        // difference is 2640, Center gives a margin of 1320 and Right gives 2640.
        int freeSpace = UnitConverter4.PointToTwip(AreaWidth) - CurrentTableInfo.GetTableWidth();

        switch (CurrentTableInfo.GetTable().Alignment)
        {
            case TableAlignment.Center:
                margin = freeSpace / 2;
                break;
            case TableAlignment.Right:
                margin = freeSpace;
                break;
            default:
                Table table = CurrentTableInfo.GetTable();
                // Starts at int.MaxValue so that the first indent found replaces it. The table row
                // format takes part only when attribute 4340 is set, and every row's left indent
                // takes part.
                int minIndentation = int.MaxValue;
                if (table.GetTableRowFormat().FetchInheritedAttr(4340) != null)
                    minIndentation = Math.Min(table.GetTableRowFormat().GetLeftIndent(), minIndentation);

                foreach (Row row in table.Rows)
                    minIndentation = Math.Min(row.GetRowFormat().GetLeftIndent(), minIndentation);

                margin = minIndentation;
                break;
        }

        return mFileConverter.FormatTwips(margin);
    }

    /// <summary>
    /// Returns the width in points. A table nested directly in a cell uses the cell width minus
    /// both paddings.
    /// </summary>
    private double AreaWidth
    {
        get
        {
            Table table = CurrentTableInfo.GetTable();
            if (table.GetParentNode().NodeType == NodeType.Cell)
            {
                // If the table is nested inside a cell we use the cell's width for the table width.
                CellFormat cf = ((Cell)table.GetParentNode()).CellFormat;
                return cf.Width - cf.LeftPadding - cf.RightPadding;
            }

            // Look up until the table is completely inside the area.
            Section section = (Section)table.GetAncestor(NodeType.Section);

            // Walks back through earlier sections while the current one does not start a new page
            // and has no floating shape. The page setup of the section where the walk stops is
            // used.
            while ((section.PageSetup.SectionStart != SectionStart.NewPage) & (!section.HasFloatingShape()))
            {
                Section prevSection = section.PreviousSibling as Section;
                if (prevSection != null)
                    section = prevSection;
                else
                    break;
            }

            PageSetup pageSetup = section.PageSetup;

            // Margins default to 1440 twips, converted to points, unless attributes 2280 and 2290
            // supply the page setup values.
            double leftMargin = UnitConverter4.TwipToPoint(1440);
            if (section.GetProperties().HasAttribute(2280))
                leftMargin = pageSetup.LeftMargin;

            double rightMargin = UnitConverter4.TwipToPoint(1440);
            if (section.GetProperties().HasAttribute(2290))
                rightMargin = pageSetup.RightMargin;

            return pageSetup.PageWidth - leftMargin - rightMargin;
        }
    }

    /// <summary>
    /// Returns true to suppress markup. This happens when the converter is not in top-level mode
    /// with the table in main text and either the save mode is not Body or HeaderFooter, or the
    /// table is in main text. It also happens for tables inside picture-like shapes, when the
    /// suppress flag is set, or in TextBox mode.
    /// </summary>
    private bool IsInFrame(Table table)
    {
        bool isInMainText = OdtWriter.IsInMainText(table);

        if (!(mFileConverter.IsTopLevelMode() & isInMainText))
        {
            ExportMode mode = mFileConverter.GetSaveMode();
            if ((mode != ExportMode.Body && mode != ExportMode.HeaderFooter) || isInMainText)
                return true;
        }

        if (table.ParentNode is Shape)
        {
            Shape shape = table.ParentNode as Shape;
            if (ShapeHelper.IsPictureLike(shape))
                return true;
        }

        return mFileConverter.GetSuppressMath() || (mFileConverter.GetSaveMode() == ExportMode.TextBox);
    }

    private MarkupWriter Xml
    {
        get { return mFileConverter.GetContentWriter(); }
    }

    /// <summary>
    /// Stack.Peek throws InvalidOperationException on an empty stack, so row and cell visits need
    /// an enclosing VisitTableStart.
    /// </summary>
    private TableScope CurrentTableInfo
    {
        get { return mTableInfoStack.Peek(); }
    }

    private readonly OdtWriter mFileConverter;
    private readonly IdProvider mPropertyGenerator;
    private readonly PageWriter mLoWriter;
    private readonly Stack<TableScope> mTableInfoStack = new Stack<TableScope>();
}
