/*
 * Turns an Aspose.Cells workbook into a pull-style stream of XmlTag nodes: one document element
 * holding one section per worksheet, each with the sheet's text shapes and then a table of rows
 * and cells whose text is split into runs. Read hands out nodes from a queue and refills it only
 * when it is empty, one sheet header or one row at a time. It does this by advancing the sheet
 * enumerator and then a separate row enumerator for each sheet. The helper methods look up the
 * current sheet through the sheet enumerator, so they are valid only while a sheet is being read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Aspose.Cells;
using GalnoRas.Parser.Data;

internal sealed class WorkbookNodeEnumerator : IChangeSession, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Queue<XmlTag> nodes = new Queue<XmlTag>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IntRangeEnumerator sheets;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntRangeEnumerator rows;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Workbook workbook;

	public WorkbookNodeEnumerator(Workbook workbook)
	{
		if (workbook == null)
		{
			throw new ArgumentNullException("workbook");
		}
		this.workbook = workbook;
		// Sheet indexes run from 0 to the last worksheet inclusive, so GetEnd marks the sheet
		// after which the document end tag is queued.
		this.sheets = new IntRangeEnumerator(0, workbook.Worksheets.Count - 1);
		this.rows = null;
	}

	public int Version()
	{
		return 1;
	}

	public void Dispose()
	{
		this.Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	public XmlTag Read()
	{
		// Each recursive call either returns a queued node or changes state: it opens a new sheet,
		// queues a row, or drops a finished row cursor. Recursion therefore stops once something
		// is queued or the sheets run out.
		if (this.nodes.Count > 0)
		{
			return this.nodes.Dequeue();
		}
		if (this.rows == null)
		{
			if (!this.sheets.MoveNext())
			{
				return null;
			}
			this.BeginSheet();
			this.PrepareRows();
			return this.Read();
		}
		if (this.rows.MoveNext())
		{
			this.EnqueueRow();
		}
		else
		{
			// Clearing the cursor makes the next pass open the next sheet; EnqueueRow has already
			// closed the table and section on the last row.
			this.rows = null;
		}
		return this.Read();
	}

	private void PrepareRows()
	{
		int maxDataRow = this.workbook.Worksheets[this.sheets.Current.Value].Cells.MaxDataRow;
		// MaxDataRow is -1 for a sheet without data; such a sheet yields only its section, shapes,
		// table start and the two closing tags.
		if (maxDataRow > -1)
		{
			this.rows = new IntRangeEnumerator(0, maxDataRow);
			return;
		}
		this.CloseTable();
		// An empty last sheet never reaches EnqueueRow, so the document end tag has to be queued
		// here.
		if (this.sheets.GetEnd() == this.sheets.Current)
		{
			this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "document"));
		}
	}

	public void Reset()
	{
		this.sheets.Reset();
		this.rows = null;
		this.nodes.Clear();
	}

	private void Dispose(bool disposing)
	{
		if (disposing && this.workbook != null)
		{
			this.workbook = null;
		}
	}

	private void BeginSheet()
	{
		// The document start tag is queued only once, ahead of the first sheet's section.
		if (this.sheets.Current.Value == this.sheets.GetStart())
		{
			this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "document"));
		}
		string name = this.workbook.Worksheets[this.sheets.Current.Value].Name;
		IList<MetadataItem> metadata = null;
		metadata = MetadataHelpers.AddMetadataItem(metadata, "name", name);
		this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "section", null, metadata));
		this.EnqueueShapes();
		this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "table"));
	}

	private void EnqueueShapes()
	{
		foreach (Aspose.Cells.Drawing.Shape item in this.workbook.Worksheets[this.sheets.Current.Value].Shapes)
		{
			string text = item.Text;
			// Shapes with no text are skipped completely, so no empty shape element is produced.
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "shape"));
			Hyperlink hyperlink = item.Hyperlink;
			if (hyperlink != null)
			{
				this.nodes.Enqueue(new XmlTag(NodeKind.Element, "hyperlink", new MetadataItem[] { new MetadataItem("url", hyperlink.Address) }));
			}
			this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "p"));
			foreach (FontSetting character in item.GetCharacters())
			{
				// The start index and length of each formatting run pick out its slice of the
				// shape's text.
				this.EnqueueRuns(character.Font, text.Substring(character.StartIndex, character.Length));
			}
			this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "p"));
			this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "shape"));
		}
	}

	private void EnqueueRow()
	{
		if (this.rows == null || !this.rows.Current.HasValue)
		{
			throw new InvalidOperationException();
		}
		this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "tr"));
		RowCollection sheetRows = this.workbook.Worksheets[this.sheets.Current.Value].Cells.Rows;
		int rowIndex = this.rows.Current.Value;
		Row row = sheetRows[rowIndex];
		foreach (Cell item in row)
		{
			this.EnqueueCell(item);
		}
		this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "tr"));
		// Closing tags are queued right after the last row; with two sheets of three rows each,
		// only row 2 of the second sheet also closes the document.
		bool isLastRow = this.rows.Current.Value == this.rows.GetEnd();
		bool isLastSheet = this.sheets.Current.Value == this.sheets.GetEnd();
		if (isLastRow)
		{
			this.CloseTable();
		}
		if (isLastRow && isLastSheet)
		{
			this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "document"));
		}
	}

	private void CloseTable()
	{
		this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "table"));
		this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "section"));
	}

	private void EnqueueCell(Cell cell)
	{
		string stringValue = cell.StringValue;
		// Empty cells produce nothing, so a row can have fewer td nodes than columns; the rowIndex
		// and columnIndex metadata let consumers place the cells.
		if (string.IsNullOrEmpty(stringValue))
		{
			return;
		}
		Aspose.Cells.Range mergedRange = cell.GetMergedRange();
		// When no merged range is returned, both spans are 1; a cell in a merged area two rows
		// high and three columns wide reports rowSpan 2 and columnSpan 3.
		int rowSpan = (mergedRange?.RowCount ?? 1);
		int columnSpan = (mergedRange?.ColumnCount ?? 1);
		IList<MetadataItem> metadata = null;
		metadata = MetadataHelpers.AddMetadataItem(metadata, "rowIndex", cell.Row);
		metadata = MetadataHelpers.AddMetadataItem(metadata, "columnIndex", cell.Column);
		metadata = MetadataHelpers.AddMetadataItem(metadata, "rowSpan", rowSpan);
		metadata = MetadataHelpers.AddMetadataItem(metadata, "columnSpan", columnSpan);
		this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "td", null, metadata));
		Hyperlink hyperlink = this.FindHyperlink(cell.Row, cell.Column);
		if (hyperlink != null)
		{
			this.nodes.Enqueue(new XmlTag(NodeKind.Element, "hyperlink", new MetadataItem[] { new MetadataItem("url", hyperlink.Address) }));
		}
		this.nodes.Enqueue(new XmlTag(NodeKind.StartElement, "p"));
		if (cell.GetCharacters() == null)
		{
			// A cell without rich-text runs takes its whole value in the font of its display
			// style.
			this.EnqueueRuns(cell.GetDisplayStyle().Font, stringValue);
		}
		else
		{
			foreach (FontSetting character in cell.GetCharacters())
			{
				this.EnqueueRuns(character.Font, stringValue.Substring(character.StartIndex, character.Length));
			}
		}
		this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "p"));
		this.nodes.Enqueue(new XmlTag(NodeKind.EndElement, "td"));
	}

	private Hyperlink FindHyperlink(int row, int column)
	{
		// Scans every hyperlink for each cell; the first one whose area contains the cell is used.
		foreach (Hyperlink item in this.workbook.Worksheets[this.sheets.Current.Value].Hyperlinks)
		{
			if (row >= item.Area.StartRow && row <= item.Area.EndRow && column >= item.Area.StartColumn && column <= item.Area.EndColumn)
			{
				return item;
			}
		}
		return null;
	}

	private void EnqueueRuns(Font font, string text)
	{
		// All runs from one call share this metadata list, which carries the same italic and bold
		// flags.
		IList<MetadataItem> metadata = null;
		metadata = MetadataHelpers.AddMetadataItem(metadata, "isItalic", font.IsItalic);
		metadata = MetadataHelpers.AddMetadataItem(metadata, "isBold", font.IsBold);
		// Each line break becomes a br between pieces, and empty pieces get no run; for example,
		// "a\n\nb" gives run a, br, br, run b.
		string[] array = text.Split('\n');
		for (int num = 0; num < array.Length; num++)
		{
			if (!string.IsNullOrEmpty(array[num]))
			{
				this.nodes.Enqueue(new XmlTag(NodeKind.Element, "run", array[num], metadata));
			}
			if (num + 1 < array.Length)
			{
				this.nodes.Enqueue(new XmlTag(NodeKind.Element, "br"));
			}
		}
	}
}
