/*
 * Turns the sheets of a loaded spreadsheet workbook into formatted text, one sheet name, one row
 * or one whole sheet at a time, by writing into a caller-supplied stream. Each WriteSheetCore
 * overload resolves the sheet, maps its cells into TableCell and TableRow objects and passes them
 * to a table formatter; that formatter is built from the current DocumentFormatter. The table
 * formatter and the last written sheet index persist between calls, so consecutive row writes on
 * one sheet extend the same table. When the restriction state produces a row message, the current
 * table is closed, the message is written and -1 is returned instead of a byte count.
 */
using Aspose.Cells;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Formatters.Plain;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
	/// <summary>
	/// Extracts the text from the Excel, CSV and OpenDocument Spreadsheet (ODS) documents.
	/// Text structure and content formatting are defined by the specified document formatter.
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")] 
	public sealed class CellsFormattedTextExtractor : CellsTextExtractorBase, IHighlightExtractor, IPageTextExtractor, ITextExtractorWithFormatter
	{
		private DocumentFormatter documentFormatter;
		/// <summary>
		/// Formats plain text items such as sheet names, cell contents and restriction messages; it
		/// is created lazily from DocumentFormatter by get_ElementsFormatter.
		/// </summary>
		private TextFormatter elementsFormatter;
		/// <summary>
		/// Holds the column widths for the sheet being written; it is cleared when the sheet
		/// changes, on Reset, or when the document formatter is replaced.
		/// </summary>
		private TableFormatter tableFormatter;
		/// <summary>
		/// Starts at 0, and a change of sheet index is what discards the current table formatter.
		/// </summary>
		private int previousSheetIndex;

		/// <summary>
		/// Gets or sets the document formatter.
		/// </summary>
		/// <value>
		/// The document formatter which defines how the document's text is formatted.
		/// </value>
		/// <remarks>
		/// The default formatter is <see cref="PlainDocumentFormatter"/>.
		/// </remarks>
		public DocumentFormatter DocumentFormatter 
		{
			get
			{
				if (this.documentFormatter == null)
				{
					this.documentFormatter = new PlainDocumentFormatter();
				}

				return this.documentFormatter;
			}
			set
			{
				// A null value falls back to the plain formatter, so the getter never returns
				// null.
				this.documentFormatter = value ?? new PlainDocumentFormatter();
				// The derived formatters and the cached workbook are dropped so that later output
				// is built from the new formatter.
				this.set_ElementsFormatter(null);
				this.set_TableFormatter(null);
				this.set_excelWorkbook(null);
				Reset();
			}
		}

		int IPageTextExtractor.PageCount
		{
			// Each sheet counts as one page.
			get { return SheetCount; }
		}

		private TableFormatter get_TableFormatter()
		{
			return this.tableFormatter;
		}

		private void set_TableFormatter(TableFormatter value)
		{
			this.tableFormatter = value;
		}

		private TextFormatter get_ElementsFormatter()
		{
			if (this.elementsFormatter == null)
			{
				// Created on first use so that it follows whatever DocumentFormatter is current at
				// that moment.
				this.elementsFormatter = this.DocumentFormatter.CreateTextFormatter();
			}

			return this.elementsFormatter;
		}

		private void set_ElementsFormatter(TextFormatter value)
		{
			this.elementsFormatter = value;
		}

		private int get_PreviousSheetIndex()
		{
			return this.previousSheetIndex;
		}

		private void set_PreviousSheetIndex(int value)
		{
			this.previousSheetIndex = value;
		}

		/// <summary>
		/// Extracts the document highlights based on the specified options.
		/// </summary>
		/// <param name="highlightOptions">The options for the highlights extraction.</param>
		/// <returns>
		/// A collection of strings if the highlights were obtained, otherwise <c>null</c>.
		/// </returns>
		/// <exception cref="System.ObjectDisposedException">
		/// <see cref="CellsFormattedTextExtractor"/> has been disposed and cannot be used anymore

		/// - or -

		/// No document has been loaded into <see cref="CellsFormattedTextExtractor"/>, call any of the <c>Load</c> methods of the class to load the required document.
		/// </exception>
		public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
		{
			// The start notification is sent before the workbook is fetched, so it is raised even
			// if fetching the workbook throws.
			this.NotifyExtractOperationStarted(NotificationMessage.StartHighlightExtractingMessage);
			var workbook = this.get_excelWorkbook();
			return ExtractHighlightsCore.ExtractHighlights(workbook, this.DocumentFormatter, highlightOptions);
		}

		/// <summary>
		/// Resets the current state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Without this, the next write on the same sheet index would reuse column widths
			// computed before the reset.
			this.set_TableFormatter(null);
		}

		string IPageTextExtractor.ExtractPage(int index)
		{
			return this.ExtractSheet(index);
		}

		internal override long WriteSheetCore(Stream text, int sheetIndex, bool writeCloseTable)
		{
			try
			{
				long prevStreamPos = text.Position;

				CellsSheetInfo sheet = this.GetSheetInfo(sheetIndex);

				TextWriter textWriter = new ExtractStreamWriter(text, true);
				try
				{
					// Only the worksheet name is written, as a single text item with empty part
					// options.
					textWriter.Write(this.get_ElementsFormatter().GetText(new TextItem(sheet.get_Worksheet().Name), DocumentPartOptions.Empty));
				}
				finally
				{
					textWriter.Dispose();
				}

				// Bytes added to the stream, measured from the position recorded before writing;
				// the writer is disposed first.
				return text.Position - prevStreamPos;
			}
			catch (CellsException ex)
			{
				// Library exceptions are rewrapped so callers only see GalnoRasParserException,
				// keeping the message and losing the inner exception.
				throw new GalnoRasParserException(ex.Message);
			}
		}

		internal override long WriteSheetCore(Stream text, int sheetIndex, int rowIndex, bool writeCloseTable, params string[] columns)
		{
			try
			{
				// A non-empty message from the restriction state for this row means the row must
				// not be written.
				string sheetHeader = ExtractionRestrictions.GetRowMessage(this.get_RestrictionState(), rowIndex);
				if (!String.IsNullOrEmpty(sheetHeader))
				{
					TextWriter messageWriter = new ExtractStreamWriter(text, true);
					try
					{
						messageWriter.Write(this.get_TableFormatter().CloseTable());
						messageWriter.Write(this.get_ElementsFormatter().GetText(new[] { sheetHeader }));
					}
					finally
					{
						messageWriter.Dispose();
					}

                    // -1 tells apart a stopped extraction from a byte count, which can never be
                    // negative.
                    long result = -1;
                    return result;
				}

				long prevStreamPos = text.Position;
				// A different sheet needs new column widths, so its table formatter is discarded
				// and rebuilt below.
				if (sheetIndex != this.get_PreviousSheetIndex())
				{
					this.set_PreviousSheetIndex(sheetIndex);
					this.set_TableFormatter(null);
				}

				CellsSheetInfo sheet = this.GetSheetInfo(sheetIndex);
				List<int> excludedColumnIndexes = GetExcludedColumnIndexes(columns, sheet);
				this.CreateTableFormatter(sheet, excludedColumnIndexes);

				TextWriter textWriter = new ExtractStreamWriter(text, true);
				try
				{
					Row row = sheet.get_Worksheet().Cells.Rows[rowIndex];
					// Row height is divided by 15 and rounded, for example a height of 30 gives 2.
					TableRow tableRow = new TableRow(row.Index, (int)Math.Round(row.Height / 15d));
					// Each cell goes through GetTableCell, which can replace it with the anchor of
					// a merged area or drop it.
					foreach (Cell cell in row)
					{
						TableCell tableCell = this.GetTableCell(sheet.get_Worksheet(), cell.Row, cell.Column, excludedColumnIndexes);
						AddTableCellToTableRow(tableRow, tableCell);
					}

					textWriter.Write(this.get_TableFormatter().GetText(tableRow, DocumentPartOptions.Empty));
					// ExtractRow asks for this only on the last row, so a sequence of row calls
					// builds one table.
					if (writeCloseTable)
					{
						textWriter.Write(this.get_TableFormatter().CloseTable());
					}
				}
				finally
				{
					textWriter.Dispose();
				}

				return text.Position - prevStreamPos;
			}
			catch (Aspose.Cells.CellsException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}
		}

		/// <summary>
		/// Writes every row from 0 to RowCount - 1 and then closes the table; a restriction message
		/// on any row ends the loop early with -1.
		/// </summary>
		internal override long WriteSheetCore(Stream text, int sheetIndex, params string[] columns)
		{
			try
			{
				CellsSheetInfo sheet = this.GetSheetInfo(sheetIndex);
				List<int> excludedColumnIndexes = GetExcludedColumnIndexes(columns, sheet);

				if (sheetIndex != this.get_PreviousSheetIndex())
				{
					this.set_PreviousSheetIndex(sheetIndex);
					this.set_TableFormatter(null);
				}

				this.CreateTableFormatter(sheet, excludedColumnIndexes);

				long prevStreamPos = text.Position;
				TextWriter textWriter = new ExtractStreamWriter(text, true);
				try
				{
					for (var rowIndex = 0; rowIndex < sheet.RowCount; rowIndex++)
					{
						string sheetHeader = ExtractionRestrictions.GetRowMessage(this.get_RestrictionState(), rowIndex);
						if (!String.IsNullOrEmpty(sheetHeader))
						{
							textWriter.Write(this.get_TableFormatter().CloseTable());
							textWriter.Write(this.get_ElementsFormatter().GetText(new[] { sheetHeader }));

							// The finally block still disposes the writer, so the message already
							// written stays in the stream.
							return -1;
						}

						Row row = sheet.get_Worksheet().Cells.Rows[rowIndex];
						TableRow tableRow = new TableRow(row.Index, (int)Math.Round(row.Height / 15d));
						foreach (Cell cell in row)
						{
							TableCell tableCell = this.GetTableCell(sheet.get_Worksheet(), cell.Row, cell.Column, excludedColumnIndexes);
							AddTableCellToTableRow(tableRow, tableCell);
						}

						textWriter.Write(this.get_TableFormatter().GetText(tableRow, DocumentPartOptions.Empty));
					}

					// The table is closed once, after the last row.
					textWriter.Write(this.get_TableFormatter().CloseTable());
				}
				finally
				{
					textWriter.Dispose();
				}

				return text.Position - prevStreamPos;
			}
			catch (Aspose.Cells.CellsException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}
		}

		/// <summary>
		/// Null cells are skipped. The first cell of a row is always added, and a later cell is
		/// added only if the comparer finds it differs from the last one added, so repeated results
		/// for one merged area collapse into one cell.
		/// </summary>
		private static void AddTableCellToTableRow(TableRow tableRow, TableCell tableCell)
		{
            bool shouldAdd;

            bool valid = tableCell != null;
			bool empty = tableRow.Count == 0;
			shouldAdd = empty;
			if (valid && !shouldAdd)
			{
                shouldAdd |= TableCellComparer.Instance.Compare(tableRow[tableRow.Count - 1], tableCell) != 0;
			}

			if (valid && shouldAdd)
			{
				tableRow.Add(tableCell);
			}
		}

		/// <summary>
		/// columns lists the column names to keep, and the result holds the indexes of all other
		/// columns; a null or empty list excludes nothing.
		/// </summary>
		private static List<int> GetExcludedColumnIndexes(string[] columns, CellsSheetInfo sheet)
		{
			if ((columns == null) || (columns.Length == 0))
			{
				return new List<int>();
			}

			List<int> excludedColumnIndexes = new List<int>();
			int columnCount = sheet.ColumnNames.Count;
			for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
			{
				if (Array.IndexOf(columns, sheet.ColumnNames[columnIndex]) == -1)
				{
					excludedColumnIndexes.Add(columnIndex);
				}
			}

			return excludedColumnIndexes;
		}

		/// <summary>
		/// Gets the next column index considering the excluded columns indexes.
		/// </summary>
		/// <param name="columnIndex">Index of the column.</param>
		/// <param name="excludedColumnIndexes">The excluded column indexes.</param>
		/// <returns>New column index.</returns>
		private static int GetExcludedColumnIndex(int columnIndex, List<int> excludedColumnIndexes)
		{
			if (excludedColumnIndexes == null)
			{
				return columnIndex;
			}
			if (excludedColumnIndexes.Contains(columnIndex))
			{
				return -1;
			}

			int newColumnIndex = columnIndex;
			for (int excludedColumnIndex = 0; excludedColumnIndex < excludedColumnIndexes.Count; excludedColumnIndex++)
			{
				if (columnIndex >= excludedColumnIndexes[excludedColumnIndex])
				{
					newColumnIndex--;
				}
			}

			return newColumnIndex;
		}

		/// <summary>
		/// Gets the next column index considering the excluded columns indexes.
		/// </summary>
		/// <param name="startColumnIndex">The column index start.</param>
		/// <param name="columnSpan">The column span.</param>
		/// <param name="excludedColumnIndexes">The excluded column indexes.</param>
		/// <returns>New column span.</returns>
		private static int GetExcludedColumnSpan(int startColumnIndex, int columnSpan, List<int> excludedColumnIndexes)
		{
			if (excludedColumnIndexes == null)
			{
				return startColumnIndex;
			}

			// Each excluded index inside the span removes one column: start 0, span 4 and
			// exclusions [1, 3] give a span of 2.
			int newColumnSpan = columnSpan;
			for (int excludedColumnsIndex = 0; excludedColumnsIndex < excludedColumnIndexes.Count; excludedColumnsIndex++)
			{
				if ((startColumnIndex <= excludedColumnIndexes[excludedColumnsIndex]) && (excludedColumnIndexes[excludedColumnsIndex] < (startColumnIndex + columnSpan)))
				{
					newColumnSpan--;
				}
			}

			return newColumnSpan;
		}

		/// <summary>
		/// Keeps the content when the remapped column index is 0 or more; for -1, meaning the
		/// anchor column is excluded, the text is emptied.
		/// </summary>
		private static string ToColumnName(string content, int rowIndex)
		{
			int rowSpan = rowIndex;
			if (rowSpan >= 0)
			{
				return content;
			}

			return String.Empty;
		}

		private void CreateTableFormatter(CellsSheetInfo sheet, List<int> excludedColumnIndexes)
		{
			// Widths are only computed when the formatter is created, once per sheet between
			// resets.
			if (this.get_TableFormatter() == null)
			{
				this.set_TableFormatter(this.DocumentFormatter.CreateTableFormatter());
				for (int columnIndex = 0; columnIndex < sheet.get_Worksheet().Cells.Columns.Count; columnIndex++)
				{
					int newColumnIndex = GetExcludedColumnIndex(columnIndex, excludedColumnIndexes);
					if (newColumnIndex > -1)
					{
						// Widths are stored under the remapped index, so kept columns get
						// consecutive slots and excluded columns are skipped.
						this.get_TableFormatter().ColumnWidthCollection[newColumnIndex] = (int)sheet.get_Worksheet().Cells.Columns[columnIndex].Width;
					}
				}
			}
		}

		private TableCell GetTableCell(Worksheet worksheet, int rowIndex, int columnIndex, List<int> excludedColumnIndexes)
		{
			// Defaults describe an unmerged 1x1 cell with its own column width.
			int startRowIndex = rowIndex;
			int startColumnIndex = columnIndex;
			int rowSpan = 1;
			int columnSpan = 1;
			int cellWidth = (int)worksheet.Cells.Columns[columnIndex].Width;
			// Every merged area is checked. If the cell falls inside one, the cell is replaced by
			// the area's top-left anchor with the area's spans and the summed widths of its
			// columns. For example, rows 2 to 3 and columns 1 to 3 with widths 10, 20 and 30 give
			// a row span of 2, a column span of 3 and a width of 60.
			foreach (CellArea cellArea in worksheet.Cells.MergedCells)
			{
				bool isValidRow = (cellArea.StartRow <= rowIndex) && (rowIndex <= cellArea.EndRow);
				bool isValidColumn = (cellArea.StartColumn <= columnIndex) && (columnIndex <= cellArea.EndColumn);
				if (isValidRow && isValidColumn)
				{
					startRowIndex = cellArea.StartRow;
					startColumnIndex = cellArea.StartColumn;
					rowSpan = cellArea.EndRow - cellArea.StartRow + 1;
					columnSpan = cellArea.EndColumn - cellArea.StartColumn + 1;
					cellWidth = 0;
					for (int colIndex = cellArea.StartColumn; colIndex <= cellArea.EndColumn; colIndex++)
					{
						cellWidth += (int)worksheet.Cells.Columns[colIndex].Width;
					}
				}
			}

			Cell cell = worksheet.Cells[startRowIndex, startColumnIndex];
			// An empty cell yields an empty string; other values are converted using the current
			// culture and formatted to the cell's width.
			string cellContent = (cell.Value == null) ?
				String.Empty :
				this.get_ElementsFormatter().GetText(new TextItem(Convert.ToString(cell.Value, CultureInfo.CurrentCulture)), new DocumentPartOptions(cellWidth));
			int newColumnIndex = GetExcludedColumnIndex(startColumnIndex, excludedColumnIndexes);
			int newColumnSpan = GetExcludedColumnSpan(startColumnIndex, columnSpan, excludedColumnIndexes);

			// A span that shrinks below 1 means every column of the cell is excluded, so null is
			// returned and the row skips it. A -1 column index is clamped to 0.
			return newColumnSpan < 1 ?
				null :
				new TableCell(startRowIndex, Math.Max(0, newColumnIndex), ToColumnName(cellContent, newColumnIndex), TableCellBorders.Empty, rowSpan, newColumnSpan);
		}
	}
}
