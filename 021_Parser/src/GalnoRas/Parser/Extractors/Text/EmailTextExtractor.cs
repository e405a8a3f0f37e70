namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Tasks.Search;

    /// <summary>
    /// Represents the <c>Microsoft Outlook Item Files</c> (MSG) text extractor.
    /// </summary>
    public sealed class EmailTextExtractor :
        EmailTextExtractorBase,
        ISearchable,
        IHighlightExtractor,
        IRegexSearchable,
        IStructuredExtractor
    {
        /// <summary>
        /// Extracts the structured document text and formatting.
        /// </summary>
        /// <param name="handler">The extractor handler.</param>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Structured\Structured.cs" region="ExtractStructured" lang="cs" title="Extract structured document text and formatting" />
        /// </example>
        public void ExtractStructured(StructuredHandler handler)
        {            
            try
            {                                        
                // Rendered content is loaded with this extractor's own media type, encoding and
                // password.
                string materialisedContent = this.GetContainerLoader().GetDocumentContent();
                using (StreamWriter writer = new StreamWriter(new MemoryStream()))
                {
                    writer.Write(materialisedContent);
                    writer.Flush();
                    // The stream must be rewound after writing, or StructuredLoader would read
                    // from the end and see nothing.
                    writer.BaseStream.Position = 0;

                    StructuredLoader.Load(writer.BaseStream, handler, new LoadOptions(this.MediaType, this.Encoding, this.Password));
                }
            }
            catch (Aspose.Email.AsposeException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Searches for the keywords.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="keywords">The keywords.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="options"/> or <paramref name="handler"/> or <paramref name="keywords"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="keywords"/>  contains empty keyword.</exception>
        /// <exception cref="GalnoRasParserException"><paramref name="options"/> contains wrong settings.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Search\Search.cs" region="SearchForKeywords" lang="cs" title="Searching with contextual highlighting" />
        /// </example>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            this.Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches for the keywords.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchEngine">The search engine.</param>
        /// <param name="keywords">The keywords.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="options"/> or <paramref name="handler"/> or <paramref name="keywords"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="keywords"/>  contains empty keyword.</exception>
        /// <exception cref="GalnoRasParserException"><paramref name="options"/> contains wrong settings.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Search\SearchEngine.cs" region="SearchForKeywordsAndCustomSearchEngine" lang="cs" title="Searching with custom search implementation" />
        /// </example>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            SearchTask.ValidateArguments(options, handler, keywords);
            // The text is taken before Reset and searched afterwards, so line-by-line reading
            // restarts from the beginning even if the search handler throws.
            var text = this.ExtractText();
            this.Reset();
            SearchTask.Execute(options, handler, searchEngine, keywords, text);
        }

        /// <summary>
        /// Searches with regex expression.
        /// </summary>
        /// <param name="expression">The regular expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="expression"/> or <paramref name="handler"/> or <paramref name="searchOptions"/> is <c>null</c>.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        /// <exception cref="GalnoRasParserException">Regular expression is incorrect.</exception>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            RegexSearchTask.Execute(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extract highlights from document text.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Highlights\Highlights.cs" region="ExtractHighlights" lang="cs" title="Extract document highlights" />
        /// </example>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            var text = this.ExtractText();
            return HighlightExtractor.ExtractHighlights(text, highlightOptions);
        }

        internal override TextReader CreateTextReader()
        {
            try
            {
                // The text is encoded with the container's encoding, and the StreamReader decodes
                // the bytes back into lines for PrepareLine.
                var bytes = this.GetContainerLoader().GetEncoding().GetBytes(this.GetContainerLoader().GetText());
                Stream stream = new MemoryStream(bytes);
                var reader = new StreamReader(stream, this.GetContainerLoader().GetEncoding());
                return reader;
            }
            catch (Aspose.Email.AsposeException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }            
        }

        /// <summary>
        /// Extracts the text from document.
        /// </summary>
        protected override string ExtractText()
        {
            // This returns the loader's text directly, without going through the line reader, so
            // it does not move the reader's position.
            return this.GetContainerLoader().GetText();
        }
    }
}
