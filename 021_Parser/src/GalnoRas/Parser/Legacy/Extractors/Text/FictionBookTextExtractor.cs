using System;
using System.IO;

using GalnoRas.Parser.Options;
using GalnoRas.Parser.Licensing;
using GalnoRas.Parser.Diagnostics;
using GalnoRas.Parser.AutoDetect;
using GalnoRas.Parser.Customization;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Formatters.Plain;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Provides methods to read FictionBook format files.
    /// </summary>
    [Obsolete( "This class is obsolete and will be available till January 2020 (v20.1)" )]
    public sealed class FictionBookTextExtractor : TextExtractor, ISearchable, IRegexSearchable, IHighlightExtractor, IStructuredExtractor
    {

        private readonly string result;
        private TextReader reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="FictionBookTextExtractor" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public FictionBookTextExtractor(Stream stream)
            : base(stream, null)
        {
            GetFeatureLimits()[Constants.HighlightsKey] = GetFeatureLimits()[Constants.PageLineNumberKey];
            GetFeatureLimits()[Constants.SearchCompatibilityKey] = GetFeatureLimits()[Constants.PageLineNumberKey];
            GetFeatureLimits()[Constants.RegexSearchKey] = GetFeatureLimits()[Constants.PageLineNumberKey];
            GetFeatureLimits()[Constants.LimitStructuredExtractKey] = -1;

            try
            {
                this.result = FictionBookConverter.ConvertToText( this.GetStream() );
            }
            catch (CorruptedDocumentException)
            {
                throw new UnsupportedDocumentFormatException();
            }
        }

        private TextReader GetReader()
        {
            if (reader == null)
                reader = CreateReader();

            return reader;
        }

        private void SetReader(TextReader value)
        {
            if (reader != null)
                reader.Dispose();

            reader = value;
        }

        /// <summary>
        /// Extracts the structured.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        public void ExtractStructured(StructuredHandler handler)
        {
            GetFeatureLimits().Validate(Constants.LimitStructuredExtractKey, 1);
            FictionBookConverter.Convert( this.GetStream(), handler );
        }

        /// <summary>
        /// Extracts the highlights.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>
        /// Extracted highlights.
        /// </returns>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        public System.Collections.Generic.IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            GetFeatureLimits().Validate(Constants.HighlightsKey, 1);

            string text = ExtractText();
            return Highlighter.ExtractHighlights( text, highlightOptions );
        }

        /// <summary>Performs search by specified keywords and raises appropriate search events.</summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="keywords">The list of keywords.</param>
        /// <exception cref="ArgumentNullException">handler;Value cannot be null.</exception>
        /// <exception cref="ArgumentException">keywords;Value cannot be null.</exception>
        /// <exception cref="InvalidDataException">keywords;Value cannot contain blank strings.</exception>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        public void Search(SearchOptions options, ISearchHandler handler, System.Collections.Generic.IList<string> keywords)
        {
            Search( options, handler, null, keywords );
        }

        /// <summary>Performs search by specified keywords and raises appropriate search events.</summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchEngine">The search engine.</param>
        /// <param name="keywords">The list of keywords.</param>
        /// <exception cref="ArgumentNullException">handler;Value cannot be null.</exception>
        /// <exception cref="ArgumentException">keywords;Value cannot be null.</exception>
        /// <exception cref="InvalidDataException">keywords;Value cannot contain blank strings.</exception>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, System.Collections.Generic.IList<string> keywords)
        {
            GetFeatureLimits().Validate(Constants.SearchCompatibilityKey, 1);

            KeywordSearchHelper.Search( options, handler, keywords );

            string text = ExtractText();

            // Reset the extractor to avoid reusing the exhausted stream
            Reset();

            KeywordSearchHelper.Search( options, handler, searchEngine, keywords, text );
        }

        /// <summary>Performs search and raises appropriate search events.</summary>
        /// <param name="expression">The regex search expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The regex search options.</param>
        /// <exception cref="ArgumentNullException">handler;Value cannot be null.</exception>
        /// <exception cref="ArgumentException">expression;Value cannot be null.</exception>
        /// <exception cref="SyntaxErrorException">expression;Expression syntax is invalid.</exception>
        /// <exception cref="ArgumentException">expression;Expression time is out.</exception>
        /// <exception cref="InvalidDataException">expression;Expression cannot contain blank strings.</exception>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            GetFeatureLimits().Validate(Constants.RegexSearchKey, 1);
            RegexSearchHelper.SearchWithRegex( this, expression, handler, searchOptions );
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            SetReader(null);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Extracts and handles the specified line of the textual content of the document.
        /// </summary>
        /// <returns>The extracted line of the document content.</returns>
        protected override string PrepareLine()
        {
            string line = GetReader().ReadLine();

            return line;
        }

        private TextReader CreateReader()
        {
            StringReader reader = new StringReader( result );

            return reader;
        }
    }
}
