/*
 * Writes table row properties to the writer from ExportContext, keeping a stack of open tables so
 * that nested rows are told apart from top-level ones. For a top-level row, BeginRow renders its
 * properties into the in-memory rowBuffer and copies them to the real output. WriteRow (unless
 * ExportCompactSize is set) and FlushPending (after a nested table ends) copy the same buffer out
 * again. Nested rows skip the buffer and write their properties directly. StartTable and EndTable
 * must bracket each table's rows, because rowIndex and the pending flag are reset and restored
 * there.
 */
using System.IO;

internal sealed class TableRowExporter
{
    private readonly ExportContext context;
    private readonly TablePropertiesWriter2 tablePropertiesWriter;
    private readonly CellWriter3 cellWriter;
    private readonly MemoryStream rowBuffer;
    private readonly IOutputTarget bufferTarget;
    private readonly TableStack tableStack = new TableStack();

    internal TableRowExporter(ExportContext helper)
    {
        context = helper;
        tablePropertiesWriter = new TablePropertiesWriter2(context);
        cellWriter = new CellWriter3(context);
        rowBuffer = new MemoryStream();
        bufferTarget = new StreamTextWriter(rowBuffer);
    }

    /// <summary>
    /// rowIndex counts rows of the innermost table. savedRowIndex keeps the top-level index taken
    /// in BeginRow, so it can be restored when a nested table, which restarts rowIndex at 0, ends.
    /// </summary>
    private int rowIndex;
    private ZenbeMex.Tables.Row pendingRow;
    private int savedRowIndex;
    /// <summary>
    /// Set by EndTable when the stack drops back to depth 1; FlushPending then repeats the buffered
    /// top-level row properties once.
    /// </summary>
    private bool hasPendingRow;

    internal void BeginRow(ZenbeMex.Tables.Row currentRow)
    {
	    if (IsNested())
		    return;

	    pendingRow = currentRow;
	    savedRowIndex = rowIndex;
	    WriteBufferedRow();
    }

    internal void WriteRow(ZenbeMex.Tables.Row record)
    {
	    if (IsNested())
		    WriteRowProperties(record);
	    else if (!context.agbt().ExportCompactSize)
		    WriteBuffer();

	    // The index advances for nested and top-level rows alike.
	    rowIndex++;
    }

    internal void FlushPending()
    {
	    if (hasPendingRow)
	    {
		    WriteBuffer();
		    hasPendingRow = false;
	    }
    }

    internal void StartTable(ZenbeMex.Tables.Table table)
    {
	    tableStack.crmk(table.fjcu());
	    rowIndex = 0;
	    hasPendingRow = false;
    }

    internal void EndTable()
    {
	    tableStack.crmn();
	    rowIndex = savedRowIndex;
	    // Depth 1 after the pop means a nested table has just ended inside a top-level row, so the
	    // buffered row is due again through FlushPending.
	    hasPendingRow = GetNestingDepth() == 1;
    }

    private void WriteBufferedRow()
    {
	    // Clearing both length and position leaves the buffer holding only this row's properties.
	    rowBuffer.SetLength(0L);
	    rowBuffer.Position = 0L;

	    GetWriter().bjzk();
	    IOutputTarget current = GetWriter().bjzl();
	    // Output is redirected into bufferTarget while the properties are written, and the
	    // previous target is restored before the buffer is copied, so the copy goes to the real
	    // target.
	    GetWriter().bjza(bufferTarget);

	    WriteRowProperties(pendingRow);

	    GetWriter().bjzk();
	    GetWriter().bjza(current);
	    GetWriter().bjzl().WriteStream(rowBuffer);
    }

    private void WriteBuffer()
    {
	    GetWriter().bjzk();
	    GetWriter().bjzl().WriteStream(rowBuffer);
    }

    private void WriteRowProperties(ZenbeMex.Tables.Row row)
    {
	    GetWriter().bjza(StringTable.cgza(1247412005));

	    GetWriter().bjza(StringTable.cgza(1247394920),
		    rowIndex);

	    GetWriter().bjza(StringTable.cgza(1247394916),
		    rowIndex);

	    GetWriter().bjza(StringTable.cgza(1247411945),
		    row.IsLastRow);

	    RowFormat rowFormat = row.fjbi();
	    tablePropertiesWriter.WriteProperties(rowFormat);

	    // The running position starts at the stack's crmm() plus the row indent and grows by each
	    // cell's dlwc() width. For example, 100 with zero indent and cells of 2000 and 3000 writes
	    // 100, then 2100 and 5100.
	    var globalIdealLeftMargin =
		    tableStack.crmm() +
		    GetRowIndent(row);

	    GetWriter().bjza(StringTable.cgza(1247411705),
		    globalIdealLeftMargin);

	    for (var cellmarkcurent = row.FirstCell;
			    cellmarkcurent != null;
			    cellmarkcurent = cellmarkcurent.NextCell)
	    {
		    cellWriter.ehqj(cellmarkcurent.fizr(false));

		    globalIdealLeftMargin += cellmarkcurent.fizu().dlwc();

		    GetWriter().bjza(StringTable.cgza(1247307013),
			    globalIdealLeftMargin);
	    }
    }

    /// <summary>
    /// Returns 0 when bjei() is 0. If the preferred width passes fjaz(), the result is the sum of
    /// the first bjei() column widths of the parent table (two columns of 1000 and 1500 give 2500),
    /// or 0 when ColumnWidths.ckow fails. Otherwise it is fjat() of the preferred width.
    /// </summary>
    private int GetRowIndent(ZenbeMex.Tables.Row row)
    {
        RowFormat rowFormat = row.fjbi();

        if (rowFormat.bjei() == 0)
        {
            return 0;
        }

        ZenbeMex.Tables.PreferredWidth
            preferredWidth = rowFormat.bjek();

        int
            valAmplitude;

        if (preferredWidth.fjaz())
        {
            ColumnWidths columnWidths = (row.ParentTable).fjdc().bjeh();

            if (ColumnWidths.ckow(columnWidths))
            {
                valAmplitude = 0;
                for (int i = 0; i < rowFormat.bjei(); i++)
                {
                    valAmplitude += columnWidths.ckpa()[i];
                }
            }
            else
            {
                valAmplitude = 0;
            }
        }
        else
        {
            valAmplitude = preferredWidth.fjat();
        }

        return valAmplitude;
    }

    internal bool IsNested()
    {
        // Depth 1 is a top-level table; anything deeper is a table inside another table.
        return GetNestingDepth() > 1;
    }

    internal int GetNestingDepth()
    {
        return tableStack.crmq();
    }

    private ElementWriter GetWriter()
    {
        return context.agbu();
    }
}
