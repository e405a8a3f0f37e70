using Aspose.Cells;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
	/// <summary>
	/// Represents sheet info.
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")] 
	public sealed class CellsSheetInfo
	{
		private readonly CellsTextExtractorBase extractorBase;
		private readonly Worksheet worksheet;
		private readonly ReadOnlyCollection<string> columnNames;
		private readonly int index;
		private readonly string name;
		private readonly int rowCount;

		/// <summary>
		/// Reads the sheet once when constructed: rows and columns are counted up to the last cell
		/// holding data, and column names come from row 0. Later workbook changes are not
		/// reflected.
		/// </summary>
		internal CellsSheetInfo(CellsTextExtractorBase extractorBase, int sheetIndex)
		{
			if (extractorBase == null)
			{
				throw new ArgumentNullException("extractorBase");
			}
			// A sheet the restriction state does not allow is rejected here, before the workbook
			// is touched.
			if (!ExtractionRestrictions.CheckSheet(extractorBase.get_RestrictionState(), sheetIndex))
			{
				throw new GalnoRasParserException("No valid spreadsheet found in the stream");
			}

			this.extractorBase = extractorBase;
            this.index = sheetIndex;
			try
			{
                this.worksheet = extractorBase.get_excelWorkbook().Worksheets[sheetIndex];
				this.name = worksheet.Name;
				// MaxDataRow is zero-based and is -1 for a sheet with no data, so RowCount is 0 in
				// that case.
				this.rowCount = worksheet.Cells.MaxDataRow + 1;

				string[] columnNames = new string[worksheet.Cells.MaxDataColumn + 1];
				for (int columnIndex = 0; columnIndex < columnNames.Length; columnIndex++)
				{
					// Cell names are A1-style references of row 0 (for example "A1", "B1"), so
					// column filters have to use those names.
					columnNames[columnIndex] = worksheet.Cells[0, columnIndex].Name;
				}

				this.columnNames = new ReadOnlyCollection<string>(columnNames);
			}
			catch (CellsException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}
		}

		/// <summary>
		/// Gets the column names.
		/// </summary>
		/// <value>
		/// The column names.
		/// </value>
		public ReadOnlyCollection<string> ColumnNames 
		{ 
			get { return this.columnNames; } 
		}

		/// <summary>
		/// Gets the index.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public int Index 
		{ 
			get { return this.index; } 
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name 
		{ 
			get { return this.name; } 
		}

		/// <summary>
		/// Gets the number of rows in this sheet.
		/// </summary>
		/// <value>
		/// The number of rows.
		/// </value>
		public int RowCount 
		{ 
			get 
			{ return rowCount; } 
		}

		internal Worksheet get_Worksheet()
		{
			return this.worksheet;
		}

		#region Extraction methods
		
		/// <summary>
		/// Extracts the sheet header.
		/// </summary>
		/// <returns>
		/// The text on success. Otherwise returns <c>null</c>.
		/// </returns>
		public string ExtractSheetHeader()
		{
			try
			{
				using (Stream text = new MemoryStream())
				{
					// writeCloseTable is false, so no table state is closed here.
					extractorBase.WriteSheetCore(text, Index, false);
					return GetContent(text);
				}
			}
			catch (Exception ex)
			{
				extractorBase.NotifyExtractOperationFailed(NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
			}
		}

        /// <summary>
        /// Extracts this spreadsheet.
        /// </summary>
        /// <param name="columns">The spreadsheet columns to extract. All columns are extracted if no parameter is passed.</param>
        /// <returns>
        /// The text on success. Otherwise returns <c>null</c>.
        /// </returns>
        /// <exception cref="System.ObjectDisposedException">
        /// The text document owning this spreadsheet has been disposed and cannot be used anymore.
        /// 
        /// - or -
        /// 
        /// No document has been loaded into the owning <see cref="CellsFormattedTextExtractor"/>, call any of the <c>Load</c> methods of its class to load the required document.
        /// </exception>
        public string ExtractSheet(params string[] columns)
		{
			try
			{
				using (Stream text = new MemoryStream())
				{
					// The sheet name is written first, then the whole table with its closing, into
					// the same stream.
					extractorBase.WriteSheetCore(text, Index, false);
					extractorBase.WriteSheetCore(text, Index, columns);
					return GetContent(text);
				}
			}
			catch (Exception ex)
			{
				extractorBase.NotifyExtractOperationFailed(NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
			}
		}

        /// <summary>
        /// Extracts the row.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columns">The row columns to extract. All columns are extracted if no parameter is passed.</param>
        /// <returns>
        /// The text on success. Otherwise returns <c>null</c>.
        /// </returns>
        /// <exception cref="System.ObjectDisposedException">
        /// The text document owning this spreadsheet has been disposed and cannot be used anymore.
        /// 
        /// - or -
        /// 
        /// No document has been loaded into the owning <see cref="CellsFormattedTextExtractor"/>, call any of the <c>Load</c> methods of its class to load the required document.
        /// </exception>
        public string ExtractRow(int rowIndex, params string[] columns)
		{
			try
			{
				using (Stream text = new MemoryStream())
				{
					// The table is closed only on the last data row, so extracting rows in order
					// forms one table. An empty sheet never closes it.
					bool writeCloseTable = (RowCount > 0) && (rowIndex == RowCount - 1);

					extractorBase.WriteSheetCore(text, Index, rowIndex, writeCloseTable, columns);

					return GetContent(text);
				}
			}
			catch (Exception ex)
			{
				extractorBase.NotifyExtractOperationFailed(NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
			}
		}

		#endregion

		private static string GetContent(Stream stream)
		{
			// An empty stream returns null rather than an empty string, for example a row or sheet
			// that produced no text.
			if ((stream != null) && (stream.Length > 0))
			{
				stream.Position = 0;
				// Disposing the reader also disposes the memory stream, which the outer using
				// statement then disposes again harmlessly.
				using (StreamReader streamReader = new StreamReader(stream))
				{
					return streamReader.ReadToEnd();
				}
			}

			return null;
		}
	}
}
