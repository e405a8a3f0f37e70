using GalnoRas.Parser.Extractors.Words;
using System.Collections.Generic;
using System.IO;
using System;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Provides a way to extract text and search for text in Microsoft Word documents. 
    /// Supports repeat reading, extracting highlights, structured extraction, 
    /// document content and searching methods for text in the document. 
    /// Also works for password-protected documents.
    /// </summary>
    public sealed class WordsTextExtractor : TextExtractor, ISearchable, IHighlightExtractor, IRegexSearchable
            , IStructuredExtractor, IDocumentContentExtractor
    {
        #region Fields
        /// <summary>
        /// The whole text is extracted once in the constructor; every later read replays this
        /// string.
        /// </summary>
        private readonly string _documentText;
        private readonly LoadOptions _loadOptions;
        private TextReader _textReader;
        private DocumentContent _documentContent;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WordsTextExtractor class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="loadOptions">The text extraction options.</param>
        public WordsTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            // The extraction runs in the constructor, so a wrong password or unreadable document
            // fails when the extractor is created, not on first read.
            _documentText = Document.ExtractText(stream, loadOptions, this);
            _loadOptions = loadOptions;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets document content.
        /// </summary>
        public DocumentContent DocumentContent
        {
            get
            {
                CheckDisposed();
                if (_documentContent == null)
                {
                    // Created on first access and reused afterwards; it loads its own document
                    // from the stream.
                    _documentContent = new WordsDocumentContent(this);
                }

                return _documentContent;
            }
        }
        #endregion Properties

        #region Methods

        private TextReader _getTextReader()
        {
            if (_textReader == null)
            {
                // A new string reader over the cached text, so a reset only restarts reading and
                // does not parse the document again.
                _textReader = _extractTextStream();
            }

            return _textReader;
        }

        private void _resetTextReader(TextReader textReader)
        {
            if (_textReader != null)
            {
                _textReader.Dispose();
            }

            _textReader = textReader;
        }

        /// <summary>
        /// Extract the document's text and structure to a specified handler
        /// </summary>
        /// <param name="handler">Handler for structured information</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            global::GalnoRas.Parser.Extractors.Words.XmlTextExtractor.ExtractStructured(GetStream(), handler, new LoadOptions(MediaType, Encoding, Password), this);
        }

        /// <summary>
        /// Searching for text in the document using the predefined format.
        /// </summary>
        /// <param name="options">You can use SearchOptions for searching according predefined settings</param>
        /// <param name="handler">Implementation of interface used for getting results of search</param>
        /// <param name="keywords">Keywords for searching. It is possible to use regular expressions for search</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searching for text in the document using the predefined format.
        /// </summary>
        /// <param name="options">You can use SearchOptions for searching according predefined settings</param>
        /// <param name="handler">Implementation of interface used for getting results of search</param>
        /// <param name="searchEngine">Search engine used for searching</param>
        /// <param name="keywords">Keywords for searching. It is possible to use regular expressions for search</param>
        public void Search(SearchOptions options, ISearchHandler handler,
            ISearchEngine searchEngine, IList<string> keywords)
        {
            // Parameters are checked before the costly extraction, and the text is passed on for
            // the second call to use.
            StructuredSearchUtil.CheckParameters(options, handler, keywords);
            // ExtractText is served from the shared line reader on the unlicensed path, so Reset
            // follows to keep the search from moving the caller's read position.
            string textValue = ExtractText();

            Reset();
            StructuredSearchUtil.CheckParameters(options, handler, searchEngine, keywords, textValue);
        }
        /// <summary>
        /// Search for text within the document using a regular expression. 
        /// The method retrieves all text parts that correspond to the regular expression.
        /// </summary>
        /// <param name="expression">Regular expression for search.</param>
        /// <param name="handler">Implementation of interface used for getting results of search.</param>
        /// <param name="searchOptions">Search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            RegexSearchUtil.SearchWithRegex(this, expression, handler, searchOptions);
        }
        
        /// <summary>
        /// Returns an array of strings, where each string corresponds to a single highlight
        /// in the original document.
        /// </summary>
        /// <param name="highlightOptions">Structure containing settings of highlighting</param>
        /// <returns>Returns the list of highlights.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            // Highlights are taken from the plain extracted text, so unlicensed output, including
            // the evaluation notice, is searched as well.
            return URIRetrieverUtil.GetHighlights(ExtractText(), highlightOptions);
        }

        /// <summary>
        /// Sets the parser to its initial state (Start)
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _resetTextReader(null);
        }

        protected override void Dispose(bool disposing)
        {
            // Owned resources are released before the base disposal; the fields are set to null so
            // a repeated Dispose does nothing.
            if (_textReader != null)
            {
                _textReader.Dispose();
                _textReader = null;
            }

            if (_documentContent != null)
            {
                _documentContent.Dispose();
                _documentContent = null;
            }

            base.Dispose(disposing);
        }
        protected override string ExtractText()
        {
            // Without a total license the base path applies its limits; only a licensed caller
            // gets the full cached text directly.
            if (!LicenseHelper.IsGalnoRasTotalLic())
            {
                return base.ExtractText();
            }
            return _documentText;
        }

        protected override string PrepareLine()
        {
            return _getTextReader().ReadLine();
        }

        private TextReader _extractTextStream()
        {
            return new StringReader(_documentText);
        }

        private sealed class WordsDocumentContent : DocumentContent
        {
            private Document _document;

            public WordsDocumentContent(WordsTextExtractor extractor)
            {
                _document = new Document(extractor.GetStream(), extractor._loadOptions, extractor);

                // Unlicensed use sees at most 5 pages: a 12-page document reports 5, and a 3-page
                // one reports 3.
                this.PageCount = License.IsGalnoRasTotalLic() ? _document.PageCount : Math.Min(_document.PageCount, 5);
            }

            public override DocumentPage GetPage(int pageIndex)
            {
                // Page and text area access check the index first; image areas are passed through
                // without this check.
                CheckPageIndex();
                return _document.GetPage(pageIndex);
            }

            public override IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions searchOptions)
            {
                CheckPageIndex();
                return _document.GetTextAreas(pageIndex, searchOptions);
            }

            public override IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions searchOptions)
            {
                return _document.GetImageAreas(pageIndex, searchOptions);
            }

            protected override void Dispose(bool disposing)
            {
                if (_document != null)
                {
                    // The document reference is only released here; nothing is disposed on it.
                    _document = null;
                }

                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
