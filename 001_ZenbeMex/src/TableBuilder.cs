/*
 * Builds a table at the document builder's cursor, tracking which level (table, row or cell) is
 * currently open. Each method checks the state field and throws InvalidOperationException when
 * called at the wrong level. EndTable and EndRow close any open inner levels first, and the
 * builder's cursor is moved into each new cell and, at the end, to the paragraph after the table.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableBuilder
{

	[ZenbeMex.XAttr.PortingHint]
    private readonly ZenbeMex.DocumentBuilder builder;
    /// <summary>
    /// When true, EndTable leaves the formatting of the paragraph after the table as it is instead
    /// of copying the builder's current run attributes into it.
    /// </summary>
    private readonly bool keepBreakFormatting;
    private TableBuilderState state;
		
    private ZenbeMex.Tables.Table table;

    private ZenbeMex.Tables.Row row;

    internal TableBuilder(ZenbeMex.DocumentBuilder d, bool e)
    {
        if (d == null)
        {
            // A null builder is reported as ArgumentOutOfRangeException, not
            // ArgumentNullException.
            throw new ArgumentOutOfRangeException(StringTable.GetString(1247352903));
        }
        builder = d;
        keepBreakFormatting = e;
    }

    internal ZenbeMex.Tables.Table BeginTable()
    {
        if (state != TableBuilderState.None)
        {
            throw new InvalidOperationException(StringTable.GetString(1247352892));
        }
        // When the cursor is in the middle of a paragraph, the current run is closed and a new
        // paragraph is started, so the table is inserted at a paragraph boundary.
        if (!builder.IsAtStartOfParagraph)
        {
            builder.CloseCurrentRun();
            builder.InsertParagraph();
        }
        table = new ZenbeMex.Tables.Table(builder.Document);
        builder.InsertNodeAtCursor(table);
        state = TableBuilderState.InTable;
        return table;
    }

    internal ZenbeMex.Tables.Table EndTable()
    {
        if (state == TableBuilderState.InCell)
        {
            EndCell();
        }
        if (state == TableBuilderState.InRow)
        {
            EndRow();
        }
        if (state != TableBuilderState.InTable)
        {
            throw new InvalidOperationException(StringTable.GetString(1247352842));
        }
        // The cursor moves to the paragraph that follows the table, so later insertions land after
        // it.
        ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)table.EnsureNextParagraph();
        if (!keepBreakFormatting)
        {
            paragraph.SetBreakRunAttributes(builder.GetRunAttributes());
        }
        builder.MoveTo(paragraph, 0);
        // Both merge settings are reset so that cells of a later table do not inherit a merge left
        // over from this one.
        builder.CellFormat.VerticalMerge = ZenbeMex.Tables.CellMerge.None;
        builder.CellFormat.HorizontalMerge = ZenbeMex.Tables.CellMerge.None;
        state = TableBuilderState.None;
        ZenbeMex.Tables.Table result = table;
        // Clearing the field detaches the builder from the finished table; only the returned
        // reference remains.
        table = null;
        return result;
    }

    internal ZenbeMex.Tables.Row EndRow()
    {
        if (state == TableBuilderState.InCell)
        {
            EndCell();
        }
        if (state != TableBuilderState.InRow)
        {
            throw new InvalidOperationException(StringTable.GetString(1247354810));
        }
        // Returns to table level and hands back the row while clearing the field.
        state = TableBuilderState.InTable;
        ZenbeMex.Tables.Row result = row;
        row = null;
        return result;
    }

    internal ZenbeMex.Tables.Cell BeginCell()
    {
        if (state != TableBuilderState.InRow)
        {
            throw new InvalidOperationException(StringTable.GetString(1247354780));
        }
        // The cell takes the builder's current cell attributes, and its first paragraph takes the
        // current paragraph and run attributes. The cursor is moved into that paragraph, so later
        // insertions go into the cell.
        ZenbeMex.Tables.Cell cell = new ZenbeMex.Tables.Cell(builder.Document, builder.GetCellAttributes());
        row.AppendChild(cell);
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(builder.Document, builder.GetParagraphAttributes(), builder.GetRunAttributes());
        cell.AppendChild(paragraph);
        builder.MoveTo(paragraph, 0);
        state = TableBuilderState.InCell;
        return cell;
    }

    internal void EndCell()
    {
        if (state != TableBuilderState.InCell)
        {
            throw new InvalidOperationException(StringTable.GetString(1247354731));
        }
        // The state drops to row level before builder.OnCellEnd is called.
        state = TableBuilderState.InRow;
        builder.OnCellEnd();
    }

    internal TableBuilderState GetState()
    {
        return state;
    }
}
