/*
 * Extracts text from spreadsheet workbooks, putting a fast whole-document path in front of the
 * row-by-row path of the base class. In Standard mode, InitFastCellsExtractor runs the data
 * handler once over the input stream into a StringBuilder, caches the result as a
 * FastCellsTextExtractor and sets SheetCount from its row counts. ExtractText, ExtractSheet and
 * Search use that cache when it covers the entire document and fall back otherwise. The fallback
 * writes each sheet's name and then its rows of cell values and separators into a caller's stream,
 * reporting how many bytes were added. A nested DocumentContent, built lazily, forwards page
 * queries to the shared data handler.
 */
namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;

#pragma warning disable 618

    /// <summary>
    /// Cells text extractor 
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class CellsTextExtractor : CellsTextExtractorBase, ISearchable, IHighlightExtractor, IRegexSearchable, IStructuredExtractor,
        IPageTextExtractor, IDocumentContentExtractor, IFastTextExtractor
    {
        /// <summary>
        /// Starts as Standard in the constructor; the setter calls Reset only when the value really
        /// changes.
        /// </summary>
        private ExtractMode extractMode;

        /// <summary>
        /// Stays null until InitFastCellsExtractor succeeds. Because that method only runs while
        /// this is null, a successful run is reused for every later call, and a failed run is
        /// retried on the next call.
        /// </summary>
        private FastCellsTextExtractor fastCellsExtractor;
        /// <summary>
        /// Built on first access to DocumentContent; cleared by Dispose here or by the nested
        /// content's own Dispose.
        /// </summary>
        private DocumentContent documentContent;

        /// <summary>
        /// Creates a Cells text extractor instance
        /// </summary>
        /// <param name="stream">Input document stream</param>
        /// <param name="loadOptions">Load options</param>
        public CellsTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            // Each of these entries takes the value of the Enabled entry. The matching methods
            // increment them by one: EmbeddedObjects in ExtractHighlights, Hyperlinks in Search
            // and CellStyles in SearchWithRegex.
            this.GetProperties()[DocumentPropertyNames.EmbeddedObjects] = this.GetProperties()[DocumentPropertyNames.Enabled];
            this.GetProperties()[DocumentPropertyNames.Hyperlinks] = this.GetProperties()[DocumentPropertyNames.Enabled];
            this.GetProperties()[DocumentPropertyNames.CellStyles] = this.GetProperties()[DocumentPropertyNames.Enabled];

            // Both start at -1 as nullable ints; ExtractStructured increments MinRow.
            this.GetProperties()[DocumentPropertyNames.MinRow] = new int?(-1);
            this.GetProperties()[DocumentPropertyNames.MinColumn] = new int?(-1);

            // The fast extractor is not built here; ExtractSheet, ExtractText or
            // CheckCellsTextExtractorMode builds it on first need.
            this.fastCellsExtractor = null;
            this.extractMode = ExtractMode.Standard;
        }

        #region TextExtractor implementation

        /// <inheritdoc />
        public DocumentContent DocumentContent
        {
            get
            {
                // The counter under the empty key is bumped before the disposal check, so a call
                // on a disposed extractor is still counted.
                this.GetProperties().Increment(string.Empty, 1);
                this.CheckDisposed();

                // Cached, so repeated reads return the same instance until it is disposed.
                if (this.documentContent == null)
                {
                    this.documentContent = new CellsDocumentContent(this);
                }

                return this.documentContent;
            }
        }

        /// <inheritdoc />
        public ExtractMode ExtractMode
        {
            get
            {
                return this.extractMode;
            }
            set
            {
                // Assigning the current mode again keeps the base class's reader and handler
                // state; a real change discards it through Reset.
                if (this.extractMode != value)
                {
                    this.extractMode = value;
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// One page per sheet, so the count follows SheetCount, which InitFastCellsExtractor may
        /// have set from the fast extractor's row counts.
        /// </summary>
        int IPageTextExtractor.PageCount => this.SheetCount;

        #endregion
        #region CellsTextExtractorBase reimplementation

        /// <inheritdoc />
        public override string ExtractSheet(int sheetIndex)
        {
            // The index is validated before any extraction, so a bad index throws before the fast
            // extractor is built.
            if (!ExtractUtil.IsValidIndex(this.Stream, sheetIndex))
            {
                throw new GalnoRasParserException(DocumentConstants.IndexOutOfBounds);
            }

            try
            {
                // Only Standard mode tries the cached text. If the fast extractor is null or does
                // not cover the whole document, control reaches base.ExtractSheet, which builds
                // per-sheet info.
                if (this.ExtractMode == ExtractMode.Standard)
                {
                    this.InitFastCellsExtractor();

                    if (this.fastCellsExtractor != null && this.fastCellsExtractor.EntireDocument)
                    {
                        return this.fastCellsExtractor.GetSheetText(sheetIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors that InitFastCellsExtractor did not swallow are reported through the
                // notification subsystem, then rethrown unchanged with their original stack trace.
                this.SendMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }

            return base.ExtractSheet(sheetIndex);
        }

        #endregion
        #region IStructuredExtractor reimplementation

        /// <inheritdoc />
        public void ExtractStructured(StructuredHandler handler)
        {
            this.GetProperties().Increment(DocumentPropertyNames.MinRow, 1);
            // Structured extraction skips both text paths and passes the raw stream with a new
            // LoadOptions built from this extractor's media type, encoding and password.
            CellsHelper.ExtractStructured(Stream, handler, new LoadOptions(MediaType, Encoding, Password));
        }

        #endregion
        #region ISearchable reimplementation

        /// <inheritdoc />
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            // A null engine makes the overload below pick SearchHelper.DefaultSearchEngine for the
            // cells search.
            this.Search(options, handler, null, keywords);
        }

        /// <inheritdoc />
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            this.GetProperties().Increment(DocumentPropertyNames.Hyperlinks, 1);

            SearchHelper.SearchPrepare(options, handler, keywords);

            CellsTextSearchItemHandler customSearchItemHandler = null;

            // The cells-side search is attempted only in Standard mode and outside evaluation.
            if (this.ExtractMode == ExtractMode.Standard)
            {
                // Try to search with Aspose.Cells search engine
                if (!FastCellsTextExtractor.IsEvaluation)
                {
                    // Cells search engine
                    ISearchEngine cellsSearchEngine = searchEngine ?? SearchHelper.DefaultSearchEngine;

                    // Init search item handler
                    customSearchItemHandler = new CellsTextSearchItemHandler(options, handler, cellsSearchEngine, keywords);

                    // Try to search it with Cells searcher
                    this.DataHandler.ExtractData(customSearchItemHandler, this.Stream, this.Password);
                    // The handler is completed only when the cells search succeeded; otherwise the
                    // fallback below runs instead.
                    if (customSearchItemHandler.CellsSearchOk)
                    {
                        handler.Complete();
                    }
                }
            }

            // Runs when the cells search was never attempted or reported failure. It searches the
            // whole extracted text with the caller's engine argument, which may be null.
            if (customSearchItemHandler == null || !customSearchItemHandler.CellsSearchOk)
            {
                // Extract text from all sheets and search it manually
                string text = this.ExtractText();
                SearchHelper.Search(options, handler, searchEngine, keywords, text);
            }
        }

        #endregion
        #region IRegexSearchable reimplementation

        /// <inheritdoc />
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            this.GetProperties().Increment(DocumentPropertyNames.CellStyles, 1);
            // Regex search receives this extractor itself, so the utility decides which of its
            // extraction methods to call.
            RegexSearchUtil.Search(this, expression, handler, searchOptions);
        }

        #endregion
        #region IHighlightExtractor

        /// <inheritdoc />
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            this.GetProperties().Increment(DocumentPropertyNames.EmbeddedObjects, 1);
            // Highlights are taken from the whole-document text, so this goes through the same
            // fast-or-fallback choice as ExtractText.
            string text = this.ExtractText();
            return HighlightUtil.ExtractHighlights(text, highlightOptions);
        }

        // Page text extract support

        /// <summary>
        /// Extracts the given sheet from the document
        /// </summary>
        /// <param name="index">Sheet index to extract</param>
        /// <returns>Text content of the given sheet</returns>
        string IPageTextExtractor.ExtractPage(int index)
        {
            // Page indexes map one to one onto sheet indexes, including their validation.
            return this.ExtractSheet(index);
        }

        #endregion


        #region CellsTextExtractorBase implementation

        /// <summary>
        /// Writes an optional blank line and then the sheet name as a header. The result is how far
        /// the output stream advanced, measured from its position before writing. Position is read
        /// after the writer's using block closes, so the size covers what the writer pushed to the
        /// stream by then.
        /// </summary>
        internal override long ExtractSheetText(Stream stream, int sheetIndex, bool insertEmptyLine)
        {
            long streamPosition;
            CellsSheetInfo sheetInfo;

            try
            {
                streamPosition = stream.Position;
                sheetInfo = this.GetSheetInfo(sheetIndex);
                TextWriter textWriter = new NonClosingStreamWriter(stream, true);
                using (textWriter)
                {
                    // Empty line
                    if (sheetIndex > 0 & insertEmptyLine)
                    {
                        textWriter.WriteLine();
                    }
                    textWriter.WriteLine(sheetInfo.Name);
                }

                // Return the extracted text size
                return stream.Position - streamPosition;
            }
            catch (Aspose.Cells.CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Writes one row. If CellsHelper.GetRowValue gives non-empty text, that text is written
        /// with no newline and -1 is returned instead of a size. Otherwise a row below RowCount is
        /// written cell by cell and ended with a newline. A row at or past RowCount writes nothing.
        /// </summary>
        internal override long ExtractSheetTextLine(Stream stream, int sheetIndex, int rowIndex,
            bool insertEmptyLine, params string[] columns)
        {
            try
            {
                // Get sheet info
                CellsSheetInfo sheetInfo = this.GetSheetInfo(sheetIndex);

                // Get input stream and stream position
                long streamPosition = stream.Position;

                TextWriter textWriter = new NonClosingStreamWriter(stream, true);
                using (textWriter)
                {
                    // The row lookup receives this extractor's input Stream and only the row
                    // index, not the output stream or the sheet index.
                    string value = CellsHelper.GetRowValue(this.Stream, rowIndex);
                    if (!string.IsNullOrEmpty(value))
                    {
                        textWriter.Write(value);
                        return -1;
                    }
                    else if (rowIndex < sheetInfo.RowCount)
                    {
                        // Write all required cells values
                        int columnsCount = sheetInfo.ColumnNames.Count;
                        for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
                        {
                            // A null or empty columns array selects every column. Otherwise a
                            // column is kept when its name is found in the array. Example:
                            // ColumnNames A, B, C with columns {"B"} writes only column index 1.
                            if (columns == null || columns.Length == 0 || Array.IndexOf(columns, sheetInfo.ColumnNames[columnIndex]) != -1)
                            {
                                // Get cell
                                Aspose.Cells.Cell cell = sheetInfo.Worksheet.Cells[rowIndex, columnIndex];

                                // Write cell value
                                WriteCellValue(textWriter, cell);
                            }
                        }

                        // Empty line
                        textWriter.WriteLine();
                    }
                }

                // Return the extracted text size
                return stream.Position - streamPosition;
            }
            catch (Aspose.Cells.CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Writes every row of the sheet, choosing the columns once before the loop. The first row
        /// whose GetRowValue text is non-empty writes a newline and that text, then returns -1 at
        /// once, leaving later rows unwritten.
        /// </summary>
        internal override long ExtractSheetTextLine(Stream stream, int sheetIndex, params string[] columns)
        {
            try
            {
                // Get sheet info
                CellsSheetInfo sheetInfo = this.GetSheetInfo(sheetIndex);

                // Get input stream and stream position
                long streamPosition = stream.Position;

                TextWriter textWriter = new NonClosingStreamWriter(stream, true);
                using (textWriter)
                {
                    // Get columns indxes
                    List<int> columnsIndirectIndexes = GetColumnsIndirectIndexes(columns, sheetInfo);

                    // Each row ends with a newline even if none of its cells had a value, so empty
                    // rows give blank lines. A sheet with zero rows writes nothing.
                    for (int rowIndex = 0; rowIndex < sheetInfo.RowCount; rowIndex++)
                    {
                        string value = CellsHelper.GetRowValue(this.Stream, rowIndex);
                        if (!string.IsNullOrEmpty(value))
                        {
                            textWriter.WriteLine();
                            textWriter.Write(value);
                            return -1;
                        }

                        // Write all required cells values
                        foreach (int columnIndex in columnsIndirectIndexes)
                        {
                            // Get cell
                            Aspose.Cells.Cell cell = sheetInfo.Worksheet.Cells[rowIndex, columnIndex];

                            // Write cell value
                            WriteCellValue(textWriter, cell);
                        }

                        // Empty line
                        textWriter.WriteLine();
                    }
                }

                // Return the extracted text size
                return stream.Position - streamPosition;
            }
            catch (Aspose.Cells.CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        #endregion

        /// <inheritdoc />
        internal override void CheckCellsTextExtractorMode()
        {
            // Replaces the base check with the fast extractor's initialisation, which in Standard
            // mode also sets SheetCount.
            this.InitFastCellsExtractor();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The content is disposed first. Its Dispose clears this field because it still points
            // to that content. Base disposal afterwards releases the data handler the content
            // used.
            if (this.documentContent != null)
            {
                this.documentContent.Dispose();
                this.documentContent = null;
            }
            base.Dispose(disposing);
        }
        #region TextExtractor Reimplementation

        /// <inheritdoc />
        protected override string ExtractText()
        {
            // In evaluation mode the text always goes through DataHandler.ExtractData below, where
            // the evaluation notice can be appended.
            if (this.ExtractMode == ExtractMode.Standard && !FastCellsTextExtractor.IsEvaluation)
            {
                this.InitFastCellsExtractor();
                if (this.fastCellsExtractor != null)
                {
                    // Cached text is returned only when it covers the entire document; partial
                    // results fall through to full extraction.
                    if (this.fastCellsExtractor.EntireDocument)
                    {
                        return this.fastCellsExtractor.Text;
                    }
                }
            }

            try
            {
                // The stream is rewound because the fast initialisation or earlier reads may have
                // left it at the end.
                this.Stream.Position = 0;
                StringBuilder builder = new StringBuilder();
                bool limitReached = this.DataHandler.ExtractData(builder, this.Stream);
                // The notice follows two line breaks and is added only when the data handler
                // reports that its limit was reached.
                if (FastCellsTextExtractor.IsEvaluation && limitReached)
                {
                    builder.AppendLine();
                    builder.AppendLine();
                    builder.Append(LicenseConstants.UnlicensedEvaluation);
                }
                return builder.ToString();
            }
            catch (Aspose.Cells.CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <inheritdoc />
        protected override string ExtractTextLine()
        {
            // In Standard mode the whole text is extracted once into a StringReader and handed out
            // line by line. The reader persists until Reset replaces it, for example on a mode
            // change. Other modes stream sheet by sheet through PrepareLine.
            this.CheckDisposed();
            if (this.ExtractMode == ExtractMode.Standard)
            {
                if (this.IsCellsTextReaderNull)
                {
                    this.SetCellsTextReader(new StringReader(this.ExtractText()));
                }
                return this.CellsTextReader.ReadLine();
            }

            return this.PrepareLine();
        }

        #endregion
        #region Support methods

        /// <summary>
        /// Only non-empty values are written, each followed by the separator, so an empty cell
        /// leaves no gap. Example: cells "a", "", "c" produce "a", separator, "c", separator.
        /// </summary>
        private static void WriteCellValue(TextWriter textWriter, Aspose.Cells.Cell cell)
        {
            if (cell != null && !string.IsNullOrEmpty(cell.StringValue))
            {
                // The displayed StringValue is what gets written.
                textWriter.Write(cell.StringValue);
                textWriter.Write(DocumentConstants.CellColumnSeparator);
            }
        }

        /// <summary>
        /// Indexes come out in ColumnNames order, not in the order of the columns array. Names
        /// missing from ColumnNames are ignored, and a name repeated in columns still yields its
        /// index once.
        /// </summary>
        private static List<int> GetColumnsIndirectIndexes(string[] columns, CellsSheetInfo sheetInfo)
        {
            List<int> result = new List<int>();
            bool useColumnsIndexes = columns != null && columns.Length > 0;
            int columnsCount = sheetInfo.ColumnNames.Count;
            for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
            {
                if (!useColumnsIndexes || Array.IndexOf(columns, sheetInfo.ColumnNames[columnIndex]) > -1)
                {
                    result.Add(columnIndex);
                }
            }
            return result;
        }

        // FastCells support

        private void InitFastCellsExtractor()
        {
            // Guarded by the null check, so a successful run happens once; failures that leave the
            // field null are retried on the next call.
            if (this.ExtractMode == ExtractMode.Standard && this.fastCellsExtractor == null)
            {
                try
                {
                    // The stream is rewound so the data handler reads the workbook from the start.
                    this.Stream.Position = 0;
                    StringBuilder builder = new StringBuilder();

                    // The evaluation variant is chosen whenever
                    // FastCellsTextExtractor.IsEvaluation is set; both write into the same
                    // builder.
                    AbstractFastCellsTextExtractor fastCellsTextExtractor = FastCellsTextExtractor.IsEvaluation
                        ? new EvaluationFastCellsTextExtractor(builder)
                        : new AbstractFastCellsTextExtractor(builder);

                    // FastCells extractor
                    this.DataHandler.ExtractData(fastCellsTextExtractor, this.Stream, this.Password);
                    // The number of entries in RowCounts becomes SheetCount, which overrides the
                    // base class's lazily retrieved count.
                    this.fastCellsExtractor = new FastCellsTextExtractor(builder.ToString(), fastCellsTextExtractor.RowCounts);
                    this.SheetCount = fastCellsTextExtractor.RowCounts.Count;
                }
                catch (Aspose.Cells.CellsException)
                {
                    // FastCells extractor is not supported (password, bad format and etc.), use existing stuff
                    this.fastCellsExtractor = null;
                }
                catch (UnsupportedDocumentFormatException)
                {
                    // An unsupported format also leaves the field null, so callers take their
                    // fallback path.
                    this.fastCellsExtractor = null;
                }
                catch (Exception)
                {
                    // Any other failure leaves the field null and propagates to the caller.
                    this.fastCellsExtractor = null;
                    throw;
                }
            }
        }

        // DocumentContent implementation

        private sealed class CellsDocumentContent : DocumentContent
        {
            /// <summary>
            /// Methods implementer
            /// </summary>
            private CellsDataHandler methodsImplementer;
            /// <summary>
            /// A back reference used only in Dispose, to clear the extractor's cached content.
            /// </summary>
            private CellsTextExtractor owner;

            public CellsDocumentContent(CellsTextExtractor extractor)
            {
                this.owner = extractor;
                this.methodsImplementer = extractor.DataHandler;
                // The page count is fixed when the object is built. In evaluation mode it is
                // capped at 5, so 12 pages report 5 and 3 pages report 3.
                this.PageCount = FastCellsTextExtractor.IsEvaluation ? Math.Min(this.methodsImplementer.PageCount, 5) : this.methodsImplementer.PageCount;
            }

            public override DocumentPage GetPage(int pageNumber)
            {
                this.CheckDisposed();
                return this.methodsImplementer.GetPage(pageNumber);
            }

            public override Size GetPageSize(int pageNumber)
            {
                this.CheckDisposed();
                return this.methodsImplementer.GetPageSize(pageNumber);
            }

            public override IList<TextArea> GetTextAreas(int pageNumber, TextAreaSearchOptions searchOptions)
            {
                this.CheckDisposed();
                return this.methodsImplementer.GetTextAreas(pageNumber, searchOptions);
            }

            public override IList<ImageArea> GetImageAreas(int pageNumber, ImageAreaSearchOptions searchOptions)
            {
                return this.methodsImplementer.GetImageAreas(pageNumber, searchOptions);
            }

            protected override void Dispose(bool disposing)
            {
                // The null check makes a second Dispose skip the clearing. The owner's field is
                // cleared only while it still points to this instance, so a newer content object
                // is kept.
                if (this.methodsImplementer != null)
                {
                    // The DataHandler belongs to the extractor, which releases it; only the
                    // reference and the extractor's cached content are cleared here.
                    if (this.owner.documentContent == this)
                    {
                        this.owner.documentContent = null;
                    }
                    this.owner = null;
                    this.methodsImplementer = null;
                }

                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
