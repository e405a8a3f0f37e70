using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Provides access to plaint text of OneNote documents.
    /// It uses Aspose.Note as text extraction engine.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class NoteTextExtractor : TextExtractor, ISearchable, IHighlightExtractor, IRegexSearchable, IPageTextExtractor
    {
        readonly DcModel dcModel;
        #region Fields

        private TextReader lineReader;
        private Aspose.Note.Document document;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">Stream of OneNote document.</param>
        /// <param name="loadOptions">Document loading options.</param>
        public NoteTextExtractor(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            // Page extraction, search and highlighting all share the text extraction limit.
            Limits[LimitKeys.PageExtraction] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.IndexSearch] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.RegexSearch] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.HighlightExtraction] = Limits[LimitKeys.TextExtraction];

            // The content model is built eagerly from the stream, so errors in loading the
            // document surface in the constructor.
            dcModel = new DcModel(stream, loadOptions, this);
        }

        #endregion Constructor
        #region IPageTextExtractor Implementation

        /// <summary>
        /// Gets page count
        /// </summary>
        public int PageCount
        {
            get { return dcModel.PageCount; }
        }

        #endregion IPageTextExtractor Implementation
        #region Data

        internal Aspose.Note.Document Document
        {
            get { return document; }
            private set { document = value; }
        }

        #endregion Data
        #region Properties

        private TextReader CurrentLineReader
        {
            get
            {
                return lineReader ?? (lineReader = TextReaderFromCurrentLine());
            }

            set
            {
                if (lineReader != null)
                    lineReader.Dispose();
                lineReader = value;
            }
        }

        #endregion Properties
        #region Public Methods

        #region Search

        /// <summary>
        /// Applies index search to text.
        /// </summary>
        /// <param name="options">Options of search.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="keywords">Keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Applies index search to text.
        /// </summary>
        /// <param name="options">Options of search.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="searchEngine">Search engine.</param>
        /// <param name="keywords">Keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            Limits.Increment(LimitKeys.IndexSearch, 1);

            LegacyTextSearch.SearchText(options, handler, keywords);
            var text = ExtractText();
            // The reader is reset after extraction, so line-by-line reading starts over after a
            // search.
            Reset();
            LegacyTextSearch.SearchText(options, handler, searchEngine, keywords, text);
        }
        #endregion Search
        #region ISearchableWithRegex Implementation
        /// <summary>
        /// Applies regular expression search to document.
        /// </summary>
        /// <param name="expression">Regular expression.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="searchOptions">Search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            Limits.Increment(LimitKeys.RegexSearch, 1);
            TextLoader.SearchTextWithRegex(this, expression, handler, searchOptions);
        }
        #endregion ISearchableWithRegex Implementation
        #region Highlights Extraction

        /// <summary>
        /// Applies automatic highlighting.
        /// </summary>
        /// <param name="highlightOptions">Highlighting options.</param>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            Limits.Increment(LimitKeys.HighlightExtraction, 1);
            var text = ExtractText();
            Reset();
            return HighlightOptionsHelper.ExtractHighlights(text, highlightOptions);
        }
        #endregion Highlights Extraction
        #region Page Extraction

        /// <summary>
        /// Extracts text of specified page.
        /// </summary>
        /// <param name="pageIndex">Zero-based page index in range from 0 to <see cref="IPageTextExtractor.PageCount"/>-1. Other value will produce the exception.</param>
        /// <returns>Text content od the page.</returns>
        public string ExtractPage(int pageIndex)
        {
            Limits.Increment(LimitKeys.PageExtraction, 1);
            // The range check runs before the feature lock check, so an invalid index throws
            // ArgumentOutOfRangeException, even though the exception names the parameter "index".
            if (pageIndex < 0 || pageIndex >= PageCount)
                throw new ArgumentOutOfRangeException("index");
            if (!FeatureLock.IsPageAvailable(Stream, pageIndex))
            {
                throw new GalnoRasParserException(FeatureLock.LoadErrorMessage);
            }
            return dcModel.ExtractPage(pageIndex);
        }

        #endregion Page Extraction

        /// <summary>
        /// Clears all states
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            CurrentLineReader = null;
        }

        #endregion Public Methods
        #region Overrides

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="NoteTextExtractor"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (lineReader != null)
            {
                lineReader.Dispose();
                lineReader = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Prepares text of current line.
        /// </summary>
        /// <returns>Text of current line.</returns>
        protected override string PrepareLine()
        {
            return CurrentLineReader.ReadLine();
        }

        #endregion Overrides
        #region Private Support Methods

        /// <summary>
        /// Creates text reader from text of document.
        /// </summary>
        /// <returns>Text reader.</returns>
        private TextReader TextReaderFromCurrentLine()
        {
            // Line reading uses dcModel.TextForLine, not ExtractText, so the text read line by
            // line may differ from the text used for search.
            return new StringReader(dcModel.TextForLine());
        }
        #endregion Private Methods
    }
}
