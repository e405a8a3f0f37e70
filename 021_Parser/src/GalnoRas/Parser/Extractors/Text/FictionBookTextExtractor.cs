namespace GalnoRas.Parser.Extractors.Text
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Text extractor for FictionBook documents.
    /// </summary>
    public sealed class FictionBookTextExtractor : TextExtractor, ISearchable, IRegexSearchable, IHighlightExtractor, IStructuredExtractor
    {
        #region Private fields

        private readonly string text;
        private TextReader textReader;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FictionBookTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The input stream of FictionBook document.</param>
        public FictionBookTextExtractor(Stream stream)
            : base(stream, null)
        {
            try
            {
                this.text = FictionBookReader.ReadText(this.GetStream());
            }
            catch (CorruptedDocumentException)
            {
                throw new UnsupportedDocumentFormatException();
            }
        }
        
        #endregion

        #region Text reader

        private TextReader GetTextReader()
        {
            if (this.textReader == null)
            {
                this.textReader = this.CreateTextReader();
            }

            return this.textReader;
        }

        private void SetTextReader(TextReader value)
        {
            if (this.textReader != null)
            {
                this.textReader.Dispose();
            }

            this.textReader = value;
        }

        #endregion

        #region Extract structured data

        /// <summary>
        /// Extracts structured data.
        /// </summary>
        /// <param name="handler">The structured handler.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            FictionBookReader.ReadStructured(this.GetStream(), handler);
        }

        #endregion

        #region Extract highlights

        /// <summary>
        /// Extracts highlights from document.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>
        /// Returns highlights.
        /// </returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            string text = this.ExtractText();
            return HighlightExtractor.Extract(text, highlightOptions);
        }

        #endregion

        #region Search text

        /// <summary>
        /// Searches text using specified search engine and parameters.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="keywords">The list of string keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            this.Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches text using specified search engine and parameters.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchEngine">The search engine.</param>
        /// <param name="keywords">The list of string keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            SearchHelper.CheckSearchArguments(options, handler, keywords);

            string text = this.ExtractText();
            this.Reset();

            SearchHelper.Search(options, handler, searchEngine, keywords, text);
        }

        #endregion

        #region Search with regex expression

        /// <summary>
        /// Searches text with regex expression.
        /// </summary>
        /// <param name="expression">The regex expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            ExtractorHelper.SearchWithRegex(this, expression, handler, searchOptions);
        }

        #endregion

        #region Reset

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.SetTextReader((TextReader)null);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (this.textReader != null)
            {
                this.textReader.Dispose();
                this.textReader = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Prepare text line

        /// <summary>
        /// Gets one text line from document.
        /// </summary>
        /// <returns>
        /// Returns the next line from the input stream, or null if all lines have been read.
        /// </returns>
        protected override string PrepareLine()
        {
            string line = this.GetTextReader().ReadLine();
            return line;
        }

        #endregion

        #region Create reader

        private TextReader CreateTextReader()
        {
            StringReader reader = new StringReader(this.text);
            return reader;
        }
        
        #endregion
    }
}
