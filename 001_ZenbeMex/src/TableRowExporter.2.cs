/*
 * Writes table row definitions, tracking nesting with a stack of table indents whose depth
 * RowCount returns. For rows of an outer table, BeginRow captures the definition in a memory
 * buffer by redirecting the emitter, then restores its writer. EndRow resends that buffer unless
 * ExportCompactSize is set. Nested rows skip the buffer and are written directly at EndRow.
 * BeginTable must come first, since every definition reads the top indent.
 */
using System;
using ZenbeMex.Tables;

internal sealed class TableRowExporter
{
	internal TableRowExporter(RtfDocumentWriter4 documentWriter)
	{
		this.writer = documentWriter;
		this.rowPropertyWriter = new RowPropertyWriter(this.writer);
		this.cellWriter = new TableCellWriter(this.writer);
		this.rowBuffer = new System.IO.MemoryStream();
		this.bufferWriter = new OutputStreamWriter(this.rowBuffer);
	}

	internal void BeginRow(ZenbeMex.Tables.Row row)
	{
		if (this.IsMultiRow())
		{
			return;
		}
		this.bufferedRow = row;
		this.savedRowIndex = this.rowIndex;
		this.BufferRowDefinition();
	}

	internal void EndRow(ZenbeMex.Tables.Row row)
	{
		if (this.IsMultiRow())
		{
			this.WriteRowDefinition(row);
		}
		else if (!this.writer.GetSaveOptions().ExportCompactSize)
		{
			this.WriteBufferedRowDefinition();
		}
		this.rowIndex++;
	}

	internal void FlushPendingRow()
	{
		if (this.hasPendingRow)
		{
			this.WriteBufferedRowDefinition();
			this.hasPendingRow = false;
		}
	}

	internal void BeginTable(ZenbeMex.Tables.Table table)
	{
		this.tableIndents.Push(table.fivv());
		this.rowIndex = 0;
		this.hasPendingRow = false;
	}

	internal void EndTable()
	{
		this.tableIndents.Pop();
		// Restores the outer row's index, which BeginTable reset to 0 for the nested rows.
		this.rowIndex = this.savedRowIndex;
		// True only when the ended table sat directly inside one outer table, so FlushPendingRow
		// can resend that outer row's buffered definition.
		this.hasPendingRow = (this.RowCount() == 1);
	}

	private void BufferRowDefinition()
	{
		// Length and position are both reset so that a previous row's bytes are neither left over
		// nor appended to.
		this.rowBuffer.SetLength(0L);
		this.rowBuffer.Position = 0L;
		this.GetEmitter().cbsu();
		// The current writer is kept so it can be put back once the definition has been captured.
		IOutputWriter previousWriter = this.GetEmitter().cbsv();
		this.GetEmitter().cbsk(this.bufferWriter);
		this.WriteRowDefinition(this.bufferedRow);
		this.GetEmitter().cbsu();
		this.GetEmitter().cbsk(previousWriter);
		this.GetEmitter().cbsv().ajqa(this.rowBuffer);
	}

	private void WriteBufferedRowDefinition()
	{
		this.GetEmitter().cbsu();
		this.GetEmitter().cbsv().ajqa(this.rowBuffer);
	}

	private void WriteRowDefinition(ZenbeMex.Tables.Row row)
	{
		this.GetEmitter().cbsk(StringTable2.Lookup(-2076629841));
		this.GetEmitter().cbsk(StringTable2.Lookup(-2076665486), this.rowIndex);
		this.GetEmitter().cbsk(StringTable2.Lookup(-2076665490), this.rowIndex);
		this.GetEmitter().cbsk(StringTable2.Lookup(-2076629773), row.IsLastRow);
		TableProperties properties = row.fiuj();
		this.rowPropertyWriter.ctkk(properties);
		// The left position is the table's indent plus the row offset, and each cell adds its
		// fisv().agvp() amount to a running edge; e.g. a start of 100 with amounts 500 and 700
		// emits 600, then 1300.
		int value = this.tableIndents.Peek() + this.GetRowOffset(row);
		this.GetEmitter().cbsk(StringTable2.Lookup(-2076629053), value);
		for (ZenbeMex.Tables.Cell cell = row.FirstCell; cell != null; cell = cell.NextCell)
		{
			this.cellWriter.WriteCellProperties(cell.fiss(false));
			value += cell.fisv().agvp();
			this.GetEmitter().cbsk(StringTable2.Lookup(-2076619057), value);
		}
	}

	private int GetRowOffset(ZenbeMex.Tables.Row row)
	{
		TableProperties properties = row.fiuj();
		// A zero count skips all the width logic and yields no offset.
		if (properties.GetTopCellMargin() == 0)
		{
			return 0;
		}
		ZenbeMex.Tables.PreferredWidth preferredWidth = properties.GetCellWidth();
		int result;
		if (preferredWidth.fiua())
		{
			LayoutResult gridLayout = row.ParentTable.fiwd().GetShadingPattern();
			if (LayoutResult.IsKindOne(gridLayout))
			{
				// Sums the first GetTopCellMargin() grid values; e.g. 2 with values 100, 200, 300
				// gives 300.
				int num = 0;
				for (int i = 0; i < properties.GetTopCellMargin(); i++)
				{
					num += gridLayout.Values()[i];
				}
				result = num;
			}
			else
			{
				result = 0;
			}
		}
		else
		{
			result = preferredWidth.fitu();
		}
		return result;
	}

	internal bool IsMultiRow()
	{
		return this.RowCount() > 1;
	}

	internal int RowCount()
	{
		return this.tableIndents.Count();
	}

	private Emitter GetEmitter()
	{
		return this.writer.GetRtfWriter();
	}

	private readonly RtfDocumentWriter4 writer;

	private readonly RowPropertyWriter rowPropertyWriter;

	private readonly TableCellWriter cellWriter;

	private readonly System.IO.MemoryStream rowBuffer;

	private readonly IOutputWriter bufferWriter;

	private int rowIndex;

	private ZenbeMex.Tables.Row bufferedRow;

	private int savedRowIndex;

	private bool hasPendingRow;

	private readonly IntStack tableIndents = new IntStack();
}
