namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;

#pragma warning disable 618

    /// <summary>
    /// Cells text extractor base 
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class CellsTextExtractorBase : TextExtractor
    {
        /// <summary>
        /// Cells sheets info 
        /// </summary>
        private readonly Dictionary<int, CellsSheetInfo> cellsSheetInfo;

        /// <summary>
        /// Cells text reader 
        /// </summary>
        private TextReader cellsTextReader;

        /// <summary>
        /// Sheet count 
        /// </summary>
        private int? sheetCount;

        /// <summary>
        /// Text handler
        /// </summary>
        private LightCellsDataTextHandler textHandler;

        /// <summary>
        /// Data handler
        /// </summary>
        private CellsDataHandler dataHandler;

        /// <summary>
        /// Initializes a new instance of the CellsTextExtractorBase class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="loadOptions">The load options.</param>
        protected CellsTextExtractorBase(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            // The worksheet list and info flags take the value of the Enabled property when the
            // extractor is created.
            this.GetProperties()[DocumentPropertyNames.WorksheetList] = this.GetProperties()[DocumentPropertyNames.Enabled];
            this.GetProperties()[DocumentPropertyNames.WorksheetInfo] = this.GetProperties()[DocumentPropertyNames.Enabled];
            this.cellsSheetInfo = new Dictionary<int, CellsSheetInfo>();
            this.sheetCount = null;

            // The data handler receives this instance, so it is created last, after the fields
            // above are set.
            this.dataHandler = new CellsDataHandler(stream, loadOptions, this);
        }

        /// <summary>
        /// Gets the data handler
        /// </summary>
        internal CellsDataHandler DataHandler
        {
            get
            {
                return this.dataHandler;
            }
        }

        private void SetDataHandler(CellsDataHandler dataHandler)
        {
            if (this.dataHandler != null)
            {
                // Disposes the previous handler before replacing it; passing null from Dispose
                // only releases it.
                this.dataHandler.Dispose();
            }
            this.dataHandler = dataHandler;
        }

        /// <summary>
        /// Gets the text reader
        /// </summary>
        internal TextReader CellsTextReader
        {
            get
            {
                if (this.cellsTextReader == null)
                {
                    this.cellsTextReader = this.CreateCellsTextReader();
                }
                return this.cellsTextReader;
            }
        }

        /// <summary>
        /// Sets the text reader
        /// </summary>
        internal void SetCellsTextReader(TextReader value)
        {
            if (this.cellsTextReader != null)
            {
                // Replacing the reader always disposes the old one; null simply clears it.
                this.cellsTextReader.Dispose();
            }

            this.cellsTextReader = value;
        }

        /// <summary>
        /// Gets a value indicating whether [is cells text reader null]
        /// </summary>
        /// <value>
        /// <c>true</c> if [is cells text reader null]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsCellsTextReaderNull
        {
            get { return this.cellsTextReader == null; }
        }

        /// <summary>
        /// Gets the light cells data handler.
        /// </summary>
        /// <value>
        /// The light cells data handler.
        /// </value>
        private LightCellsDataTextHandler TextHandler
        {
            get
            {
                if (this.textHandler == null)
                {
                    // The handler is created only when the document is metered, so this getter can
                    // still return null.
                    this.RetrieveNumberOfPages();
                }
                return this.textHandler;
            }
        }


        /// <summary>
        /// Sets the light cells data handler.
        /// </summary>
        /// <param name="value">The light cells data handler.</param>
        private void SetTextHandler(LightCellsDataTextHandler value)
        {
            this.textHandler = value;
        }

        /// <summary>
        /// Gets the number of pages in document 
        /// </summary>
        public virtual int SheetCount
        {
            get
            {
                //// check if the number of sheets in the document is not known
                if (!this.sheetCount.HasValue)
                {
                    //// try to retrieve it
                    this.RetrieveNumberOfPages();
                }

                //// return the number of sheets
                return this.sheetCount.Value;
            }

            protected set
            {
                this.sheetCount = value;
            }
        }

        /// <summary>
        /// Extracts text from the specified sheets of the document
        /// </summary>
        /// <param name="sheetIndex">Index of the sheet.</param>
        /// <returns>
        /// Document content text
        /// </returns>
        public virtual string ExtractSheet(int sheetIndex)
        {
            this.GetProperties().Increment(DocumentPropertyNames.WorksheetList, 1);

            //// try to extract the text
            try
            {
                // Sheet info is cached per index, so repeated calls reuse the same CellsSheetInfo.
                var textResult = this.GetSheetInfo(sheetIndex).ExtractSheet();
                return textResult;
            }
            catch (Exception ex)
            {
                //// send error message via notification subsystem
                this.SendMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));

                //// rethrow the original exception
                throw;
            }
        }

        /// <summary>
        /// Gets the sheet info.
        /// </summary>
        /// <param name="sheetIndex">Index of the sheet.</param>
        /// <returns>The sheet info</returns>
        public CellsSheetInfo GetSheetInfo(int sheetIndex)
        {
            this.GetProperties().Increment(DocumentPropertyNames.WorksheetInfo, 1);
            // Refreshes the sheet count and text handler on every call; for metered documents this
            // replaces the text handler each time.
            this.RetrieveNumberOfPages();

            if (!this.cellsSheetInfo.ContainsKey(sheetIndex))
            {
                // No bounds check happens here; any index gets its own cached entry.
                this.cellsSheetInfo[sheetIndex] = new CellsSheetInfo(this, sheetIndex);
            }
            return this.cellsSheetInfo[sheetIndex];
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (this.textHandler != null)
            {
                // The handler is refreshed only if it already exists, so a reset never creates
                // one.
                this.TextHandler.Refresh();
            }

            this.SetCellsTextReader(null);
        }

        /// <summary>
        /// Check cells text extractor mode.
        /// </summary>
        internal virtual void CheckCellsTextExtractorMode()
        {
            this.RetrieveNumberOfPages();
        }

        /// <summary>
        /// Moves to the next page (in CELLS means moving the workbook reader to the next sheet).
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// False are returned if there are no more sheets to read.
        /// This method is used when the SmartDocumentExtraction is used.
        /// </remarks>
        internal virtual bool GoToNextSheet()
        {
            // The current reader is dropped first so that the next access builds one for the new
            // sheet.
            this.SetCellsTextReader(null);
            return this.TextHandler.MoveNext();
        }

        /// <summary>
        /// Creates the cells text reader.
        /// </summary>
        internal virtual TextReader CreateCellsTextReader()
        {
            try
            {
                // A metered handler yields a null reader, which PrepareLine treats as the end of
                // the sheet.
                if (!this.TextHandler.IsMetered())
                {
                    Stream memoryStream = new MemoryStream();
                    if (this.TextHandler.RowIndex == 0)
                    {
                        // The sheet name header is written only before the first row.
                        this.ExtractSheetText(memoryStream, this.TextHandler.SheetIndex, this.TextHandler.SheetIndex > 0);
                    }

                    this.ExtractSheetTextLine(memoryStream, this.TextHandler.SheetIndex, this.TextHandler.RowIndex, this.TextHandler.InsertEmptyLine, new string[0]);

                    memoryStream.Position = 0;
                    // An empty stream is disposed and null is returned instead of an empty reader.
                    if (memoryStream.Length > 0)
                    {
                        return new StreamReader(memoryStream);
                    }
                    memoryStream.Dispose();
                }

                return null;
            }
            catch (Aspose.Cells.CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the extractor
        /// </summary>
        /// <param name="disposing">Determines whether the extractor should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            this.SetCellsTextReader(null);
            // Passing null disposes the current data handler.
            this.SetDataHandler(null);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Extracts the content of the document and returns it as a text
        /// </summary>
        /// <returns>Document content text</returns>
        protected override string ExtractTextLine()
        {
            this.CheckDisposed();

            return this.PrepareLine();
        }

        /// <summary>
        /// Extracts the content of the document and returns it as a text
        /// </summary>
        /// <returns>Document content text</returns>
        protected override string ExtractText()
        {
            //// check if the class was disposed
            this.CheckDisposed();

            //// try to extract the document content
            try
            {
                //// init memory stream
                Stream ms = new MemoryStream();

                //// extract document content
                using (ms)
                {
                    int i = 0;

                    // Each sheet writes its header first and then its rows; a blank separator line
                    // precedes every sheet except the first.
                    while (i < this.SheetCount)
                    {
                        //// extract the single sheet
                        this.ExtractSheetText(ms, i, i > 0);
                        this.ExtractSheetTextLine(ms, i);
                        i++;
                    }

                    //// check the length of the resulting stream
                    ms.Position = 0;
                    if (ms.Length == 0)
                    {
                        // A document that produces no text returns null, not an empty string.
                        return null;
                    }

                    //// create text reader
                    TextReader tr = new StreamReader(ms);
                    using (tr)
                    {
                        //// extract the text from the memory stream
                        return tr.ReadToEnd();
                    }
                }
            }
            catch (Aspose.Cells.CellsException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Prepares the next line for extracting from the stream until it has the lines.
        /// </summary>
        protected override string PrepareLine()
        {
            string result = null;

            do
            {
                // A null reader is treated like an exhausted one, so the loop moves on to the next
                // sheet.
                result = this.CellsTextReader == null ? null : this.CellsTextReader.ReadLine();
                if (result != null)
                {
                    break;
                }
            }
            while (this.GoToNextSheet());

            return result;
        }

        /// <summary>
        /// Extracts the sheet text.
        /// </summary>
        /// <param name="stream">Stream for extracted text</param>
        /// <param name="sheetIndex">Index of the sheet.</param>
        /// <param name="insertEmptyLine">Determines whether the empty line must be inserted before the sheet name</param>
        /// <returns>Text size</returns>
        internal abstract long ExtractSheetText(Stream stream, int sheetIndex, bool insertEmptyLine);

        /// <summary>
        /// Extracts the sheet text line.
        /// </summary>
        /// <param name="stream">Stream for extracted text</param>
        /// <param name="sheetIndex">Index of the sheet.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="insertEmptyLine">Determines whether the empty line must be inserted before the sheet name</param>
        /// <param name="columns">The columns.</param>
        /// <returns>Text size</returns>
        internal abstract long ExtractSheetTextLine(Stream stream, int sheetIndex, int rowIndex,
            bool insertEmptyLine, params string[] columns);

        /// <summary>
        /// Extracts the sheet text line.
        /// </summary>
        /// <param name="stream">Stream for extracted text</param>
        /// <param name="sheetIndex">Index of the sheet.</param>
        /// <param name="columns">The columns.</param>
        /// <returns>Text size</returns>
        internal abstract long ExtractSheetTextLine(Stream stream, int sheetIndex, params string[] columns);

        /// <summary>
        /// Retrieves the number of pages.
        /// </summary>
        private void RetrieveNumberOfPages()
        {
            // The count and text handler are set only for metered documents; otherwise the values
            // from earlier steps are kept.
            if (this.DataHandler.CellsMetered())
            {
                //// retrieve sheets
                this.SheetCount = this.DataHandler.PageCount;

                //// initialize new light cells data handler
                this.SetTextHandler(new LightCellsDataTextHandler(this.DataHandler));
            }
        }
    }
}
