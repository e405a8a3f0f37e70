namespace GalnoRas.Parser.Extractors.Text
{
    using System.IO;
    using System.Text;
    using Aspose.Cells;
    using GalnoRas.Parser.Extractors.Interface;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Extracts text from Excel spreadsheet files.
    /// Supported formats: XLS, XLSX, XLSB, XLSM, XML, SpreadsheetML, FODS, ODS and OTS.
    /// </summary>
    public sealed class CellsTextExtractor : CellsTextExtractorBase, ISearchable, IHighlightExtractor, IRegexSearchable, IStructuredExtractor, IPageTextExtractor, IDocumentContentExtractor, IFastTextExtractor
    {
        /// <summary>Text extraction mode.</summary>
        private ExtractMode m_extractMode;

        /// <summary>Cached text of the workbook sheets.</summary>
        private CellsTextExtractorUtil m_textExtractorUtil;

        /// <summary>Document content.</summary>
        private DocumentContent m_documentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">Stream containing a document to extract text from.</param>
        /// <param name="loadOptions">Additional options to extract data. Can be null.</param>
        public CellsTextExtractor(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            // The sheet text cache starts empty and is built on first use by
            // CreateCellsTextExtractor.
            this.m_textExtractorUtil = null;
            this.m_extractMode = ExtractMode.Standard;
        }

        /// <summary>
        /// Gets document content.
        /// </summary>
        /// <value>Document content.</value>
        public DocumentContent DocumentContent
        {
            get
            {
                CheckDisposed();

                // Content is created lazily and kept until Dispose, which disposes it and clears
                // the field.
                if (this.m_documentContent == null)
                {
                    this.m_documentContent = new CellsDocumentContent(this);
                }

                return this.m_documentContent;
            }
        }

        /// <summary>
        /// Gets or sets text extract mode.
        /// </summary>
        /// <value>Text extract mode.</value>
        public ExtractMode ExtractMode
        {
            get
            {
                return this.m_extractMode;
            }
            set
            {
                // Only a real change resets state, so setting the same mode keeps the cached line
                // reader.
                if (this.m_extractMode != value)
                {
                    this.m_extractMode = value;
                    // Reset drops the line reader so the next line read follows the new mode.
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Gets number of pages.
        /// Page equals sheet.
        /// </summary>
        /// <value>Number of workbook pages.</value>
        int IPageTextExtractor.PageCount
        {
            get { return this.SheetCount; }
        }

        /// <summary>
        /// Extract plain text from the specified sheet.
        /// </summary>
        /// <param name="sheetIndex">Sheet index.</param>
        /// <returns>Extracted text.</returns>
        public override string ExtractSheet(int sheetIndex)
        {
            // The index is checked against license limits before any parsing, so an unlicensed
            // caller gets the same error for a sheet past the trial limit as for one past the end.
            if (!Util.LicenseUtil.IsValidSheetIndex(DataStream, sheetIndex))
            {
                throw new GalnoRasParserException(Constants.MSG_SHEET_INDEX_OUT_OF_BOUNDS);
            }

            try
            {
                // get text from text extractor
                if (this.ExtractMode == ExtractMode.Standard)
                {
                    // Builds the text cache once; a CellsException or unsupported format leaves it
                    // null, and the base class path below is used instead.
                    this.CreateCellsTextExtractor();
                    if (this.m_textExtractorUtil != null)
                    {
                        if (this.m_textExtractorUtil.IsSupported())
                        {
                            return this.m_textExtractorUtil.ExtractSheetText(sheetIndex);
                        }
                    }
                }
            }
            // notify developers
            catch (Exception ex)
            {
                // The error is reported to the notification listener and then rethrown unchanged,
                // so callers still see the original exception.
                NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }

            // get text using GalnoRas.Parser parsing
            return base.ExtractSheet(sheetIndex);
        }

        /// <summary>
        /// Extracts structured data, e.g. for each rows and column.
        /// </summary>
        /// <param name="handler">Handler to be called when new row and cell available.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            // A new LoadOptions is built from the current media type, encoding and password rather
            // than passing the constructor options on.
            CellsHtmlDocumentStructureParser.Extract(DataStream, handler, new LoadOptions(MediaType, Encoding, Password));
        }

        /// <summary>
        /// Performs search in document.
        /// </summary>
        /// <param name="options">Search options.</param>
        /// <param name="handler">Search result handler.</param>
        /// <param name="keywords">List of words to search.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            this.Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Performs search in document using custom <see cref="ISearchEngine"/> realization.
        /// </summary>
        /// <param name="options">Search options.</param>
        /// <param name="handler">Search result handler.</param>
        /// <param name="searchEngine">Search engine.</param>
        /// <param name="keywords">List of words to search.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            // Arguments are checked before any loading, so invalid input fails without reading the
            // stream.
            SearchHelper.PrepareSearch(options, handler, keywords);

            CellsCustomSearchHandler searchCellsDataHandler = null;
            if (this.ExtractMode == ExtractMode.Standard)
            {
                // The streaming search over Aspose.Cells runs only when the license applies;
                // otherwise the handler stays null and the text fallback below is used.
                if (License.apply())
                {
                    // A null engine falls back to the shared default engine.
                    ISearchEngine mySearchEngine = searchEngine == null ? SearchHelper.searchEngineImpl : searchEngine;
                    searchCellsDataHandler = new CellsCustomSearchHandler(options, handler, mySearchEngine, keywords);

                    // try search using Aspose.Cells
                    this.GetDocumentLoader().Load((LightCellsDataHandler)searchCellsDataHandler, DataStream, Password);
                    // Complete is raised here only when the streaming search finished; otherwise
                    // the fallback below takes care of the handler.
                    if (searchCellsDataHandler.isComplete())
                    {
                        handler.Complete();
                    }
                }
            }

            // Falls back to searching the whole extracted text when the streaming search was
            // skipped or did not finish.
            if (searchCellsDataHandler == null || !searchCellsDataHandler.isComplete())
            {
                // The engine is passed as given, which may be null, rather than the default chosen
                // above.
                var text = this.ExtractText();
                SearchHelper.ExtractHighlightsImpl(options, handler, searchEngine, keywords, text);
            }
        }

        /// <summary>
        /// Performs searches within the text using regular expressions.
        /// </summary>
        /// <param name="expression">Regular expression in .NET format.</param>
        /// <param name="handler">Callback to process new lines and snippets.</param>
        /// <param name="searchOptions">Additional search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            RegexSearchHelper.searchWithRegex(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extracts highlights in accordance with specified options.
        /// </summary>
        /// <param name="highlightOptions">The options to be used for highlighting. Several options can be specified.</param>
        /// <returns>Text highlights in accordance with specified options.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            var text = this.ExtractText();
            return Util.HighlightUtil.GetHighlights(text, highlightOptions);
        }

        /// <summary>
        /// Extract text of page.
        /// </summary>
        /// <param name="pageIndex">Page (sheet) index.</param>
        /// <returns>Page text.</returns>
        string IPageTextExtractor.ExtractPage(int pageIndex)
        {
            return this.ExtractSheet(pageIndex);
        }

        internal override long ExtractDocumentHeader(Stream destination, int sheetIndex, bool commaRequired)
        {
            try
            {
                // The count returned is the number of bytes this call added to the stream,
                // measured from this start position.
                var position = destination.Position;
                var sheet = GetSheetInfo(sheetIndex);
                // The writer leaves the destination open, so the caller can keep writing sheets to
                // the same stream after it is disposed.
                TextWriter writer = new NonClosingStreamWriter(destination, true);
                try
                {
                    // A blank line separates this sheet's header from the previous sheet, but
                    // never comes before the first sheet.
                    if (sheetIndex > 0 && commaRequired)
                        writer.WriteLine();
                    writer.WriteLine(sheet.Name);
                } finally
                {
                    writer.Dispose();
                }

                // The writer must be disposed before this point so that its buffered bytes count
                // toward the position.
                return destination.Position - position;

            } catch (CellsException e)
            {
                throw new GalnoRasParserException(e.Message);
            }
        }

        internal override long ExtractDocumentRow(Stream destination, int sheetIndex, int rowIndex, bool commaRequired, params string[] columnNames)
        {
            try
            {
                var sheet = GetSheetInfo(sheetIndex);
                var position = destination.Position;
                TextWriter writer = new NonClosingStreamWriter(destination, true);
                try
                {
                    // A non-empty error means the row is beyond the trial limit; the message is
                    // written in place of the row and -1 tells the caller to stop.
                    var error = Util.LicenseUtil.GetRowError(DataStream, rowIndex);
                    if (!String.IsNullOrEmpty(error))
                    {
                        writer.Write(error);
                        return -1;
                    }

                    // A row past the end of the sheet writes nothing, so the caller sees a length
                    // of zero.
                    if (rowIndex < sheet.RowCount)
                    {
                        for (int columnIndex = 0, columnCount = sheet.ColumnNames.Count; columnIndex < columnCount; ++columnIndex)
                        {
                            // Null or empty column names select every column; otherwise only
                            // columns whose names match exactly are written.
                            var selectedColumn = columnNames != null && columnNames.Length > 0;
                            if (!selectedColumn || Array.IndexOf(columnNames, sheet.ColumnNames[columnIndex]) != -1)
                            {
                                // write value
                                var cell = sheet.GetWorksheet().Cells[rowIndex, columnIndex];
                                CellsTextExtractor.WriteCell(writer, cell);
                            }
                        }
                        writer.WriteLine();
                    }
                } finally
                {
                    writer.Dispose();
                }

                // return total extracted
                return destination.Position - position;
            } catch (CellsException e)
            {
                throw new GalnoRasParserException(e.Message);
            }
        }

        internal override long ExtractDocumentCells(Stream destination, int sheetIndex, params string[] columnNames)
        {
            try
            {
                var sheet = GetSheetInfo(sheetIndex);
                var position = destination.Position;
                TextWriter writer = new NonClosingStreamWriter(destination, true);
                try
                {
                    var columnIndexes = GetSheetExtractedColumnIndexes(columnNames, sheet);

                    // write result table
                    for (int rowIndex = 0; rowIndex < sheet.RowCount; ++rowIndex)
                    {
                        // The trial row limit is checked on every row; when it is reached, the
                        // message goes on its own line and -1 replaces the byte count.
                        var error = Util.LicenseUtil.GetRowError(DataStream, rowIndex);
                        if (!String.IsNullOrEmpty(error))
                        {
                            writer.WriteLine();
                            writer.Write(error);
                            return -1;
                        }

                        // write row cells
                        foreach (var columnIndex in columnIndexes)
                        {
                            // write value
                            var cell = sheet.GetWorksheet().Cells[rowIndex, columnIndex];
                            WriteCell(writer, cell);
                        }

                        // Every row ends with a newline, even when all of its cells are empty.
                        writer.WriteLine();
                    }
                } finally
                {
                    writer.Dispose();
                }

                // return total extracted
                return destination.Position - position;
            } catch (CellsException e)
            {
                throw new GalnoRasParserException(e.Message);
            }
        }

        /// <summary>
        /// Prepares sheets of the workbook.
        /// </summary>
        internal override void InitializeSheets()
        {
            // Sheets are prepared from the cached text extractor, not from the base class sheet
            // count.
            this.CreateCellsTextExtractor();
        }

        /// <summary>
        /// Releases all resources used by this <see cref="CellsTextExtractor" /> instance.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The content is disposed first because it holds a reference to the document loader,
            // which the base class disposes next.
            if (this.m_documentContent != null)
            {
                ((System.IDisposable)this.m_documentContent).Dispose();
                this.m_documentContent = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Extract plain text from this extractor.
        /// </summary>
        /// <returns>Extracted text.</returns>
        protected override string ExtractText()
        {
            // get text from text extractor
            if (this.ExtractMode == ExtractMode.Standard)
            {
                // The cached full text is used only with full access; trial use falls through to
                // the parser, which adds the trial marker.
                if (Util.LicenseUtil.IsFullAccess())
                {
                    this.CreateCellsTextExtractor();
                    if (this.m_textExtractorUtil != null)
                    {
                        if (this.m_textExtractorUtil.IsSupported())
                        {
                            return this.m_textExtractorUtil.ExtractAllText();
                        }
                    }
                }
            }

            // get text using GalnoRas.Parser parsing
            try
            {
                // The stream is rewound because an earlier load may have left it at the end.
                DataStream.Position = 0;
                var textAppender = new StringBuilder();

                var parsed = this.GetDocumentLoader().Parse(textAppender, DataStream);
                if (!Util.LicenseUtil.IsFullAccess())
                {
                    // The first page marker is added after two blank lines, and only when parsing
                    // succeeded under trial limits.
                    if (parsed)
                    {
                        textAppender.AppendLine();
                        textAppender.AppendLine();

                        textAppender.Append(FileTypeSpecno.FIRST_PAGE_MARKER);
                    }
                }

                var cellsText = textAppender.ToString();
                return cellsText;
            } catch (CellsException e)
            {
                // rethrow exception
                throw new GalnoRasParserException(e.Message);
            }
        }

        /// <summary>
        /// Extract plain text from this extractor by lines.
        /// </summary>
        /// <returns>Extracted text.</returns>
        protected override string ExtractTextLine()
        {
            CheckDisposed();

            if (this.ExtractMode == ExtractMode.Standard)
            {
                // In standard mode all text is extracted once and then read line by line from
                // memory until Reset clears the reader.
                if (IsTextReaderUnset())
                {
                    SetTextReader(new StringReader(this.ExtractText()));
                }

                return GetTextReader().ReadLine();
            }

            // read by line with cells
            return PrepareLine();
        }

        private static void WriteCell(TextWriter writer, Cell cell)
        {
            // get value from cells using Aspose.Cells
            if (cell != null && !string.IsNullOrEmpty(cell.StringValue))
            {
                // The displayed StringValue is written, the same value tested above.
                writer.Write(cell.StringValue);

                writer.Write(Constants.COLUMN_SEPARATOR);
            }
        }

        private static List<int> GetSheetExtractedColumnIndexes(string[] columnNames, CellsSheetInfo sheet)
        {
            var columnIndexes = new List<int>();
            var selectedColumns = columnNames != null && columnNames.Length > 0;
            for (int columnIndex = 0, columnCount = sheet.ColumnNames.Count; columnIndex < columnCount; ++columnIndex)
            {
                // Column names are matched exactly and case-sensitively against the sheet's column
                // names.
                if (!selectedColumns || Array.IndexOf(columnNames, sheet.ColumnNames[columnIndex]) > (-1))
                    columnIndexes.Add(columnIndex);
            }

            return columnIndexes;
        }
        private void CreateCellsTextExtractor()
        {
            // The cache is built once and only in standard mode; after a failure it stays null and
            // the load is tried again on the next call.
            if (this.ExtractMode == ExtractMode.Standard)
            {
                if (m_textExtractorUtil == null)
                {
                    try
                    {
                        // The stream is rewound before loading because another read may have moved
                        // it.
                        DataStream.Position = 0;
                        var textAppender = new StringBuilder();

                        CellsCustomHandler cellsTextAppender;
                        // Without full access a limited handler is used, which caps what is
                        // collected.
                        if (Util.LicenseUtil.IsFullAccess())
                        {
                            cellsTextAppender = new CellsCustomHandler(textAppender);
                        }
                        else
                        {
                            cellsTextAppender = new CellsLimitedCustomHandler(textAppender);
                        }

                        this.GetDocumentLoader().Load((LightCellsDataHandler)cellsTextAppender, DataStream, Password);

                        this.m_textExtractorUtil = new CellsTextExtractorUtil(textAppender.ToString(), cellsTextAppender.GetSheets());
                        // The sheet count comes from what the handler saw, which overrides the
                        // loader count and may be lower under trial limits.
                        this.SheetCount = cellsTextAppender.GetSheets().Count;
                    }
                    catch (CellsException)
                    {
                        // Load and format errors are swallowed so callers fall back to base class
                        // parsing; any other exception clears the cache and is rethrown.
                        m_textExtractorUtil = null;
                    }
                    catch (UnsupportedDocumentFormatException)
                    {
                        m_textExtractorUtil = null;
                    }
                    catch (Exception)
                    {
                        m_textExtractorUtil = null;
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Document Content implementation.
        /// </summary>
        private sealed class CellsDocumentContent : DocumentContent
        {
            /// <summary>Content extractor.</summary>
            private CellsDocumentLoader m_extractor;
            private CellsTextExtractor m_owner;

            /// <summary>
            /// Initializes a new instance of the <see cref="CellsDocumentContent"/> class.
            /// </summary>
            /// <param name="extractor">Extractor.</param>
            public CellsDocumentContent(CellsTextExtractor extractor)
            {
                this.m_owner = extractor;
                this.m_extractor = extractor.GetDocumentLoader();
                // Without a license at most 5 pages are exposed; for example, a 12-sheet workbook
                // reports 5.
                this.PageCount = License.apply() ? this.m_extractor.Count() : Math.Min(this.m_extractor.Count(), 5);
            }

            /// <summary>
            /// Returns specific page with lines.
            /// </summary>
            /// <param name="pageIndex">Page index.</param>
            /// <returns>Page structure.</returns>
            public override DocumentPage GetPage(int pageIndex)
            {
                CheckDisposed();

                return this.m_extractor.Get(pageIndex);
            }

            /// <summary>
            /// Returns text areas from the specified page.
            /// </summary>
            /// <param name="pageIndex">Page index.</param>
            /// <param name="options">Text area search options.</param>
            /// <returns>Specific page text areas.</returns>
            public override IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions options)
            {
                CheckDisposed();

                return this.m_extractor.GetTextAreas(pageIndex, options);
            }

            /// <summary>
            /// Returns image areas from the specified page.
            /// </summary>
            /// <param name="pageIndex">Page index.</param>
            /// <param name="options">Image area search options.</param>
            /// <returns>Specific page image areas.</returns>
            public override IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions options)
            {
                // Unlike the other accessors, this does not check for disposal first.
                return this.m_extractor.GetImageAreas(pageIndex, options);
            }

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing,
            /// or resetting unmanaged resources.
            /// </summary>
            /// <param name="disposing">Value indicating whether caller is GC.</param>
            protected override void Dispose(bool disposing)
            {
                if (this.m_extractor != null)
                {
                    // The loader belongs to the outer extractor, which releases it; only the
                    // reference and the extractor's cached content are cleared here.
                    if (this.m_owner != null && this.m_owner.m_documentContent == this)
                    {
                        this.m_owner.m_documentContent = null;
                    }
                    this.m_owner = null;
                    this.m_extractor = null;
                }

                base.Dispose(disposing);
            }
        }
    }
}
