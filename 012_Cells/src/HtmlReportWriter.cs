/*
 * Writes one worksheet of a workbook to a stream as text lines built from pooled strings. A header
 * carries the row and column counts, and then each row is written as a block whose gaps are filled
 * with empty-cell lines up to maxColumn. WriteReport switches the workbook into a temporary mode
 * for the export and keeps a token. RestoreState hands that token back at the end of WriteReport,
 * and Dispose and Close call it again; the null worksheet check makes those repeat calls do
 * nothing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
sealed class HtmlReportWriter : WriterBase, IDisposable
{
	[TrackedAttribute][DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Workbook workbook;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StreamWriter writer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HandleToken savedState;
	[TrackedAttribute][DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet2 worksheet;
	public HtmlReportWriter(Workbook workbook)
	{
		this.workbook = workbook;
	}
	public void WriteTo(System.IO.Stream stream)
	{
		this.WriteTo2(stream);
	}
	public void Dispose()
	{
		this.RestoreState();
		this.workbook = null;
		this.writer = null;
	}
	public void Close()
	{
		this.RestoreState();
		this.workbook = null;
		this.writer = null;
	}
	public void WriteTo2(System.IO.Stream stream)
	{
		// The encoding comes from the workbook settings. The StreamWriter is flushed but never
		// disposed, so the caller's stream stays open.
		this.writer = new System.IO.StreamWriter(stream, this.workbook.GetSettings().bsnv());
		this.WriteReport();
		this.writer.Flush();
	}
	internal void WriteReport()
	{
		Worksheet2 sheet = this.workbook.GetWorksheets()[this.workbook.GetWorksheets().bcwn()].opj();
		int maxRow = sheet.aihe();
		int maxColumn = sheet.aihk();
		this.worksheet = sheet;
		// This token must be taken before the mode changes below; RestoreState passes its bitwise
		// complement back to the workbook.
		this.savedState = sheet.workbook.onl.bdvw();
		if (!sheet.workbook.onl.bdvw((ModeKind4)2))
		{
			sheet.aies = new ScaledBinSeries(sheet, 16383);
			sheet.workbook.onl.bdvw(FlagHelper.Combine((LayoutFlags)0, (ModeKind4)2));
		}
		sheet.workbook.opc(FlagHelper.Combine((LayoutFlags)1048577, (ModeKind4)4));
		this.writer.WriteLine(StringPool.Lookup(-187696855));
		this.writer.WriteLine(StringPool.Lookup(-187696835));
		this.writer.WriteLine(StringPool.Lookup(-187696889));
		this.writer.WriteLine(StringPool.Lookup(-187696875));
		// Counts are written one-based, so a maxRow of 9 prints 10.
		this.writer.WriteLine(string.Concat(StringPool.Lookup(-187696869), (maxRow + 1).ToString()));
		this.writer.WriteLine(StringPool.Lookup(-187751711));
		this.writer.WriteLine(StringPool.Lookup(-187696670));
		this.writer.WriteLine(string.Concat(StringPool.Lookup(-187696869), (maxColumn + 1).ToString()));
		this.writer.WriteLine(StringPool.Lookup(-187751711));
		this.writer.WriteLine(StringPool.Lookup(-187696655));
		this.writer.WriteLine(StringPool.Lookup(-187696646));
		this.writer.WriteLine(StringPool.Lookup(-187751711));
		int previousRow = -1;
		for (int i = 0; i < sheet.aify().bigk(); i++)
		{
			Row row = sheet.aify().bigi(i);
			// GetCount supplies this row's position, and any positions skipped since the previous
			// row become padded spacer rows. A previous row of 2 and a current row of 5 produce
			// spacer rows 3 and 4.
			this.WriteSpacerRows(previousRow, row.GetCount(), maxColumn);
			previousRow = row.GetCount();
			this.writer.WriteLine(StringPool.Lookup(-187696692));
			int previousColumn = -1;
			System.Collections.IEnumerator cells = row.GetEnumerator();
			while (cells.MoveNext())
			{
				CellEditor cell = (CellEditor)cells.Current;
				// previousColumn starts at -1, so a first cell in column 3 is preceded by empty
				// cells for columns 0 to 2.
				this.WriteEmptyCells(previousColumn, cell.GetColumn());
				// Kinds 1 and 8 share output, as do kinds 2 and 4. Any other kind writes nothing
				// for the cell but still advances previousColumn.
				switch (cell.GetValueType())
				{
				case (CellKind3)16:
					this.writer.WriteLine(StringPool.Lookup(-187696835));
					this.writer.WriteLine(cell.GetBool() ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
					break;
				case (CellKind3)1:
				case (CellKind3)8:
					this.writer.WriteLine(StringPool.Lookup(-187696676));
					this.writer.WriteLine(string.Concat(StringPool.Lookup(-187751795), cell.GetRawText(), StringPool.Lookup(-187751795)));
					break;
				case (CellKind3)2:
				case (CellKind3)4:
					this.writer.WriteLine(string.Concat(StringPool.Lookup(-187696869), cell.GetRawText()));
					this.writer.WriteLine(StringPool.Lookup(-187696730));
					break;
				case (CellKind3)32:
					this.writer.WriteLine(StringPool.Lookup(-187696646));
					this.writer.WriteLine(StringPool.Lookup(-187696722));
					break;
				}
				previousColumn = cell.GetColumn();
			}
			// Using maxColumn + 1 as the end pads the row through its last column.
			this.WriteEmptyCells(previousColumn, maxColumn + 1);
		}
		this.writer.WriteLine(StringPool.Lookup(-187696718));
		this.writer.WriteLine(StringPool.Lookup(-187696761));
		this.RestoreState();
	}
	private void RestoreState()
	{
		if (this.worksheet == null)
		{
			return;
		}
		this.worksheet.workbook.opp((HandleToken)~(int)this.savedState);
		this.worksheet = null;
	}
	internal void WriteSpacerRows(int previousRow, int row, int maxColumn)
	{
		// Writes nothing when row is at most previousRow + 1.
		for (int index = previousRow + 1; index < row; index++)
		{
			this.writer.WriteLine(StringPool.Lookup(-187696692));
			this.WriteEmptyCells(-1, maxColumn + 1);
		}
	}
	internal void WriteEmptyCells(int previousColumn, int column)
	{
		for (int index = previousColumn + 1; index < column; index++)
		{
			this.writer.WriteLine(StringPool.Lookup(-187696676));
			this.writer.WriteLine(StringPool.Lookup(-187751711));
		}
	}
}
