/*
 * Builds tables by moving a DocumentBuilder cursor, tracking nesting in a state value that moves
 * through None, InTable, InRow and InCell. Each operation first checks the state it requires and
 * throws InvalidOperationException otherwise. EndTable and EndRow close any open inner levels
 * themselves, so a caller can end a table straight from inside a cell. The current table and row
 * are held in fields and cleared when their level closes.
 */
using System;

using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

internal sealed class TableBuilder2
{
	[Link]
	private readonly DocumentBuilder builder;

	private readonly bool keepParagraphFormat;

	private TableState state;

	private Table table;

	private Row row;

	internal TableBuilder2(DocumentBuilder builder, bool keepParagraphFormat)
	{
		if (builder == null)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076704115));
		}
		this.builder = builder;
		this.keepParagraphFormat = keepParagraphFormat;
	}

	internal Table StartTable()
	{
		if (this.state != TableState.None)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076704070));
		}
		// When the cursor is partway through a paragraph, a new paragraph is inserted before the
		// table is created and inserted.
		if (!this.builder.IsAtStartOfParagraph)
		{
			this.builder.fczu();
			this.builder.InsertParagraph();
		}
		this.table = new Table(this.builder.Document);
		this.builder.fczh(this.table);
		this.state = TableState.InTable;
		return this.table;
	}

	internal Table EndTable()
	{
		if (this.state == TableState.InCell)
		{
			this.EndCell();
		}
		if (this.state == TableState.InRow)
		{
			this.EndRow();
		}
		if (this.state != TableState.InTable)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076704048));
		}
		// After the table, the cursor moves to offset 0 of the paragraph returned by fgzg. That
		// paragraph takes the builder's format from fczq unless keepParagraphFormat is set.
		Paragraph paragraph = (Paragraph)this.table.fgzg();
		if (!this.keepParagraphFormat)
		{
			paragraph.fheo(this.builder.fczq());
		}
		this.builder.fczh(paragraph, 0);
		// Both merge flags are reset so that merge settings do not carry into cells of a later
		// table.
		this.builder.CellFormat.VerticalMerge = CellMerge.None;
		this.builder.CellFormat.HorizontalMerge = CellMerge.None;
		this.state = TableState.None;
		Table result = this.table;
		// Clearing the field lets StartTable begin a new table, since StartTable checks only the
		// state.
		this.table = null;
		return result;
	}

	internal Row EndRow()
	{
		if (this.state == TableState.InCell)
		{
			this.EndCell();
		}
		if (this.state != TableState.InRow)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076703488));
		}
		this.state = TableState.InTable;
		Row result = this.row;
		this.row = null;
		return result;
	}

	internal Cell StartCell()
	{
		if (this.state != TableState.InRow)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076703398));
		}
		// Each new cell receives one paragraph using the builder's current settings, and the
		// cursor is placed at its start.
		Cell cell = new Cell(this.builder.Document, this.builder.fczt());
		this.row.AppendChild(cell);
		Paragraph paragraph = new Paragraph(this.builder.Document, this.builder.fczr(), this.builder.fczq());
		cell.AppendChild(paragraph);
		this.builder.fczh(paragraph, 0);
		this.state = TableState.InCell;
		return cell;
	}

	internal void EndCell()
	{
		if (this.state != TableState.InCell)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076703375));
		}
		this.state = TableState.InRow;
		// The state moves back to InRow before fczw is called on the builder.
		this.builder.fczw();
	}

	internal TableState GetState()
	{
		return this.state;
	}
}
