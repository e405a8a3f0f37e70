using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using GalnoRas.Parser.Extractors.Interface;
using GalnoRas.Parser.Helpers;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Extracts text from Excel spreadsheet files.
    /// Supported formats: XLS, XLSX, XLSB, XLSM, XML, SpreadsheetML, FODS, ODS and OTS.
    /// </summary>
    public abstract class CellsTextExtractorBase : TextExtractor
    {
        /// <summary>
        /// Sheet infos are cached by index and built on first request.
        /// </summary>
        private readonly Dictionary<int, CellsSheetInfo> m_sheets;

        private TextReader m_csvLoadStream;

        /// <summary>
        /// Null means the sheets have not been counted yet; the getter counts them on first use.
        /// </summary>
        private int? m_sheetCount;

        private CellsSheetIterator m_sheetIterator;

        private CellsDocumentLoader m_documentLoader;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsTextExtractorBase"/> class.
        /// </summary>
        /// <param name="stream">Stream containing a document to extract text from.</param>
        /// <param name="loadOptions">Additional options to extract data. Can be null.</param>
        protected CellsTextExtractorBase(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            m_sheets = new Dictionary<int, CellsSheetInfo>();
            m_sheetCount = null;
            // The loader is created now but reads the stream only when first used.
            this.m_documentLoader = new CellsDocumentLoader(stream, loadOptions, this);
        }

        /// <summary>
        /// Gets number of sheets;
        /// </summary>
        public virtual int SheetCount
        {
            get
            {
                if (!m_sheetCount.HasValue)
                {
                    // count sheets now
                    CountSheets();
                }

                // This throws if the loader cannot read the document, because CountSheets then
                // leaves the count unset.
                return m_sheetCount.Value;
            }
            protected set
            {
                this.m_sheetCount = value;
            }
        }

        internal abstract long ExtractDocumentHeader(Stream destination, int sheetIndex, bool commaRequired);

        internal abstract long ExtractDocumentRow(Stream destination, int sheetIndex, int rowIndex, bool commaRequired, params string[] columnNames);

        internal abstract long ExtractDocumentCells(Stream destination, int sheetIndex, params string[] columnNames);

        /// <summary>
        /// Gets the document loader.
        /// </summary>
        /// <returns>The document loader.</returns>
        internal CellsDocumentLoader GetDocumentLoader()
        {
            return m_documentLoader;
        }

        /// <summary>
        /// Sets the document loader.
        /// </summary>
        /// <param name="loader">The document loader.</param>
        private void SetDocumentLoader(CellsDocumentLoader loader)
        {
            // Replacing the loader disposes the old one; passing null during Dispose releases it.
            if (m_documentLoader != null)
                m_documentLoader.Dispose();
            m_documentLoader = loader;
        }

        /// <summary>
        /// Gets the CSV load reader.
        /// </summary>
        /// <returns>The CSV load reader.</returns>
        internal TextReader GetTextReader()
        {
            if (m_csvLoadStream == null)
            {
                // This may still return null when the sheet iterator is finished or the current
                // row produced no output.
                m_csvLoadStream = CreateCsvLoadStream();
            }

            return m_csvLoadStream;
        }

        /// <summary>
        /// Sets the CSV load reader.
        /// </summary>
        /// <param name="reader">The CSV load reader.</param>
        internal void SetTextReader(TextReader reader)
        {
            // Setting a new reader always disposes the old one; null simply clears it.
            if (m_csvLoadStream != null)
            {
                m_csvLoadStream.Dispose();
            }
            m_csvLoadStream = reader;
        }

        /// <summary>
        /// Determines whether CSV load reader is not set.
        /// </summary>
        /// <returns><c>true</c> if CSV load reader is not set; otherwise, <c>false</c> .</returns>
        internal bool IsTextReaderUnset()
        {
            return m_csvLoadStream == null;
        }

        /// <summary>
        /// Gets the sheet iterator.
        /// </summary>
        /// <returns>The sheet iterator.</returns>
        private CellsSheetIterator GetSheetIterator()
        {
            // The iterator is created together with the sheet count; it stays null when the loader
            // cannot read the document.
            if (this.m_sheetIterator == null)
            {
                // count sheets now
                CountSheets();
            }

            return m_sheetIterator;
        }

        /// <summary>
        /// Sets the sheet iterator.
        /// </summary>
        /// <param name="iterator">The sheet iterator.</param>
        private void SetSheetIterator(CellsSheetIterator iterator)
        {
            this.m_sheetIterator = iterator;
        }

        /// <summary>
        /// Extract plain text from the specified sheet.
        /// </summary>
        /// <param name="sheetIndex">Sheet index.</param>
        /// <returns>Extracted text.</returns>
        public virtual string ExtractSheet(int sheetIndex)
        {
            try
            {
                var sheet = this.GetSheetInfo(sheetIndex);
                return sheet.ExtractSheet();
            }
            // notify developers
            catch (Exception ex)
            {
                NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        /// <summary>
        /// Gets the sheet info.
        /// </summary>
        /// <param name="sheetIndex">Index of the sheet.</param>
        /// <returns>Sheet info.</returns>
        public CellsSheetInfo GetSheetInfo(int sheetIndex)
        {
            // count sheets now
            if (this.m_sheetIterator == null)
            {
                CountSheets();
            }

            // create sheet info
            if (!this.m_sheets.ContainsKey(sheetIndex))
            {
                // Sheet indexes are not range checked here, so any index gets an entry.
                this.m_sheets[sheetIndex] = new CellsSheetInfo(this, sheetIndex);
            }

            return this.m_sheets[sheetIndex];
        }

        /// <summary>
        /// Resets the extractor object.
        /// </summary>
        /// <remarks>All internal members are being reset to their default state.</remarks>
        public override void Reset()
        {
            base.Reset();

            if (this.m_sheetIterator != null)
            {
                // Rewinds the existing iterator instead of recounting the sheets.
                this.GetSheetIterator().Reset();
            }
            SetTextReader(null);
        }

        /// <summary>
        /// Count excel sheets.
        /// </summary>
        internal virtual void InitializeSheets()
        {
            this.CountSheets();
        }

        /// <summary>
        /// Loads next sheet of type CSV.
        /// </summary>
        /// <returns>Indicating end of sheets.</returns>
        internal virtual bool MoveToNextSheet()
        {
            // switch to next sheet
            SetTextReader(null);

            // The old reader is cleared first, so the next GetTextReader builds one for the new
            // position.
            return this.GetSheetIterator().MoveNext();
        }

        /// <summary>
        /// Creates load stream for CSV.
        /// </summary>
        /// <returns>Created load stream.</returns>
        internal virtual TextReader CreateCsvLoadStream()
        {
            try
            {
                if (this.GetSheetIterator() == null)
                {
                    throw new GalnoRasParserException("The document cannot be read.");
                }

                if (!this.GetSheetIterator().IsCompleted())
                {
                    Stream csvstream = new MemoryStream();
                    // The header is written only at row 0, so each sheet name appears once, before
                    // its first row.
                    if (this.GetSheetIterator().GetRowIndex() == 0)
                    {
                        ExtractDocumentHeader(csvstream, this.GetSheetIterator().GetSheetIndex(), this.GetSheetIterator().GetSheetIndex() > 0);
                    }

                    ExtractDocumentRow(csvstream, this.GetSheetIterator().GetSheetIndex(), this.GetSheetIterator().GetRowIndex(), this.GetSheetIterator().IsCommaRequired());
                    csvstream.Position = 0;
                    if (csvstream.Length > 0)
                    {
                        return new StreamReader(csvstream);
                    }
                    // An empty row produces no reader; PrepareLine treats null as a reason to move
                    // on.
                    csvstream.Dispose();
                    return null;
                }
            }
            catch (CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            // Returns null once the iterator has finished, which ends line reading.
            return null;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="CellsTextExtractorBase"/> instance.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The reader and loader are released before the base class disposes the stream they
            // read from.
            SetTextReader(null);
            SetDocumentLoader(null);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Extract plain text from this extractor by lines.
        /// </summary>
        /// <returns>Extracted text.</returns>
        protected override string ExtractTextLine()
        {
            CheckDisposed();

            return PrepareLine();
        }

        /// <summary>
        /// Extract plain text from this extractor.
        /// </summary>
        /// <returns>Extracted text.</returns>
        protected override string ExtractText()
        {
            CheckDisposed();
            try
            {
                using (Stream data = new MemoryStream())
                {
                    for (int sheetIndex = 0; sheetIndex < this.SheetCount; ++sheetIndex)
                    {
                        // The second argument adds a blank line before every sheet except the
                        // first.
                        ExtractDocumentHeader(data, sheetIndex, sheetIndex > 0);
                        ExtractDocumentCells(data, sheetIndex);
                    }

                    data.Position = 0;

                    // check empty document
                    if (data.Length == 0)
                        return null;

                    using (TextReader reader = new StreamReader(data))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Extract plain text from this extractor by lines.
        /// </summary>
        /// <returns>Extracted text.</returns>
        protected override string PrepareLine()
        {
            // read csv stream or switch to the next sheet
            string line = null;
            do
            {
                // Readers that are null or exhausted move the loop to the next sheet; the loop
                // ends when the iterator reports no more sheets.
                line = (this.GetTextReader() == null) ? null : this.GetTextReader().ReadLine();

                // return line
                if (line != null)
                {
                    break;
                }
            } while (this.MoveToNextSheet());

            // return result
            return line;
        }

        /// <summary>
        /// Read workbook and cache sheets.
        /// </summary>
        private void CountSheets()
        {
            // count sheets
            if (this.GetDocumentLoader().CanRead())
            {
                // The loader's count is stored here, replacing any value set earlier by the text
                // cache.
                this.SheetCount = this.GetDocumentLoader().Count();

                // create sheet iterator
                this.SetSheetIterator(new CellsSheetIterator(this.GetDocumentLoader()));
            }
        }
    }
}
