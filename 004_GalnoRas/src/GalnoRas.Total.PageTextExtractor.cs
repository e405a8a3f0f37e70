/*
 * Turns a spreadsheet into plain text, one block per worksheet, and lets callers read either the
 * whole text or one sheet as a page. The constructor runs the loader with a CellTextWriter
 * callback. That callback writes each sheet name, a new line per row and space-separated cell
 * values into a memory buffer, and records byte offsets in the owner's pageOffsets list as sheets
 * start. Pages are then served as slices of the resulting byte array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Options;

internal sealed partial class PageTextExtractor
{
	public PageTextExtractor(Stream document, FileType fileType, LoadOptions loadOptions)
	{
		if (document == null)
		{
			throw new ArgumentNullException("document");
		}
		this.pageOffsets = new List<int>();
		byte[] data;
		try
		{
			data = this.ReadText(document, fileType, loadOptions, false);
		}
		catch (NullReferenceException)
		{
			this.pageOffsets.Clear();
			data = this.ReadText(document, fileType, loadOptions, true);
		}
		this.textData = data;
	}

	public int PageCount()
	{
		// Every sheet adds a start offset, and every sheet after the first also adds an end offset
		// for the sheet before it, so n sheets give 2n - 1 entries. For example, 3 sheets give 5
		// entries and (5 + 1) / 2 = 3 pages.
		return (this.pageOffsets.Count + 1) / 2;
	}

	public TextReader OpenPage(int? pageIndex)
	{
		// No offsets means no sheet was seen, and null is returned instead of a reader.
		if (this.pageOffsets.Count == 0)
		{
			return null;
		}
		if (pageIndex != null && (pageIndex.GetValueOrDefault() < 0 || pageIndex.GetValueOrDefault() >= this.PageCount()))
		{
			throw new ArgumentOutOfRangeException("pageIndex");
		}
		if (pageIndex != null)
		{
			// Even entries are page starts and the next odd entry is that page's end. The last
			// page has no end entry and runs to the end of the data. With offsets [0, 40, 42],
			// page 1 starts at byte 42 and spans textData.Length - 42 bytes.
			int begin = pageIndex.GetValueOrDefault() * 2;
			int num = this.pageOffsets[begin];
			int num2 = ((begin + 1 == this.pageOffsets.Count) ? this.textData.Length : this.pageOffsets[begin + 1]) - num;
			return new StreamReader(new MemoryStream(this.textData, num, num2));
		}
		// A null index returns the text of every sheet together.
		return new StreamReader(new MemoryStream(this.textData));
	}

	private byte[] ReadText(Stream document, FileType fileType, LoadOptions loadOptions, bool resultContainsTextForEachPage)
	{
		byte[] result;
		// The writer is disposed only after GetBytes has taken the buffer's contents.
		using (PageTextExtractor.CellTextWriter writer = new PageTextExtractor.CellTextWriter(this, resultContainsTextForEachPage))
		{
			SpreadsheetLoader.Load(writer, document, fileType, loadOptions);
			result = writer.GetBytes();
		}
		return result;
	}

	private readonly List<int> pageOffsets;

	private readonly byte[] textData;

	private sealed partial class CellTextWriter : Aspose.Cells.LightCellsDataHandler, IDisposable
	{
		public CellTextWriter(PageTextExtractor reader, bool resultContainsTextForEachPage)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("owner");
			}
			this.owner = reader;
			this.resultContainsTextForEachPage = resultContainsTextForEachPage;
			this.isFirstSheet = true;
			this.isFirstCell = true;
			this.buffer = new MemoryStream();
			this.writer = new StreamWriter(this.buffer);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			this.Cleanup(false);
		}

		public bool ProcessCell(Aspose.Cells.Cell cell)
		{
			this.writer.Write(cell.Value);
			return this.resultContainsTextForEachPage;
		}

		public bool ProcessRow(Aspose.Cells.Row row)
		{
			return true;
		}

		public bool StartCell(int sheetIndex)
		{
			// A space goes before every cell except the first of a row; StartRow resets the flag
			// and starts a new line.
			if (!this.isFirstCell)
			{
				this.writer.Write(" ");
			}
			this.isFirstCell = false;
			return true;
		}

		public bool StartRow(int sheetIndex)
		{
			this.isFirstCell = true;
			this.writer.WriteLine();
			return true;
		}

		public bool StartSheet(Aspose.Cells.Worksheet sheet)
		{
			// Flushing before each recorded offset pushes pending text into the buffer first, so
			// the offset comes after everything written so far. The previous sheet's end offset is
			// taken before the two blank separator lines, so those lines fall outside both pages.
			this.writer.Flush();
			if (!this.isFirstSheet)
			{
				this.AddPageOffset();
				this.writer.WriteLine();
				this.writer.WriteLine();
			}
			this.isFirstSheet = false;
			this.writer.Flush();
			this.AddPageOffset();
			this.writer.Write(sheet.Name);
			return true;
		}

		private readonly bool resultContainsTextForEachPage;

		private readonly PageTextExtractor owner;

		private readonly MemoryStream buffer;

		private TextWriter writer;

		private bool isFirstSheet;

		private bool isFirstCell;
	}
}
