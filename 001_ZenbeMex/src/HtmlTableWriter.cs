/*
 * Writes a table's HTML as the base visitor walks it. Each visit to a table, row or cell start or
 * end opens or closes the matching elements and has the painter's context write styles. A stack of
 * TableState, one entry per open table, lets nested tables keep their own border-collapse flag and
 * a record of whether an extra wrapper element was opened. Row and column details come from the
 * base class's current-table info. The cssSaver frame is entered and left around each table and
 * flushed around each cell.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

internal sealed class HtmlTableWriter : HtmlNodeWriter
{
    private readonly ZenbeMex.Document doc;
    [XAttr.Ignore]
    private readonly INodeVisitor3 m_painter;
    private readonly MetaWriter htmlNumbering;
    private readonly HtmlSaveOptions options;
    private readonly ParagraphBorderWalker cssSaver;
    private readonly ContentWriter5 contentWriter;
    /// <summary>
    /// Pushed in VisitTableStart and popped in VisitTableEnd, so the top entry belongs to the
    /// innermost open table.
    /// </summary>
    private readonly Stack<TableState> m_tableStack;

    internal HtmlTableWriter(Document d, INodeVisitor3 m, MetaWriter u, HtmlSaveOptions o, ParagraphBorderWalker css, bool sv, ContentWriter5 content)
        :
        base(sv)
    {
        doc = d;
        m_painter = m;
        htmlNumbering = u;
        options = o;
        cssSaver = css;
        contentWriter = content;
        m_tableStack = new Stack<TableState>();
    }

    protected override void VisitTableStart(Table table)
    {
        contentWriter.SaveLastListStyle(true);
        cssSaver.EnterTable(table);

        bool collapseBorders = IsCollapseBorders(table);
        var tableData = new TableState();
        m_tableStack.Push(tableData);
        // Borders collapse only when the outer borders all match, the table allows no cell
        // spacing, and no width row will be written.
        tableData.classCollapseBorders = collapseBorders && !table.AllowCellSpacing && !NeedsWidthRow();

        // When numbering asks for it, a wrapper element is opened before the main element. The
        // flag tells VisitTableEnd to close it, and it stops the alignment step below from opening
        // a second one.
        if (htmlNumbering.StartTable(table))
        {
            GetWriter().WriteStartElement(StringTable.GetString(1247037694));
            htmlNumbering.SetClassWritten(table);
            tableData.classAlreadySaved = true;
        }

        // With alignment option 0, the expected alignment follows the first row's direction: right
        // for bidi tables and left otherwise. Only a table whose real alignment differs gets an
        // alignment style. That style is written on the wrapper, which is opened here if numbering
        // did not already open it.
        if (options.GetTableAlignment() == 0)
        {
            TableAlignment newAlignment = table.FirstRow.GetRowProperties().GetTableProperties().IsBidi()
                                        ? TableAlignment.Right
                                        : TableAlignment.Left;

            TableAlignment currentAlignment = table.FirstRow.GetRowProperties().GetTableProperties().GetAlignment();
            if (currentAlignment != newAlignment)
            {
                if (!tableData.classAlreadySaved)
                {
                    GetWriter().WriteStartElement(StringTable.GetString(1247037694));
                    tableData.classAlreadySaved = true;
                }

                PropertyBag7 tableCss = new PropertyBag7();
                tableCss.AddStyle(StringTable.GetString(1247614536), CharClass.ToCssAlign(currentAlignment));
                m_painter.GetContext().WriteStyle(tableCss);
            }
        }

        GetWriter().WriteStartElement(StringTable.GetString(1247037764));

        // Unless spacing goes through CSS, two attributes are written: the cell spacing in pixels
        // (0 when the table allows none) and a fixed 0.
        if (!options.UsesCssTableSpacing())
        {
            int cellSpacing = table.AllowCellSpacing ? UnitConverter4.ToPixels(TableSpacing.GetCellSpacing(table)) : 0;
            GetWriter().WriteAttributeString(StringTable.GetString(1247736656), cellSpacing);
            GetWriter().WriteAttributeString(StringTable.GetString(1247738932), 0);
        }

        double tablePos = table.LeftIndent;
        // For left-to-right tables in documents with compatibility version below 15, the left
        // indent is pulled left by the first cell's left padding and by half its visible left
        // border width. Example: indent 10, padding 5.4 and border width 1 give 4.1.
        if (!table.IsRightToLeft() && (int)doc.CompatibilityOptions.GetVersion() < 15)
        {
            if (table.FirstRow.FirstCell != null)
            {
                CellFormat firstCellFormat = table.FirstRow.FirstCell.CellFormat;
                tablePos = tablePos - firstCellFormat.LeftPadding;

                Border b = firstCellFormat.Borders[BorderType.Left];
                if (b.LineStyle != LineStyle.None)
                    tablePos = tablePos - b.GetEffectiveWidth() / 2.0f;
            }
        }

        m_painter.GetContext().WriteStyle(GetCurrentTable(), tablePos, IsBorderCollapsed());
    }

    protected override void VisitTableEnd(Table table, bool revision)
    {
        if (revision)
            contentWriter.SaveLastListStyle(false);

        // The width row and any open row group must be closed before the main element. The state
        // is popped only afterwards, so that this table's wrapper closes outside the main element.
        WriteWidthRow();
        CloseRowGroup();
        GetWriter().WriteEndElement(StringTable.GetString(1247037764));

        var tableData = m_tableStack.Pop();
        if (tableData.classAlreadySaved)
            GetWriter().WriteEndElement(StringTable.GetString(1247037694));

        cssSaver.ExitTable(table);
    }

    protected override void VisitRowStart(Row row)
    {
        // A group start closes the previous group element and opens one of two group elements,
        // chosen by IsHeaderGroup.
        if (GetCurrentTable().GetRowInfo().IsGroupStart())
        {
            CloseRowGroup();
            if (GetCurrentTable().GetRowInfo().IsHeaderGroup())
                GetWriter().WriteStartElement(StringTable.GetString(1247739293));
            else
                GetWriter().WriteStartElement(StringTable.GetString(1247739332));
        }

        // A hidden row still takes part in grouping but gets no row element. VisitRowEnd checks
        // the same flag, so starts and ends stay paired.
        if (GetCurrentTable().GetRowInfo().IsHidden())
            return;

        GetWriter().WriteStartElement(StringTable.GetString(1247037959));
        m_painter.GetContext().WriteStyle(GetCurrentTable().GetRowInfo());
    }

    protected override void VisitRowEnd(Row row)
    {
        if (!GetCurrentTable().GetRowInfo().IsHidden())
            GetWriter().WriteEndElement(StringTable.GetString(1247037959));
    }

    protected override void VisitCellStart()
    {
        GetWriter().WriteStartElement(StringTable.GetString(1247037744));
        CellPadding cellInfo = GetCurrentTable().GetCellInfo();
        // Span attributes are written only for spans above 1, so a plain cell carries neither.
        WriteSpanAttribute(StringTable.GetString(1247803573), cellInfo.GetColSpan());
        WriteSpanAttribute(StringTable.GetString(1247803559), cellInfo.GetRowSpan());
        m_painter.GetContext().WriteStyle(GetCurrentTable(), cellInfo, IsBorderCollapsed(), !GetCurrentTable().GetTable().AllowCellSpacing);
        cssSaver.FlushTopFrame();
    }

    protected override void VisitCellEnd()
    {
        cssSaver.FlushTopFrame();
        GetWriter().WriteEndElement(StringTable.GetString(1247037744));
    }

    /// <summary>
    /// True only when the first cell's top border is visible and that same border is the top of
    /// every first-row cell, the bottom of every last-row cell, the left of each row's first cell
    /// and the right of each row's last cell. A table with no first row or first cell gives false.
    /// </summary>
    private static bool IsCollapseBorders(Table table)
    {
        if (table.FirstRow == null || table.FirstRow.FirstCell == null)
            return false;

        Border borders = table.FirstRow.FirstCell.CellFormat.Borders.Top;

        if (!borders.IsVisible)
            return false;

        if (!EqualsRowBorder(table.FirstRow, BorderType.Top, borders))
            return false;

        if (!EqualsRowBorder(table.LastRow, BorderType.Bottom, borders))
            return false;

        foreach (Row row in table.Rows)
        {
            if (!EqualsColumnBorder(row.FirstCell, BorderType.Left, borders))
                return false;

            if (!EqualsColumnBorder(row.LastCell, BorderType.Right, borders))
                return false;
        }

        return true;
    }

    private static bool EqualsRowBorder(Row row, BorderType borderType, Border b)
    {
        foreach (Cell cell in row.Cells)
        {
            if (!EqualsColumnBorder(cell, borderType, b))
                return false;
        }

        return true;
    }

    private static bool EqualsColumnBorder(Cell cell, BorderType borderType, Border b)
    {
        return cell.CellFormat.Borders[borderType].Equals(b);
    }

    private void WriteSpanAttribute(string name, int value)
    {
        if (value > 1)
            GetWriter().WriteAttributeString(name, value);
    }

    /// <summary>
    /// A width row is needed for fixed-layout tables and for tables without column widths.
    /// </summary>
    private bool NeedsWidthRow()
    {
        return GetCurrentTable().IsFixedLayout() || !GetCurrentTable().HasColumnWidths();
    }

    /// <summary>
    /// Appends one extra row styled with a 0-point value. It holds one cell per column, and each
    /// cell's style carries that column's width in points from GetColumnWidth, so three columns
    /// give three cells.
    /// </summary>
    private void WriteWidthRow()
    {
        if (!NeedsWidthRow())
            return;

        GetWriter().WriteStartElement(StringTable.GetString(1247037959));
        PropertyBag7 rowCss = new PropertyBag7();
        rowCss.AddStyle(StringTable.GetString(1247139313), 0d, LengthUnit.Point);
        m_painter.GetContext().WriteStyle(rowCss);

        for (int i = 0; i < GetCurrentTable().GetColumnCount(); i++)
        {
            GetWriter().WriteStartElement(StringTable.GetString(1247037744));
            PropertyBag7 cellCss = new PropertyBag7();
            cellCss.AddStyle(StringTable.GetString(1247139337), GetColumnWidth(i), LengthUnit.Point);
            cellCss.AddStyle(Value2.TextSymbol002, (Value2)null, (Value2)null);
            m_painter.GetContext().WriteStyle(cellCss);
            GetWriter().WriteEndElement(StringTable.GetString(1247037744));
        }

        GetWriter().WriteEndElement(StringTable.GetString(1247037959));
    }

    /// <summary>
    /// Ends the current element only when its name is one of the two group names. With no open
    /// group, or nothing open at all, it writes nothing.
    /// </summary>
    private void CloseRowGroup()
    {
        if (GetWriter().GetCurrentElement() == null)
            return;

        string name = GetWriter().GetCurrentElement().GetName();
        if (name == StringTable.GetString(1247739293) || name == StringTable.GetString(1247739332))
            GetWriter().WriteEndElement();
    }

    private HtmlWriter GetWriter()
    {
        return m_painter.GetRoot();
    }

    private bool IsBorderCollapsed()
    {
        // An empty stack means no table is open, so the answer is false.
        if (m_tableStack.Count == 0)
            return false;

        return m_tableStack.Peek().classCollapseBorders;
    }
}
