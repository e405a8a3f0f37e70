using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using GalnoRas.Parser.Licensing;
using GalnoRas.Parser.Diagnostics;
using GalnoRas.Parser.Customization;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Words;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Provides methods to read *.epub format files.
    /// </summary>
    [Obsolete( "This class is obsolete and will be available till January 2020 (v20.1)" )]
    public sealed partial class EpubTextExtractor : EpubTextExtractorBase, IHighlightExtractor, ISearchable, IRegexSearchable, IStructuredExtractor
    {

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
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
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
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            GetFeatureLimits().Validate(Constants.SearchCompatibilityKey, 1);

            KeywordSearchHelper.Search(options, handler, keywords);

            string text = ExtractText();

            // Reset the extractor to avoid reusing the exhausted stream
            Reset();

            KeywordSearchHelper.Search(options, handler, searchEngine, keywords, text);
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

            RegexSearchHelper.SearchWithRegex(this, expression, handler, searchOptions);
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
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            GetFeatureLimits().Validate(Constants.HighlightsKey, 1);

            string text = ExtractText();
            Reset();
            return Highlighter.ExtractHighlights(text, highlightOptions);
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

            try
            {
                GetFeatureLimits().SetValidation(false);

                if (handler == null)
                    throw new ArgumentNullException( "handler" );

                StructuredHandler cleanHandler = new CleanHandler(handler);

                for (int packageIndex = 0; packageIndex < Count; ++packageIndex)
                {
                    handler.StartElement(new DocumentProperties());

                    int htmlLimit = TrialLicenseRestrictions.ValidateLibraryForExtractText() ? this[packageIndex].Count : Math.Min( 5, this[packageIndex].Count );

                    // Trial restriction
                    for (int htmlIndex = 0; htmlIndex < htmlLimit; ++htmlIndex)
                    {
                        handler.StartElement(new SectionProperties(this[packageIndex][htmlIndex]));

                        string path = this[packageIndex][htmlIndex];

                        using (Stream stream = OpenContainerItem(path))
                        {
                            WordExtractor.ExtractStructured(stream, cleanHandler, null);
                        }

                        handler.EndElement();
                    }

                    if (!TrialLicenseRestrictions.ValidateLibraryForExtractText())
                    {
                        // Trial restriction
                        handler.Text(new TextProperties(), TrialLicenseRestrictions.Text);
                    }

                    handler.EndElement();
                }
            }
            finally
            {
                GetFeatureLimits().SetValidation(true);
            }
        }

        /// <summary>
        /// Extracts from item.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// The text.
        /// </returns>
        protected override string ExtractItem(string path)
        {
            using (Stream stream = OpenContainerItem(path))
            {
                string result = new ZenbeMex.PlainTextDocument(stream).Text;

                return result;
            }
        }

        private sealed class CleanHandler : StructuredHandler
        {
            private readonly StructuredHandler handler;

            public CleanHandler(StructuredHandler handler)
            {
                this.handler = handler;
            }

            protected override void OnStartElement(StructuredElementProperties properties)
            {
                if (properties.ElementType != StructuredElementType.Document
                    && properties.ElementType != StructuredElementType.Page)
                    handler.StartElement(properties);
            }

            protected override void OnEndElement()
            {
                StructuredElementProperties properties = this[0];

                if (properties != null
                    && properties.ElementType != StructuredElementType.Document
                    && properties.ElementType != StructuredElementType.Page)
                    handler.EndElement();
            }

            protected override void OnText(TextProperties properties, string text)
            {
                handler.Text(properties, text);
            }
        }
    }
}
