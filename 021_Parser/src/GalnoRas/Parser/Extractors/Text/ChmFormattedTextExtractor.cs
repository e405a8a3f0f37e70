using GalnoRas.Parser.Formatters;
using GalnoRas.Parser.Formatters.Plain;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Extracts text from Microsoft compiled HTML Help files.
    /// Supported formats: CHM.
    /// </summary>
    public sealed class ChmFormattedTextExtractor : TextExtractor, IPageTextExtractor, ITextExtractorWithFormatter
    {
        /// <summary>Document formatter.</summary>
        private DocumentFormatter m_documentFormatter;

        private IndexedChmPageProvider m_adapter;
        private readonly IList<TableOfContentsItem> m_toc;
        private int m_pageIndex;
        private TextReader m_pageTextReader;
        /// <summary>
        /// A running text offset carried from page to page; Reset sets it back to 0.
        /// </summary>
        private int fileTypeCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChmFormattedTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">Stream containing a document to extract text from.</param>
        public ChmFormattedTextExtractor(Stream stream) : base(stream, null)
        {
            this.m_adapter = new IndexedChmPageProvider(stream);
            // The table of contents is read once, during construction, and exposed as read-only.
            this.m_toc = new ReadOnlyCollection<TableOfContentsItem>(this.m_adapter.GetTableOfContents(this));
            this.m_pageIndex = 0;
            this.fileTypeCount = 0;
        }

        /// <summary>
        /// Gets number of pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                int count = this.m_adapter.GetPages().Count;
                return count;
            }
        }

        /// <summary>
        /// Gets table of contents.
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents
        {
            get
            {
                return this.m_toc;
            }
        }

        /// <summary>
        /// Gets or sets document formatter.
        /// By default <see cref="PlainDocumentFormatter"/> is used.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (this.m_documentFormatter == null)
                {
                    this.m_documentFormatter = new PlainDocumentFormatter();
                }

                return this.m_documentFormatter;
            }
            set
            {
                // use custom or default document formatter
                this.m_documentFormatter = value ?? new PlainDocumentFormatter();

                // reset cache state
                this.Reset();
            }
        }

        /// <summary>
        /// Extracts text from specified document page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        /// <returns>Page text.</returns>
        public string ExtractPage(int pageIndex)
        {
            // The index is checked against trial limits before the page is opened.
            if (!Util.LicenseUtil.IsValidPageIndex(DataStream, pageIndex))
            {
                throw new GalnoRasParserException(Constants.MSG_PAGE_INDEX_OUT_OF_BOUNDS);
            }

            // select and read a document from the stream
            using (Stream dataSource = m_adapter.OpenPage(m_adapter.GetPages()[pageIndex]))
            {
                // The running offset is passed in, so this page's positions continue from the
                // pages extracted before it.
                WordsFormattedTextExtractor extractor = new WordsFormattedTextExtractor(dataSource, null, this.fileTypeCount);
                extractor.DocumentFormatter = this.DocumentFormatter;
                string text = extractor.ExtractAll();
                // The offset grows with every extraction, including repeated calls for the same
                // page, until Reset.
                this.fileTypeCount += extractor.GetTextOffset();
                return text;
            }
        }

        /// <summary>
        /// Resets the extractor object.
        /// </summary>
        /// <remarks>All internal members are being reset to their default state.</remarks>
        public override void Reset()
        {
            base.Reset();
            this.fileTypeCount = 0;
            // Switching to page 0 drops the current reader, so line reading starts again from the
            // first page.
            this.SwitchPage(0);
        }

        /// <summary>
        /// Dispose all internal resources.
        /// </summary>
        /// <param name="disposing">value indicating calling from user.</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the adapter and the reader are released after it.
            base.Dispose(disposing);

            if (this.m_adapter != null)
            {
                this.m_adapter.Dispose();
                this.m_adapter = null;
            }

            if (this.m_pageTextReader != null)
            {
                this.m_pageTextReader.Dispose();
                this.m_pageTextReader = null;
            }
        }

        /// <summary>
        /// Extract text from the current page.
        /// </summary>
        /// <returns>Text of the line or null if end of document.</returns>
        protected override string PrepareLine()
        {
            string line = null;
            do
            {
                // A new reader is created for the current page whenever the previous one was
                // dropped.
                line = this.GetPageTextReader().ReadLine();

                // return line
                if (line != null)
                {
                    break;
                }
            } while (this.MoveToNextPage());
            return line;
        }

        /// <summary>
        /// Tries to switch text of the next page.
        /// </summary>
        /// <returns>Indicates switch to the next page success.</returns>
        private bool MoveToNextPage()
        {
            int nextPageIndex = this.m_pageIndex + 1;

            // check bounds
            if (nextPageIndex < this.PageCount)
            {
                this.SwitchPage(nextPageIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches text of the next page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        private void SwitchPage(int pageIndex)
        {
            // switch
            this.m_pageIndex = pageIndex;

            // dispose existing
            if (this.m_pageTextReader != null)
            {
                this.m_pageTextReader.Dispose();
                this.m_pageTextReader = null;
            }
        }

        /// <summary>
        /// Gets the page text reader.
        /// </summary>
        /// <returns>Text reader.</returns>
        private TextReader GetPageTextReader()
        {
            if (this.m_pageTextReader == null)
            {
                this.m_pageTextReader = this.CreatePageTextReader(this.m_pageIndex);
            }

            return this.m_pageTextReader;
        }

        /// <summary>
        /// Gets the page text reader.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        /// <returns>Text reader.</returns>
        private TextReader CreatePageTextReader(int pageIndex)
        {
            return new StringReader(this.ExtractPage(pageIndex));
        }
    }
}
