/*
 * Wraps one worksheet of the extractor's workbook and caches its name, row count and column names
 * when constructed. Its public extraction methods render into a memory stream through the
 * extractor's internal sheet methods and return the stream as a string. Any failure is first
 * reported through the extractor's notifications and then rethrown. Because row and sheet
 * rendering share the extractor's cached table state, rows meant to form one table should be
 * extracted in order, ending with the last row.
 */
using System;
using System.Collections.ObjectModel;
using Aspose.Cells;
using System.IO;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Contains information about a spreadsheet.
    /// </summary>
    public sealed class CellsSheetInfo
    {
        readonly CellsTextExtractorBase extractor;
        readonly Worksheet worksheet;
        readonly ReadOnlyCollection<string> columnNames;
        readonly int sheetIndex, rowCount;
        readonly string name;

        internal CellsSheetInfo(CellsTextExtractorBase extractor, int sheetIndex)
        {
            if (extractor == null)
            {
                throw new ArgumentNullException(Messages.GetMessage("ExtractorIsNull"));
            }

            // The index is checked before the workbook is touched, so an invalid index fails with
            // the parser's exception rather than a spreadsheet error.
            if (!ImagesUtil.IsSheetIndexValid(extractor.WorkbookPassword, sheetIndex))
            {
                throw new GalnoRasParserException(Messages.GetMessage("SheetIndexIsNotValid"));
            }
            this.extractor = extractor;
            this.sheetIndex = sheetIndex;
            try
            {
                this.worksheet = extractor.GetWorkbook().GetWorksheet(sheetIndex);
                name = worksheet.Name;
                // MaxDataRow is the index of the last row holding data, so adding one gives a
                // count of rows from 0.
                rowCount = worksheet.Cells.MaxDataRow + 1;
                // One name is kept per column up to the last column holding data, each taken from
                // that column's cell in row 0.
                var tokens = new string[worksheet.Cells.MaxDataColumn + 1];
                for (int i = 0; i < tokens.Length; i++)
                {
                    tokens[i] = worksheet.Cells[0, i].Name;
                }
                columnNames = new ReadOnlyCollection<string>(tokens);
            }
            catch (CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Gets spreadsheet column names.
        /// </summary>
        public ReadOnlyCollection<string> ColumnNames
        {
            get { return columnNames; }
        }

        /// <summary>
        /// Gets a zero based index of a spreadsheet.
        /// </summary>
        public int Index
        {
            get { return sheetIndex; }
        }

        /// <summary>
        /// Gets a spreadsheet name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets number of rows in a spreadsheet.
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
        }

        internal Worksheet GetWorksheet()
        {
            return worksheet;
        }

        /// <summary>
        /// Extracts spreadsheet header.
        /// </summary>
        public string ExtractSheetHeader()
        {
            try
            {
                using (Stream strm = new MemoryStream())
                {
                    // The header is written into a fresh stream that is discarded after reading,
                    // so nothing is shared between calls except the extractor's cached formatters.
                    extractor.ExtractSheetHeader(strm, sheetIndex, false);
                    return GetStreamText(strm);
                }
            }
            catch (Exception ex)
            {
                extractor.NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        /// <summary>
        /// Extracts spreadsheet
        /// </summary>
        /// <param name="columns">This param can be used to select/ignore columns from result</param>
        /// <returns>Spreadsheet text</returns>
        public string ExtractSheet(params string[] columns)
        {
            try
            {
                using (Stream strm = new MemoryStream())
                {
                    // Header and body go into the same stream, so the returned text is the sheet
                    // name followed by the table.
                    extractor.ExtractSheetHeader(strm, sheetIndex, false);
                    extractor.ExtractSheet(strm, sheetIndex, columns);
                    return GetStreamText(strm);
                }
            }
            catch (Exception ex)
            {
                extractor.NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        /// <summary>
        /// Extracts spreadsheet row
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        /// <param name="columns">This param can be used to select/ignore columns from result</param>
        /// <returns>Spreadsheet row text</returns>
        public string ExtractRow(int rowIndex, params string[] columns)
        {
            try
            {
                using (Stream strm = new MemoryStream())
                {
                    // Passing the last-row flag makes the extractor close the table after this
                    // row; the guard keeps an empty sheet from ever treating a row as last.
                    bool isLastRow = RowCount > 0 && rowIndex == RowCount - 1;
                    extractor.ExtractSheetRow(strm, sheetIndex, rowIndex, isLastRow, columns);
                    return GetStreamText(strm);
                }
            }
            catch (Exception ex)
            {
                extractor.NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        /// <summary>
        /// Rewinds before reading because writers leave the position at the end; an empty or null
        /// stream yields null, not an empty string.
        /// </summary>
        static string GetStreamText(Stream strm)
        {
            if (strm != null && strm.Length > 0)
            {
                strm.Position = 0;
                using (StreamReader rdr = new StreamReader(strm))
                {
                    return rdr.ReadToEnd();
                }
            }
            return null;
        }
    }
}
